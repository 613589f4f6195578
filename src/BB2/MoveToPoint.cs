/*
 * Moves the object along the points waypoints, using empty as a steering helper. Each frame the
 * helper turns toward the current point, steps forward by speed, and the object copies its
 * position. Within 0.1 of the point, the index advances, and the motion pauses while
 * Admins.ads.win is set.
 */
using System;
using UnityEngine;

namespace BB2
{
    public class MoveToPoint : MonoBehaviour
    {
        public bool onStart = true;
        public float speed = 4f;
        public bool poKrugu = true;
        public Transform[] points;
        public Transform empty;
        int i;
        float dist;
        // Start is called before the first frame update
        void Start()
        {
            i = 0;
            transform.position = points[0].position;
            empty.transform.position = transform.position;
        }

        // Update is called once per frame
        void Update()
        {
            if (!Admins.ads.win)
            {
                empty.LookAt(points[i]);
                empty.Translate(Vector3.forward * Time.deltaTime * speed);
                transform.position = empty.position;

                dist = Vector3.Distance(transform.position, points[i].position);
                if (dist < 0.1f)
                {
                    i++;
                    if (i > points.Length - 1)
                    {
                        if (poKrugu == true)
                        {
                            // For A, B, C this gives C, B, A, so the object heads back the way it
                            // came. The first target is C, where it already stands, and it reaches
                            // that at once.
                            Array.Reverse(points);
                        }
                        i = 0;


                    }
                }
            }
        }
    }
}
