/*
 * Steers a rigidbody around a loop of waypoints taken from the children of a parent object.
 * GetPoints must run first: it stores the waypoints and the body and seeds the heading, and until
 * then rb is null, so both update loops skip. Update retargets the heading each frame and eases
 * the applied heading toward it. FixedUpdate pushes the body along that eased heading and caps its
 * speed, and all of this pauses while Running is false.
 */
using UnityEngine;

namespace BB2 {
    public class DetonatorControl : MonoBehaviour {

        public LevelInfo li;
        public Transform[] points;
        public int pointIndex = 1;
        public Rigidbody rb;
        private Vector3 direction;
        private Vector3 directionCurr;
        protected virtual bool Running => Admins.ads.detonatorRun;

        void Start() {
            
        }
        public void GetPoints() => GetPoints(li.pointsParent, li.rb);

        /// <summary>
        /// GetComponentsInChildren includes the parent's own Transform at index 0, so waypoint
        /// indices start at 1 and the parent is never a target.
        /// </summary>
        protected void GetPoints(GameObject pointsParent, Rigidbody body) {
            points = pointsParent.transform.GetComponentsInChildren<Transform>();
            rb = body;
            
            direction = points[pointIndex].transform.position - rb.transform.position;
            direction = direction / direction.magnitude;
            direction = direction.normalized;
            directionCurr = direction;
        }

        // Update is called once per frame
        void Update() {
            if(rb != null && Running) {
                direction = points[pointIndex].transform.position - rb.transform.position;
                direction = direction / direction.magnitude;
                direction = direction.normalized;
                if(Vector3.Distance(rb.transform.position, points[pointIndex].transform.position) < 0.7f) {
                    pointIndex++;
                    // After the last child the index wraps to 1, not 0, so the route loops over
                    // the children only.
                    if(pointIndex > points.Length - 1) {
                        pointIndex = 1;
                    }
                }

                // At 60 fps, 0.016 * 3 closes about 5% of the gap per frame, so turns are gradual.
                directionCurr = Vector3.Lerp(directionCurr,direction,Time.deltaTime * 3);
                Debug.Log(directionCurr.magnitude - direction.magnitude);
            }
        }
        private void FixedUpdate() {
            if (rb != null&&Running) {
                rb.AddForce(directionCurr * 100);
                if(rb.velocity.magnitude > 1) {
                    rb.velocity = Vector3.ClampMagnitude(rb.velocity,1);
                }
            }
        }
    }
}
