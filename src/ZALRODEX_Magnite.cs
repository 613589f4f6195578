/*
 * While a collider tagged Sphere or Bomb stays in this trigger, pushes its Rigidbody toward point
 * with a force that does not depend on distance: 70 for spheres and 50 for bombs.
 */
using UnityEngine;

public class ZALRODEX_Magnite : MonoBehaviour
{
    public Transform point;

    private void OnTriggerStay(Collider other)
    {
        if(other.tag == "Sphere" || other.tag == "Bomb")
        {
            Rigidbody rb = other.GetComponent<Rigidbody>();

            Vector3 direc = point.position - other.transform.position;

            // Dividing by the magnitude gives a unit direction; for example, an offset of (3,0,4)
            // becomes (0.6,0,0.8), so the push is 42 along X and 56 along Z for a sphere.
            Vector3 newDirec = direc / direc.magnitude;

            if (other.tag == "Bomb")
            {
                rb.AddForce(newDirec * 50, ForceMode.Force);
            }
            else
            {
                rb.AddForce(newDirec * 70, ForceMode.Force);
            }

        }
    }

}
