/*
 * Deactivates its own object when it touches a collider whose layer number equals layerID. Both
 * the enter and stay callbacks check, so an object that is already in contact is caught as well.
 */
using UnityEngine;

public class ZALRODEX_DetectCollision : MonoBehaviour
{

    public int layerID;

    private void OnCollisionEnter(Collision collision)
    {

        if (collision.gameObject.layer == layerID)
        {
            gameObject.SetActive(false);
        }

    }

    private void OnCollisionStay(Collision collision)
    {

        if (collision.gameObject.layer == layerID)
        {
            gameObject.SetActive(false);
        }

    }
}
