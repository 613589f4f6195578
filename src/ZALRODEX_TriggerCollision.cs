/*
 * Sets Sphere- or Bomb-tagged objects to layerEnter inside this trigger and to layerExit on
 * leaving. Objects retagged "Main Sphere" no longer match, so they keep the layer the hole gave
 * them.
 */
using UnityEngine;

public class ZALRODEX_TriggerCollision : MonoBehaviour
{
    public int layerEnter;
    public int layerExit;

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Sphere")
        {
            other.gameObject.layer = layerEnter;
        }
        if (other.gameObject.tag == "Bomb")
        {
            other.gameObject.layer = layerEnter;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Sphere")
        {
            other.gameObject.layer = layerExit;
        }

        if (other.gameObject.tag == "Bomb")
        {
            other.gameObject.layer = layerExit;
        }
    }
}
