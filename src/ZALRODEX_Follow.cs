/*
 * Each LateUpdate places its object at (center + offcet) scaled by (distance + distanceMargins),
 * or, once startAnimation is set, eases it toward transformAnima. Other scripts reach it through
 * the static follow.
 */
using UnityEngine;

public class ZALRODEX_Follow : MonoBehaviour {

    public Vector3 center;

    public Vector3 offcet;

    public float distance = 1;

    public float distanceMargins;

    public static ZALRODEX_Follow follow;

    public Transform transformAnima;

    public bool startAnimation;

    private void Awake() {

        follow = this;
        UpdateMargins();
    }

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void LateUpdate () {
        
        if (startAnimation) {
            // Each frame covers a deltaTime fraction of the remaining gap, so the motion slows as
            // it closes in.
            transform.position = Vector3.Lerp(transform.position, transformAnima.position, 1f * Time.deltaTime);
        }
        else {
            transform.position = (center + offcet) * (distance + distanceMargins);
        }
    }

    public void UpdateMargins() {
        // Tall screens add 0.18 to the scale factor; distance 1 becomes 1.18, pushing the object
        // farther from the origin.
        if ((float)Screen.height / Screen.width > 2) {
            distanceMargins = 0.18f;
        } else {
            distanceMargins = 0f;
        }
    }
}
