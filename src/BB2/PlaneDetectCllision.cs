/*
 * Holds a coll reference; its collision handler has an empty body.
 */
using UnityEngine;

namespace BB2 {
    public class PlaneDetectCllision : MonoBehaviour {
        public GameObject coll;
        private void OnCollisionEnter(Collision collision) {
        }
    }
}
