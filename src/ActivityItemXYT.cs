/*
 * Reuses the tower-climbing activity entry with tower type 66.
 */
using UnityEngine;

public class ActivityItemXYT : ActivityItemCLIMTOWER
{
    public ActivityItemXYT(GameObject go)
        : base(go)
    {

    }

    public override int CurrentTowerType()
    {
        return 66;
    }
}
