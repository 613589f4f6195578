/// <summary>
/// Picks one color component: R, G, B, A, hue, saturation or value.
/// </summary>
public enum ColorValues
{
    R,
    G,
    B,
    A,
    Hue,
    Saturation,
    Value
}
