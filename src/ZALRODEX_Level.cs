/*
 * Level root that, on Awake, collects references from its direct active children by tag. "Sphere"
 * children and "Sphere" grandchildren under "Child" objects go into spheres, whose count is the
 * level's goal. The "Hole" child supplies the controller and its two mesh renderers for
 * recoloring.
 */
using System.Collections.Generic;
using UnityEngine;

public class ZALRODEX_Level : MonoBehaviour
{
    public List<ZALRODEX_Sphere> spheres;
    public MeshRenderer controllerMeshColor;
    public MeshRenderer controllerMeshColor2;
    public ZALRODEX_Control controller;

    private void Awake()
    {
        foreach (Transform tr in transform)
        {
            if (tr.gameObject.activeSelf)
            {
                if (tr.tag == "Sphere")
                {
                    spheres.Add(tr.GetComponent<ZALRODEX_Sphere>());
                }
                else if (tr.tag == "Hole")
                {

                    controller = tr.GetComponent<ZALRODEX_Control>();
                    controllerMeshColor = tr.GetComponent<ZALRODEX_Control>().meshColor;
                    controllerMeshColor2 = tr.GetComponent<ZALRODEX_Control>().meshColor2;
                }
                else if (tr.tag == "Child")
                {
                    // Only the direct child is checked for activeSelf, so inactive "Sphere"
                    // grandchildren are still counted.
                    foreach (Transform t in tr.transform)
                    {
                        if (t.tag == "Sphere")
                        {
                            spheres.Add(t.GetComponent<ZALRODEX_Sphere>());
                        }
                    }
                }
            }
        }
    }

    private void Start()
    {
        
    }

    private void Update()
    {
        
    }

}
