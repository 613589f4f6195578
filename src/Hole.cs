/// <summary>
/// Two hole kinds; standard is zero and therefore the default value.
/// </summary>
public enum Hole
{
    standard,
    unitaz
}
