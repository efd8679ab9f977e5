/*
 * Keeps the client's table of activity tabs and a second table of gift entries, both in static
 * fields shared by every caller. RespondActivityList replaces the tab table wholesale from a
 * server reply. The lookup methods then read it by ActID or UIID, and IsOpen decides visibility
 * from the tab's switch and a date window. GetStringParam splits pipe-separated parameters for
 * IsOpen, while the gift-table helpers map a red-dot type to activity IDs and an activity ID to
 * entry keys.
 */
using Server.Data;
using AldaRix.Common;
using System;
using System.Collections.Generic;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;

public class ActivityTabData : IDisposable
{
    /// <summary>
    /// Tabs keyed by ActID; the reference is replaced rather than edited, so readers see either the
    /// old table or the complete new one.
    /// </summary>
    public static volatile DictionaryView<int, MActivityTabItem> m_ActivityTab = new DictionaryView<int, MActivityTabItem>();
    /// <summary>
    /// Gift entries keyed by their own ID; GetActIDbyType and GetIDListByActID scan it linearly.
    /// </summary>
    public static volatile Dictionary<int, MsgAchievementItem> xmlGiftData = new Dictionary<int, MsgAchievementItem>();
    /// <summary>
    /// The server's activity tab list: the table anew, keyed by the tabs' ActID, and whether the role is a returning
    /// one.
    /// </summary>
    public static void RespondActivityList(MsgMActivityListRsp rsp)
    {
        // Filling a fresh table before the swap means a half-built table is never visible. When
        // two items share an ActID the later one wins, and a null list yields an empty table.
        DictionaryView<int, MActivityTabItem> tabs = new DictionaryView<int, MActivityTabItem>();
        if (rsp.m_list != null)
        {
            foreach (MActivityTabItem item in rsp.m_list)
            {
                tabs[item.ActID] = item;
            }
        }
        m_ActivityTab = tabs;
        Global.Data.isCallBackRole = rsp.m_isCallBackRole;
    }

    /// <summary>
    /// 根据ID获取节点下面的活动数据
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public static MActivityTabItem GetDataByID(int id)
    {
        if (m_ActivityTab != null && m_ActivityTab.ContainsKey(id))
        {
            return m_ActivityTab[id];
        }
        return null;
    }

    /// <summary>
    /// 根据UIID 获取开放了的TAB数据
    /// </summary>
    /// <param name="uiid"></param>
    /// <returns></returns>
    public static MActivityTabItem GetDataByUIID(int uiid)
    {
        if (m_ActivityTab != null)
        {
            foreach (MActivityTabItem vo in m_ActivityTab.Values)
            {
                // Unlike GetActivityDataByUIID, closed tabs are skipped, so when several tabs
                // share a UIID the first open one in enumeration order is returned.
                if (vo != null && vo.UIID == uiid && IsOpen(vo)) { return vo; }
            }
        }
        return null;
    }

    /// <summary>
    /// 根据uiid 获取活动数据 带活动开启关闭状态
    /// </summary>
    /// <param name="uiid"></param>
    /// <returns></returns>
    public static MActivityTabItem GetActivityDataByUIID(int uiid)
    {
        if (m_ActivityTab != null)
        {
            foreach (MActivityTabItem vo in m_ActivityTab.Values)
            {
                // Returns the first tab with this UIID whatever its open state; callers check
                // IsOpen themselves.
                if (vo != null && vo.UIID == uiid) { return vo; }
            }
        }
        return null;
    }

    /// <summary>
    /// 大厅左侧竖排的活动按钮是否开启
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public static bool CanShowBtn(int id)
    {
        MActivityTabItem vo = GetDataByID(id);
        return vo != null && IsOpen(vo);
    }

    /// <summary>
    /// 根据一些列参数 检查是否活动打开
    /// </summary>
    /// <param name="vo"></param>
    /// <returns></returns>
    public static bool IsOpen(MActivityTabItem vo)
    {
        if (vo == null || vo.Switch == false) { return false; }
        DateTime FromDate = vo.FromDate;
        DateTime ToDate = vo.ToDate;
        DateTime CurrTimer = Global.GetCorrectDateTime();

        // For types 1 to 4 the end date comes from the part of Param before the first pipe instead
        // of from ToDate; an empty Param keeps ToDate.
        if (vo.Type >= 1 && vo.Type <= 4)
        {
            List<string> KeyValue = ActivityTabData.GetStringParam(vo.Param); 
            if (KeyValue != null && KeyValue.Count > 0)
            {
                ToDate = DateTime.Parse(KeyValue[0]);
            }
        }
        // Both bounds are inclusive: a tab counts as open at exactly FromDate and at exactly
        // ToDate.
        if (CurrTimer < FromDate || CurrTimer > ToDate) { return false; }
        return true;
    }

    /// <summary>
    /// 拆分参数
    /// </summary>
    /// <param name="param"></param>
    public static List<string> GetStringParam(string param)
    {
        List<string> values = new List<string>();
        // Null or empty input gives an empty list, never null; empty pieces are kept, so "a||b"
        // yields three entries.
        if (!string.IsNullOrEmpty(param))
        {
            string[] keyValues = param.Split('|');
            if (keyValues != null)
            {
                for (int i = 0; i < keyValues.Length; i++)
                {
                    values.Add(keyValues[i]);
                }
            }
        }
        return values;
    }

    #region ui解析数据

    /// <summary>
    /// 得到图像偏移
    /// </summary>
    /// <param name="vo"></param>
    /// <param name="OffX"></param>
    /// <param name="OffY"></param>
    public static void WorkImage(MActivityTabItem vo, out float OffX, out float OffY)
    {
        // -1 marks "no offset" and stays when Image has no pipe.
        OffX = -1;
        OffY = -1;
        if (!string.IsNullOrEmpty(vo.Image) && vo.Image.Contains("|"))
        {
            string[] x = vo.Image.Split('|');
            if (x != null && x.Length >= 1)
            {
                // Image has the form "<name>|<x>,<y>", so "bg|12.5,-3" gives OffX 12.5 and OffY
                // -3. A piece float.TryParse cannot read sets that offset to 0 rather than -1, and
                // a missing y leaves OffY at -1.
                string[] y = x[1].Split(',');
                if (y != null) { if (y.Length >= 2) { float.TryParse(y[1], out OffY); } if (y.Length >= 0) { float.TryParse(y[0], out OffX); } }
            }
        }
    }

    #endregion

    /// <summary>
    /// 根据积分获取排名ID
    /// </summary>
    /// <param name="mActivityData"></param>
    /// <param name="itemData"></param>
    /// <returns></returns>
    public static int GetIDbyScore(MsgMActivityRsp mActivityData, MActivityRankItem itemData)
    {
        int actiID = mActivityData.m_activity.m_Id;
        long score = itemData.m_roleValue;
        int curID = 0;
        Dictionary<int, MsgRankItem> awards = mActivityData.m_awards;
        if (awards != null)
        {
            // Returns the key of the first award, in the dictionary's enumeration order, whose
            // m_minValue is at or below the role's score, or 0 when none qualifies or there are no
            // awards. With awards {1: min 500, 2: min 100} enumerated in that order and a score of
            // 300, award 1 is skipped and 2 is returned.
            foreach (KeyValuePair<int,MsgRankItem> kvp in awards)
            {
                int tmpID = kvp.Key;
                MsgRankItem tmpData = kvp.Value;
                if (score >= tmpData.m_minValue)
                {
                    curID = tmpID;
                    break;
                } 
            }
        }
        return curID;
    }

    /// <summary>
    /// 根据一级分类的红点状态拿下面的所有子功能红点状态
    /// </summary>
    /// <param name="singleType"></param>
    public static void GetListTips(ref Dictionary<int, bool> pair, int singleType, bool isTip = true)
    {
        // The ref parameter lets a null dictionary be replaced by a new one that the caller then
        // holds; an existing key is overwritten, not duplicated.
        if (pair == null) { pair = new Dictionary<int, bool>(); }
        if (pair.ContainsKey(singleType))
        {
            pair[singleType] = isTip;
        }
        else
        {
            pair.Add(singleType, isTip);
        }
    }

    /// <summary>
    /// 根据类型找活动ID
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public static List<int> GetActIDbyType(int type)
    {
        List<int> tmpList = new List<int>();
        if(xmlGiftData != null)
        {
            foreach (KeyValuePair<int,MsgAchievementItem> kvp in xmlGiftData)
            {
                MsgAchievementItem tmpData = kvp.Value;
                if (tmpData != null && tmpData.Type == type)
                {
                    // Keeps ActIDs distinct, since several entries can belong to one activity.
                    if(!tmpList.Contains(tmpData.ActID))
                        tmpList.Add(tmpData.ActID);
                }
            }
        }
        return tmpList;
    }

    /// <summary>
    /// 根据活动ID找ID列表
    /// </summary>
    /// <param name="actID"></param>
    /// <returns></returns>
    public static List<int> GetIDListByActID(int actID)
    {
        List<int> tmpList = new List<int>();
        if (xmlGiftData != null)
        {
            foreach (KeyValuePair<int, MsgAchievementItem> kvp in xmlGiftData)
            {
                int id = kvp.Key;
                MsgAchievementItem tmpData = kvp.Value;
                if (tmpData.ActID == actID)
                {
                    tmpList.Add(id);
                }
            }
        }
        return tmpList;
    }

    /// <summary>
    /// 根据一级分类的红点状态刷新下面的所有功能红点状态
    /// </summary>
    /// <param name="singleType"></param>
    public static void RefreshTips(Dictionary<int, bool> singleType)
    {
        List<int> actIDList = new List<int>();
        if(singleType != null)
        {
            foreach (KeyValuePair<int, bool> point in singleType)
            {
                int key = point.Key;
                bool val = point.Value;
                // Only types flagged true contribute their activity IDs.
                if (val)   //有红点消息
                {
                    List<int> curList = GetActIDbyType(key);
                    if (curList != null && curList.Count > 0)
                        actIDList.AddRange(curList);
                }
            }
        }
    }

    public static void SendActivityRedByID(int actID)
    {
        List<int> actList = new List<int>();
        actList.Add(actID);
    }

    public static void SendActivityRedByID(List<int> actList)
    {
    }

    #region 清散处理
    public void Dispose()
    {
    }
    #endregion
}
