/*
 * Shows the mount ranking with a 3D model of the selected entry's mount. Selecting an entry feeds
 * two sources. ShieldData is split into combat, MountID, level and skin ID, which RefreshLeft
 * turns into labels and ShowModel into a model through NewMountManager. The selector role data
 * supplies the equipped mount items and the gem list. RequestLookOther needs both before it packs
 * them into RankMountOtherData for the other-mount window, Update drives the model's actions on a
 * timer, and Close disposes the manager.
 */
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;
using Server.Data;
using System;
using System.Collections.Generic;
using UnityEngine;

public class RankMountUILogic : RankUILogic
{
    protected const string n_MountModel = "MountModel";
    protected const string n_MountTrainlvLabel = "MountTrainlvLabel";
    protected const string n_MountLevel = "MountLevel";
    protected const string n_MountName = "MountName";
    protected const string n_MountTop = "MountTop";

    protected GameObject m_MountModel;
    protected GameObject m_MountTop;

    protected UILabel m_MountTrainlvLabel;
    protected UILabel m_MountLevel;
    protected UILabel m_MountName;
    protected Modal3DShow mountModalShow;

    /// <summary>
    /// Holds the split ShieldData fields of the selected entry; null makes RequestLookOther return
    /// without opening anything.
    /// </summary>
    string[] shieldsData;
    string combat;
    int level;
    int MountID;
    int m_UsingSkinID;

    /// <summary>
    /// Mount equipment in use by the selected role, keyed by item Id; filled by the
    /// RoleData4Selector overload.
    /// </summary>
    Dictionary<long, GoodsData> mountUsingGoodsDataList;
    List<GoodsData> usingGemGoodsList;


    NewMountManager newMountManager = new NewMountManager();
    /// <summary>
    /// Seconds since the last UpdateMountAction; it only advances while IsStartAnim is true.
    /// </summary>
    float deltaAnimTimer = 0.0f;
   

    public override AldaRix.UIEngine.E_UIWindows_Type UIWinowsType()
    {
        return AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_Rank_Mount;
    }

    protected override void InitializeComponent(bool bSuccess)
    {
        m_MountModel = GetGameObject(n_MountModel);
        m_MountTop = GetGameObject(n_MountTop);
        m_MountModel.SetActive(true);
        m_MountTrainlvLabel = GetLabel(n_MountTrainlvLabel);
        m_MountLevel = GetLabel(n_MountLevel);
        m_MountName = GetLabel(n_MountName);
        mountModalShow = m_MountModel.GetComponent<Modal3DShow>();
        base.InitializeComponent(bSuccess);
    }

    protected override string GetRefreshRuleStr()
    {
        return Localization.Get("STR_ZUOQIPAIXINGBANGMEI422");
    }

    protected override string GetItemContentTitle(Server.Data.PaiHangItemData data)
    {
        return Localization.Get("STR_ZUOQIZHANDOULI423");
    }

    protected override string GetItemContent(Server.Data.PaiHangItemData data)
    {
        return (data.Val1) + "";
    }

    protected override void SortListItem(Server.Data.PaiHangData data)
    {
    }




    public override void RequestLookOther(GameObject obj)
    {
        if (Global.Data.roleData.RoleID == this._currentSelecetedRoleID)
        {
            Super.HintMainText(Localization.Get("STR_BUNENGCHAKANZIJI2218"));
        }
        else
        {
            // Both the parsed ShieldData and the equipment dictionary must exist, so the
            // RoleData4Selector overload must have run at least once since the last Close.
            if (shieldsData == null) return;
            if (mountUsingGoodsDataList != null)
            {
                RankMountOtherData rankMountOtherData = new RankMountOtherData();
                rankMountOtherData.combat = combat;
                rankMountOtherData.MountID = MountID;
                rankMountOtherData.level = level;
                rankMountOtherData.UsingSkinID = m_UsingSkinID;
                rankMountOtherData.mountUsingGoodsDataList = mountUsingGoodsDataList;
                // A new RoleData replaces any previous OtherRoleData and carries only the gem
                // list, which RankMountOtherData does not include.
                Super.GData.OtherRoleData = new RoleData();
                Super.GData.OtherRoleData.UsingGemGoodsList = usingGemGoodsList;
                TMUITool.UI(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_Rank_OtherMount, true, true, true, true, rankMountOtherData);

                AldaRix.GameEngine.PublicTopUILogic tempTopUILogic = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().m_iPublicTopUILogic;
                if (tempTopUILogic != null && tempTopUILogic.isOpen())
                {
                    // Replaces any earlier handler; after the top UI closes, this rank window
                    // reopens and the left panel scrolls to its end.
                    tempTopUILogic.OnTopCloseOver = () =>
                    {
                        TMUITool.UI(UIWinowsType(), true, true, true, true, null);
                        AldaRix.GameEngine.PublicNewLeftUILogic.ScrollViewMoveToEnd();
                    };
                }
            }
        }
    }
    protected override void RequestRankData()
    {
        ITopListUI.instance.GetRankListByType(ITopListUI.RankType.MountsV2);
    }

    protected override void RefreshShowModel(Server.Data.PaiHangItemData _data)
    {
        shieldsData = null;
        if (_data.ShieldData != null && _data.ShieldData != string.Empty)
        {
            shieldsData = _data.ShieldData.Split('|');
        }

        // Five fields are needed. For example, "9800|12|60|5|0" gives combat "9800", MountID 12,
        // level 60 and skin 0, so the model is then chosen by rank. int.Parse throws on
        // non-integer fields 1, 2 and 4.
        if (shieldsData == null || shieldsData.Length < 5) return;
        m_MountTop.SetActive(true);
        combat = shieldsData[0];
        MountID = int.Parse(shieldsData[1]);
        level = int.Parse(shieldsData[2]);
        m_UsingSkinID = int.Parse(shieldsData[4]);

        // The config entry for MountID supplies the Rank that ShowModel uses as the model type.
        MountLevelUpVO data = ConfigVO<MountLevelUpVO>.Instance.GetData(MountID);
        RefreshMount(data.Rank, data.Star);
    }
    protected override void RefreshShowModel(Server.Data.RoleData4Selector _data)
    {
        // The gem list is replaced on every call, even when GoodsDataList is null.
        usingGemGoodsList = _data.UsingGemGoodsList;
        // The existing dictionary is reused, so items from a previous role are cleared before it
        // is refilled.
        if (mountUsingGoodsDataList == null)
        {
            mountUsingGoodsDataList = new Dictionary<long,GoodsData>();
        }
        else
        {
            mountUsingGoodsDataList.Clear();
        }
        if (_data.GoodsDataList == null) return;
        for (int i = 0; i < _data.GoodsDataList.Count; i++)
        {
            // Only items with Using above zero that EquipManager counts as mount equipment are
            // kept; a repeated Id overwrites the earlier entry, so the last one wins.
            if (_data.GoodsDataList[i] != null && _data.GoodsDataList[i].Using > 0)
            {
                if (EquipManager.IsMountEquip(_data.GoodsDataList[i]))
                {
                    long guid = _data.GoodsDataList[i].Id;
                    if (mountUsingGoodsDataList.ContainsKey(guid))
                    {
                        mountUsingGoodsDataList[guid] = _data.GoodsDataList[i];
                    }
                    else
                    {
                        mountUsingGoodsDataList.Add(guid, _data.GoodsDataList[i]);
                    }
                }
            }
        }
    }





    void RefreshMount(int rank, int star)
    {
        RefreshLeft();
        ShowModel(rank);
    }

    void RefreshLeft()
    {


        MountLevelUpVO levelUpVO = ConfigVO<MountLevelUpVO>.Instance.GetData(MountID);
        if (levelUpVO != null)
        {
            // combat is inserted as the raw string from ShieldData, and the formatted result then
            // goes through Global.GetLang.
            m_MountLevel.text = Global.GetLang(string.Format(Localization.Get("STR_DENGJIZHANDOULI434"), Global.SetLevel(level, true, true), combat));
        }
        // Reads levelUpVO outside the null check above, so a missing config entry throws here.
        m_MountTrainlvLabel.text = string.Format(Localization.Get("STR_JIEXING5634"),levelUpVO.Rank,levelUpVO.Star);
        // A skin ID above zero names the mount from its skin config; otherwise the name comes from
        // the entry matching the config Rank.
        if (m_UsingSkinID > 0)
        {
            DuiHuanMountsVO skinVO = DuiHuanMountsVO.GetData(m_UsingSkinID, 1);
            m_MountName.text = skinVO.Name;
        }
        else
        {
            m_MountName.text = DuiHuanMountsVO.GetDataByMountType(levelUpVO.Rank).Name;
        }
    }

    /// <summary>
    /// 刷新坐骑部装备模型的显示
    /// </summary>
    private void ShowModel(int type = 0)
    {
        // The choice order is skin ID first, then a positive type (the rank passed in by
        // RefreshMount), then MountID. For example, skin 0 and rank 3 load type 3.
        if (m_UsingSkinID > 0)
        {
            newMountManager.LoadModel(m_MountModel, m_UsingSkinID);
        }
        else if (type > 0)
        {
            newMountManager.LoadModelByType(m_MountModel, type);
        }
        else
        {
            newMountManager.LoadModelByType(m_MountModel, MountID);
        }
    }

    public override void Update(float deltaTime)
    {
        if (newMountManager.IsStartAnim)
        {
            deltaAnimTimer += deltaTime;
            // Example: with BackTime 2 and frames of 0.5 seconds, the action updates every fourth
            // frame; the timer resets to zero, so any overshoot is dropped.
            if (deltaAnimTimer >= newMountManager.BackTime)
            {
                newMountManager.UpdateMountAction();
                deltaAnimTimer = 0.0f;
            }
        }
    }
    public override void Close()
    {
        // Both data fields are cleared, so RequestLookOther does nothing until a new selection
        // fills them again.
        shieldsData = null;
        if (mountUsingGoodsDataList != null)
        {
            mountUsingGoodsDataList = null;
        }
        if (newMountManager != null)
        {
            newMountManager.Dispose();
            newMountManager = null;
        }
        base.Close();
    }
}

/// <summary>
/// Payload for the other-mount window, holding the parsed ShieldData values and the equipped mount
/// items gathered by RankMountUILogic; the gem list travels separately through
/// Super.GData.OtherRoleData.
/// </summary>
public class RankMountOtherData
{
    public string combat;
    public int MountID;
    public int level;
    public int UsingSkinID;
    public Dictionary<long, GoodsData> mountUsingGoodsDataList;
}
