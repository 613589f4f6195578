/*
 * Edit-mode tool: setting onEnableChildI makes the next Update place one copy of instantiateObject
 * under each listed object. The flag is then cleared, so each time it is ticked the copies are
 * made once.
 */
using System.Collections.Generic;
using UnityEngine;
[ExecuteInEditMode]
public class ZALRODEX_ChildInstantiate : MonoBehaviour
{
    public bool onEnableChildI;

    public GameObject instantiateObject;

    public List<GameObject> listObjects;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (onEnableChildI)
        {

            for (int i = 0; i < listObjects.Count; i++)
            {

                var copy = Instantiate(instantiateObject, listObjects[i].transform).transform;
                // Instantiate with a parent has already parented the copy; setting localPosition
                // to zero puts it at the target's origin.
                copy.parent = listObjects[i].transform;
                copy.localPosition = Vector3.zero;


            }

            onEnableChildI = false;
        
        }
    }
}
