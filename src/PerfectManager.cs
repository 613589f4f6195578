/*
 * Counts AddPerfect calls and shows one random text with an animation when a quick streak beats a
 * random threshold. Update gives each streak a timeout: once count is above zero, time grows at 3
 * per second, and after about 0.33 s count and time both reset.
 */
using System.Collections.Generic;
using UnityEngine;

public class PerfectManager : MonoBehaviour {

    public static PerfectManager manager;

    public List<GameObject> texts;

    public new Animation animation;

    public Vector2 perfectZone = new Vector2(5, 12);

    public int count;

    public float time;

    private void Awake() {

        manager = this;

        for (int i = 0; i < texts.Count; i++) {
            texts[i].SetActive(false);
        }
    }
	
	// Update is called once per frame
	void Update()
	{
        if (count > 0) {
            time += Time.deltaTime * 3f;
        }

        if(time >= 1f) {
            count = 0;
            time = 0f;
        }
	}

    public void AddPerfect() {

        count++;

        // The threshold is redrawn on every call, and the cast truncates, so with 5 to 12 it is
        // usually 5 to 11 and the text needs 6 to 12 quick calls.
        int threshold = (int)Random.Range(perfectZone.x, perfectZone.y);
  
        if (count > threshold) {
            ShowText();
            count = 0;
            time = 0f;
        }
    }

    void ShowText() {

        // A streak that completes while an animation is playing resets count but shows no text.
        if (!animation.isPlaying) {

            animation.Play("PerfectClose");

            for (int i = 0; i < texts.Count; i++) {
                texts[i].SetActive(false);
            }

            texts[Random.Range(0, texts.Count)].SetActive(true);

            animation.Play("PerfectAnimation");
        }
    }
}
