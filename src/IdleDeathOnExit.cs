/*
 * Moves any collider tagged PlayerInside that leaves this trigger to bottomPoint's position.
 */
using UnityEngine;

public class IdleDeathOnExit : MonoBehaviour
{
    public Transform bottomPoint;

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    private void OnTriggerExit(Collider other)
    {
        if(other.tag == "PlayerInside")
        {
            other.transform.position = bottomPoint.position;
        }
    }
}
