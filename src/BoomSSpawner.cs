/*
 * Every 1.5 seconds, without end, drops a bomb from height 10 at a random spot, registers its
 * Rigidbody in Magnite's shared dictionary and gives it a random spin.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BoomSSpawner : MonoBehaviour
{

	public GameObject bomb;
	public float[] time;

    void Start()
    {
			
        StartCoroutine(spawnBomb());
    }

	 IEnumerator spawnBomb()
	{
		while (true) {
			yield return new WaitForSeconds (1.5f);
            GameObject newBomb = Instantiate(bomb);
			Vector3 rndPos;
			rndPos.x = Random.Range (-3, 3);
			rndPos.z = Random.Range(-5,5);
			rndPos.y = 10;
			newBomb.transform.position = rndPos;
            var rb = newBomb.GetComponent<Rigidbody>();
            // Keyed by the freshly created instance, so Add never meets an existing key.
            Magnite.rbDictionary.Add(newBomb, rb);

            rb.AddTorque (Random.Range (-200, 200), Random.Range (-200, 200), Random.Range (-200, 200), ForceMode.Impulse);
		}
	}
}
