/// <summary>
/// Nine hole shapes; Default is zero and the field default value.
/// </summary>
public enum HoleType
{
    Default,
    Vpadina,
    Triangle,
    Steps,
    Star,
    Double,
    Box,
    Ocho,
    SixAngles
}
