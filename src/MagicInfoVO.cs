using System;
using System.Collections.Generic;
using AldaRix.GameEngine.Logic;

/// <summary>
/// A skill (magic) row of the binary table Config/MagicsBin; see ConfigMagicInfo and
/// VOBinOperator.
/// </summary>
public class MagicInfoVO : TableVO
{
    public string Name;
    public int SkillType;
    public int MagicType;
    public int ActionType;
    public string Description;
    public string SkillDescription;
    public string FanWeiDescription;
    public int MagicIcon;
    public int ToOcuupation;
    public int ParentMagicID;
    public int NextSkillID;
    public int NextMagicID;
    public int ComboGroup;
    public int CDGroup;
    public int CDTime;
    public int PubCDTime;
    public int ResetTime;
    public int AutoStart;
    public string LearnCondition;
    public string LearnTask;
    public int MagicOpenTask;
    public int UseType;
    public int TargetType;
    public int TargetPos;
    public string MagicCode;
    public string AttackDistance;
    public string FlyDecoration;
    public string TargetDecoration;
    public string SDecoration;
    public int DecorationLimit;
    public int Uifx;
    public int HrutTypr;
    public int MoveType;
    public float MoveTime;
    public float MoveDelay;
    public string SkillAction;
    public string MusicWeapon;
    public string SkillAudio;
    public string DAction;
    public string SAction;
    public string SDAction;
    public string GAction;
    public string NAction;
    public int DDecEffect;
    public int SDecEffect;
    public int SDDecEffect;
    public int GDecEffect;
    public int NDecEffect;
    public int[] CheckStatusC;
    public ScanType ScanType;
    public int[] ScanPara;
    public int DeadTargetDecoration;
    public int InjureType;
    public int ZhanLi;
    public float ZhanLiParameter;
    public string MagicScripts;
    public int NeedMagicV;

    /// <summary>
    /// Property index of the binary table to field name: the fields in the order above, ID
    /// first.
    /// </summary>
    public static Dictionary<int, string> PropertyIndexDict = VOBinOperator.BuildPropertyIndexDict(typeof(MagicInfoVO));

    public static string GetSkillNameByID(int skillID)
    {
        MagicInfoVO vo = ConfigVO<MagicInfoVO>.Instance.GetData(skillID);
        return vo != null ? vo.Name : string.Empty;
    }

    /// <summary>
    /// The shared cooldown of the skill in milliseconds, 0 for an unknown skill.
    /// </summary>
    public static float GetSkillPubCDByID(int skillID)
    {
        MagicInfoVO vo = ConfigVO<MagicInfoVO>.Instance.GetData(skillID);
        return vo != null ? vo.PubCDTime : 0;
    }

    /// <summary>
    /// The animation the skill plays, empty for an unknown skill.
    /// </summary>
    public static string GetSkillActionName(int skillID)
    {
        MagicInfoVO vo = ConfigVO<MagicInfoVO>.Instance.GetData(skillID);
        return vo != null && vo.SkillAction != null ? vo.SkillAction : string.Empty;
    }

    /// <summary>
    /// The main skills of the occupation that are learned by hand (AutoStart 0), in ID order.
    /// </summary>
    public static List<int> GetManuLearnSkill(int occupation)
    {
        List<int> skillIds = new List<int>();
        foreach (KeyValuePair<int, MagicInfoVO> item in ConfigVO<MagicInfoVO>.Instance.GetData())
        {
            MagicInfoVO vo = item.Value;
            if (vo.ToOcuupation == occupation && vo.ParentMagicID == 0 && vo.AutoStart == 0)
            {
                skillIds.Add(vo.ID);
            }
        }
        skillIds.Sort();
        return skillIds;
    }

    /// <summary>
    /// The magic a cast of the skill uses, 0 for an unknown skill.
    /// </summary>
    public static int GetSkillUsedMagicV(int occupation, int skillID, int level)
    {
        MagicInfoVO vo = ConfigVO<MagicInfoVO>.Instance.GetData(skillID);
        return vo != null ? vo.NeedMagicV : 0;
    }
}
