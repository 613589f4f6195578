/*
 * Tracks the blocks inside the hole trigger and keeps IdleAdmin's count in step. A child collider
 * tagged "change" marks its parent as a block, which is listed, relayered and counted on entry,
 * and dropped and counted out on exit. HoleBang empties the hole at once, throwing every held
 * block out with an upward impulse and resetting the count.
 */
using System.Collections.Generic;
using UnityEngine;

public class IdleEnterExit : MonoBehaviour
{
    public GameObject ps;
    Vector3 normalSize = new Vector3(0.8f, 0.8f, 0.8f);
    Vector3 minSize = new Vector3(0.6f, 0.6f, 0.6f);

    public int LayerOnEnter;
    public int LayerOnExit;

    List<GameObject> objs;

    void Start()
    {
        objs = new List<GameObject>();
    }

    Coroutine corBomb;

    public void HoleBang(GameObject bomb)
    {
        Instantiate(ps, bomb.transform.position, Quaternion.identity);
        Destroy(bomb);
        Vector3 force = new Vector3(3, 30, 3);
        foreach (var item in objs)
        {
            // Thrown blocks move to layer 27 and return to the Player tag, so the exit handler
            // treats them as ordinary blocks.
            item.layer = 27;
            item.tag = "Player";
            item.GetComponent<Rigidbody>().AddForce(force, ForceMode.Impulse);
         }
        // The count is set to zero directly instead of being decremented once per block.
        IdleAdmin.instance.CurrentBlocks = 0;

        objs.Clear();
        corBomb = null;
    }

    private void OnTriggerEnter(Collider other)  
    {
        if(other.gameObject.tag == "change")
        {
            GameObject part = other.transform.parent.gameObject;
            objs.Add(part);
            part.layer = LayerOnEnter;
            // Holds at most 45 objects; the oldest is destroyed and counted out once the list
            // exceeds that.
            if (objs.Count > 45)
            {
                Destroy(objs[0]);
                objs.RemoveAt(0);
                IdleAdmin.instance.CurrentBlocks--;
            }
            IdleAdmin.instance.CurrentBlocks++;

            // Player blocks shrink to 0.6 and are retagged PlayerInside, the tag IdleDeathOnExit
            // watches for.
            if (part.tag == "Player")
            {
                part.transform.localScale = minSize;
                part.tag = "PlayerInside";
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "change")
        {
            GameObject part = other.transform.parent.gameObject;
            // Only parts tagged Player, such as those HoleBang retagged, get their normal size
            // back here.
            if (part.tag == "Player")
            {
                part.transform.localScale = normalSize;
            }
            // Only a held object counts out; those thrown out by HoleBang were counted out there.
            if (objs.Remove(part))
                IdleAdmin.instance.CurrentBlocks--;
            part.layer = LayerOnExit;
        }
    }
}
