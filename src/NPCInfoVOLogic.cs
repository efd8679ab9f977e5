/// <summary>
/// Reads of one NPC's row of the NPC table (NPCInfoVO) by NPC id; an NPC missing from the table
/// gives an empty name or sound and a zero scale or interval.
/// </summary>
public class NPCInfoVOLogic
{
    public static string GetNPC3DResNameByID(int npcID)
    {
        NPCInfoVO npcVO = ConfigVO<NPCInfoVO>.Instance.GetData(npcID);
        if (npcVO == null) return "";
        return npcVO.ResName;
    }

    public static double GetNPC3DResScaleByID(int npcID)
    {
        NPCInfoVO npcVO = ConfigVO<NPCInfoVO>.Instance.GetData(npcID);
        if (npcVO == null) return 0;
        return npcVO.Scale;
    }

    /// <summary>
    /// Seconds between two plays of the NPC's sound.
    /// </summary>
    public static int GetNPCSoundIntervalByID(int npcID)
    {
        NPCInfoVO npcVO = ConfigVO<NPCInfoVO>.Instance.GetData(npcID);
        if (npcVO == null) return 0;
        return npcVO.SoundInterval;
    }

    public static string GetNPCSoundByID(int npcID)
    {
        NPCInfoVO npcVO = ConfigVO<NPCInfoVO>.Instance.GetData(npcID);
        if (npcVO == null || npcVO.Sound == null) return "";
        return npcVO.Sound;
    }

    /// <summary>
    /// The talk sounds, '|'-separated.
    /// </summary>
    public static string GetNPCTalkSoundByID(int npcID)
    {
        NPCInfoVO npcVO = ConfigVO<NPCInfoVO>.Instance.GetData(npcID);
        if (npcVO == null || npcVO.TalkSound == null) return "";
        return npcVO.TalkSound;
    }
}
