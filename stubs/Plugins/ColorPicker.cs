// Stand-in for the colour-picker plug-in: holds the current colour and raises onValueChanged when it is set.
using UnityEngine;

public class ColorPicker : MonoBehaviour
{
    Color current = Color.white;
    public ColorChangedEvent onValueChanged = new ColorChangedEvent();
    public Color CurrentColor
    {
        get => current;
        set { current = value; onValueChanged.Invoke(value); }
    }
}
