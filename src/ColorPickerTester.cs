/*
 * Links a ColorPicker to a renderer: each picker change recolors the material and stores the
 * color, and Start pushes Color into the picker.
 */
using UnityEngine;
using UnityEngine.Events;

public class ColorPickerTester : MonoBehaviour
{
	public Renderer renderer;
	public ColorPicker picker;
	public Color Color = Color.red;

	void Start ()
	{
		picker.onValueChanged.AddListener(delegate(Color color)
		{
			renderer.material.color = color;
			Color = color;
		});

		renderer.material.color = picker.CurrentColor;
		picker.CurrentColor = Color;
	}

	void Update ()
	{	
	}
}
