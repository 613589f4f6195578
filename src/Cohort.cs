/// <summary>
/// Seven named cohorts; Base is zero and the default value.
/// </summary>
public enum Cohort
{
    Base,
    OldBase,
    FSTest,
    zentetra,
    highGravity,
    FS60,
    mapScene
}
