/// <summary>
/// Rotation flag, yes or no; yes is zero and the default.
/// </summary>
public enum Rotation
{
    yes,
    no
}
