using System;
using System.Collections.Generic;

/// <summary>
/// A skill's activation row: what it needs (level, task, gold, goods, main skill level) and its child skills.
/// </summary>
public class SkillActVO : TableVO
{
    public string SPName;
    public int SPIcon;
    public bool Lock;
    public int MainSkillID;
    public int MainSLevel;
    public int NeedLevel;
    public int NeedTask;
    public int NeedMoney;
    public int NeedGoods;
    public int NeedGoodsNum;
    /// <summary>
    /// The IDs of the comma-separated ChildSkill attribute; null when it is empty.
    /// </summary>
    public List<int> ChildSkill;

    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        base.CopyFrom(xml);
        xml.ParseStr("SPName", ref SPName);
        xml.ParseInt("SPIcon", ref SPIcon);
        xml.ParseBool("Lock", ref Lock);
        xml.ParseInt("MainSkillID", ref MainSkillID);
        xml.ParseInt("MainSLevel", ref MainSLevel);
        xml.ParseInt("NeedLevel", ref NeedLevel);
        xml.ParseInt("NeedTask", ref NeedTask);
        xml.ParseInt("NeedMoney", ref NeedMoney);
        xml.ParseInt("NeedGoods", ref NeedGoods);
        xml.ParseInt("NeedGoodsNum", ref NeedGoodsNum);
        string childSkill = xml.GetAttributeStr("ChildSkill").Trim();
        if (childSkill.Length > 0)
        {
            ChildSkill = new List<int>();
            foreach (string id in childSkill.Split(','))
            {
                ChildSkill.Add(AldaRix.GameEngine.Logic.Global.SafeConvertToInt32(id));
            }
        }
    }

    /// <summary>
    /// The skill that the goods activate, 0 when none does.
    /// </summary>
    public static int GetSkillIDByGoods(int goodsID)
    {
        foreach (KeyValuePair<int, SkillActVO> item in ConfigVO<SkillActVO>.Instance.GetData())
        {
            if (item.Value.NeedGoods == goodsID)
            {
                return item.Key;
            }
        }
        return 0;
    }

    /// <summary>
    /// True when the skill that the goods activate has been learned.
    /// </summary>
    public static bool IsActiveSkill(int goodsID)
    {
        int skillID = GetSkillIDByGoods(goodsID);
        return skillID != 0 && SkillManager.GetSkillDataByID(skillID) != null;
    }
}
