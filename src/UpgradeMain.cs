/*
 * In the v=9 profile, reads the saved hole width "sizeHole", seeding 2.4 when it is missing, and
 * scales both holes to that width on X and Z with height 3.5; other profiles leave the holes
 * untouched.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class UpgradeMain : MonoBehaviour
{
    public Transform hole;
    public Transform hole2;
    float size;
    // Start is called before the first frame update
    void Start()
    {
        if(PlayerPrefs.GetInt("v") == 9)
        {
            if (!PlayerPrefs.HasKey("sizeHole"))
            {
                PlayerPrefs.SetFloat("sizeHole", 2.4f);
            }

            size = PlayerPrefs.GetFloat("sizeHole");
            hole.transform.localScale = new Vector3(size, 3.5f, size);
            hole2.transform.localScale = new Vector3(size, 3.5f, size);
        }
    }

}
