/*
 * Waits four seconds after start, then shrinks the transform toward zero each frame and destroys
 * its parent object once the Y scale falls below 0.08.
 */
using UnityEngine;
using System.Collections;

public class Scaller : MonoBehaviour
{
    void Start()
    {
        StartCoroutine(Scale());
    }

    void Update()
    {
        if (scale)
        {
            // Lerp by deltaTime removes a share of the remaining scale each frame, so the shrink
            // slows near zero; from 1 with 0.016 s frames the first step gives 0.984.
            transform.localScale = Vector3.Lerp(transform.localScale, Vector3.zero, Time.deltaTime);
        }
        // This check also runs during the first four seconds, so an object that starts below 0.08
        // loses its parent on its first frame.
        if (transform.localScale.y < 0.08f)
        {
            Destroy(transform.parent.gameObject);
        }
    }

    IEnumerator Scale()
    {
        yield return new WaitForSeconds(4);
        scale = true;
    }

    bool scale;
}
