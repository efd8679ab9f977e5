using System.Collections.Generic;

/// <summary>
/// The local notifications the player chose in the push settings (event ids). The device's
/// notification service that shows them is not part of the game.
/// </summary>
public class LocalPushManager
{
    private static readonly LocalPushManager s_Instance = new LocalPushManager();
    private readonly List<int> m_PushIDs = new List<int>();

    public static LocalPushManager Instance
    {
        get { return s_Instance; }
    }

    /// <summary>
    /// Replaces the chosen events with ids; an empty list chooses none.
    /// </summary>
    public void SetLocalPush(List<int> ids)
    {
        m_PushIDs.Clear();
        if (ids != null)
        {
            m_PushIDs.AddRange(ids);
        }
    }
}
