/*
 * Parses one row from XML, deriving numeric and split fields during CopyFrom. It provides static
 * lookups over ConfigVO<DuiHuanMountsVO> by key, needed-goods ID, goods ID and MountType, plus a
 * filtered list of skin rows. GetUseSkinAdd turns the row's ProPerty string into display entries
 * in a caller-owned dictionary keyed by RoleTipVO index, filtering some indices by the current
 * role's occupation. The derived fields (NeedGoodsID/NeedGoodsCount, the Uper and Under action
 * fields, MoveSpeed, ModelPos, ModelRotate and the voice arrays) exist only after CopyFrom has
 * run.
 */
using AldaRix.Common;
using AldaRix.GameEngine.Logic;
using Mellalia.Xml;
using UnityEngine;


public class DuiHuanMountsVO : TableVO
{
    public string Name;
    public int GoodsID;
    public string NeedGoods;
    public int NeedGoodsID;
    public int NeedGoodsCount;
    public string MountsID;
    public string ProPerty;
    public string Desc;
    public string WalkVoice;
    public string RunVoice;
    /// <summary>
    /// 载具移动速度
    /// </summary>
    public float MoveSpeed;

    /// <summary>
    /// 是否显示 0不显示，1显示
    /// </summary>
    public int Show;

    /// <summary>
    /// 等级  VIP
    /// </summary>
    public int Level;

    /// <summary>
    /// 时间
    /// </summary>
    public int Time;

    public MountsType Species;
    /// <summary>
    /// 马的高度位置
    /// </summary>
    public float ModelHeight;
    public int UIModelHeight;
    public float UIModelScale;
    /// <summary>
    /// Both vectors default to (1,1,1) and keep that value when the XML gives anything other than
    /// three comma-separated parts.
    /// </summary>
    public Vector3 ModelPos = new Vector3(1f, 1f, 1f);
    public Vector3 ModelRotate = new Vector3(1f, 1f, 1f);
    public float ModelScale = 1f;
    /// <summary>
    /// Compared by IsMountSkin against the five skin values and by GetDataByMountType against a
    /// type ID.
    /// </summary>
    public int MountType;
    public int Zhanli;
    /// <summary>
    /// 1：QQ    2：微信   3：QQ和微信
    /// </summary>
    public int PingTai;

    public string[] WalkVoices;

    public string[] RunVoices;

    public int Type;

    #region 骑乘坐骑走、跑、待机动作 Begin

    /// <summary>
    /// Raw "upper|lower" action strings; CopyFrom splits each into the public Uper and Under
    /// fields.
    /// </summary>
    private string OnHorseIdle;

    private string OnHorseWalk;

    private string OnHorseRun;

    public string OnHorseIdleUper;

    public string OnHorseWalkUper;

    public string OnHorseRunUper;

    public string OnHorseIdleUnder;

    public string OnHorseWalkUnder;

    public string OnHorseRunUnder;

    #endregion 骑乘坐骑走、跑、待机动作 END

    public DuiHuanMountsVO()
    {
    }


    /// <summary>
    /// Several derived fields depend on earlier reads: the OnHorse split needs all three action
    /// attributes present with a '|', and the MoveSpeed scan needs ProPerty read above it.
    /// </summary>
    public override void CopyFrom(XElement xml)
    {
        xml.ParseInt("ID", ref ID);
        xml.ParseStr("Name", ref Name);
        // The attribute is GoodsId while the field is GoodsID; GetDataByType matches on this
        // field.
        xml.ParseInt("GoodsId", ref GoodsID);
        xml.ParseStr("NeedGoods", ref NeedGoods);
        // NeedGoods is "id,count", e.g. "2001,3" gives NeedGoodsID 2001 and NeedGoodsCount 3; an
        // empty value sets both to -1.
        if (!string.IsNullOrEmpty(NeedGoods))
        {
            var needGArr = NeedGoods.Split(',');
            NeedGoodsID = int.Parse(needGArr[0]);
            NeedGoodsCount = int.Parse(needGArr[1]);
        }
        else
        {
            NeedGoodsID = -1;
            NeedGoodsCount = -1;
        }
        xml.ParseInt("Level", ref Level);
        xml.ParseStr("MountsID", ref MountsID);
        xml.ParseStr("ProPerty", ref ProPerty);
        xml.ParseStr("WalkVoice", ref WalkVoice);
        xml.ParseStr("RunVoice", ref RunVoice);
        xml.ParseInt("Type", ref Type);
        xml.ParseStr("Desc", ref Desc);
        xml.ParseInt("Show", ref Show);
        xml.ParseInt("Time", ref Time);
        xml.ParseFloat("ModelHeight", ref ModelHeight);
        xml.ParseInt("UIModelHeight", ref UIModelHeight);
        xml.ParseFloat("UIModelScale", ref UIModelScale);
        // The MountsType attribute fills MountType, which IsMountSkin and GetDataByMountType test.
        xml.ParseInt("MountsType", ref MountType);
        xml.ParseInt("Zhanli", ref Zhanli);
        xml.ParseInt("PingTai", ref PingTai);
        #region 骑乘坐骑走、跑、待机动作 Begin
        xml.ParseStr("OnHorseIdle", ref OnHorseIdle);
        xml.ParseStr("OnHorseWalk", ref OnHorseWalk);
        xml.ParseStr("OnHorseRun", ref OnHorseRun);

        // Each action value must hold a '|': part 0 becomes the Uper field and part 1 the Under
        // field, so "a|b" gives Uper "a" and Under "b".
        string[] OnHorseIdleStr = this.OnHorseIdle.Split('|');
        this.OnHorseIdleUper = OnHorseIdleStr[0];
        this.OnHorseIdleUnder = OnHorseIdleStr[1];

        string[] OnHorseWalkStr = this.OnHorseWalk.Split('|');
        this.OnHorseWalkUper = OnHorseWalkStr[0];
        this.OnHorseWalkUnder = OnHorseWalkStr[1];

        string[] OnHorseRunStr = this.OnHorseRun.Split('|');
        this.OnHorseRunUper = OnHorseRunStr[0];
        this.OnHorseRunUnder = OnHorseRunStr[1];
        #endregion 骑乘坐骑走、跑、待机动作 END
        int speciesInt = 0;
        xml.ParseInt("Species", ref speciesInt);
        // Species is read as an integer and cast to MountsType with no range check, so any number
        // stored in the XML is kept as is.
        Species = (MountsType)speciesInt;
        // ProPerty holds "name,value" pairs separated by '|'; only a positive MoveSpeed entry sets
        // MoveSpeed, and a later one overrides an earlier one, so "MoveSpeed,0.2|Atk,5" gives 0.2.
        string[] arr = ProPerty.Split('|');
        if (arr != null)
        {
            for (int i = 0; i < arr.Length; ++i)
            {
                var str = arr[i];
                var p = str.Split(',');
                if (p != null && p.Length == 2)
                {
                    var v = Global.SafeConvertToFloat(p[1]);
                    if (v > 0 && p[0] == "MoveSpeed")
                    {
                        this.MoveSpeed = v;
                    }
                }
            }
        }
        // Failures while reading the model transform are logged and the rest of CopyFrom still
        // runs, so one bad row does not stop ModelScale and voice parsing.
        try
        {
            string modelPos = string.Empty;
            xml.ParseStr("ModelPos", ref modelPos);
            string[] posArr = modelPos.Split(',');
            if (posArr.Length == 3)
            {
                this.ModelPos = new Vector3(Global.SafeConvertToFloat(posArr[0]), Global.SafeConvertToFloat(posArr[1]), Global.SafeConvertToFloat(posArr[2]));
            }
            // ModelRotate is read with GetAttributeStr instead of ParseStr and follows the same
            // three-part rule.
            modelPos = xml.GetAttributeStr("ModelRotate");
            posArr = modelPos.Split(',');
            if (posArr.Length == 3)
            {
                this.ModelRotate = new Vector3(Global.SafeConvertToFloat(posArr[0]), Global.SafeConvertToFloat(posArr[1]), Global.SafeConvertToFloat(posArr[2]));
            }
        }
        catch (System.Exception e)
        {
            MUDebug.LogError(e);
        }

        xml.ParseFloat("ModelScale", ref ModelScale);
        // The voice arrays stay null when their source string is empty, so readers must null-check
        // them.
        if (!string.IsNullOrEmpty(WalkVoice))
        {
            WalkVoices = WalkVoice.Split('|');
        }

        if (!string.IsNullOrEmpty(RunVoice))
        {
            RunVoices = RunVoice.Split('|');
        }
    }


    /// <summary>
    /// 获取所有数据
    /// </summary>
    public static ListView<DuiHuanMountsVO> GetAllData()
    {
        // A new list per call, in enumeration order.
        ListView<DuiHuanMountsVO> list = new ListView<DuiHuanMountsVO>();
        DictionaryView<int, DuiHuanMountsVO> dic = ConfigVO<DuiHuanMountsVO>.Instance.GetData();
        DictionaryView<int, DuiHuanMountsVO>.Enumerator e = dic.GetEnumerator();
        while (e.MoveNext())
        {
            var item = e.Current;
            list.Add(item.Value);
        }
        return list;

    }

    /// <summary>
    /// 等级和Id 来获取配置 暂时不用这个 其实就是从ID来的了
    /// </summary>
    public static DuiHuanMountsVO GetData(int type, int level = 1)
    {
        // level is ignored; the lookup is by table key only.
        var data = ConfigVO<DuiHuanMountsVO>.Instance.GetData(type);
        return data;
    }

    /// <summary>
    /// Returns the first row whose NeedGoods id equals goodsID, skipping null rows and rows without
    /// NeedGoods; returns null when none matches.
    /// </summary>
    public static DuiHuanMountsVO GetDataByNeedGoodsID(int goodsID)
    {
        var e = ConfigVO<DuiHuanMountsVO>.Instance.GetData().GetEnumerator();
        try
        {
            while (e.MoveNext())
            {
                if (e.Current.Value == null)
                {
                    continue;
                }
                if (string.IsNullOrEmpty(e.Current.Value.NeedGoods))
                {
                    continue;
                }

                // Only the id before the first comma counts; goodsID is compared as its decimal
                // string, so 2001 matches "2001,3".
                string[] needGoods = e.Current.Value.NeedGoods.Split(',');
                string ss = needGoods[0];

                if (string.Equals(goodsID.ToString(), ss))
                {
                    return e.Current.Value;
                }
            }
        }
        catch (System.Exception ex)
        {
            // Any exception ends the scan; the error is logged and null is returned.
            Debug.LogError(ex);
        }

        return null;
    }

    /// <summary>
    /// dic belongs to the caller and may already hold entries, which are extended rather than
    /// replaced; this method adds or extends entries for this row's ProPerty and never removes any.
    /// </summary>
    public void GetUseSkinAdd(ref DictionaryView<int, MountAttributeData> dic)
    {
        // Each "ZiDuan,value" pair is looked up as a RoleTipVO index; pairs without exactly two
        // parts, or without a RoleTipVO row, add nothing.
        var arr = ProPerty.Split('|');
        if (arr != null)
        {
            for (int i = 0; i < arr.Length; ++i)
            {
                var str = arr[i];
                var p = str.Split(',');
                if (p != null && p.Length == 2)
                {
                    var zi_duan = p[0];
                    var value = Global.SafeConvertToFloat(p[1]);

                    var tIndex = RoleTipVO.GetIdByZiDuan(zi_duan);
                    var tipVO = ConfigVO<RoleTipVO>.Instance.GetData(tIndex);
                    // Requires Global.Data.roleData to be set, since the occupation is read for
                    // every pair.
                    int occ = Global.Data.roleData.Occupation;
                    if (tipVO != null)
                    {
                        MountAttributeData mountAttri = null;

                        // Indices 3 to 10 are filtered by occupation and shown as ranges; other
                        // indices are shown as percentages when the tip Type is 0, or as flat
                        // values otherwise.
                        if (tIndex >= 3 && tIndex <= 10)
                        {
                            // A continue inside this switch skips to the next pair: physicAttack
                            // and passiveAttack drop 9 and 10, an mjsOccupational role with
                            // MjsOccupat magicAttack also drops 9 and 10, and every other role
                            // drops 7 and 8.
                            switch (occ)
                            {
                                case (int)SociatyTitleMenu.sociatyOccupational.physicAttack:
                                case (int)SociatyTitleMenu.sociatyOccupational.passiveAttack:
                                    {
                                        if (tIndex >= 9 && tIndex <= 10)
                                        {
                                            continue;
                                        }
                                    }
                                    break;

                                default:
                                    {
                                        if (occ == (int)SociatyTitleMenu.sociatyOccupational.mjsOccupational && (int)Global.Data.roleData.MjsOccupat == (int)SociatyTitleMenu.sociatyOccupational.magicAttack)
                                        {
                                            if (tIndex >= 9 && tIndex <= 10)
                                            {
                                                continue;
                                            }
                                        }
                                        else
                                        {
                                            if (tIndex >= 7 && tIndex <= 8)
                                            {
                                                continue;
                                            }
                                        }
                                    }
                                    break;
                            }
                            // Repeated indices accumulate: the existing text is extended with "+"
                            // and the new value, and the entry is written back to the dictionary.
                            if (dic.ContainsKey(tIndex))
                            {
                                mountAttri = dic[tIndex];
                                mountAttri.name = null == tipVO ? string.Empty : tipVO.Name;
                                mountAttri.oldAttr = TMTools.GetString(mountAttri.oldAttr, UIConst.Color_Str_EquipOrange, "+", value).ToString();

                                dic[tIndex] = mountAttri;
                            }
                            else
                            {
                                mountAttri = new MountAttributeData();
                                mountAttri.name = null == tipVO ? string.Empty : tipVO.Name;
                                // A first entry passes the value twice around "-", e.g. value 12
                                // gives the parts 12, "-", 12.
                                mountAttri.oldAttr = TMTools.GetString(UIConst.Color_Str_EquipOrange, value, "-", value).ToString();

                                dic.Add(tIndex, mountAttri);
                            }
                            tIndex++;
                        }
                        else if (tipVO.Type == 0)
                        {
                            if (dic.ContainsKey(tIndex))
                            {
                                mountAttri = dic[tIndex];
                                mountAttri.name = null == tipVO ? string.Empty : tipVO.Name;
                                // Percent stats are scaled by 100, so 0.05 becomes 5 before "%".
                                mountAttri.oldAttr = TMTools.GetString(mountAttri.oldAttr, UIConst.Color_Str_EquipOrange, "+", (value * 100), "%").ToString();

                                dic[tIndex] = mountAttri;
                            }
                            else
                            {
                                //这里处理一下速度加成，不再按照配置来显示，而是按照当前策划配置表 的速度配置减去Vip原来配置的
                                //读取当前坐骑皮肤的速度：
                                if (tIndex == (int)SociatyTitleMenu.sociatyOccupational.speed)
                                {
                                    // The base percent comes from MountMoveSpeedPercent with '%'
                                    // removed, e.g. "20%" gives 20; if that yields 0 or less (as
                                    // when the parameter is "0.2"), the float form times 100 is
                                    // used, so 0.2 gives 20.
                                    var tt = ConfigSystemParam.GetSystemParamByName("MountMoveSpeedPercent", true);
                                    int percentBase = 0;
                                    int.TryParse(tt.Replace("%", string.Empty), out percentBase);
                                    if (percentBase <= 0)
                                    {
                                        float v = 0;
                                        v = ConfigSystemParam.GetSystemParamFloatByName("MountMoveSpeedPercent");
                                        percentBase = (int)(v*100);
                                    }
                                    int tValue = (int)(value * 100);

                                    // Only the part above the base is shown: value 0.5 gives 50,
                                    // and minus a base of 20 it shows 30%; at or below the base,
                                    // nothing is added for speed.
                                    if (tValue > percentBase)
                                    {
                                        mountAttri = new MountAttributeData();

                                        mountAttri.name = null == tipVO ? string.Empty : tipVO.Name;
                                        mountAttri.oldAttr = TMTools.GetString(UIConst.Color_Str_EquipOrange, tValue - percentBase, "%").ToString();
                                        dic.Add(tIndex, mountAttri);
                                    }
                                }
                                else
                                {
                                    mountAttri = new MountAttributeData();

                                    mountAttri.name = null == tipVO ? string.Empty : tipVO.Name;
                                    // A first non-speed percent stat is stored as value*100
                                    // followed by "%".
                                    mountAttri.oldAttr = TMTools.GetString(UIConst.Color_Str_EquipOrange, (value * 100), "%").ToString();
                                    dic.Add(tIndex, mountAttri);
                                }
                            }
                        }
                        else
                        {
                            // Other non-percent stats show the raw value, extended with "+" and
                            // the value on repeats.
                            if (dic.ContainsKey(tIndex))
                            {
                                mountAttri = dic[tIndex];
                                mountAttri.name = null == tipVO ? string.Empty : tipVO.Name;
                                mountAttri.oldAttr = TMTools.GetString(mountAttri.oldAttr, UIConst.Color_Str_EquipOrange, "+", (value)).ToString();

                                dic[tIndex] = mountAttri;
                            }
                            else
                            {
                                mountAttri = new MountAttributeData();

                                mountAttri.name = null == tipVO ? string.Empty : tipVO.Name;
                                mountAttri.oldAttr = TMTools.GetString(UIConst.Color_Str_EquipOrange, value).ToString();
                                dic.Add(tIndex, mountAttri);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 获取可以变成皮肤的列表
    /// </summary>
    public static ListView<DuiHuanMountsVO> GetSkinList()
    {
        ListView<DuiHuanMountsVO> list = new ListView<DuiHuanMountsVO>();
        DictionaryView<int, DuiHuanMountsVO> dic = ConfigVO<DuiHuanMountsVO>.Instance.GetData();
        DictionaryView<int, DuiHuanMountsVO>.Enumerator e = dic.GetEnumerator();
        while (e.MoveNext())
        {
            // Keeps skin rows only, and leaves out those for which NewMountSkinLogic.IsQQ reports
            // true on their PingTai value.
            if (e.Current.Value.IsMountSkin())
            {
                if (NewMountSkinLogic.IsQQ(e.Current.Value.PingTai))
                {
                    continue;
                }
                list.Add(e.Current.Value);
            }
        }
        return list;
    }

    /// <summary>
    /// 根据坐骑分类Id获取类型 
    /// </summary>
    public static DuiHuanMountsVO GetDataByMountType(int typeId)
    {
        // Stays null when no row has this MountType; the first match in enumeration order wins,
        // and the enumerator is disposed before returning.
        DuiHuanMountsVO instance = null;
        var e = ConfigVO<DuiHuanMountsVO>.Instance.GetData().GetEnumerator();
        while (e.MoveNext())
        {
            if (typeId == e.Current.Value.MountType)
            {
                instance = e.Current.Value;
                break;
            }
        }
        e.Dispose();
        return instance;
    }

    /// <summary>
    /// 根据物品ID 拿配置数据
    /// </summary>
    public static DuiHuanMountsVO GetDataByType(int typeId)
    {
        DuiHuanMountsVO instance = null;
        var e = ConfigVO<DuiHuanMountsVO>.Instance.GetData().GetEnumerator();
        while (e.MoveNext())
        {
            // Matches GoodsID, not the table key or Type, despite the parameter name.
            if (typeId == e.Current.Value.GoodsID)
            {
                instance = e.Current.Value;
                break;
            }
        }
        e.Dispose();
        return instance;
    }

    public bool IsMountSkin()
    {
        bool isSkin = false;
        // True only for the five values SkinType1 to SkinType5 of MountAddGoodsType.
        if (MountType == (int)MountAddGoodsType.SkinType1 || MountType == (int)MountAddGoodsType.SkinType2 ||
            MountType == (int)MountAddGoodsType.SkinType3 || MountType == (int)MountAddGoodsType.SkinType4 ||
            MountType == (int)MountAddGoodsType.SkinType5)
        {
            isSkin = true;
        }
        return isSkin;
    }
}
