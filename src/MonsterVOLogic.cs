/*
 * Monster lookups read MonsterVO rows from ConfigVO<MonsterVO> by ID and return a single field, or
 * -1, an empty name or scale 1.0 when the row is missing. A separate coroutine downloads
 * lowmonsterres.txt and splits it on '|' into the static lowResMaps array.
 */
using UnityEngine;
using System.Collections;

using AldaRix.GameEngine.Logic;

public class MonsterVOLogic
{
    private static string[] lowResMaps;
	
    static MonsterVOLogic()
    {
        
    }

    /// <summary>
    /// Runs only when iterated as a coroutine. It waits for the WWW request, and on an error or
    /// empty text it logs a warning and leaves lowResMaps as it was, which is null if never loaded.
    /// </summary>
    public static IEnumerator InitLowMapRes()
    {
        string configPath = PathUtils.WebPath("lowmonsterres.txt");
        WWW www = new WWW(configPath);
        yield return www;

        if (!string.IsNullOrEmpty(www.error) || string.IsNullOrEmpty(www.text))
        {
            MUDebug.LogWarning("No Low Map Res Config File");
            yield break;
        }

        lowResMaps = www.text.Split('|');
    }

    private static MonsterVO GetMonsterXmlNodeByID(int monstreID)
    {
        return ConfigVO<MonsterVO>.Instance.GetData(monstreID);
    }

    /// <summary>
    /// 获取Monster图像
    /// </summary>
    /// <param name="monsterID"></param>
    /// <returns></returns>
    public static int GetMonsterPicCodeByID(int monsterID)
    {
        MonsterVO monsterVO = GetMonsterXmlNodeByID(monsterID);
        if (monsterVO == null) return -1;

        int ret = monsterVO.PicCode;

        return ret;
    }

    /// <summary>
    /// 根据ID获取Monster资源3D模型的名字
    /// </summary>
    /// <param name="monsterID"></param>
    /// <returns></returns>
    public static string GetMonster3DResNameByID(int monsterID)
    {
        MonsterVO monsterVO = GetMonsterXmlNodeByID(monsterID);
        if (monsterVO == null) return "";
        return monsterVO.ResName;
    }

    /// <summary>
    /// 根据ID获取npc资源3D模型的缩放
    /// </summary>
    /// <param name="monsterID"></param>
    /// <returns></returns>
    public static double GetMonster3DResScaleByID(int monsterID)
    {
        MonsterVO monsterVO = GetMonsterXmlNodeByID(monsterID);
        if (monsterVO == null) return 1.0;
        return monsterVO.Scale;
    }
}
