using UnityEngine;

public class SkinsOffer : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Profile "v" 0 hides this offer; every other value shows it.
        if (PlayerPrefs.GetInt("v") == 0)
        {
            gameObject.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
