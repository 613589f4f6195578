/*
 * Grows a trigger by 20 units per second and deactivates it once scale passes 5, a quarter second;
 * touched Player and coin objects turn non-kinematic and get an explosion impulse.
 */
using UnityEngine;

public class ExplosionBoom : MonoBehaviour
{

	Vector3 size = Vector3.zero;

	float speed = 20;

	void Update ()
	{
		size.x += Time.deltaTime * speed;
		size.y += Time.deltaTime * speed;
		size.z += Time.deltaTime * speed;
		transform.localScale = size;

		if (size.x > 5)
			gameObject.SetActive (false);
	}

	void OnTriggerEnter (Collider other)
	{
		if (other.tag == "Player" || other.tag == "coin") {
			var item = other.GetComponent<Rigidbody> ();
			item.isKinematic = false;
			item.AddExplosionForce (25, transform.position, 7, 2, ForceMode.Impulse);
		}
	}
}
