/// <summary>
/// Thirteen named variants, oldBase at zero through newVers at twelve.
/// </summary>
public enum Vers
{
    oldBase,
    bb1,
    bb2,
    bb1ControldAndLevels,
    bb1Closed,
    bb1Big,
    highGravity,
    bigLevelsBB1,
    zentetraTransition,
    ochoDefault,
    android,
    revolution,
    newVers
}
