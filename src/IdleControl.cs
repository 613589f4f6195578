/*
 * Drags a physics body with the mouse. Each fixed step, the drag delta moves a guide transform,
 * invGO, and the Rigidbody is eased toward it.
 */
using UnityEngine;

public class IdleControl : MonoBehaviour
{
    [SerializeField, Range(0f, 3f)]
    private float sensitivity = 1f;

    [SerializeField, Range(0f, 100f)]
    private float radius = 1f;
    public Rigidbody rb;

    public Transform invGO;

    float x;
    float z;

    float a;
    float b;

    Vector3 previousPos;

    Vector3 velocity;

    Vector3 lastMousPos;

    Vector3 force;

    Vector3 forcePrepare;

    Vector3 lastPlanePos;

    Vector3 currentMousePos;

    void Start()
    {
        force = Vector3.zero;
        currentMousePos = Vector3.zero;
        previousPos = forcePrepare = Vector3.zero;
        // The cursor is mapped to a centred 830 by 1800 space, so crossing a tenth of the screen
        // width is 83 units.
        currentMousePos.x = ((Input.mousePosition.x / Screen.width) - 0.5f) * 830;
        currentMousePos.y = ((Input.mousePosition.y / Screen.height) - 0.5f) * 1800;
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            currentMousePos.x = ((Input.mousePosition.x / Screen.width) - 0.5f) * 830;
            currentMousePos.y = ((Input.mousePosition.y / Screen.height) - 0.5f) * 1800;

            // Resetting the anchor on press keeps the first drag delta from including movement
            // made while the button was up.
            lastMousPos = currentMousePos;
        }
    }

    bool fake;

    void InputUpdate()
    {
        currentMousePos.x = ((Input.mousePosition.x / Screen.width) - 0.5f) * 830;
        currentMousePos.y = ((Input.mousePosition.y / Screen.height) - 0.5f) * 1800;

        if (Input.GetMouseButtonDown(0))
        {
            lastMousPos = currentMousePos;
        }

        if (Input.GetMouseButton(0))
        {
            forcePrepare = lastMousPos - currentMousePos;
            // Screen x drives world x and screen y drives world z, each clamped to ±20 per step,
            // so an 83-unit move is cut to 20.
            forcePrepare.x = Mathf.Clamp(-forcePrepare.x, -20, 20);
            forcePrepare.z = Mathf.Clamp(-forcePrepare.y, -20, 20);
            forcePrepare.y = 0;

            force = forcePrepare;
            lastMousPos = currentMousePos;

            fake = true;
        }
    }

    private void FixedUpdate()
    {
        InputUpdate();
        invGO.Translate(force * Time.deltaTime * sensitivity);


        // Inside FixedUpdate, deltaTime is the fixed step; at 0.02 s the body covers 28% of the
        // gap to invGO per step.
        rb.MovePosition(Vector3.Lerp(transform.position, invGO.position, Time.deltaTime * 14));

        // force is cleared so the guide moves only on steps that saw a drag.
        force = Vector3.zero;
        previousPos = invGO.transform.position;
    }
}
