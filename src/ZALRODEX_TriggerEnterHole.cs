/*
 * Forwards each collider that enters or stays in this trigger to the hole controller's
 * StayTrigger. The controller is fetched in Start, after its Awake has set controll.
 */
using UnityEngine;

public class ZALRODEX_TriggerEnterHole : MonoBehaviour
{
    ZALRODEX_Control control;

    void Start()
    {
        control = ZALRODEX_Control.controll;
    }

    private void OnTriggerEnter(Collider other)
    {
        control.StayTrigger(other);
    }

    private void OnTriggerStay(Collider other)
    {
        control.StayTrigger(other);
    }
}
