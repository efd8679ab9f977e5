/*
 * A ranking window that builds its rows lazily. Open resets the data and loads the layout. When
 * loading finishes, up to 11 rows are created from the stored list. Moving the scroll bar past
 * 0.95 adds up to six more at a time, with curId marking the next entry to build. HandleRankInfo
 * replaces the data and builds rows, while SetData only stores a list.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using Server.Data;

using AldaRix.UIEngine;

public class MoNengYaoSaiRankLogic : SelroRel {
    /// <summary>
    /// PREINITNUM is the number of rows built at first. The spawn loop runs from curId to curId +
    /// SPAWNNUM inclusive, so each spawn adds up to six rows.
    /// </summary>
    private const int PREINITNUM = 11;
    private const int SPAWNNUM = 5;
    private const string ItemGrid = "ItemGrid";
    private const string scrollView = "scrollView";
    private const string JiShaValue = "JiShaValue";
    private const string RankValue = "RankValue";
    private const string ItemPrefab = "ItemPrefab";
    private const string ScrollBar = "ScrollBar";
    private const string CloseBtn = "CloseBtn";
    private const string dragscrollview = "dragscrollview";
    private UIGrid m_ItemGrid;
    private GameObject m_ItemPrefab;
    private UIScrollView m_scrollView;
    private UILabel m_RankValue;
    private UILabel m_JiShaValue;
    private UIScrollBar m_ScrollBar;
    private TMButton m_CloseBtn;
    private GameObject m_dragscrollview;
    private MoNengRankData data;
    /// <summary>
    /// curId is the index of the next list entry to turn into a row. Its value plus one is that
    /// row's displayed rank.
    /// </summary>
    private int curId;
    private List<MoNengRankItem> rankItemList;

    public override AldaRix.UIEngine.E_UIWindows_Type UIWinowsType()
    {
        return AldaRix.UIEngine .E_UIWindows_Type.E_UIWindows_MoNengRank;
    }
    public override AldaRix.UIEngine . E_UIWindow_Level UIWindowLevel()
    {
        return AldaRix.UIEngine. E_UIWindow_Level.E_UIWindow_Level_MainUI;
    }

    /// <summary>
    /// Sets m_bIsOpen directly instead of calling base.Open. LoadStaticInfo runs before the layout
    /// load so that rankItemList exists when RefreshStaticUI builds rows.
    /// </summary>
    public override void Open()
    {
        if (isOpen())
        {
            this.Close();
        }
        m_bIsOpen = true;
        LoadStaticInfo();
        RequestRankInfo();
        LoadUIByPath(UIConst.UI_ACTIVITY_MONENGRANK_PATH);
        OpenForm();
    }

   

    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);
        GetComponent();
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        RefreshStaticUI();
    }
    /// <summary>
    /// Reset drops the data and resets each built row. The list itself is replaced by the next
    /// Open's LoadStaticInfo.
    /// </summary>
    public override void Close()
    {
        base.Close();
        Reset();
    }

    private void Reset()
    {
        curId = 0;
        data = null;
        if (rankItemList != null && rankItemList.Count > 0)
        {
            for (int i = 0; i < rankItemList.Count; i++)
            {
                rankItemList[i].Reset();
            }
        }
    }

    private void GetComponent()
    {
        m_ItemGrid = GetGrid(ItemGrid);
        m_ItemPrefab = GetGameObject(ItemPrefab);
        m_scrollView = GetGameObject(scrollView).GetComponent<UIScrollView>();
        m_RankValue = GetLabel(RankValue);
        m_JiShaValue = GetLabel(JiShaValue);
        m_ScrollBar = GetGameObject(ScrollBar).GetComponent<UIScrollBar>();
        m_CloseBtn = GetTMButton(CloseBtn);
        m_CloseBtn.MouseLeftButtonUp = delegate(GameObject s)
        {
            Close();
        };
        m_dragscrollview = GetGameObject(dragscrollview);
        // Every scroll bar change calls SpawnRankItem, which ignores values up to 0.95.
        EventDelegate.Add(m_ScrollBar.onChange, SpawnRankItem);
    }

    private void RefreshStaticUI()
    {
        InitRankItem();
        // Dragging is enabled only when there are more than 10 rows.
        m_dragscrollview.GetComponent<BoxCollider>().enabled = rankItemList.Count <= 10 ? false : true;
    }
    private void LoadStaticInfo()
    {
        if (data == null)
        {
            data = new MoNengRankData();
        }
        if (data.rankItemList == null)
        {
            data.rankItemList = new List<AngelTempleRankMini>();
        }
        rankItemList = new List<MoNengRankItem>();
        curId = 0;
    }
    private void RequestRankInfo()
    {

    }


    /// <summary>
    /// Continues from curId rather than 0, so repeated calls never duplicate rows. For example,
    /// with 25 entries and curId 0 it builds entries 0 to 10 and leaves curId at 11. It also writes
    /// the player's total and rank labels.
    /// </summary>
    private void InitRankItem()
    {
        for (int i = 0; i < PREINITNUM; i++)
        {
            if (curId > data.rankItemList.Count - 1)
            {
                break;
            }
            GameObject go = Instantiate(m_ItemPrefab, Vector3.zero, Quaternion.identity) as GameObject;
            go.SetActive(true);
            MoNengRankItem item = go.GetComponent<MoNengRankItem>();
            item.Init(data.rankItemList[curId], curId+1);
            rankItemList.Add(item);
            m_ItemGrid.AddChildToListBox(go);
            curId++;
        }

        m_JiShaValue.text = data.myTotalAttack.ToString();
        m_RankValue.text = data.myId.ToString();
    }

    /// <summary>
    /// For example, with 25 entries and curId 11, i runs from 11 to 16, which builds six rows and
    /// leaves curId at 17. The rank passed is curId + 1, which equals i + 1 because both advance
    /// together.
    /// </summary>
    private void SpawnRankItem()
    {
        if (m_ScrollBar.value <= 0.95f)
        {
            return;
        }
        if (curId > data.rankItemList.Count - 1)
        {
            return;
        }
        int sp = curId;
        for (int i = sp; i <= sp + SPAWNNUM; i++)
        {
            if (i <= data.rankItemList.Count -1)
            {
                GameObject go = Instantiate(m_ItemPrefab, Vector3.zero, Quaternion.identity) as GameObject;
                go.SetActive(true);
                MoNengRankItem item = go.GetComponent<MoNengRankItem>();
                item.Init(data.rankItemList[i], curId+1);
                rankItemList.Add(item);
                m_ItemGrid.AddChildToListBox(go);
                curId++;
            }
            else
            {
                break;
            }
        }
        m_dragscrollview.GetComponent<BoxCollider>().enabled = rankItemList.Count <= 10 ? false : true;
    }

    /// <summary>
    /// Replaces the list wholesale but keeps curId, so the new list is built from the current curId
    /// onward.
    /// </summary>
    public  void HandleRankInfo(long myTotalAttack, int  myId,List<AngelTempleRankMini> itemList)
    {
        if (data == null)
        {
            data = new MoNengRankData();
        }
        data.myId = myId;
        data.myTotalAttack = myTotalAttack;
        data.rankItemList = itemList;
        InitRankItem();
    }

    /// <summary>
    /// Only stores the list; rows are built later by InitRankItem.
    /// </summary>
    public void SetData(List<AngelTempleRankMini> rankData)
    {
        if (data == null)
        {
            data = new MoNengRankData();
        }
        data.rankItemList = rankData;

    }
}

/// <summary>
/// The player's rank (shown as the rank value), total attack, and the ranked entries.
/// </summary>
public class MoNengRankData
{
    public int myId;
    public long myTotalAttack;
    public List<AngelTempleRankMini> rankItemList;
}
