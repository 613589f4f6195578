/*
 * Moves objects between two configured layers as they enter and leave its trigger, with the tag
 * choosing what changes. Bombs that enter also become non-kinematic and are detached from their
 * parent, so they move freely. Power objects swap between layers 19 and 18. While one is inside,
 * Admins.ads.detonatorRun is off, which pauses DetonatorControl, and leaving turns it back on.
 */
using UnityEngine;

namespace BB2 {
    public class ObjectsCtrl : MonoBehaviour {
        public int LayerOnEnter;
        public int LayerOnExit;
        private LevelBased lb;

        public GameObject boom;

        private bool startKinematic;
        void Start() {

            lb = FindObjectOfType<LevelBased>();
        }

        // Update is called once per frame
        void Update() {
            
        }

        private void OnTriggerEnter(Collider other) {
            // For objects tagged change, the layer switch applies to the parent, not the tagged
            // object.
            if (other.gameObject.tag == "change") {
                other.transform.parent.gameObject.layer = LayerOnEnter;
            }
            else if (other.gameObject.tag == "Bomb") {
                other.gameObject.layer = LayerOnEnter;
                other.gameObject.GetComponent<Rigidbody>().isKinematic = false;
                other.gameObject.transform.SetParent(null);
            }
            else if (other.gameObject.tag == "Player" && other.transform.childCount == 0) {
                other.gameObject.layer = LayerOnEnter;
            }
            else if (other.gameObject.tag == "coin") {
                other.gameObject.layer = LayerOnEnter;    
            }else if(other.gameObject.tag == "power") {
                other.gameObject.layer = 19;
                Admins.ads.detonatorRun = false;
            }
        }
        private void OnTriggerExit(Collider other) {
            if (other.gameObject.tag == "change") {
                other.transform.parent.gameObject.layer = LayerOnExit;
            }
            else if (other.gameObject.tag == "Bomb") {
                other.gameObject.layer = LayerOnExit;
            }else if(other.gameObject.tag == "Player" && other.transform.childCount == 0) {
                other.gameObject.layer = LayerOnExit;
            }
            else if (other.gameObject.tag == "coin") {
                other.gameObject.layer = LayerOnExit;
            }else if(other.gameObject.tag == "power") {
                other.gameObject.layer = 18;
                Admins.ads.detonatorRun = true;
            }
        }
    }
}
