/// <summary>
/// Fade direction; Out is zero and the default, In is one.
/// </summary>
public enum Fades
{
    Out,
    In
}
