/*
 * Destroys its GameObject timeToDestroy seconds after Start, through a coroutine that waits and
 * then calls Destroy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace BB2
{
    public class Destroyer : MonoBehaviour
    {
        public float timeToDestroy;
        // Start is called before the first frame update
        void Start()
        {
            StartCoroutine(Destr());
        }
        IEnumerator Destr()
        {
            yield return new WaitForSeconds(timeToDestroy);
            Destroy(gameObject);
        }


    }
}
