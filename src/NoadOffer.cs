/*
 * Hides this object at start when the stored "VoodooSauce.Premium" flag equals 1.
 */
using UnityEngine;

public class NoadOffer : MonoBehaviour
{
    void Start()
    {
        if(PlayerPrefs.GetInt("VoodooSauce.Premium", 0) == 1)
        {
            gameObject.SetActive(false);
        }
    }

    void Update()
    {
        
    }
}
