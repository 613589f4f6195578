/*
 * In the v=9 profile, reads the hole width from "sizeHole", seeding 2.4 when it is missing, and
 * applies it to X and Z of both holes with Y fixed at 3.5; in any other profile the object
 * deactivates itself. SizeUp adds 0.1 for 10 crystals, or 0.2 after a completed video, and reruns
 * Start to apply it. PlusCrystalsAd grants 10 crystals after a completed rewarded video.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradeHole : MonoBehaviour
{
    public Transform hole;
    public Transform hole2;
    public Button upgrCrystals;
    float size;
    void Start()
    {
        if(PlayerPrefs.GetInt("v") == 9)
        {
            if (!PlayerPrefs.HasKey("sizeHole"))
            {
                PlayerPrefs.SetFloat("sizeHole", 2.4f);
            }

            size = PlayerPrefs.GetFloat("sizeHole");

            // Only the crystal button is disabled at 3.8 or above, and nothing in this class
            // enables it again; the video path in SizeUp has no such limit.
            if (size >= 3.8f)
            {
                upgrCrystals.interactable = false;
            }

            hole.transform.localScale = new Vector3(size, 3.5f, size);
            hole2.transform.localScale = new Vector3(size, 3.5f, size);
        }
        else
        {
            gameObject.SetActive(false);
        }

    }
    public void SizeUp(bool buyForCrystals)
    {
        if (buyForCrystals)
        {
            if (PlayerPrefs.GetInt("crystals") >= 10)
            {
                PlayerPrefs.SetInt("crystals", PlayerPrefs.GetInt("crystals") - 10);
                // Adds to the size read at the last Start, then Start reads the key again so that
                // the field and both transforms follow the new value; for example, 2.4 becomes
                // 2.5.
                PlayerPrefs.SetFloat("sizeHole", size + 0.1f);
                Start();

                Admins.ads.UpdateCrystals();
            }
        }
        else
        {
            // The size grows by 0.2 once the video has been watched to the end.
            AdsManager.instance.ShowVideo((onComplete) =>
            {
                if (onComplete)
                {
                    PlayerPrefs.SetFloat("sizeHole", size + 0.2f);

                    Start();

                    Admins.ads.UpdateCrystals();
                }
            });
        }
    }

    public void PlusCrystalsAd()
    {
        if (AdsManager.instance.IsVideoReady() == true)
        {
            VoodooSauce.ShowRewardedVideo(delegate (bool onComplete)
            {
                if (onComplete)
                {
                    PlayerPrefs.SetInt("crystals", PlayerPrefs.GetInt("crystals") + 10);
                    Admins.ads.UpdateCrystals();
                }
            });
        }
    }

}
