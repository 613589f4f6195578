using TMPro;
using UnityEngine;

/// <summary>
/// Numbers the map's level markers nine per page and records which marker holds the current level.
/// </summary>
public class LevelsText : MonoBehaviour
{
    public TextMeshPro[] tm;
    public int index;

    private void Awake()
    {
        int page = 0;
        int i = 0;

        // Steps once per level up to fakeLevel2, starting a new page of nine after nine steps;
        // with fakeLevel2 = 20, page ends at 2, so labels read 19 to 27.
        for (int k2 = 0; k2 < PlayerPrefs.GetInt("fakeLevel2"); k2++)
        {
            if (i > 8) {
                page++;
                i = 0;
            }
            i++;
        }
        for (int k = 0; k < tm.Length; k++)
        {
            tm[k].text = (k + 1 + (9*page)).ToString();
            if (tm[k].text == PlayerPrefs.GetInt("fakeLevel2").ToString())
            {
                // Stays at the last matching marker; if no label matches, index keeps its
                // inspector value.
                index = k;
            }
        }
    }
}
