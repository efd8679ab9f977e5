/*
 * Per-level rows read from XML attributes and keyed by level. Helpers look up a level, count the
 * levels, and turn a row's property string into display entries filtered by the current role's
 * occupation.
 */
using AldaRix.Common;
using AldaRix.GameEngine.Logic;
using System;
using Mellalia.Contract;
using Mellalia.Xml;

public class CrownVO : TableVO
{
    public string name;

    public int needShengWang;

    public string property;

    public string resname;

    public override void CopyFrom(XElement xml)
    {
        // base.CopyFrom is not called. ID comes from the Level attribute, with -1 passed as the
        // fallback.
        this.ID = xml.GetAttributeInt("Level", -1);
        this.name = xml.GetAttributeStr("Name");
        this.needShengWang = xml.GetAttributeInt("NeedShengWang", -1);
        this.property = xml.GetAttributeStr("Property");
        this.resname = xml.GetAttributeStr("ResName");
    }

    public static CrownVO GetCrownVOByID(int id)
    {
        DictionaryView<int, CrownVO> list = ConfigVO<CrownVO>.Instance.GetData();
        // Starts from a new blank CrownVO, so an unknown id returns that blank object rather than
        // null. The scan never stops early, so it keeps the last match.
        CrownVO temp = new CrownVO();
        var temp1 = list.GetEnumerator();
        while (temp1.MoveNext())
        {
            if (temp1.Current.Value.ID == id)
            {
                temp = temp1.Current.Value;
            }
        }
        return temp;

    }

    public static int GetMaxLv()
    {
        // Returns the number of rows as the max level.
        return ConfigVO<CrownVO>.Instance.GetData().Count;
    }
    public static ListView<AdvanceVO.ZhuanZhiPropertyData> GetPropertyDatas(CrownVO data)
    {
        // property is a '|'-separated list of 'field,value' pairs, e.g. 'A,10|B,20'. Pairs that do
        // not split into exactly two parts are skipped.
        string[] array = data.property.Split('|');

        ListView<AdvanceVO.ZhuanZhiPropertyData> ret = new ListView<AdvanceVO.ZhuanZhiPropertyData>();
        for (int i = 0; i < array.Length; i++)
        {
            string[] array_2 = array[i].Split(',');
            if (array_2.Length != 2)
            {
                continue;
            }
            AdvanceVO.ZhuanZhiPropertyData temp = new AdvanceVO.ZhuanZhiPropertyData();
            RoleTipData roleTipData = RoleTipsManager.GetRoleTipByZiDuan(array_2[0], true);
            temp.data = roleTipData;
            temp.propertyVal = array_2[1];
            // Warrior and Archer drop the entry whose tip id is 1002, and Magician and Wizzard
            // drop 1001. SpellSword chooses between these two rules by MjsOccupat, where 0 acts
            // like Warrior. Any other occupation adds nothing.
            switch ((Occupation)Global.Data.roleData.Occupation)
            {
                case Occupation.Warrior:
                case Occupation.Archer:
                    if (roleTipData.id != 1002)
                    {
                        ret.Add(temp);
                    }
                    break;
                case Occupation.Magician:
                case Occupation.Wizzard:
                    if (roleTipData.id != 1001)
                    {
                        ret.Add(temp);
                    }
                    break;
                case Occupation.SpellSword:
                    if (Global.Data.roleData.MjsOccupat == 0)
                    {
                        if (roleTipData.id != 1002)
                        {
                            ret.Add(temp);
                        }
                    }
                    else
                    {
                        if (roleTipData.id != 1001)
                        {
                            ret.Add(temp);
                        }
                    }
                    break;
            }
        }
        return ret;
    }
}
