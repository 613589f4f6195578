using UnityEngine;

/// <summary>
/// The main game's detonator: BB2's waypoint driver, fed from the main LevelInfo and run while the
/// main Admins lets it.
/// </summary>
public class DetonatorControl : BB2.DetonatorControl
{
    public new LevelInfo li;

    protected override bool Running => Admins.ads.detonatorRun;

    public new void GetPoints() => GetPoints(li.pointsParent, li.rb);
}
