/*
 * Holds one talent row of a per-occupation talent table. CopyFrom parses the panel position and,
 * through SetEffect, each non-empty level effect into a combat-power value and a property
 * dictionary; the level getters then pick among those five slots. The static part caches, per
 * occupation table key, the summed LevelMax of every talent in each tree. That cache and the
 * system-parameter maximum live until ClearData resets them. The occupation tables are looked up
 * by the name "TianFuProperty_" plus the current role's original occupation ID.
 */
using AldaRix.GameEngine.Data;
using Mellalia.Xml;

using AldaRix.Common;
using System;
using System.Collections.Generic;
using System.Security.AccessControl;
using UnityEngine;
using AldaRix.GameEngine.Logic;
using Ionic.Zlib;
using AldaRix.GameEngine.Network;
using ProtoBuf;

/// <summary>
/// 天赋表
/// </summary>
public class TianFuPropertyVO : TableVO
{
    public int TianFuType;				//	天赋树类型
    public string Name;					//		名称
    public string Icon;					//	天赋树图标
    public string Description;          //  描述
    public int NeedInputPoint;			//	投入需求点
    public int NeedTianFu;				//	需求天赋
    public int NeedTianFuLevel;			//	需求天赋等级
    public int LevelMax;                //  最大等级
    public int EffectType;              //  效果显示类型
    public int TianFuGroupID;			//	分组（为一键操作各个组做支持，组数目可以根据美术设计进行调节）
    public string Effect1;				//	第1级效果
    public string Effect2;				//	第2级效果
    public string Effect3;				//	第3级效果
    public string Effect4;				//	第4级效果
    public string Effect5;				//	第5级效果
    public string Position;             //  在天赋面板中的位置

    /// <summary>
    /// Stays {0, 0} unless Position splits into exactly two comma-separated parts.
    /// </summary>
    public int[] pos = new int[2];      //  具体坐标值

    public int combatForce1 = 0;        //  第一级战斗力
    public int combatForce2 = 0;        //  第二级战斗力
    public int combatForce3 = 0;        //  第三级战斗力
    public int combatForce4 = 0;        //  第四级战斗力
    public int combatForce5 = 0;        //  第五级战斗力

    /// <summary>
    /// Each level's dictionary stays null when that level's Effect text is empty, because SetEffect
    /// is only called for non-empty text.
    /// </summary>
    public Dictionary<string, float> propertyDir1;   //  属性字典1  ZhiLiTemp,xxx
    public Dictionary<string, float> propertyDir2;   //  属性字典2
    public Dictionary<string, float> propertyDir3;   //  属性字典3
    public Dictionary<string, float> propertyDir4;   //  属性字典4
    public Dictionary<string, float> propertyDir5;   //  属性字典5

    public override void CopyFrom(XElement xml)
    {
        xml.ParseInt("ID", ref ID);
        xml.ParseInt("TianFuType", ref TianFuType);
        xml.ParseStr("Name", ref Name);
        xml.ParseStr("Icon", ref Icon);
        xml.ParseStr("Description", ref Description);
        xml.ParseInt("NeedInputPoint", ref NeedInputPoint);
        xml.ParseInt("NeedTianFu", ref NeedTianFu);
        xml.ParseInt("NeedTianFuLevel", ref NeedTianFuLevel);
        xml.ParseInt("LevelMax", ref LevelMax);
        xml.ParseInt("EffectType", ref EffectType);
        xml.ParseInt("TianFuGroupID", ref TianFuGroupID);
        xml.ParseStr("Effect1", ref Effect1);
        xml.ParseStr("Effect2", ref Effect2);
        xml.ParseStr("Effect3", ref Effect3);
        xml.ParseStr("Effect4", ref Effect4);
        xml.ParseStr("Effect5", ref Effect5);
        xml.ParseStr("Position", ref Position);

        if (!string.IsNullOrEmpty(Position))
        {
            string[] temp = Position.Split(',');
            if (temp != null && temp.Length == 2)
            {
                // Example: Position "3,5" sets pos to {3, 5}; int.Parse throws on non-numeric
                // parts.
                pos[0] = int.Parse(temp[0]);
                pos[1] = int.Parse(temp[1]);
            }
        }

        if (!string.IsNullOrEmpty(Effect1))
        {
            SetEffect(Effect1, out combatForce1, out propertyDir1);
        }

        if (!string.IsNullOrEmpty(Effect2))
        {
            SetEffect(Effect2, out combatForce2, out propertyDir2);
        }

        if (!string.IsNullOrEmpty(Effect3))
        {
            SetEffect(Effect3, out combatForce3, out propertyDir3);
        }

        if (!string.IsNullOrEmpty(Effect4))
        {
            SetEffect(Effect4, out combatForce4, out propertyDir4);
        }

        if (!string.IsNullOrEmpty(Effect5))
        {
            SetEffect(Effect5, out combatForce5, out propertyDir5);
        }        
    }

    /// <summary>
    /// Levels outside 1 to 5 give an empty string rather than null.
    /// </summary>
    public string GetEffectByLevel(int level)
    {
        switch (level)			 
        {
            case 1:
                return Effect1;
            case 2:
                return Effect2;
            case 3:
                return Effect3;
            case 4:
                return Effect4;
            case 5:
                return Effect5;
            default:
                return string.Empty;
        }
    }
    /// <summary>
    /// 解析天赋属性函数
    /// </summary>
    /// <param name="effect">属性字符串</param>
    /// <param name="combatforce">返回的战斗力</param>
    /// <param name="effectDir">返回的属性字典</param>
    private void SetEffect(string effect, out int combatforce,out Dictionary<string, float> effectDir)
    {
        effectDir = new Dictionary<string, float>();
        combatforce = 0;
        if (!string.IsNullOrEmpty(effect))
        {
            string[] attr = effect.Split('|');
            if (attr != null && attr.Length > 0)
            {
                for (int j = 0; j < attr.Length; j++)
                {
                    string var = attr[j];
                    if (string.IsNullOrEmpty(var))
                    {
                        continue;
                    }
                    string[] data = var.Split(',');  //  数据格式 ： 756,6|755,6|1339,10000,1500
                    if (var != null && data.Length == 3)
                    {
                        combatforce = int.Parse(data[2]);
                        string key = data[0];
                        float value = float.Parse(data[1]);
                        // For EffectType 3 the second part is a MagicInfoVO ID used as the key and
                        // the third part is its value. Combat power becomes ZhanLi +
                        // ZhanLiParameter × value, truncated to int; if the ID has no MagicInfoVO,
                        // combat power keeps the third part.
                        if (EffectType == 3) //（描述2）                         筋斗云,1000001,3 格式：基础加成技能id，0加成技能ID
                        {
                            key = data[1];
                            value = float.Parse(data[2]);
                            MagicInfoVO vo = ConfigVO<MagicInfoVO>.Instance.GetData(int.Parse(key));
                            if (vo != null)
                            {
                                combatforce = (int)(vo.ZhanLi + vo.ZhanLiParameter*value);
                            }   
                        }
                        // Repeated keys within one effect string are summed.
                        if (effectDir.ContainsKey(key))
                        {
                            effectDir[key] = effectDir[key] + value;
                        }else
                        {
                            effectDir.Add(key, value);
                        }
                    }
                }
            }

        }
    }

    /// <summary>
    /// Returns null for levels outside 1 to 5 and for levels whose Effect text was empty.
    /// </summary>
    public Dictionary<string, float> GetPropertyDirByLevel(int level)
    {
        switch (level)
        {
            case 1:
                return this.propertyDir1;
            case 2:
                return this.propertyDir2;
            case 3:
                return this.propertyDir3;
            case 4:
                return this.propertyDir4;
            case 5:
                return this.propertyDir5;
            default:
                return null;
        }
    }

    /// <summary>
    /// Returns 0 for levels outside 1 to 5 and for empty effect levels.
    /// </summary>
    public int GetCombatForce(int level)
    {
        switch (level)
        {
            case 1:
                return combatForce1;
            case 2:
                return combatForce2;
            case 3:
                return combatForce3;
            case 4:
                return combatForce4;
            case 5:
                return combatForce5;
            default:
                return 0;
        }
    }
    
    

    /// <summary>
    /// Maps an occupation table key to a dictionary from tree type to that tree's total LevelMax.
    /// </summary>
    private static DictionaryView<string, Dictionary<int, int>> treeTotalPointDir = new DictionaryView<string, Dictionary<int, int>>();

    /// <summary>
    /// -1 means the system parameter has not been read yet.
    /// </summary>
    private static int MaxPoint = -1;
    /// <summary>
    /// 得到某分系可投入的最大点数
    /// </summary>
    /// <param name="treeType">天赋树类型</param>
    /// <returns></returns>
    public static int GetMaxPoint(int treeType)
    {
        string key = string.Format("TianFuProperty_{0}", (int)Global.CalcOriginalOccupationID(Global.Data.roleData.Occupation));
        if (treeTotalPointDir.ContainsKey(key))
        {
            var dir = treeTotalPointDir[key];
            if (dir != null)
            {
                if (dir.ContainsKey(treeType))
                {
                    //  直接返回
                    return dir[treeType];
                }else
                {
                    //  计算
                    int point = CalcuatPoint(treeType,key);

                    dir[treeType] = point;
                    return point;
                }
            }
        }else
        {
            //  新加入字典，计算初始值
            var dir = new Dictionary<int, int>();
            treeTotalPointDir.Add(key, dir);
            DictionaryView<int, TianFuGroupPropertyVO> data = ConfigVO<TianFuGroupPropertyVO>.Instance.GetData();
            if (data != null && data.Count > 0)
            {
                var enumerator = data.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    var tianFuGroup = enumerator.Current.Value;
                    int point = CalcuatPoint(tianFuGroup.TianFuType, key);
                    // Several group rows with the same TianFuType all write the same key, so a
                    // repeat simply recomputes the same total.
                    dir[tianFuGroup.TianFuType] = point;
                    if (tianFuGroup.TianFuType == treeType)
                    {
                        return point;
                    }
                }
            }
        }
        return 0;
    }


    /// <summary>
    /// 得到天赋树可投入的最大点数
    /// </summary>
    /// <returns></returns>
    public static int GetTotalPoint(int treeType)
    {
        //  每个天赋树的最大值，写在系统配置表中
        if (MaxPoint < 0)
        {
            // If the parameter comes back negative, the -1 check stays true and it is read again
            // on the next call.
            MaxPoint = ConfigSystemParam.GetSystemParamIntNumByName("TianFuTreeOpen");

        }
        return MaxPoint;
    }
    /// <summary>
    /// Resets both static caches so the next calls recompute from the config tables.
    /// </summary>
    public static void ClearData()
    {
        //  退出登陆时清理数据
        MaxPoint = -1;
        if (treeTotalPointDir != null)
        {
            treeTotalPointDir.Clear();    
        }
        
    }




    /// <summary>
    /// Sums LevelMax over all talents of the given tree in the named table; for example, talents
    /// with LevelMax 5, 3 and 1 give 9. An empty or missing table gives 0.
    /// </summary>
    private static int CalcuatPoint(int treeType, string tianFuStr)
    {
        int point = 0;

        var list = TianFuPropertyVO.GetTianFuProperListByType(treeType, tianFuStr);
        if (list != null && list.Count > 0)
        {
            for (int i = 0; i < list.Count; i++)
            {
                var var = list[i];
                if (var == null)
                {
                    continue;
                }
                point += var.LevelMax;
            }
        }

        return point;
    }


    /// <summary>
    /// An empty tianFuStr defaults to the current occupation's table name. The result is never
    /// null; it is an empty list when the table is missing or has no rows of that type.
    /// </summary>
    public static ListView<TianFuPropertyVO> GetTianFuProperListByType(int type, string tianFuStr="")
    {
        if (string.IsNullOrEmpty(tianFuStr))
        {
            tianFuStr = string.Format("TianFuProperty_{0}", (int)Global.CalcOriginalOccupationID(Global.Data.roleData.Occupation));
        }
        ConfigVO<TianFuPropertyVO> vo = ConfigVO<TianFuPropertyVO>.GetInstance(tianFuStr);
        ListView<TianFuPropertyVO> tempList = new ListView<TianFuPropertyVO>();
        if (vo != null)
        {
            DictionaryView<int, TianFuPropertyVO> data = vo.GetData();
            if (data != null && data.Count > 0)
            {
                DictionaryView<int, TianFuPropertyVO>.Enumerator it = data.GetEnumerator();
                while (it.MoveNext())
                {
                    TianFuPropertyVO var = it.Current.Value;
                    if (var.TianFuType != type)
                    {
                        continue;
                    }
                    tempList.Add(var);

                }
            }
        }
        return tempList;
    }

    /// <summary>
    /// 由天赋ID索引到当前职业的天赋点vo
    /// </summary>
    /// <param name="id">天赋ID</param>
    /// <returns></returns>
    public static TianFuPropertyVO GetTianFuProper(int id)
    {
        // Looks up the current occupation's table and returns null when that table instance does
        // not exist.
        ConfigVO<TianFuPropertyVO> vo = ConfigVO<TianFuPropertyVO>.GetInstance(string.Format("TianFuProperty_{0}", (int)Global.CalcOriginalOccupationID(Global.Data.roleData.Occupation)));
        if (vo != null)
        {
            return vo.GetData(id);
        }

        return null;

    }
}
