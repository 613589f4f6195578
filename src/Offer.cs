/*
 * Hides this object at start when the running game version equals the chosen one.
 */
using UnityEngine;

public class Offer : MonoBehaviour
{
    public Vers version;
    void Start()
    {
        if (GameController.gameController.version == version)
        {
            gameObject.SetActive(false);
        }
    }
}
