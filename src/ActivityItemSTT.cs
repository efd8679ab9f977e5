/*
 * Reuses the tower-climbing activity entry with tower type 60.
 */
using UnityEngine;

public class ActivityItemSTT : ActivityItemCLIMTOWER
{
    public ActivityItemSTT(GameObject go)
        :base(go)
    {

    }

    public override int CurrentTowerType()
    {
        return 60;
    }
}
