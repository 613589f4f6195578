/*
 * Turns the object 3 degrees about y on each physics step; with a 0.02 s step that is 150 degrees
 * per second.
 */
using UnityEngine;

public class HolesRotator : MonoBehaviour
{
    Vector3 rot;

    private void Start()
    {
        rot = new Vector3(0, 3, 0);
    }

    private void FixedUpdate()
    {
        transform.Rotate(rot);
    }
}
