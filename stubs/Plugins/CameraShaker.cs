// Stand-in for the camera-shake plug-in: ShakeOnce offsets the object's local position for
// fadeIn + fadeOut seconds, then puts it back.
using UnityEngine;

public class CameraShaker : MonoBehaviour
{
    public static CameraShaker Instance;
    public CameraShakeState State = CameraShakeState.Inactive;
    Vector3 restPosition;
    float magnitude, fadeIn, fadeOut, elapsed;

    void Awake() => Instance = this;

    /// <summary>
    /// Roughness is ignored here and nothing is returned; the plug-in uses roughness for shake
    /// speed and returns a shake instance.
    /// </summary>
    public void ShakeOnce(float magnitude, float roughness, float fadeInTime, float fadeOutTime)
    {
        if (State == CameraShakeState.Inactive) restPosition = transform.localPosition;
        this.magnitude = magnitude; fadeIn = fadeInTime; fadeOut = fadeOutTime; elapsed = 0;
        State = CameraShakeState.FadingIn;
    }

    void Update()
    {
        if (State == CameraShakeState.Inactive) return;
        elapsed += Time.deltaTime;
        if (elapsed >= fadeIn + fadeOut) { State = CameraShakeState.Inactive; transform.localPosition = restPosition; return; }
        State = elapsed < fadeIn ? CameraShakeState.FadingIn : CameraShakeState.FadingOut;
        float strength = elapsed < fadeIn ? elapsed / fadeIn : 1 - (elapsed - fadeIn) / fadeOut;
        transform.localPosition = restPosition + new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0) * magnitude * strength * 0.1f;
    }
}
