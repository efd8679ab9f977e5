/*
 * Holds one partner config row loaded from XML and keyed by FairyID. CopyFrom reads the raw fields
 * and at once parses TuJian into a sum per RoleTipVO ID and Height into a height and an optional
 * UI position. Three lazily built, cached properties turn the attack, defense and life fields,
 * AttackType and DefenseType, and the special-percent strings into maps by property name. These
 * maps hold the base values, the growth parameters per property, and the single-valued base
 * entries. Static helpers read the loaded ConfigVO table to return a height, a scale, an existence
 * check or a row.
 */
using System;
using System.Collections.Generic;
using AldaRix.Common;
using UnityEngine;
using ProtoBuf;
using Mellalia.Xml;
using AldaRix.GameEngine.Logic;

/// <summary>
/// 获得宠物属性计算率
/// </summary>
public class PetVO : TableVO
{
    public string Model = string.Empty;                                    //模型ID      
    /// <summary>
    /// The -1 defaults stand for values not supplied. The property builders below skip non-positive
    /// numbers, so a missing MinAttack adds nothing.
    /// </summary>
    public float MinAttack = -1;                                           //最小攻击
    public float MaxAttack = -1;                                           //最大攻击
    public float MinDefense = -1;                                          //最小防御
    public float MaxDenfense = -1;                                         //最大防御  
    public float MaxLife = -1;                                             //最大生命
    public float AttackParam = -1;                                         //攻击计算率
    public float DenfenseParam = -1;                                       //防御计算率
    public float MaxLifeParam = -1;                                        //生命计算率
    public string RandomNum = string.Empty;                                //随机计数器
    public string RandomProperty = string.Empty;                           //随机资质释放
    public string MaterialReturn = string.Empty;                           //材料返回
    public int ReliveID = -1;                                              //释放材料组ID
    public int StarID = -1;                                                //升星材料组ID
    /// <summary>
    /// A comma-separated list that GetScaleByType indexes by its type argument.
    /// </summary>
    public string Scale = string.Empty;                                    //角色百分比换算成宠物的缩放比例
    /// <summary>
    /// Expected as "height" or "height|x,y". For example, "2.5|10,-20" gives Heights 2.5 and UiPos
    /// [10, -20].
    /// </summary>
    public string Height = string.Empty;                                   //高度
    /// <summary>
    /// Filled from the PetY attribute, not from one named PetPos.
    /// </summary>
    public string PetPos = string.Empty;                                   //宠物在场景位置
    public int ZhanLi = -1;                                                //战斗属性战力计算公式
    public int ZhanLiParameter = -1;                                       //战斗力计算参数
    public int AssistantZhanLi = -1;                                       //辅助战斗属性战力计算公式 
    public int AssistantZhanLiParameter = -1;                              //辅助战斗力计算参数
    public string TuJian = string.Empty;                                   //图鉴 紫图鉴（"成长|10,随机成长|5,概率2.5%","成长|15,随机成长|5,概率5%"）随机成长增加属性类型相同，属性值相同（div100）
    public string SpecialPercent;                                          //特殊属性百分比
    public string SpecialPercentUpParam;                                   //特殊属性百分比天才资质提升比 eg:"HpMaxPercent,1.25|HurtAttack,1.025"
    public int TuJianZhanLi;                                               //图鉴战力
    public int SealId;                                                     //伙伴灵符ID
    public int AwarkType;                                                  //灵意潜力类型   
    /// <summary>
    /// Null when TuJian is empty. Otherwise holds one summed value per RoleTipVO ID, built from
    /// "name,value" entries separated by '|'.
    /// </summary>
    public Dictionary<int, float> tuJianDir;
    public float Heights;
    /// <summary>
    /// Null unless Height has exactly two '|' parts. It stays [0, 0] if the second part is not
    /// exactly "x,y".
    /// </summary>
    public float[] UiPos;
    public int NormalStar = 2;                                              //普通伙伴默认星级
    public int BasicLevel = 1;                                              //普通伙伴默认等级
    /// <summary>
    /// The builders read 1 as the Attack entry, 2 as the Mattack entry and -1 as both; any other
    /// value adds no attack entry. DefenseType is handled the same way with PhDefense and
    /// MaDefense.
    /// </summary>
    public int AttackType = -1;                                             //物理==1 

    public int DefenseType = -1;                                            //物理==1
    public int PingTai;                                                     //平台

    public int BasicStar;                                                      //基础伙伴资质
    public int BasicAptitude;                                                  //基础伙伴星级
    public int PartialId;                                                      //偏将ID
    public int BasicTuPoLevel;                                                 //基础突破层
    public string PartnerProperty;                                             //基础伙伴每次洗练增加属性
    public string AwarkCoordinate;                                              //灵意相位坐标区域

    /// <summary>
    /// Maps a property name to its values in the order they were added, min before max.
    /// </summary>
    private AldaRix.Common.DictionaryView<string, List<float>> basicPropertyDir;
    /// <summary>
    /// The two dictionaries below are filled on first access through their properties and then
    /// kept.
    /// </summary>
    private Dictionary<string, float> basicGeniusAptitudeUpDir;
    private Dictionary<string, float> geniusPropertyDir;

    public override void CopyFrom(XElement xml)
    {
        // FairyID becomes the key that GetData, GetScaleByType and IsPet look up.
        xml.ParseInt("FairyID", ref this.ID);
        xml.ParseStr("Model", ref this.Model);
        xml.ParseFloat("MinAttack", ref this.MinAttack);
        xml.ParseFloat("MaxAttack", ref this.MaxAttack);
        xml.ParseFloat("MinDefense", ref this.MinDefense);
        xml.ParseFloat("MaxDenfense", ref this.MaxDenfense);
        xml.ParseFloat("MaxLife", ref this.MaxLife);
        xml.ParseFloat("AttackParam", ref this.AttackParam);
        xml.ParseFloat("DenfenseParam", ref this.DenfenseParam);
        xml.ParseFloat("MaxLifeParam", ref this.MaxLifeParam);
        xml.ParseStr("RandomNum", ref this.RandomNum);
        xml.ParseStr("RandomProperty", ref this.RandomProperty);
        xml.ParseStr("MaterialReturn", ref this.MaterialReturn);
        xml.ParseInt("ReliveID", ref this.ReliveID);
        xml.ParseInt("StarID", ref this.StarID);
        xml.ParseStr("Scale", ref this.Scale);
        xml.ParseStr("Height", ref this.Height);
        xml.ParseStr("PetY", ref this.PetPos);
        xml.ParseInt("ZhanLi", ref this.ZhanLi);
        xml.ParseInt("ZhanLiParameter", ref this.ZhanLiParameter);
        xml.ParseInt("AssistantZhanLi", ref this.AssistantZhanLi);
        xml.ParseInt("AssistantZhanLiParameter", ref this.AssistantZhanLiParameter);
        xml.ParseStr("TuJian", ref this.TuJian);
        xml.ParseInt("TuJianZhanLi", ref this.TuJianZhanLi);
        xml.ParseInt("AttackType", ref this.AttackType);
        xml.ParseInt("DefenseType", ref this.DefenseType);
        xml.ParseInt("PingTai", ref this.PingTai);
        xml.ParseInt("SealId", ref this.SealId);
        xml.ParseInt("AwarkType", ref this.AwarkType);
        xml.ParseStr("SpecialPercent", ref this.SpecialPercent);
        xml.ParseStr("SpecialPercentUpParam", ref this.SpecialPercentUpParam);
        xml.ParseStr("AwarkCoordinate", ref this.AwarkCoordinate);



        // Parses TuJian the same way FairyNumAwardVO parses AwardProperty. Entries without exactly
        // one comma, or with names RoleTipVO does not know, are skipped. Repeated names add their
        // values together.
        if (!string.IsNullOrEmpty(TuJian))
        {
            tuJianDir = new Dictionary<int, float>();
            String[] tempArray = TuJian.Split('|');

            if (tempArray != null && tempArray.Length > 0)
            {
                for (int i = 0; i < tempArray.Length; i++)
                {
                    string[] temp = tempArray[i].Split(',');
                    if (temp != null && temp.Length == 2)
                    {
                        string zidName = temp[0];
                        RoleTipVO rvo = RoleTipVO.GetVoByZiDuan(zidName);
                        if (rvo == null)
                        {
                            continue;
                        }
                        // float.Parse throws on non-numeric text, so a bad value ends CopyFrom
                        // before Height is parsed.
                        float value = float.Parse(temp[1]);
                        int typeid = rvo.ID;
                        if (!tuJianDir.ContainsKey(typeid))
                        {
                            tuJianDir.Add(typeid, value);
                        }
                        else
                        {
                            float temvalue = 0;
                            if (tuJianDir.TryGetValue(typeid, out temvalue))
                            {
                                tuJianDir[typeid] = temvalue + value;
                            }
                        }
                    }
                }
            }
        }

        // The first '|' part is always parsed into Heights. A UI position is read only when there
        // are exactly two parts, so three or more leave UiPos null.
        if (!string.IsNullOrEmpty(Height))
        {
            string[] temparr = Height.Split('|');
            if (temparr.Length>0)
            {
                Heights = float.Parse(temparr[0]);
            }
            if (temparr.Length==2)
            {
                UiPos = new float[2];
                string[] pos = temparr[1].Split(',');
                if (pos!=null && pos.Length==2)
                {
                    UiPos[0] = float.Parse(pos[0]);
                    UiPos[1] = float.Parse(pos[1]);
                }
            }
        }
    }

    /// <summary>
    /// Built once on first access, so later changes to the source fields are not reflected. Entries
    /// are added in the order attack, defense, life, then special percents.
    /// </summary>
    public AldaRix.Common.DictionaryView<string, List<float>> BasecPropertyDir
    {
        get
        {
            if (basicPropertyDir == null)
            {
                basicPropertyDir = new AldaRix.Common.DictionaryView<string, List<float>>();
                #region 基础属性解析

                /* 基础属性字符数据解析 */

                if (AttackType == 1 || AttackType == -1)
                {
                    if (MinAttack > 0)
                    {
                        AddBasicProperty(ExtProp.Attack.ToString(), MinAttack);
                    }
                    if (MaxAttack > 0)
                    {
                        AddBasicProperty(ExtProp.Attack.ToString(), MaxAttack);
                    }
                }
                if (AttackType == 2 || AttackType == -1)
                {
                    if (MinAttack > 0)
                    {
                        AddBasicProperty(ExtProp.Mattack.ToString(), MinAttack);
                    }
                    if (MaxAttack > 0)
                    {
                        AddBasicProperty(ExtProp.Mattack.ToString(), MaxAttack);
                    }
                }

                if (DefenseType == 1 || DefenseType == -1)
                {
                    if (MinDefense > 0)
                    {
                        AddBasicProperty(ExtProp.PhDefense.ToString(), MinDefense);
                    }
                    if (MaxDenfense > 0)
                    {
                        AddBasicProperty(ExtProp.PhDefense.ToString(), MaxDenfense);
                    }
                }

                if (DefenseType == 2 || DefenseType == -1)
                {
                    if (MinDefense > 0)
                    {
                        AddBasicProperty(ExtProp.MaDefense.ToString(), MinDefense);
                    }
                    if (MaxDenfense > 0)
                    {
                        AddBasicProperty(ExtProp.MaDefense.ToString(), MaxDenfense);
                    }
                }

                // Life is added whatever AttackType or DefenseType hold.
                if (MaxLife > 0)
                {
                    AddBasicProperty(ExtProp.MaxLifeV.ToString(), MaxLife);
                }

                // Each "name,value" entry is added under its raw name, but only when RoleTipVO
                // knows that name. A name equal to one of the ExtProp strings above appends to
                // that existing list.
                if (!string.IsNullOrEmpty(SpecialPercent))
                {
                    String[] tempArray = SpecialPercent.Split('|');
                    if (tempArray != null && tempArray.Length > 0)
                    {
                        for (int i = 0; i < tempArray.Length; i++)
                        {
                            string[] temp = tempArray[i].Split(',');
                            if (temp != null && temp.Length == 2)
                            {
                                string propertyName = temp[0];
                                float value = float.Parse(temp[1]);
                                RoleTipVO rvo = RoleTipVO.GetVoByZiDuan(propertyName);
                                if (rvo == null)
                                {
                                    continue;
                                }
                                AddBasicProperty(propertyName, value);
                            }
                        }
                    }
                }
                #endregion
            }
            return basicPropertyDir;
        }
    }

    /// <summary>
    /// Appends value to the list for extproStr and creates the list on first use; values of zero or
    /// below are ignored. For example, MinAttack 10 then MaxAttack 20 gives [10, 20], while only
    /// MaxAttack 20 gives [20]. The list allocated at the start is kept only for a new key, because
    /// TryGetValue replaces li.
    /// </summary>
    private void AddBasicProperty(string extproStr, float value)
    {
        if (value > 0)
        {
            List<float> li = new List<float>();
            if (!basicPropertyDir.ContainsKey(extproStr))
            {
                li.Add(value);
                basicPropertyDir.Add(extproStr, li);
            }
            else
            {
                if (basicPropertyDir.TryGetValue(extproStr, out li))
                {
                    li.Add(value);
                }
            }
        }
    }

    /// <summary>
    /// Cached after the first build. Dictionary.Add throws on a duplicate key, for example a name
    /// repeated in SpecialPercentUpParam or a name equal to an ExtProp string already added. The
    /// field is assigned before filling, so after such a throw later reads return the partial map.
    /// </summary>
    public Dictionary<string, float> BasicGeniusAptitudeUpDir
    {
        get
        {
            if (basicGeniusAptitudeUpDir == null)
            {
                basicGeniusAptitudeUpDir = new Dictionary<string, float>();
                // One parameter value goes to each selected attack key. For example, AttackType -1
                // with AttackParam 1.1 sets both Attack and Mattack to 1.1.
                if (AttackParam > 0)
                {
                    if (AttackType == 1 || AttackType == -1)
                    {
                        basicGeniusAptitudeUpDir.Add(ExtProp.Attack.ToString(), AttackParam);
                    }
                    if (AttackType == 2 || AttackType == -1)
                    {
                        basicGeniusAptitudeUpDir.Add(ExtProp.Mattack.ToString(), AttackParam);
                    }
                }

                if (DenfenseParam > 0)
                {
                    if (DefenseType == 1 || DefenseType == -1)
                    {
                        basicGeniusAptitudeUpDir.Add(ExtProp.PhDefense.ToString(), DenfenseParam);
                    }
                    if (DefenseType == 2 || DefenseType == -1)
                    {
                        basicGeniusAptitudeUpDir.Add(ExtProp.MaDefense.ToString(), DenfenseParam);
                    }
                }

                if (MaxLifeParam > 0)
                {
                    basicGeniusAptitudeUpDir.Add(ExtProp.MaxLifeV.ToString(), MaxLifeParam);
                }

                // Unlike AddBasicProperty, these values are not filtered by sign, so zero or
                // negative parameters are kept.
                if (!string.IsNullOrEmpty(SpecialPercentUpParam))
                {
                    String[] tempArray = SpecialPercentUpParam.Split('|');

                    if (tempArray != null && tempArray.Length > 0)
                    {
                        for (int i = 0; i < tempArray.Length; i++)
                        {
                            string[] temp = tempArray[i].Split(',');
                            if (temp != null && temp.Length == 2)
                            {
                                string propertyName = temp[0];
                                float value = float.Parse(temp[1]);
                                RoleTipVO rvo = RoleTipVO.GetVoByZiDuan(propertyName);
                                if (rvo == null)
                                {
                                    continue;
                                }
                                basicGeniusAptitudeUpDir.Add(propertyName, value);
                            }
                        }
                    }
                }
            }
            return basicGeniusAptitudeUpDir;
        }
    }

    /// <summary>
    /// Keeps only the base properties that hold exactly one value, taking that value. For example,
    /// Attack [10, 20] is left out and MaxLifeV [500] gives 500. It stays null when the base map is
    /// empty, and since that map is cached, every later read returns null as well.
    /// </summary>
    public Dictionary<string, float> GeniusPropertyDir
    {
        get
        {
            if (geniusPropertyDir == null)
            {
                // The BasecPropertyDir getter always returns a map, so only the Count test can
                // fail here.
                if (BasecPropertyDir != null && BasecPropertyDir.Count > 0)
                {
                    geniusPropertyDir = new Dictionary<string, float>();
                    var enumerator = BasecPropertyDir.GetEnumerator();
                    while (enumerator.MoveNext())
                    {
                        KeyValuePair<string, List<float>> kp = enumerator.Current;
                        if (kp.Value.Count == 1)
                        {
                            geniusPropertyDir.Add(enumerator.Current.Key, enumerator.Current.Value[0]);
                        }
                    }
                }
            }
            return geniusPropertyDir;
        }
    }


    /// <summary>
    /// 根据id获取高度
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public static float GetHeightByID(int id)
    {
        DictionaryView<int, PetVO> dic = ConfigVO<PetVO>.Instance.GetData();
        if (dic != null)
        {
            PetVO tpvo;
            if (dic.TryGetValue(id, out tpvo))
            {
                return tpvo.Heights;
            }
        }
        return 0;
    }

    /// <summary>
    /// 根据id获取宠物配置
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public static PetVO GetVOByID(int id)
    {
        var dic = ConfigVO<PetVO>.Instance.GetData();
        var enumerator = dic.GetEnumerator();
        while (enumerator.MoveNext())
        {
            KeyValuePair<int, PetVO> kp = enumerator.Current;
            PetVO vo = kp.Value;
            if (vo.ID == id)
            {
                return vo;
            }
        }
        return null;
    }

    /// <summary>
    /// 得到缩放比例
    /// </summary>
    /// <param name="id"></param>
    /// <param name="type"></param>
    /// <returns></returns>
    public static float GetScaleByType(int id, int type)
    {
        PetVO vo = ConfigVO<PetVO>.Instance.GetData(id);
        if (vo == null)
        {
            return -1;
        }
        string scale = vo.Scale;
        if (string.IsNullOrEmpty(scale))
        {
            return -1;
        }
        string[] temp = scale.Split(',');
        return float.Parse(temp[type]);
    }

    /// <summary>
    /// 判断物品是否是宠物
    /// </summary>
    /// <param name="goodsId"></param>
    /// <returns></returns>
    public static bool IsPet(int goodsId)
    {
        var petVo = ConfigVO<PetVO>.Instance.GetData(goodsId);
        return petVo != null;
    }


}
