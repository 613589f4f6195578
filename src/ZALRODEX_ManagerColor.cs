/*
 * Applies a colour theme: ColorSet(id) puts the background material from colors[id] on every
 * background renderer and its hole material on every hole renderer. id must be a valid index into
 * colors.
 */
using System.Collections.Generic;
using UnityEngine;

public class ZALRODEX_ManagerColor : MonoBehaviour
{
    public List<MeshRenderer> meshBackground;

    public List<MeshRenderer> meshHole;

    public ParticleSystem particle;

    public List<Colors> colors;

    public void ColorSet(int id)
    {

        for (int i = 0; i < meshBackground.Count; i++)
        {
            meshBackground[i].material = colors[id].colorBackground;
        }

        for (int i = 0; i < meshHole.Count; i++)
        {
            meshHole[i].material = colors[id].colorHole;
        }
    }

    /// <summary>
    /// Serializable so that each theme's pair of materials can be filled in from the Inspector.
    /// </summary>
    [System.Serializable]
    public class Colors
    {
        
        public Material colorBackground;
        public Material colorHole;

    }


}
