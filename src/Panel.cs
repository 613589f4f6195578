/// <summary>
/// Two panel kinds: Default at zero and Additional at one.
/// </summary>
public enum Panel
{
    Default,
    Additional
}
