/*
 * Lists every soul stone group in the SoulStoneGroupPropertyVO config as a row, and marks which
 * groups the equipped soul stones plus the guard complete. RefreshDataList builds zuHeList, the
 * group keys, and usingDic, which maps a goods id to how many of it are in use. It must run before
 * the sort, because SortPetCompare reads usingDic. RefreshZuHe clears the grid and starts a
 * coroutine that spawns the rows, each with greyed or coloured stone icons and a property string.
 * The static isActiveZuHe and GetCombineZhanLi apply the same completeness test to goods passed
 * in, and sum the Power of every group that test accepts.
 */
using System.Collections.Generic;
using AldaRix.UIEngine;
using UnityEngine;
using AldaRix.GameFramework;
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine.Logic;
using System.Collections;

public class YSCombineData : System.IDisposable
{
    public void Dispose() { }
}

public class YSCombineUILogic : SelroRel
{
    /// <summary>
    /// Names of child objects, looked up either in the window or inside each spawned row.
    /// </summary>
    protected const string n_SoulStoneShowItemTmp = "SoulStoneShowItemTmp";
    protected const string n_Grid = "Grid";
    protected const string n_PropertyStatic = "PropertyStatic";
    protected const string n_PrepertyInfo = "PrepertyInfo";
    protected const string n_GridBigItem = "GridBigItem";
    protected const string n_Bg1 = "Bg1";
    protected const string n_Bg = "Bg";
    protected const string n_SmallItem = "SmallItem";

    protected GameObject m_SoulStoneShowItemTmp = null;
    protected UIGrid m_Grid = null;
    protected GameObject m_SmallItem = null;

    /// <summary>
    /// Group keys in display order, reused and cleared on each RefreshDataList call.
    /// </summary>
    List<int> zuHeList;

    /// <summary>
    /// Maps a goods id to the count in use, built from the current soul stones plus the guard. It
    /// is rebuilt on each RefreshDataList call.
    /// </summary>
    Dictionary<int, int> usingDic;

    public YSCombineUILogic()
    {


    }

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_YSCOMBINE;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    public override void Close()
    {
        base.Close();
    }

    /// <summary>
    /// An instance that is already open is closed first, so the window is loaded again from
    /// UI_YSCOMBINE_PATH.
    /// </summary>
    public override void Open()
    {
        m_bIsFullScreenUI = true;
        if(isOpen())
        {
            Close();
        }
        base.Open();
        LoadUIByPath(UIConst.UI_YSCOMBINE_PATH);
        OpenForm();
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        RefreshDataList();
        zuHeList.Sort(SortPetCompare);
        RefreshZuHe();
    }

    protected override void InitializeComponent(bool bSuccess)
    {
        GetComponent();
        base.InitializeComponent(bSuccess);
    }

    void GetComponent()
    {
        m_SoulStoneShowItemTmp = GetGameObject(n_SoulStoneShowItemTmp);
        m_Grid = GetGrid(n_Grid);
        m_SmallItem = GetGameObject(n_SmallItem);
    }

    void RefreshDataList()
    {
        if(null == zuHeList)
        {
            zuHeList = new List<int>();
        }else
        {
            zuHeList.Clear();
        }

        var infoData = ConfigVO<SoulStoneGroupPropertyVO>.Instance.GetData();
        if(infoData != null)
        {
            foreach (var item in infoData)
            {
                var key = item.Key;
                zuHeList.Add(key);
            }
        }

        // For example, stones with ids 101, 101 and 205 give {101:2, 205:1}.
        usingDic = new Dictionary<int, int>();
        List<Server.Data.GoodsData> curSoulStone = GoodsManager.GetCurSoulStone();
        for (int i = 0; i < curSoulStone.Count; i++)
        {
            var item = curSoulStone[i];
            if (!usingDic.ContainsKey(item.GoodsID))
            {
                usingDic.Add(item.GoodsID, 1);
            }
            else
            {
                usingDic[item.GoodsID] = usingDic[item.GoodsID] + 1;
            }
        }

        // A guard id of 0 is skipped. A guard whose id is already among the stones does not raise
        // that count.
        var guardID = GoodsManager.GetCurGuardID();
        if(0 != guardID && !usingDic.ContainsKey(guardID))
        {
            usingDic.Add(guardID, 1);
        }
    }

     /// <summary>
     /// Groups with missing config compare as equal.
     /// </summary>
     int SortPetCompare(int key1, int key2)
     {
         var vo1 = ConfigVO<SoulStoneGroupPropertyVO>.Instance.GetData(key1);
         var vo2 = ConfigVO<SoulStoneGroupPropertyVO>.Instance.GetData(key2);
         if(null == vo1 || null == vo2)
         {
             return 0;
         }

         bool bIsActive1 = isActiveZuHe(usingDic, vo1.NeedSoulStonDic);
         // For a group that is not complete, the value compared is its full list length, because
         // the ternary picks it when bIsActive is false.
         var key1CountUsed = !bIsActive1 ? vo1.NeedSoulStonList.Count : GetActiveCount(vo1.NeedSoulStonDic);
         var key1CountAll = vo1.NeedSoulStonList.Count;

         bool bIsActive2 = isActiveZuHe(usingDic, vo2.NeedSoulStonDic);
         var key2CountUsed = !bIsActive2 ? vo2.NeedSoulStonList.Count : GetActiveCount(vo2.NeedSoulStonDic);
         var key2CountAll = vo2.NeedSoulStonList.Count;

         // Complete groups come before incomplete ones, and larger complete groups come first. Two
         // complete groups of the same size compare equal.
         if(bIsActive1 && bIsActive2)
         {
             return key2CountAll.CompareTo(key1CountAll);
         }else if(bIsActive1 && !bIsActive2)
         {
             return -1;
         }else if(!bIsActive1 && bIsActive2)
         {
             return 1;
         }

         // Incomplete groups are ordered by the larger count first, then by ascending ID. For
         // example, two four-stone groups with IDs 5 and 7 sort as 5, then 7.
         if(key1CountUsed != key2CountUsed)
         {
             return key2CountUsed.CompareTo(key1CountUsed);
         }
         return vo1.ID.CompareTo(vo2.ID);
     }

     /// <summary>
     /// Returns true only if every required id is present with at least the required count. An
     /// empty requirement therefore returns true.
     /// </summary>
     static bool isActiveZuHe(Dictionary<int, int> usingDic, Dictionary<int, int> soulStoneIds)
     {
         // If usingDic has fewer distinct ids than the group requires, some required id must be
         // missing.
         if (null == usingDic || null == soulStoneIds || usingDic.Count < soulStoneIds.Count)
         {
             return false;
         }
         Dictionary<int, int>.Enumerator iter = soulStoneIds.GetEnumerator();
         while (iter.MoveNext())
         {
             var key = iter.Current.Key;
             var value = iter.Current.Value;
             if (!usingDic.ContainsKey(key))
             {
                 return false;
             }
             if (value > usingDic[key])
             {
                 return false;
             }
         }
         iter.Dispose();
         return true;
     }

    /// <summary>
    /// Reads the instance usingDic, not a parameter.
    /// </summary>
    int GetActiveCount(Dictionary<int, int> soulStoneIds)
    {
        int count = 0;
        var iter = soulStoneIds.GetEnumerator();
        while(iter.MoveNext())
        {
            var key = iter.Current.Key;
            var value = iter.Current.Value;
            if (!usingDic.ContainsKey(key))
            {
                continue;
            }
            // Each required id adds no more than the required count. For example, a need of
            // {101:2, 205:1} with {101:1} in use counts 1.
            count += Mathf.Min(value, usingDic[key]);
        }
        iter.Dispose();
        return count;
    }

    void RefreshZuHe()
    {
        m_Grid.ClearListBox();
        StartCoroutine(DelayShowZuHeList(), "YSCombineUILogic.DelayShowZuHeList", false);
    }

    IEnumerator DelayShowZuHeList()
    {
        if(null != zuHeList)
        {
            int index = 0;
            for(int i = 0; i < zuHeList.Count; ++i)
            {
                int key = zuHeList[i];
                var propertyVo = ConfigVO<SoulStoneGroupPropertyVO>.Instance.GetData(key);
                // The coroutine yields before rows 0, 2, 4 and so on, so it spawns at most two
                // rows per frame. Five groups take three yields.
                if(0 == index % 2)
                {
                    yield return null;
                }
                SpawnShowItem(propertyVo);
                ++index;
            }
            // The grid is repositioned once more after the last row.
            m_Grid.Reposition();
        }
    }

    void SpawnShowItem(SoulStoneGroupPropertyVO propertyVo)
    {
        bool bIsActive = isActiveZuHe(usingDic, propertyVo.NeedSoulStonDic);

        // The template is cloned under the grid and activated.
        GameObject item = NGUITools.AddChild(m_Grid.gameObject, m_SoulStoneShowItemTmp);
        item.SetActive(true);

        UILabel propertyStatic = GetLabel(n_PropertyStatic, item);
        UILabel propertyInfo = GetLabel(n_PrepertyInfo, item);
        propertyStatic.text = propertyVo.GroupName;
        propertyInfo.text = RefreshPrepertyInfo(propertyVo, bIsActive);

        GameObject bg1 = GetGameObject(n_Bg1, item);
        GameObject bg = GetGameObject(n_Bg, item);
        // The highlight background shows only for a complete group, and the base background is
        // greyed otherwise.
        bg1.SetActive(bIsActive);
        UISprite bgSprite = bg.GetComponent<UISprite>();
        bgSprite.GrayScale = !bIsActive;
        if (null != propertyStatic)
        {
            // These RGB values match the [8DACC8FF] and [8e8e8f] prefixes used by
            // RefreshPrepertyInfo.
            propertyStatic.color = !bIsActive ? new Color(142.0f / 255.0f, 142.0f / 255.0f, 143.0f / 255.0f) : new Color(141.0f / 255.0f, 172.0f / 255.0f, 200.0f / 255.0f);
        }
 
        UIGrid gridBigItem = GetGrid(n_GridBigItem, item);
        // Counts how many copies of each id the row has placed so far. The n-th copy is coloured
        // only if at least n are in use.
        Dictionary<int, int> dict = new Dictionary<int, int>();
        for(int i = 0; i < propertyVo.NeedSoulStonList.Count; ++i)
        {
            GoodsIcon icon = GetGoodsIcon(null);
            icon.GoodsId = propertyVo.NeedSoulStonList[i];
            icon.SetPartent(gridBigItem.transform);
            if(null == icon.gameObject.GetComponent<UIDragScrollView>())
            {
                icon.gameObject.AddComponent<UIDragScrollView>();
            }

            if(!dict.ContainsKey(icon.GoodsId))
            {
                dict.Add(icon.GoodsId, 1);
            }else
            {
                dict[icon.GoodsId] = dict[icon.GoodsId] + 1;
            }

            // For example, if a group needs [101, 101] and one 101 is in use, the first icon is
            // coloured and the second is greyed.
            if(!usingDic.ContainsKey(icon.GoodsId) || dict[icon.GoodsId] > usingDic[icon.GoodsId])
            {
                UITexture uitexture = icon.GoodImg.GetComponent<UITexture>();
                uitexture.GrayScale = true;

                // The background sprite is shown and greyed only on missing stones. The else
                // branch leaves it untouched.
                icon.BackgroundSprite.gameObject.SetActive(true);
                icon.BackgroundSprite.GrayScale = true;
            }
            else
            {
                UITexture uitexture = icon.GoodImg.GetComponent<UITexture>();
                uitexture.GrayScale = false;
            }

            icon.OnMouseButtonUp = (x) =>
            {
                TMTools.ShowTip(icon, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, icon.goodsData);
            };
        }
        gridBigItem.Reposition();
        m_Grid.Reposition();
    }

    /// <summary>
    /// Property holds entries of the form id,value separated by '|'. Each entry with a nonzero id
    /// and a positive value adds a coloured name, a white "+value" and three trailing spaces.
    /// </summary>
    public string RefreshPrepertyInfo(SoulStoneGroupPropertyVO propertyVo, bool isActive)
    {
        string propertyStr = propertyVo.Property;
        string[] properyAttribute = propertyStr.Split('|');
        string[] values = null;
        string name = string.Empty;
        double attrValue = 0;
        string numStr = string.Empty;
        string reStr = string.Empty;
        string fontFix = string.Empty;
        int id = 0;

        if(isActive)
        {
            fontFix = "[8DACC8FF]";
        }else
        {
            fontFix = "[8e8e8f]";
        }

        if (properyAttribute != null)
        {
            for (int i = 0; i < properyAttribute.Length; ++i)
            {
                // int.Parse throws if an entry's id is not numeric.
                values = properyAttribute[i].Split(',');
                id = int.Parse(values[0]);
                name = RoleTipVO.GetNameByID(id);
                if (!string.IsNullOrEmpty(name))
                {
                    // If the name lookup fails, attrValue keeps the previous entry's value. That value
                    // is then tested and may be shown with an empty name.
                    attrValue = double.Parse(values[1]);
                }

                if (id != 0)
                {
                    bool isInt = RoleTipVO.IsInt(id);
                    if (isInt)
                    {
                        numStr = "" + attrValue;
                    }
                    else
                    {
                        // Non-integer attributes are shown as percentages, so 0.25 becomes "25%".
                        numStr = "" + (float)attrValue * 100f + "%";
                    }

                    if(attrValue > 0)
                    {
                        reStr += fontFix + "" + name + "[ffffff] +" + numStr + "[-]   ";
                    }
                }
            }
        }

        return reStr;

    }

    /// <summary>
    /// Returns 0 if either argument is null, including when both defaults are left in place.
    /// </summary>
    public static int GetCombineZhanLi(Server.Data.GoodsData guardData = null, List<Server.Data.GoodsData> goodsDataList = null)
    {
        if (null == guardData || null == goodsDataList)
        {
            return 0;
        }
        int totalPowerAdded = 0;

        Dictionary<int, int> usingDic = new Dictionary<int, int>();
        List<Server.Data.GoodsData> curSoulStone = goodsDataList;
        for (int i = 0; i < curSoulStone.Count; i++)
        {
            var item = curSoulStone[i];
            if (!usingDic.ContainsKey(item.GoodsID))
            {
                usingDic.Add(item.GoodsID, 1);
            }
            else
            {
                usingDic[item.GoodsID] = usingDic[item.GoodsID] + 1;
            }
        }
        var guardID = guardData;
        if (null != guardID && !usingDic.ContainsKey(guardID.GoodsID))
        {
            // As in RefreshDataList, the guard is added only if its id is not already among the
            // soul stones.
            usingDic.Add(guardID.GoodsID, 1);
        }

        // For example, with stones [101, 101] and guard 300, a group needing {101:2} with Power 50
        // counts, but a group needing {300:1, 205:1} does not.
        var infoData = ConfigVO<SoulStoneGroupPropertyVO>.Instance.GetData();
        if (infoData != null)
        {
            foreach (var item in infoData)
            {
                SoulStoneGroupPropertyVO propertyVo = item.Value;
                bool bIsActive = isActiveZuHe(usingDic, propertyVo.NeedSoulStonDic);
                if(bIsActive)
                {
                    // The Power of every complete group is added, whatever its position in the
                    // sort order.
                    totalPowerAdded += propertyVo.Power;
                }
            }
        }
        return totalPowerAdded;
    }
}
