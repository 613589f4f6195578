/*
 * Shows the panel at id and hides all others; an id outside the list throws after every panel is
 * already hidden.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ZALRODEX_ONOFF : MonoBehaviour {

    public List<GameObject> panels;

    public void OpenPanel(int id) {

        for (int i = 0; i < panels.Count; i++) {
            panels[i].SetActive(false);
        }

        panels[id].SetActive(true);
    }
}
