/*
 * Shows the player's buffs as rows in a scrolling grid. RefreshDataList hides every row and
 * re-adds each buff from role data, while AddBuff, RemoveBuff and RefreshBuffItem change single
 * rows. Rows come from a pool in which hidden rows are free and new ones join the grid. After each
 * change the background height follows the row count, and the window closes once the grid has no
 * rows. The static Instance gives other code access to the open window.
 */
using AldaRix.GameEngine.Logic;
using AldaRix.UIEngine;
using Server.Data;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Buff图标界面逻辑
/// </summary>
public class DeBuffUILogic : SelroRel
{

    private const string CloseBtn = "CloseBtn";
    private const string BuffList = "BuffList";
    private const string ListGrid = "ListGrid";

    /// <summary>
    /// Set in InitializeComponent and cleared in Close.
    /// </summary>
    public static DeBuffUILogic Instance = null;
    /// <summary>
    /// Used by the drag-finished handler when the grid has three or fewer rows.
    /// </summary>
    public SpringPanel sp;

    private TMButton m_CloseBtn;
    private UIScrollView m_BuffList;
    private UIGrid m_ListGrid;
    private UISprite bgImg;
    /// <summary>
    /// Every row ever created; an inactive row is free for reuse.
    /// </summary>
    private List<BuffMiniItem> BuffObjList = new List<BuffMiniItem>();
    public DeBuffUILogic()
    {

    }

    /// <summary>
    /// UI类型ID
    /// </summary>
    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_DeBuff;
    }

    /// <summary>
    /// UI层次
    /// </summary>
    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_MainUIClose;
    }

    /// <summary>
    /// 打开
    /// </summary>
    public override void Open()
    {
        // Reopening an open window closes it first, which clears Instance until components are set
        // up again.
        if (isOpen())
        {
            Close();
        }
        base.Open();
        LoadUIByPath(UIConst.UI_DEBUFF_PATH);
        OpenForm();
    }

    /// <summary>
    /// 关闭
    /// </summary>
    public override void Close()
    {
        base.Close();
        Instance = null;
    }

    /// <summary>
    /// UI初始化
    /// </summary>
    /// <param name="bSuccess"></param>
    protected override void InitializeComponent(bool bSuccess)
    {
        m_CloseBtn = GetTMButton(CloseBtn);
        m_BuffList = GetUIScrollView(BuffList);
        m_ListGrid = GetGrid(ListGrid);
        bgImg = GetGameObject("bgImg").GetComponent<UISprite>();
        m_BuffList.onDragFinished = () =>
        {
            if (m_ListGrid.GetChildList().Count <= 3)
            {
                if (sp != null)
                {
                    sp.target = new Vector3(0, -4, 0);
                    sp.enabled = true;
                }
            }
        };
        m_CloseBtn.MouseLeftButtonUp = s =>
        {
            Close();
            PlayZone.GetInstance().CloseBuffListPart();
        };
        Instance = this;
    }

    /// <summary>
    /// UI加载完成
    /// </summary>
    /// <param name="bSuccess"></param>
    protected override void OnUILoadFinish(bool bSuccess)
    {

    }

    /// <summary>
    /// 更新数据
    /// </summary>
    public void UpdateData()
    {
        // Same as RefreshDataList.
        RefreshDataList();
    }

    /// <summary>
    /// 刷新这个列表
    /// </summary>
    public void RefreshDataList()
    {
        // Hides every row first; AddItem then reactivates the row of a known buff or takes a free
        // pooled row.
        for (int i = 0; i < m_ListGrid.transform.childCount; i++)
        {
            Transform go = m_ListGrid.transform.GetChild(i);
            if (go != null)
            {
                go.gameObject.SetActive(false);
            }
        }
        if (Global.Data.roleData != null && Global.Data.roleData.BuffDataList != null)
        {
            for (int i = 0; i < Global.Data.roleData.BuffDataList.Count; i++)
            {
                AddItem(Global.Data.roleData.BuffDataList[i]);
            }
            // The grid is re-laid out and scrolled back only after all buffs are added.
            m_ListGrid.Reposition();
            m_BuffList.ResetPosition();
        }
        ResizeBack();
    }

    /// <summary>
    /// Resize BG
    /// </summary>
    void ResizeBack()
    {
        // Height by row count: 1 gives 100, 2 gives 170, and any other count gives 250.
        List<Transform> trans = m_ListGrid.GetChildList();
        if (trans.Count == 1)
        {
            bgImg.height = 100;
        }
        else if (trans.Count == 2)
        {
            bgImg.height = 170;
        }
        else
        {
            bgImg.height = 250;
        }
        // An empty grid closes the window.
        if (trans.Count <= 0)
        {
            Close();
        }
    }

    /// <summary>
    /// Add一个Buff (Add / 刷新)
    /// </summary>
    /// <param name="data"></param>
    public void AddBuff(BuffData data)
    {
        // Adds or updates one row, then re-lays out the grid and resizes the background the same
        // way a full refresh does.
        AddItem(data);
        m_ListGrid.Reposition();
        m_BuffList.ResetPosition();
        ResizeBack();
    }

    /// <summary>
    /// 移除Buff
    /// </summary>
    /// <param name="BuffID"></param>
    public void RemoveBuff(int BuffID)
    {
        int c = 0;
        for (int i = 0; i < m_ListGrid.transform.childCount; i++)
        {
            BuffMiniItem go = m_ListGrid.GetListboxAt(i).AS<BuffMiniItem>();
            // Only the first active row with the id is cleared and hidden, which returns it to the
            // pool.
            if (go != null && go.gameObject.activeSelf && go.GetBuffData() != null && go.GetBuffData().BuffID == BuffID)
            {
                go.SetBuffData(null);
                go.gameObject.SetActive(false);
                break;
            }
            if (go != null && go.gameObject.activeSelf)
            {
                c++;
            }
        }
        m_ListGrid.Reposition();
        m_BuffList.ResetPosition();
        ResizeBack();
    }

    /// <summary>
    /// 检查显示的Buffer列表 是否有超时，移除
    /// </summary>
    void CheckBufferDataList()
    {
        long serverTime = Global.GetCorrectLocalTime();
        // Rows whose buff data is null are removed from the grid.
        for (int i = 0; i < m_ListGrid.GetChildList().Count; i++)
        {
            BuffMiniItem buffItem = m_ListGrid.GetListboxAt(i).AS<BuffMiniItem>();
            BuffData bufferData = buffItem.GetBuffData();
            if (bufferData == null)
            {
                m_ListGrid.RemoveListboxAt(i);
            }
        }
        // When no rows are left, the buff list part is closed through PlayZone.
        if (m_ListGrid.GetChildList().Count <= 0)
        {
            PlayZone.GetInstance().CloseBuffListPart();
        }
    }

    /// <summary>
    /// 刷新正在显示的某个Buff
    /// </summary>
    /// <param name="buffData"></param>
    public void RefreshBuffItem(BuffData buffData)
    {
        // Updates only the first row with the same buff id; an unknown id changes nothing.
        foreach (var b in m_ListGrid.ListBox)
        {
            if (b == null)
            {
                continue;
            }
            BuffMiniItem item = b.GetComponent<BuffMiniItem>();
            if (item != null)
            {
                BuffData itemBuff = item.GetBuffData();
                if (itemBuff != null && itemBuff.BuffID == buffData.BuffID)
                {
                    item.SetBuffData(buffData);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// AddItem
    /// </summary>
    /// <param name="bufferData"></param>
    public void AddItem(BuffData bufferData)
    {
        // A row already holding this buff id is updated, shown and returned early, so one buff
        // never gets two rows or a second icon.
        var trans = m_ListGrid.GetChildList();

        for (int i = 0; i < trans.Count; i++)
        {
            BuffMiniItem go = trans[i].GetComponent<BuffMiniItem>();
            if (go != null)
            {
                BuffData goData = go.GetBuffData();
                if (goData != null && goData.BuffID == bufferData.BuffID)
                {
                    go.SetBuffData(bufferData);
                    go.gameObject.SetActive(true);
                    return;
                }
            }
        }

        bool isNew = false;
        // isNew tells whether the row came from the pool or was just created.
        var buffObj = BuffObjPool(out isNew);
        buffObj.SetBuffData(bufferData);
        // Only new rows are added to the grid; reused rows are still its children.
        if (isNew)
        {
            m_ListGrid.AddChildToListBox(buffObj);
        }


        // GetBufferIconString does not assign type or id, so the icon gets 0 and -1.
        int type = 0;
        int id = -1;
        string imgName = GetBufferIconString(bufferData, ref type, ref id);
        // A new icon is created each time this path runs, including for a reused row.
        GStillIcon icon = GStillIcon.NEW<GStillIcon>("Buff/DBBufferBoxItem", false);
        icon.ShowText = true;
        icon.ShowCDMask = false;
        icon.Width = 54f;
        icon.Height = 54f;
        icon.BgTxt.width = 0;
        icon.BgTxt.height = 0;
        icon.BodyURL = imgName;
        icon.IconType = GStillIcon.GSillIconType.Buff;
        icon.Tag = bufferData;
        icon.type = type;
        icon.GoodsID = id;
        icon.TipType = 5;
        // The icon's text label is the row's LeftTime label.
        icon._SkillText = buffObj.LeftTime;
        icon.ShowTipPre = Localization.Get("STR_SHENGYUSHIJIAN315");
        buffObj.SetBuffIcon(icon);
        U3DUtils.AddChild(buffObj.BuffObj, icon.gameObject, true, false);
        buffObj.gameObject.SetActive(true);
    }

    /// <summary>
    /// BuffObj 对象池
    /// </summary>
    private BuffMiniItem BuffObjPool(out bool isNew)
    {
        // Returns the first inactive pooled row after activating it; otherwise it creates a row,
        // activates it and adds it to the pool.
        BuffMiniItem BuffObj = null;
        for (int i = 0; i < BuffObjList.Count; i++)
        {
            if (BuffObjList[i] != null && !BuffObjList[i].gameObject.activeSelf)
            {
                BuffObjList[i].gameObject.SetActive(true);
                isNew = false;
                return BuffObjList[i];
            }
        }
        isNew = true;
        BuffObj = U3DUtils.NEW<BuffMiniItem>("DeBuffUI/BuffMiniItem", false);
        BuffObj.gameObject.SetActive(true);
        BuffObjList.Add(BuffObj);
        return BuffObj;
    }

    /// <summary>
    /// 根据Buff数据获取Buff图标的字符串
    /// </summary>
    /// <param name="bufferData"></param>
    /// <returns></returns>
    private string GetBufferIconString(BuffData bufferData, ref int type, ref int id)
    {
        // With no table entry, the id and level are logged and an empty icon path is returned.
        BuffInfoVO buffInfoVO = BuffInfoVO.GetBuffInfoVO(bufferData);
        if (buffInfoVO == null)
        {
            MUDebug.LogError("Table No Find :" + bufferData.BuffID + ":" + bufferData.BuffLevel);
            return string.Empty;
        }
        return PathUtils.GetSkillBuffIconString(buffInfoVO.BuffIcon);
    }
}
