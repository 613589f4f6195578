using UnityEngine;

/// <summary>
/// The hole's shape: ChangeHole shows the shape object of holeType and hides the others.
/// </summary>
public class Control : MonoBehaviour
{
    public HoleType holeType;
    /// <summary>One shape object per HoleType, in its order.</summary>
    public GameObject[] shapes;

    public void ChangeHole()
    {
        for (int i = 0; i < shapes.Length; i++) shapes[i].SetActive(i == (int)holeType);
    }
}
