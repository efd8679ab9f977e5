/*
 * Links an NPC id to its dialogue lines and to its function entries. CopyFrom splits three
 * pipe-separated attributes into lists. On its first call, GetNPCLinkVOByNpcid builds a static
 * index of rows keyed by NPC id and reuses it afterwards. Each successful lookup picks a random
 * line and stores it on the shared row before returning the row.
 */
using System;
using System.Collections.Generic;
using AldaRix.Common;
using Mellalia.Xml;

/// <summary>
/// 和NPC对话对应的画面表
/// </summary>
public class NPCLinkVO : TableVO
{
    public int NPC;

    private string Lines;
    public string LineRandomStr;
    public List<string> LinesList;

    private string Function;

    private string FunctionName;
    //功能数组
    public List<string> FunctionList;
    public List<string> FunctionNameList;

    /// <summary>
    /// Stays null until the first lookup fills it; it is never rebuilt after that.
    /// </summary>
    public static DictionaryView<int, NPCLinkVO> nPCLinkVOByNpcIdDic = null;

    public override void CopyFrom(XElement xml)
    {
        base.CopyFrom(xml);

        xml.ParseInt("NPC", ref NPC);
        xml.ParseStr("Lines", ref Lines);
        xml.ParseStr("Function", ref Function);
        xml.ParseStr("FunctionName", ref FunctionName);

        // A missing or empty attribute gives an empty list, not null, so callers can read Count
        // without a null check.
        FunctionList = new List<string>();
        if (Function != null && Function.Length > 0)
        {
            // Split keeps empty segments: "a||b" gives three entries, and the middle one is an
            // empty string.
            string[] Str = Function.Split('|');

            for (int nIndex = 0; nIndex < Str.Length; nIndex++)
            {
                FunctionList.Add(Str[nIndex]);
            }
        }

        FunctionNameList = new List<string>();
        if (FunctionName != null && FunctionName.Length > 0)
        {
            string[] Str = FunctionName.Split('|');

            for (int nIndex = 0; nIndex < Str.Length; nIndex++)
            {
                FunctionNameList.Add(Str[nIndex]);
            }
        }

        //提示 npc对话
        LinesList = new List<string>();
        if (Lines != null && Lines.Length > 0)
        {
            string[] Str = Lines.Split('|');

            for (int nIndex = 0; nIndex < Str.Length; nIndex++)
            {
                LinesList.Add(Str[nIndex]);
            }
        }

    }

   /// <summary>
   /// 找到Npcid 一样的Vo
   /// </summary>
   /// <param name="npcId"></param>
   /// <returns></returns>
   public static NPCLinkVO GetNPCLinkVOByNpcid(int npcId)
   {
       // Rows are indexed only on the first call; later calls use the index built then.
       if (nPCLinkVOByNpcIdDic == null)
       {
           nPCLinkVOByNpcIdDic = new DictionaryView<int, NPCLinkVO>();
           var datas =ConfigVO<NPCLinkVO>.Instance.GetData();
           if (datas != null)
           {
               var iter = datas.GetEnumerator();
               while (iter.MoveNext())
               {
                   var nPCLinkVO = iter.Current.Value;
                   // When several rows share an NPC id, the row enumerated first is kept and the
                   // others are skipped.
                   if (!nPCLinkVOByNpcIdDic.ContainsKey(nPCLinkVO.NPC))
                   {
                       nPCLinkVOByNpcIdDic.Add(nPCLinkVO.NPC, nPCLinkVO);
                   }
               }

               iter.Dispose();
           }
       }

        if(nPCLinkVOByNpcIdDic.ContainsKey(npcId))
        {
            var nPCLinkVO1 = nPCLinkVOByNpcIdDic[npcId];
           
            Random random = new Random();
            if (nPCLinkVO1.LinesList != null && nPCLinkVO1.LinesList.Count > 0)
            {
                // Random.Next excludes its upper bound, so with 3 lines the index is 0, 1 or 2.
                // The choice is written to the shared row, so every holder of this row sees the
                // latest pick.
                nPCLinkVO1.LineRandomStr = nPCLinkVO1.LinesList[random.Next(0, nPCLinkVO1.LinesList.Count)];
            }
            return nPCLinkVO1;
        }

       // An NPC id with no row gives null, so callers must check for it.
       return null;
   }
}
