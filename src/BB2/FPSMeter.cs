/*
 * Shows frame time and frame rate in the top-left corner, smoothed so the readout does not jump
 * every frame.
 */
using UnityEngine;

namespace BB2 {
    public class FPSMeter : MonoBehaviour {

        float deltaTime = 0.0f;

        void Update() {
            // Exponential moving average: each frame closes 10% of the gap to the latest frame
            // time.
            deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
        }

        void OnGUI() {
            int w = Screen.width, h = Screen.height;
            GUIStyle style = new GUIStyle();

            // Text height is 2% of screen height with integer division, e.g. 1080 * 2 / 100 = 21
            // pixels.
            Rect rect = new Rect(0, 0, w, h * 2 / 100);
            style.alignment = TextAnchor.UpperLeft;
            style.fontSize = h * 2 / 100;
            style.normal.textColor = new Color(0.0f, 0.0f, 0.5f, 1.0f);
            float msec = deltaTime * 1000.0f;
            float fps = 1.0f / deltaTime;
            string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
            GUI.Label(rect, text, style);
        }
    }
}
