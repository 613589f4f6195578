/*
 * Scales the marker from zero toward 0.15 each frame, slowing as the gap shrinks.
 */
using UnityEngine;

public class IdelRedZOne : MonoBehaviour
{

	Vector3 scale;
	void Start ()
	{
		transform.localScale = Vector3.zero;
		scale = new Vector3 (.15f, .15f, .15f);
	}

	void Update ()
	{
		transform.localScale = Vector3.Lerp (transform.localScale, scale, Time.deltaTime);
	}
}
