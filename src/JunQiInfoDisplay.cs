using UnityEngine;

/// <summary>
/// The name over a battle flag (JunQi): a HUD label on a node that follows the target.
/// </summary>
public class JunQiInfoDisplay : NPCInfoDisplay
{
    public string JunQiNameText
    {
        get { return NPCNameText; }
        set { NPCNameText = value; }
    }
}
