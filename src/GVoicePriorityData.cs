using System.Collections.Generic;

/// <summary>
/// A live voice room and the roles whose voice goes first in it, handed to MUVoiceManager.
/// </summary>
public class GVoicePriorityData
{
    public long ID;
    public List<int> RoleIdList;
}
