/*
 * Holds one announced-feature row with UI picture, model and text fields, plus a Pos text that
 * PosVec turns into five 2D points. CopyFrom reads each attribute, filling Picture from MainUiPic
 * and shader from Shader. GetAllData copies every loaded row into a new list, and GetData searches
 * the table by ID.
 */
using System;
using Mellalia.Xml;
using AldaRix.Common;
using AldaRix.GameEngine.Logic;
using System.Collections.Generic;
using UnityEngine;


public class AnnouncedVO : TableVO
{
    /// <summary>
    /// 主界面图标
    /// </summary>
    public String Picture;
    public String Name;
    /// <summary>
    /// 发布任务ID
    /// </summary>
    public Int32 TaskNum;
    public String Description;
    public String DisPlay;
    public String Info;
    
    public int Type;
    public float ModelScale;
    public string UiPic;
    public string UiModel;
    public string UiModelScale;
    public string UiTest;

    public int NeedTask;

    public String UiPoint;

    public String ModelParams;
    public String shader;
    public String Pos;
    public float Scale;
    /// <summary>
    /// Cache for PosVec; it stays null until PosVec runs with a non-empty Pos.
    /// </summary>
    private Vector3[] posVec;
    
    public Vector3[] PosVec
    {
        get
        {
            // Parses only when the cache is absent or not five long, so after the first build the
            // array is reused even if Pos later changes.
            if (posVec == null || posVec.Length != 5)
            {
                // Pos must be five '|' parts of "x,y": "1,2|3,4|5,6|7,8|9,10" makes posVec[0] =
                // (1,2,0). If there are not five parts, or a part is empty or not two numbers,
                // those slots stay Vector3.zero.
                if (!string.IsNullOrEmpty(Pos))
                {
                    posVec = new Vector3[5];
                    string[] strs = Pos.Split('|');
                    if (strs != null && strs.Length == 5)
                    {
                        for (int i = 0; i < strs.Length; ++i)
                        {
                            if (!string.IsNullOrEmpty(strs[i]))
                            {
                                string[] strData = strs[i].Split(',');
                                if (strData != null && strData.Length == 2)
                                {
                                    posVec[i] = new Vector3(float.Parse(strData[0]), float.Parse(strData[1]), 0);
                                }
                            }
                        }
                    }
                }
            }

            // Returns null when Pos was empty on the first call.
            return posVec;
        }
    }

    public AnnouncedVO()
    {

    }


    public override void CopyFrom(XElement xml)
    {

        //根节点
        xml.ParseInt("ID", ref ID);//ID
        xml.ParseInt("Type", ref Type);
        xml.ParseFloat("ModelScale", ref ModelScale);
        xml.ParseStr("UiPic", ref UiPic);
        xml.ParseStr("UiModel", ref UiModel);
        xml.ParseStr("UiModelScale", ref UiModelScale);
        xml.ParseStr("UiTest", ref UiTest);
        xml.ParseStr("MainUiPic", ref Picture);
        xml.ParseStr("Name", ref Name);
        xml.ParseInt("TaskNum", ref TaskNum);
        xml.ParseStr("Description", ref Description);//描述
        xml.ParseStr("UiPoint", ref UiPoint);
        xml.ParseInt("NeedTask", ref  NeedTask);
        xml.ParseStr("ModelParams", ref ModelParams);
        xml.ParseStr("Shader", ref shader);
        xml.ParseStr("Pos", ref Pos);
        xml.ParseFloat("Scale", ref Scale);
    }

    public static List<AnnouncedVO> GetAllData()
    {
        List<AnnouncedVO> announceVoT = new List<AnnouncedVO>();
        DictionaryView<int, AnnouncedVO> temp = ConfigVO<AnnouncedVO>.Instance.GetData();
        DictionaryView<int, AnnouncedVO>.Enumerator enumrator = temp.GetEnumerator();
        while ( enumrator.MoveNext())
        {
            var data = enumrator.Current;
            announceVoT.Add(data.Value);
        }
        return announceVoT;
    }

    /// <summary>
    /// Walks the whole table comparing IDs; with no match the caller gets a new, empty AnnouncedVO,
    /// never null.
    /// </summary>
    public static AnnouncedVO GetData(int Id)
    {
        AnnouncedVO announceVoT = new AnnouncedVO();
        DictionaryView<int, AnnouncedVO> temp = ConfigVO<AnnouncedVO>.Instance.GetData();
        DictionaryView<int, AnnouncedVO>.Enumerator enumrator = temp.GetEnumerator();
        while (enumrator.MoveNext())
        {
            var data = enumrator.Current;
            if (Id == data.Value.ID)
            {
                announceVoT = data.Value;
                break;
            }

        }
        return announceVoT;
    }
}
