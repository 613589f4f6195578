/*
 * Detaches a particle effect from its parent when enabled and polls every half second until it and
 * its children stop, then deactivates or destroys it by OnlyDeactivate.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoDestructShuriken : MonoBehaviour
{
		public bool OnlyDeactivate;
		private ParticleSystem ps;
 
		void Awake ()
		{
				ps = GetComponent<ParticleSystem> ();
		}
 
		void OnEnable ()
		{	
				this.transform.parent = null;
				// Restarting on each enable keeps a reused object from running two polls.
				StopAllCoroutines();			
				StartCoroutine ("CheckIfAlive");
		}
 
		IEnumerator CheckIfAlive ()
		{
				while (ps!= null) {
						yield return new WaitForSeconds (0.5f);
						if (!ps.IsAlive (true)) {
								if (OnlyDeactivate) {
										this.gameObject.SetActive (false);
										this.transform.parent = null;
										break;
								} else
										GameObject.Destroy (this.gameObject);
								break;
						}
				}
		}

		void OnDisable()
		{
			
		}
}
