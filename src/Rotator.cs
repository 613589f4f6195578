/*
 * Spins its Rigidbody about the Y axis at 100 degrees per second times rotationSpeed, with the
 * sign flipped when reverse is set, and stops turning while Admins.ads.win is true.
 */
using UnityEngine;

public class Rotator : MonoBehaviour
{
    private void Start()
    {
        if (reverse)
            rotationSpeed = -rotationSpeed;
        m_EulerAngleVelocity = new Vector3(0, 100 * rotationSpeed, 0);
        rb = GetComponent<Rigidbody>();

    }
    private void FixedUpdate()
    {
        if (!Admins.ads.win)
        {
            // Inside FixedUpdate, Time.deltaTime returns the fixed step, so with speed 1 and a
            // 0.02 s step each call turns the body by 2 degrees.
            Quaternion deltaRotation = Quaternion.Euler(m_EulerAngleVelocity * Time.deltaTime);
            rb.MoveRotation(rb.rotation * deltaRotation);
        }
    }

    public float rotationSpeed = 1f;
    Rigidbody rb;
    Vector3 m_EulerAngleVelocity;

    public bool reverse;
}
