/*
 * Holds a GameObject reference; its collision callback takes no action.
 */
using UnityEngine;

public class PlaneDetectCllision : MonoBehaviour
{
    public GameObject coll;
    private void OnCollisionEnter(Collision collision)
    {
    }
}
