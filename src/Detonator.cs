/// <summary>
/// Two-valued flag; yes is zero and therefore the default value.
/// </summary>
public enum Detonator
{
    yes,
    no
}
