/*
 * Keeps one panel visible: Awake and OpenPanel switch every listed panel off, then switch on the
 * one at the given index.
 */
using System.Collections.Generic;
using UnityEngine;

public class ZALRODEX_Canvas : MonoBehaviour
{
    public int idStartPanel;

    public List<GameObject> panels;

    public void Awake()
    {

        for (int i = 0; i < panels.Count; i++)
        {
            panels[i].SetActive(false);
        }

        panels[idStartPanel].SetActive(true);

    }

    public void OpenPanel(int id)
    {

        for (int i = 0; i < panels.Count; i++)
        {
            panels[i].SetActive(false);
        }



        // An id outside the list throws after all panels have already been switched off, leaving
        // none visible.
        panels[id].SetActive(true);

    }
}
