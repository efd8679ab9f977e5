/*
 * Defines a robot configuration row read from XML. It can turn its Equipe string into (int, int)
 * pairs, and it offers a static lookup by ID through the ConfigVO<RobotVO> cache.
 */
using Mellalia.Contract;
using AldaRix.Common;
using System;
using System.Collections.Generic;
using Mellalia.Xml;
using AldaRix.GameEngine.Logic;

public class RobotVO : TableVO
{
    public int Occupation;
    public int Level;
    public string Equipe;
    public int Wing;
    public int HunQi;
    public int ZuoQiMode;
    public int PetMode;
    public int Camp;

    /// <summary>
    /// base.CopyFrom runs first, then the robot-specific attributes are parsed.
    /// </summary>
    public override void CopyFrom(XElement xml)
    {
        base.CopyFrom(xml);
        xml.ParseInt("Occupation", ref Occupation);
        xml.ParseInt("Level", ref Level);
        xml.ParseStr("Equipe", ref Equipe);
        xml.ParseInt("Wing", ref Wing);
        xml.ParseInt("HunQi", ref HunQi);
        xml.ParseInt("ZuoQiMode", ref ZuoQiMode);
        xml.ParseInt("PetMode", ref PetMode);
        xml.ParseInt("Camp", ref Camp);
    }

    /// <summary>
    /// 获得装备数据
    /// </summary>
    /// <returns></returns>
    public List<KeyValuePair<int, int>> GetEquipData()
    {
        // A null or empty Equipe gives null, not an empty list, so callers must check for null
        // before they iterate.
        if (string.IsNullOrEmpty(Equipe))
            return null;
        List<KeyValuePair<int, int>> equipList = new List<KeyValuePair<int, int>>();
        try
        {
            // The expected format is entries split by '|', each entry holding two integers split
            // by ','. For example, "5,2|7,1" yields [(5,2),(7,1)].
            string[] arrs = Equipe.Split('|');
            for (int i = 0; i < arrs.Length; i++)
            {
                string[] itemInfo = arrs[i].Split(',');
                equipList.Add(new KeyValuePair<int, int>(int.Parse(itemInfo[0]), int.Parse(itemInfo[1])));
            }
        }
        catch (Exception)
        {
            MUDebug.LogError("Robot.xml Equipe 数据错误ID=" + ID);
        }
        
        return equipList;
    }

    /// <summary>
    /// Keyed lookup in the cached table, with no scan.
    /// </summary>
    public static RobotVO GetDataByID(int id)
    {
        return ConfigVO<RobotVO>.Instance.GetData(id);
    }
}
