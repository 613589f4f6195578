/*
 * UI hooks: Reload forwards to Admins.ads.RestartNext, and DestroyParent destroys this object's
 * parent.
 */
using UnityEngine;

public class SubAdmins : MonoBehaviour
{
    public void Reload()
    {
        Admins.ads.RestartNext();
    }

    public void DestroyParent()
    {
        Destroy(transform.parent.gameObject);
    }
}
