/*
 * Drives the hole the player steers. Drag input becomes a per-step offset for the invisible invGO
 * target, and the rigidbody follows that target through a lerped MovePosition, while invGO is kept
 * inside an x/z box. The static controll instance is reached by bombs, triggers and the game
 * manager. The spheres list holds swallowed items, which are pulled toward transformObjectGravity
 * each physics step unless onBomb is set. StayTrigger, fed by the hole trigger, records swallowed
 * spheres and sets off bombs, and OnDestroySphere limits how many of them stay visible.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ZALRODEX_Control : MonoBehaviour
{
    public bool oldControls;

    public Rigidbody rb;
    public Transform invGO;
    Vector3 velocity;

    Vector3 previousPos;

    public Collider collider;

    public bool onBomb;

    /// <summary>
    /// G is the pull constant; each sphere gets G divided by its distance to the gravity point.
    /// </summary>
    public float G = 1;
    /// <summary>
    /// A swallowed sphere farther than this from the hole is teleported back to the hole's
    /// position.
    /// </summary>
    public float distanceObject = 7f;

    public Transform transformObjectGravity;
    public List<ZALRODEX_Sphere> spheres;

    [Space(10), Header("Destroyed Spheres")]
    public int count = 20;
    private Vector3 lastMousPos;
    Vector3 force;
    Vector3 forcePrepare;

    Vector3 lastPlanePos;

    [SerializeField]
    float sensitivity = 1f;

    /// <summary>
    /// Assigned in Awake, so the last controller to wake is the one every other script talks to.
    /// </summary>
    public static ZALRODEX_Control controll;

    public MeshRenderer meshColor;
    public MeshRenderer meshColor2;
    public Transform scaleHole;
    public Transform bottomHole;

    public List<GameObject> skins;
    /// <summary>
    /// Hides every skin and then shows only skins[id], so exactly one skin is visible; an id
    /// outside the list throws.
    /// </summary>
    public void SetSkin(int id)
    {
        for (int i = 0; i < skins.Count; i++)
        {
            skins[i].SetActive(false);
        }

        skins[id].SetActive(true);
    }

    private void Awake()
    {
        startPosition = transform.position;

        controll = this;

        // 0.03 gives about 33 physics steps per second. Time.deltaTime inside FixedUpdate returns
        // this value, so it scales the movement below.
        Time.fixedDeltaTime = 0.03f;
       
    }

    public void OnStartPosition()
    {
        transform.position = startPosition;
        invGO.position = startPosition;
    }

    /// <summary>
    /// This is the index of the oldest swallowed sphere not yet hidden; it only ever grows.
    /// </summary>
    int countSpheresDestroy;
    void Start()
    {
        previousPos = Vector3.zero;
    }

    public Vector3 startPosition;

    Vector3 currentMousePos;

    bool fake;
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.R))
        {
            // The R key reloads the active scene for quick restarts.
            UnityEngine.SceneManagement.SceneManager.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
        }

        // The press point is recorded here as well, because FixedUpdate, which runs InputUpdate,
        // may not run in the frame the button goes down; without it, the first drag step could
        // jump.
        if (Input.GetMouseButtonDown(0))
        {
            if (oldControls)
            {
                currentMousePos = Input.mousePosition;
            }
            else
            {
                // Converts the cursor to a fixed virtual range of ±465 by ±950 independent of
                // resolution. For example, x 810 on a 1080-wide screen gives (0.75 - 0.5) × 930 =
                // 232.5.
                currentMousePos.x = (Input.mousePosition.x / Screen.width - 0.5f) * 930;
                currentMousePos.y = (Input.mousePosition.y / Screen.height - 0.5f) * 1900;
            }

            lastMousPos = currentMousePos;
        }
    }

    void InputUpdate()
    {
        // In the Death and Menu states, drag input is ignored, so the hole stops responding.
        if (ZALRODEX_GameBehavior.instance.gameState == GameState.Death || ZALRODEX_GameBehavior.instance.gameState == GameState.Menu)
            return;

        if (oldControls)
        {
            currentMousePos = Input.mousePosition;
        }
        else
        {
            currentMousePos.x = (Input.mousePosition.x / Screen.width - 0.5f) * 930;
            currentMousePos.y = (Input.mousePosition.y / Screen.height - 0.5f) * 1900;
        }

        if (Input.GetMouseButtonDown(0))
        {
            lastMousPos = currentMousePos;
        }

        if (Input.GetMouseButton(0))
        {
            // The delta since the last step is negated, so the hole follows the drag direction.
            // Screen y becomes world z, and each axis is clamped to ±20; a 30-unit rightward drag
            // yields x = 20.
            forcePrepare = lastMousPos - currentMousePos;

            forcePrepare.x = Mathf.Clamp(-forcePrepare.x, -20, 20);
            forcePrepare.z = Mathf.Clamp(-forcePrepare.y, -20, 20);
            forcePrepare.y = 0;

            force = forcePrepare;

            // Resetting the anchor each step makes force a per-step delta rather than a total
            // offset from the press point.
            lastMousPos = currentMousePos;
            fake = true;
        }
    }

    private void FixedUpdate()
    {
        InputUpdate();

        // With force 20, sensitivity 1 and a 0.03 step, invGO moves 0.6 units in that step.
        invGO.Translate(force * Time.deltaTime * sensitivity);
        // Moving 25 × 0.03 = 0.75 of the remaining gap per step lets the body trail invGO smoothly
        // while still colliding physically.
        rb.MovePosition(Vector3.Lerp(transform.position, invGO.position, Time.deltaTime * 25));
        
        // Clearing force means invGO only moves on steps where the drag was read.
        force = Vector3.zero;

        // The box is x -10..10 and z -19..17. Crossing any edge restores the previous step's
        // position; previousPos starts at zero, so an out-of-box first step snaps to the origin.
        if (invGO.transform.position.z < -19)
        {
            invGO.transform.position = previousPos;
        }
        if (invGO.transform.position.z > 17)
        {
            invGO.transform.position = previousPos;
        }
        if (invGO.transform.position.x > 10)
        {
            invGO.transform.position = previousPos;
        }
        if (invGO.transform.position.x < -10)
        {
            invGO.transform.position = previousPos;
        }

        if (!onBomb)
        {
            for (int i = 0; i < spheres.Count; i++)
            {
                if (Vector3.Distance(spheres[i].transform.position, transform.position) > distanceObject)
                {
                    spheres[i].transform.position = transform.position;
                }

                Vector3 gravDirection = transformObjectGravity.position - spheres[i].transform.position;
                gravDirection.Normalize();
                // The pull weakens with distance: G = 1 at distance 2 gives a force of 0.5 along
                // the normalized direction.
                spheres[i].rb.AddForce(gravDirection * G / Vector3.Distance(transformObjectGravity.position, spheres[i].transform.position));
            }
        }

        // Stored after the bounds checks, so previousPos is always a position that passed them.
        previousPos = invGO.transform.position;
    }

    public void TimerCollider()
    {
        StartCoroutine(TimerColliderIE());
    }

    /// <summary>
    /// For one second, gravity pull is paused and the collider object is hidden, letting spheres
    /// drift free.
    /// </summary>
    IEnumerator TimerColliderIE()
    {
        onBomb = true;
        collider.gameObject.SetActive(false);

        yield return new WaitForSeconds(1);

        collider.gameObject.SetActive(true);

        onBomb = false;
    }

    /// <summary>
    /// Runs on both trigger enter and stay. Retagging to "Main Sphere" makes later calls skip the
    /// object, so each sphere is counted once.
    /// </summary>
    public void StayTrigger(Collider other)
    {
        if (other.tag == "Sphere")
        {
            other.tag = "Main Sphere";

            other.gameObject.layer = 24;

            TapticManager.Impact(ImpactFeedback.Light);

            // This counter feeds the game manager's progress slider and the level-passed check.
            ZALRODEX_GameBehavior.instance.currentCountLevelBlock++;

            other.transform.parent = null;

            // Shrinks the sphere by a random amount of up to 0.45. A scale of 1.0 becomes 0.55 to
            // 1.0 on all axes.
            float randomScaleChange = Random.Range(other.transform.localScale.x - 0.45f, other.transform.localScale.x);
            other.transform.localScale = new Vector3(randomScaleChange, randomScaleChange, randomScaleChange);

            spheres.Add(other.GetComponent<ZALRODEX_Sphere>());

            OnDestroySphere();
        }

        if (other.tag == "Bomb")
        {
            other.tag = "Main Sphere";

            other.gameObject.layer = 24;

            other.transform.parent = null;
            // A bomb is only retagged and set off; it is not added to spheres.
            other.GetComponent<ZALRODEX_Bomb>().Explosion();

            TapticManager.Impact(ImpactFeedback.Heavy);
        }
    }

    /// <summary>
    /// Hides one sphere, the oldest visible one, whenever the visible count reaches count. With
    /// count 20, adding the 20th sphere hides index 0, so 19 stay visible.
    /// </summary>
    public void OnDestroySphere()
    {
        if ((spheres.Count - countSpheresDestroy) >= count)
        {
            spheres[countSpheresDestroy].gameObject.SetActive(false);
            countSpheresDestroy++;
        }
    }
}
