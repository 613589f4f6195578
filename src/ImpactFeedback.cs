/// <summary>
/// Three impact strengths, Light, Midium and Heavy; Light is zero.
/// </summary>
public enum ImpactFeedback
{
    Light,
    Midium,
    Heavy
}
