/*
 * Holds two lists of level names and exposes the most recently awakened instance through the
 * static level field, which Awake sets.
 */
using System.Collections.Generic;
using UnityEngine;

public class ZALRODEX_LevelsNEW : MonoBehaviour
{
    public List<string> levelsStart;

    public List<string> levelsAll;

    public static ZALRODEX_LevelsNEW level;

    private void Awake()
    {
        level = this;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
