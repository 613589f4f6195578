/// <summary>
/// Movement axis: no, vertical or horizontal; no is the default value.
/// </summary>
public enum Move
{
    no,
    vertical,
    horizontal
}
