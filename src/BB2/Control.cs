/*
 * Drives a player body by pointer drags through a proxy transform, invGO. Update reloads the scene
 * on R and records where a press starts. While Admins.ads shows no loss, no win and move set,
 * FixedUpdate calls InputUpdate to turn the drag since the last step into a clamped force. It then
 * moves invGO by that force and eases the rigidbody toward invGO. Leaving the allowed area snaps
 * invGO back, and ring triggers return it to the last recorded entry point.
 */
using UnityEngine;

namespace BB2
{
    public class Control : MonoBehaviour
    {
        public bool oldControls;
        [SerializeField] [Range(0.0F, 3.0F)] private float sensitivity = 1.0f;
        [SerializeField] [Range(0.0F, 100.0F)] private float radius = 1.0f;
        public Rigidbody rb;
        public Transform invGO;
        Vector3 previousPos;
        Vector3 velocity;
        Vector3 lastMousPos;
        Vector3 force, forcePrepare;
        Vector3 lastPlanePos;
        Vector3 currentMousePos;
        bool fake;
        // Use this for initialization
        void Start()
        {
            previousPos = Vector3.zero;
        }

        // Update is called once per frame
        void Update()
        {
            if (Input.GetKey(KeyCode.R))
            {
                UnityEngine.SceneManagement.SceneManager.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
            }
            if (Input.GetMouseButtonDown(0))
            {
                if (oldControls)
                {
                    currentMousePos = Input.mousePosition;
                }
                else
                {
                    // Maps the pointer to a span of 930 by 1900 centred on the screen, so a press
                    // three quarters across the width gives x = (0.75 - 0.5) * 930 = 232.5.
                    currentMousePos.x = ((Input.mousePosition.x / Screen.width) - 0.5f) * 930;
                    currentMousePos.y = ((Input.mousePosition.y / Screen.height) - 0.5f) * 1900;
                }
                lastMousPos = currentMousePos;
            }




        }

        void InputUpdate()
        {
            if (!Admins.ads.lose && !Admins.ads.win && Admins.ads.move)
            {
                if (oldControls)
                {
                    currentMousePos = Input.mousePosition;
                }
                else
                {
                    currentMousePos.x = ((Input.mousePosition.x / Screen.width) - 0.5f) * 930;
                    currentMousePos.y = ((Input.mousePosition.y / Screen.height) - 0.5f) * 1900;
                }
                if (Input.GetMouseButtonDown(0))
                {
                    lastMousPos = currentMousePos;
                }
                if (Input.GetMouseButton(0))
                {
                    // Dragging right or up gives positive x or z, and each axis is clamped to
                    // -20..20. lastMousPos is then moved to the current position, so the next step
                    // measures only new movement.
                    forcePrepare = lastMousPos - currentMousePos;
                    forcePrepare.x = Mathf.Clamp(-forcePrepare.x, -20f, 20f);
                    forcePrepare.z = Mathf.Clamp(-forcePrepare.y, -20f, 20f);
                    forcePrepare.y = 0;

                    force = forcePrepare;
                    lastMousPos = currentMousePos;
                    fake = true;
                }
            }
        }

        void FixedUpdate()
        {
            if (!Admins.ads.lose && !Admins.ads.win && Admins.ads.move)
            {
                InputUpdate();


                // Inside FixedUpdate, Time.deltaTime is the fixed step, so with sensitivity 1 and
                // a 0.02 s step a force of 20 moves invGO 0.4 units. Force is then cleared, so
                // each drag step acts once.
                invGO.Translate(force * Time.deltaTime * sensitivity);
                rb.MovePosition(Vector3.Lerp(transform.position, invGO.position, Time.deltaTime * 25));
                force = Vector3.zero;

                // Outside z from -10 to 5 or x from -4 to 4, invGO returns to where it was after
                // the last step.
                if (invGO.transform.position.z < -10f)
                {
                    invGO.transform.position = previousPos;
                }
                else if (invGO.transform.position.z > 5f)
                {
                    invGO.transform.position = previousPos;
                }
                else if (invGO.transform.position.x > 4f)
                {
                    invGO.transform.position = previousPos;
                }
                else if (invGO.transform.position.x < -4f)
                {
                    invGO.transform.position = previousPos;
                }



                previousPos = invGO.transform.position;
            }
        }



        void OnTriggerEnter(Collider other)
        {
            if (other.tag == "ringIn")
            {
                lastPlanePos = transform.position;

            }
        }
        /// <summary>
        /// While the body touches a ring, invGO is held at the position taken when a ringIn trigger
        /// was last entered, so the body is drawn back there.
        /// </summary>
        void OnTriggerStay(Collider other)
        {
            if (other.tag == "ring")
            {
                invGO.position = lastPlanePos;
            }
        }
    }
}
