/*
 * On screens more than twice as tall as wide, such as 2436x1125, insets the UI rect by marginTop
 * and marginBottom; other aspect ratios keep their offsets.
 */
using UnityEngine;

public class IphoneXFix : MonoBehaviour {

	public RectTransform uiMargins;

    public float marginTop;

    public float marginBottom;

    void Awake()
    {
        UpdateMargins();
    }

    public void UpdateMargins()
    {
        if ((float)Screen.height / Screen.width > 2)
        {
            uiMargins.offsetMax = new Vector2(0, -marginTop);
            uiMargins.offsetMin= new Vector2(0, marginBottom);
        }
    }
}
