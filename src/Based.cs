/*
 * Trigger volume that reacts to what enters and leaves it: entering objects spawn a particle burst
 * tinted with their material, a "power" object detonates every listed bomb at radius 4, and a
 * "Bomb" is destroyed with haptics, a camera shake and a logged loss.
 */
using System.Collections.Generic;
using UnityEngine;
using BoomBomb = BB2.BoomBomb;

public class Based : MonoBehaviour
{
	public List<BoomBomb> bombs = new List<BoomBomb>();
	public ParticleSystem ps;
	bool oneShake;

	public void BombBang ()
	{
		for (int i = 0; i < bombs.Count; i++) {

			bombs [i].radius = 4f;
			bombs [i].Boom ();
		}
	}

	private void OnTriggerExit (Collider other)
	{
		if (other.tag == "Player" && other.gameObject.layer != 15) {
			other.gameObject.SetActive (false);
		}
	}

	private void OnTriggerEnter (Collider other)
	{
		if (other.tag == "power")
			BombBang ();
		// While the volume has fewer than six children any tag gets a burst; coin, Bomb and power
		// get one regardless.
		if (transform.childCount < 6 || other.tag == "coin" || other.tag == "Bomb" || other.tag == "power") {
			if (other.tag != "change") {
				var obj = Instantiate<ParticleSystem> (ps, transform);
				if (other.tag != "power" || other.tag == "Player")
					obj.GetComponent<ParticleSystemRenderer>().material = other.GetComponent<MeshRenderer>().material;
				else
					obj.GetComponent<ParticleSystemRenderer>().material = other.transform.GetChild(0).GetComponent<MeshRenderer>().material;
			}
		}
			if (other.tag == "Bomb") {
				Destroy (other.gameObject);
			TapticManager.Notification (NotificationFeedback.Error);
				CameraShaker.Instance.ShakeOnce (3f, 2f, 0.1f, 1f);
				oneShake = true;
				Debug.LogError ("Lose");
			}
	}
}
