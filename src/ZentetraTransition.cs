/*
 * Start reads GameController.gameController.version to decide whether the sequence is active,
 * precomputes gate targets 1.1 units outward on x, and hides one plane or the other. FixedUpdate
 * runs only while Admins.ads.transition is set, working in phases flagged by firstPosChange and
 * secondPosChange. The hole first moves to x 0, then moves faster toward finalPosForHole while the
 * camera heads to its end point. Once the hole is there, the duplicate gates close and RestartNext
 * is called.
 */
using UnityEngine;

/// <summary>
/// Level exit of the zentetraTransition version: gates open, the hole is centred on x then driven to a fixed end point, the
/// camera follows, then the next level loads.
/// </summary>
public class ZentetraTransition : MonoBehaviour
{
    public Transform gates1;
    public Transform gates2;
    public Transform duplGates1;
    public Transform duplGates2;
    public Transform cam;
    public Transform hole;

    Vector3 posForGates1;
    Vector3 posForGates2;

    Vector3 duplPosForGates1;
    Vector3 duplPosForGates2;

    Vector3 posForHole;
    Vector3 finalPosForHole;
    Vector3 finalPosForCam;

    Vector3 oldPosForGates1;
    Vector3 oldPosForGates2;

    bool firstPosChange;
    bool secondPosChange;

    bool thisVersion;

    Vector3 offset;

    public GameObject plane2;
    public GameObject bbPlane2;

    private void Start()
    {
        if (GameController.gameController.version == Vers.zentetraTransition)
        {
            plane2.SetActive(false);
            thisVersion = true;
            finalPosForHole  = new Vector3(0, -0.01114082f, 57.99146f);
            finalPosForCam= new Vector3(0, 13.69886f, 47.87146f);
            // Gates 1 move by -1.1 on local x and gates 2 by +1.1; x values of 0.5 and -0.5 give
            // targets of -0.6 and 0.6.
            posForGates1 = new Vector3(gates1.localPosition.x - 1.1f, gates1.localPosition.y, gates1.localPosition.z);
            posForGates2 = new Vector3(gates2.localPosition.x + 1.1f, gates2.localPosition.y, gates2.localPosition.z);

            duplPosForGates1 = new Vector3(duplGates1.localPosition.x - 1.1f, duplGates1.localPosition.y, duplGates1.localPosition.z);
            duplPosForGates2 = new Vector3(duplGates2.localPosition.x + 1.1f, duplGates2.localPosition.y, duplGates2.localPosition.z);

            // Only the duplicate gates have their start recorded, since only they move back at the
            // end.
            oldPosForGates1 = duplGates1.localPosition;
            oldPosForGates2 = duplGates2.localPosition;
        }
        else
        {
            bbPlane2.SetActive(false);
        }
    }

    /// <summary>
    /// Units per second for the hole and camera; raised to 25 once the hole reaches x 0.
    /// </summary>
    float speed = 5;
    private void FixedUpdate()
    {
        if (thisVersion)
        {
            if (Admins.ads.transition)
            {
                if (hole.position.z < 10)
                {
                    gates1.localPosition = Vector3.MoveTowards(gates1.localPosition, posForGates1, Time.deltaTime * 4);
                    gates2.localPosition = Vector3.MoveTowards(gates2.localPosition, posForGates2, Time.deltaTime * 4);

                    duplGates1.localPosition = Vector3.MoveTowards(duplGates1.localPosition, duplPosForGates1, Time.deltaTime* 4);
                    duplGates2.localPosition = Vector3.MoveTowards(duplGates2.localPosition, duplPosForGates2, Time.deltaTime* 4);
                }

                if (!firstPosChange)
                {
                    // On the first transition step, gravity is raised to -120 on y and the hole's
                    // target is its own position with x zeroed, so it first slides sideways onto
                    // the centre line.
                    Physics.gravity = new Vector3(0, -120, 0);
                    offset = cam.position - hole.position;
                    offset.x = 0;
                    posForHole = hole.position;
                    posForHole.x = 0;

                  
                    firstPosChange = true;
                }

                if (!secondPosChange)
                {
                    // An exact comparison works here because MoveTowards returns the target itself
                    // once it is within one step.
                    if (hole.position.x == 0)
                    {
                        posForHole = finalPosForHole;
                        secondPosChange = true;

                        speed = 25;
                    }
                }

                if (secondPosChange)
                {
                    cam.position = Vector3.MoveTowards(cam.position, finalPosForCam, Time.deltaTime * speed);
                }

                // MoveTowards lands exactly on the target and Vector3 equality allows a small
                // tolerance, so this holds once the hole arrives.
                if(hole.position == finalPosForHole)
                {
                    // The duplicate gates close at 1 unit per second, a quarter of their opening
                    // speed.
                    duplGates1.localPosition =  Vector3.MoveTowards(duplGates1.localPosition, oldPosForGates1, Time.deltaTime);
                    duplGates2.localPosition = Vector3.MoveTowards(duplGates2.localPosition, oldPosForGates2, Time.deltaTime);
                  
                    // The level moves on only after the second duplicate gate is back and the
                    // camera has arrived.
                    if (duplGates2.localPosition == oldPosForGates2 && cam.position == finalPosForCam)
                    {
                        Admins.ads.RestartNext();
                    }
                }

                // The hole moves last, so the checks above see its position from the previous
                // step; at speed 25 and a 0.02 s step it advances 0.5 units.
                hole.position = Vector3.MoveTowards(hole.position, posForHole, Time.deltaTime*speed);
            }
        }
    }
}
