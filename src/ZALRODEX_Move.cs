/*
 * Spins the object about Y and/or walks it along points, idling while onStartGame is set and
 * Admins.ads.move is false. Movement goes through a helper transform that turns toward the current
 * point and steps forward, and the object copies the helper's position.
 */
using UnityEngine;

public class ZALRODEX_Move : MonoBehaviour {

    public bool onStartGame = true;
    [Header("Rotation")]

    public bool onRotation = true;

    public float speedRotation = 10f;

    [Header("Move Points")]

    public bool onMove;

    public float speedMove = 4f;

    public Transform[] points;

    Transform empty;

    public bool onLoop = true;

    int i;

    float dist;

    private void Awake() {

        if (onMove) {
            // The helper is created only when onMove is set, and Update uses it only in that case.
            empty = new GameObject("Empty").transform;
            empty.transform.position = transform.position;
        }
    }
    // Use this for initialization
    void Start() {

        if (onMove) {
            i = 0;
            // Starting exactly on point 0 means the first moving frame finds it within 0.1 and
            // moves on to point 1.
            transform.position = points[0].position;
            empty.transform.position = transform.position;
        }
    }




	
	// Update is called once per frame
	void Update () {

        if (onStartGame && !Admins.ads.move) {
            return;
        }

        if (onRotation) {
            transform.eulerAngles += new Vector3(0f, Time.deltaTime * speedRotation, 0f);
        }

        if (onMove) {
            empty.LookAt(points[i]);
            empty.Translate(Vector3.forward * Time.deltaTime * speedMove);
            transform.position = empty.position;

            dist = Vector3.Distance(transform.position, points[i].position);

            // Arrival uses a 0.1 tolerance rather than exact equality.
            if (dist < 0.1f) {
                i++;

                if (i > points.Length - 1) {
                    // Without looping, the array is reversed in place so the object walks back
                    // along the path. Index 0 is then the point it stands on, so it moves on at
                    // once.
                    if (!onLoop) {
                        System.Array.Reverse(points);
                    }
                    i = 0;
                }
            }
        }
    }
}
