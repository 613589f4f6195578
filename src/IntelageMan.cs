/*
 * Wanders a Rigidbody toward random points on the plane, picking a new target within 2 units of
 * it, and turns smoothly to face the target. Movement stops once the object is on layer 11 or at y
 * -3 or below.
 */
using UnityEngine;

public class IntelageMan : MonoBehaviour
{
    private Rigidbody rb;
    private Vector3 rotation;
    private Transform invRot;
    private Vector3 startPos;
    private Vector3 endPos;

    void Start()
    {
        rb = GetComponent<Rigidbody>();


        startPos = transform.position;
        endPos = startPos;
        endPos.z = Random.Range(-8, 8);
        endPos.x = Random.Range(-4.4f, 4.4f);
        // A spare GameObject serves only to compute the look rotation toward the target.
        invRot = new GameObject().transform;
        invRot.rotation = transform.rotation;
       
    }

    // Update is called once per frame
    void Update()
    {
        if (gameObject.layer != 11 && transform.position.y > -3)
        {
            // The tracked position advances 4 units per second here; FixedUpdate then moves the
            // Rigidbody to it.
            startPos = Vector3.MoveTowards(startPos, endPos, Time.deltaTime * 4);
            if (Vector3.Distance(startPos, endPos) < 2)
            {
                endPos.z = Random.Range(-8, 8);
                endPos.x = Random.Range(-4.4f, 4.4f);
              
            }

            invRot.position = transform.position;
            invRot.LookAt(endPos);
            transform.rotation = Quaternion.Lerp(transform.rotation, invRot.rotation, Time.deltaTime * 6);
        }

    }

    void FixedUpdate()
    {
        if (gameObject.layer != 11 && transform.position.y > -3)
        {
            rb.MovePosition(startPos);
        }
    }
}
