using UnityEngine;

/// <summary>
/// A tower entry of the activity list; each subclass names its tower type.
/// </summary>
public abstract class ActivityItemCLIMTOWER : ActivityItemBase
{
    public ActivityItemCLIMTOWER(GameObject go)
        : base(go)
    {
    }

    public abstract int CurrentTowerType();
}
