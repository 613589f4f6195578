/// <summary>
/// Four camera shake phases: fading in, fading out, sustained, inactive.
/// </summary>
public enum CameraShakeState
{
    FadingIn,
    FadingOut,
    Sustained,
    Inactive
}
