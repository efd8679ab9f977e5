using System;
using System.Collections.Generic;
using AldaRix.Common;
using AldaRix.GameEngine.Logic;
using Mellalia.Xml;

/// <summary>
/// One timed action of a skill (Config/SkillActions.xml, SkillAction rows): when it hits, the
/// shape it scans and the buffs it applies. A skill's actions are kept in file order.
/// </summary>
public class SkillActionsVO : TableVO
{
    public const string GAME_CONFIG_SKILLACTIONS_FILE = "Config/SkillActions.xml";

    public int MagicID;
    /// <summary>
    /// Milliseconds after the cast; -1 for an action that never hits.
    /// </summary>
    public int StartTime;
    public ScanType scanType = ScanType.Error;
    public int[] ScanPara;
    public int[] BuffPara;
    public int HelpSkill;
    public float ShakeRange;
    public float ShakeTime;
    public float UnHitShakeRange;
    public float UnHitShakeTime;

    private static Dictionary<int, ListView<SkillActionsVO>> s_SkillActions = new Dictionary<int, ListView<SkillActionsVO>>();

    public bool IsHelpSkill()
    {
        return HelpSkill == 1;
    }

    public override void CopyFrom(XElement xml)
    {
        base.CopyFrom(xml);
        xml.ParseInt("MagicID", ref MagicID);
        xml.ParseInt("StartTime", ref StartTime);
        int scan = (int)ScanType.Error;
        xml.ParseInt("ScanType", ref scan);
        scanType = (ScanType)scan;
        ScanPara = ToIntArray(xml.GetAttributeStr("ScanPara"));
        BuffPara = ToIntArray(xml.GetAttributeStr("BuffPara"));
        xml.ParseInt("HelpSkill", ref HelpSkill);
        xml.ParseFloat("ShakeRange", ref ShakeRange);
        xml.ParseFloat("ShakeTime", ref ShakeTime);
        xml.ParseFloat("UnHitShakeRange", ref UnHitShakeRange);
        xml.ParseFloat("UnHitShakeTime", ref UnHitShakeTime);
    }

    private static int[] ToIntArray(string str)
    {
        if (string.IsNullOrEmpty(str.Trim()))
        {
            return null;
        }
        string[] parts = str.Split(',');
        int[] result = new int[parts.Length];
        for (int i = 0; i < parts.Length; i++)
        {
            result[i] = Global.SafeConvertToInt32(parts[i]);
        }
        return result;
    }

    /// <summary>
    /// Reads the actions of every skill again.
    /// </summary>
    public static void Init()
    {
        s_SkillActions.Clear();
        ListView<SkillActionsVO> rows = new ListView<SkillActionsVO>();
        TableUtil.ParseXMLToVO(GAME_CONFIG_SKILLACTIONS_FILE, "GameRes", "SkillAction", rows, null);
        for (int i = 0; i < rows.Count; i++)
        {
            ListView<SkillActionsVO> list;
            if (!s_SkillActions.TryGetValue(rows[i].MagicID, out list))
            {
                list = new ListView<SkillActionsVO>();
                s_SkillActions.Add(rows[i].MagicID, list);
            }
            list.Add(rows[i]);
        }
    }

    /// <summary>
    /// The actions of the skill, null for a skill without any.
    /// </summary>
    public static ListView<SkillActionsVO> GetSkillAction(int magicID)
    {
        ListView<SkillActionsVO> list;
        return s_SkillActions.TryGetValue(magicID, out list) ? list : null;
    }
}
