/*
 * Copies meshPlane's material onto every listed renderer once, on the first frame after half a
 * second since level load, then clears enable so the copy isn't repeated. DelayFunction makes the
 * same copy after five seconds when it is started as a coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ZALRODEX_ColorPicker : MonoBehaviour
{
    public MeshRenderer meshPlane;

    public List<MeshRenderer> meshes;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (enable && Time.timeSinceLevelLoad > 0.5f)
        {
            for (int i = 0; i < meshes.Count; i++)
            {
                // Reading .material gives meshPlane's own material instance, so all listed meshes
                // end up sharing that one instance.
                meshes[i].material = meshPlane.material;
            }

            enable = false;
        }
    }

    IEnumerator DelayFunction()
    {
        yield return new WaitForSeconds(5);

        for (int i = 0; i < meshes.Count; i++)
        {
            meshes[i].material = meshPlane.material;
        }

    }

    bool enable = true;

}
