/*
 * Pulls Player and Bomb rigidbodies that stay in its trigger toward a point half a unit below its
 * centre. Setting RangeActive reruns Start. On true, Start enlarges the object, shows the
 * particles, flashes the fever object and starts a timer. The timer later sets RangeActive false,
 * and that second Start run restores the normal size. LevelBased calls Init once after the level
 * exists and turns range mode on when its burst counter is exceeded.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace BB2 {
    public class Magnite : MonoBehaviour {

        public GameObject ps;
        public GameObject fever;
        private bool rangeActive;
        /// <summary>
        /// Assigning the property, unlike the field, applies the mode at once by calling Start.
        /// </summary>
        public bool RangeActive {
            get {
                return rangeActive;
            }
            set {
                rangeActive = value;
                Start();
            }
        }
        /// <summary>
        /// Caches each registered object's Rigidbody so physics steps avoid GetComponent.
        /// </summary>
        Dictionary<GameObject, Rigidbody> rbDictionary = new Dictionary<GameObject, Rigidbody>();
        Vector3 rangeNormal = new Vector3(1.3f,0.09f,1.3f);
        /// <summary>
        /// Range mode widens the object in X and Z from 1.3 to 1.9 and keeps Y.
        /// </summary>
        Vector3 rangePower = new Vector3(1.9f, 0.09f, 1.9f);
        private void Start() {
            if (rangeActive) {
                transform.localScale = rangePower;
                ps.SetActive(true);
                // A new power mode restarts the timers and the particle loops of an earlier one.
                StopAllCoroutines();
                ps.GetComponent<ParticleSystem>().loop = true;
                ps.transform.GetChild(0).GetComponent<ParticleSystem>().loop = true;
                StartCoroutine(rangeOff());
                StartCoroutine(feverSystem());
                return;
            }
            transform.localScale = rangeNormal;
            ps.SetActive(false);
        }
        IEnumerator feverSystem() {
            // Flicker: on 0.1 s, off 0.01 s, on 0.03 s, off 0.1 s, then on 1.3 s before turning
            // off.
            fever.SetActive(true);
            yield return new WaitForSeconds(0.1f);
            fever.SetActive(false);
            yield return new WaitForSeconds(0.01f);
            fever.SetActive(true);
            yield return new WaitForSeconds(0.03f);
            fever.SetActive(false);
            yield return new WaitForSeconds(0.1f);
            fever.SetActive(true);
            yield return new WaitForSeconds(1.3f);
            fever.SetActive(false);
        }
        IEnumerator rangeOff() {
            // Range mode lasts 3.7 s with looping particles, then 1.5 s more while the last
            // particles finish, 5.2 s in total.
            yield return new WaitForSeconds(5f-1.3f);
            ps.GetComponent<ParticleSystem>().loop = false;
            ps.transform.GetChild(0).GetComponent<ParticleSystem>().loop = false;
            yield return new WaitForSeconds(1.5f);
            RangeActive = false;
        }

        public void Init() {
            GameObject[] player = GameObject.FindGameObjectsWithTag("Player");
            for (int i = 0; i < player.Length; i++) {
                // Dictionary.Add throws on a repeated key, so Init must run only once.
                rbDictionary.Add(player[i], player[i].GetComponent<Rigidbody>());
            }
            GameObject[] bombs = GameObject.FindGameObjectsWithTag("Bomb");
            for (int i = 0; i < bombs.Length; i++) {
                rbDictionary.Add(bombs[i], bombs[i].GetComponent<Rigidbody>());
            }
        }
        private void OnTriggerStay(Collider other) {
            if (other.tag == "Player"||other.tag=="Bomb") {
                Rigidbody rb;
                // Objects not registered by Init fall back to GetComponent on each step.
                if (!rbDictionary.TryGetValue(other.gameObject, out rb)) {
                    rb = other.GetComponent<Rigidbody>();
                }
                else {
                    rb = rbDictionary[other.gameObject];
                }
                Vector3 center = transform.position;
                center.y = transform.position.y - 0.5f;
                Vector3 direction = center - other.transform.position;
                // Dividing by the distance gives a unit vector, so pull strength does not grow
                // with distance.
                direction = direction / (center - other.transform.position).magnitude;
                if(other.tag == "Bomb") {
                    // Bombs get a weak pull of 5; Player blocks get 70 as a mass-scaled force, or
                    // 170 as a mass-independent acceleration in range mode.
                    rb.AddForce(direction * 5,ForceMode.Force);
                }
                else {
                    if (!rangeActive) {
                        rb.AddForce(direction * 70, ForceMode.Force);
                    }
                    else {
                        rb.AddForce(direction * 170, ForceMode.Acceleration);
                    }
                }
            }
        }

    }
}
