/*
 * Spins the blade transform each frame. It pushes every Player-tagged rigidbody inside its trigger
 * along the object's negative forward axis, using rigidbodies cached at Start and calling
 * GetComponent for balls that were not cached.
 */
using System.Collections.Generic;
using UnityEngine;

public class FanSystem : MonoBehaviour
{
    public float force = 10;
    public Transform lopasti;

    private Dictionary<GameObject, Rigidbody> rbDictionary = new Dictionary<GameObject, Rigidbody>();

    private void Start()
    {
        // Only balls that exist when Start runs are cached.
        GameObject[] allBalls = GameObject.FindGameObjectsWithTag("Player");

        foreach (GameObject ball in allBalls)
        {
            rbDictionary.Add(ball, ball.GetComponent<Rigidbody>());
        }
    }

    void Update()
    {
        // 80 * 9 gives 720 degrees per second about local z, in the negative direction.
        lopasti.Rotate(Vector3.forward * -80 * 9 * Time.deltaTime);
    }

    private void OnTriggerStay(Collider other)
    {
        if (other.tag == "Player")
        {
            Rigidbody otherRb;
            if (!rbDictionary.TryGetValue(other.gameObject, out otherRb))
            {
                otherRb = other.GetComponent<Rigidbody>();
            }
            else
            {
                otherRb = rbDictionary[other.gameObject];
            }

            // An impulse is added on every physics step the ball stays inside, so the total push
            // grows with the time spent in the trigger.
            otherRb.AddForce(transform.forward * -force, ForceMode.Impulse);
        }
    }
}
