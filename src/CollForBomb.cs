/*
 * Forwards each trigger contact with a Bomb-tagged collider to the first ObjectsCtrl found,
 * passing that collider.
 */
using UnityEngine;

public class CollForBomb : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }

    private void OnTriggerEnter(Collider other)
    {
        
        if (other.tag == "Bomb") {

               
            FindObjectOfType<ObjectsCtrl>().StartCorBoom(other);  

        }

    }

}
