/*
 * Tilts this object toward the mouse each frame, relative to the rotation it had in Start, by at
 * most range degrees per axis.
 */
using UnityEngine;

public class TiltWindow : MonoBehaviour
{
	public Vector2 range = new Vector2(5f, 3f);

	Transform mTrans;
	Quaternion mStart;
	Vector2 mRot = Vector2.zero;

	void Start ()
	{
		mTrans = transform;
		mStart = mTrans.localRotation;
	}

	void Update ()
	{
		Vector3 mp = Input.mousePosition;

		float halfWidth = Screen.width * 0.5f;
		float halfHeight = Screen.height * 0.5f;

		// Maps the cursor to -1..1 around screen center; at the right edge x is 1, which gives 5
		// degrees of yaw with the default range.
		float x = Mathf.Clamp((mp.x - halfWidth) / halfWidth, -1f, 1f);
		float y = Mathf.Clamp((mp.y - halfHeight) / halfHeight, -1f, 1f);
		// Moving a fraction of 5 times deltaTime per frame smooths the tilt, so the object eases
		// toward the target instead of snapping.
		mRot = Vector2.Lerp(mRot, new Vector2(x, y), Time.deltaTime * 5f);

		// Rotate based on the position of the mouse
		mTrans.localRotation = mStart * Quaternion.Euler(-mRot.y * range.y, mRot.x * range.x, 0f);
	}
}
