/*
 * Drives the wing page of the fashion screen. It takes the first Wing entry from
 * Global.Data.GetSurfaceData, shows that entry's attributes, slot and fight number, and keeps the
 * model in step with the first slot's hide toggle. Load, unload and setting responses react only
 * to ItemCategories.Fashion_Wing, and expiry reacts only to the dbID of the remembered entry.
 * currentSurfaceData and fashionIsVisbile carry that entry and its visibility from each refresh to
 * Close, which may write them back through UpdateSurfaceData and SendSettingMsg.
 */
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using Server.Data;
using System.Collections.Generic;
using UnityEngine;

public class FashionWingUILogic : FashionBaseUILogic
{
    protected GameObject m_ModalShow;

    private string n_ModalShow = "ModalShow";

    /// <summary>
    /// Holds only the first entry of the wing surface list. It is null when that list is null or
    /// empty, and Close clears it.
    /// </summary>
    private SurfaceData currentSurfaceData;

    /// <summary>
    /// The last visibility passed to SetFashionVisible, coming either from the hide toggle or from
    /// a setting response. Close sends it as 1 for true and 0 for false.
    /// </summary>
    private bool fashionIsVisbile = false;
    private int switchFashionCount = 0;
    private int curShowGoodID = 0;

    #region 基本接口
    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_Fashion_Wing;
    }

    protected override OutFitTypeEnum GetOutFitType()
    {
        return OutFitTypeEnum.Wing;
    }

    protected override string GetPrefabPath()
    {
        return UIConst.UI_FashionWing_Path;
    }

    protected override void SetPosTexture()
    {
        m_FirstPos.GetComponent<UISprite>().spriteName = "WaiGuan_ChiBang";
    }

    protected override void OnUpdateAttrText()
    {
        // Repeats the first-entry selection from UpdatePosUI but refreshes only the attribute text
        // and fight number, leaving the slot and model untouched. With no wing entry, SetAttrText
        // receives a one-element array holding null.
        currentSurfaceData = null;
        GoodsData curGoodsData = null;
        List<SurfaceData> surfaceList = Global.Data.GetSurfaceData(OutFitTypeEnum.Wing);
        if (surfaceList != null && surfaceList.Count > 0)
        {
            currentSurfaceData = surfaceList[0];
            curGoodsData = Global.Data.GetGoodsDataBySurfaceData(surfaceList[0]);
        }

        SetAttrText(new[] { curGoodsData });

        ShowFightNumUI();
    }

    protected override void AddBtnEvent()
    {

    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        // The model holder comes from the ModalShow object and is assigned before the base
        // OnUILoadFinish runs.
        m_ModalShow = GetGameObject(n_ModalShow);
        mModel3DShow = m_ModalShow.GetComponent<Modal3DShow>();
        base.OnUILoadFinish(bSuccess);

        UpdatePosUI();
        FashionContext.curSelectOutFit = OutFitTypeEnum.Wing;
    }

    protected override void LoadRespond(int roleID, long dbID, ItemCategories itemCategoriy, bool show)
    {
        if (itemCategoriy == ItemCategories.Fashion_Wing)
        {
            // Showing a wing fashion may raise a hint before the slot and model refresh.
            CheckAndHintShow(dbID, show);
            UpdatePosUI();
        }
    }

    protected override void UnLoadRespond(int roleID, long dbID, ItemCategories itemCategoriy)
    {
        if (itemCategoriy == ItemCategories.Fashion_Wing)
        {
            UpdatePosUI();
        }
    }

    protected override void OverTimeRespond(long dbID, bool isNeedReloadModel)
    {
        // Expiry of any other item is ignored, and with no current entry nothing refreshes.
        if (currentSurfaceData != null
            && currentSurfaceData.goods_dbid == dbID)
        {
            UpdatePosUI();
        }
    }

    protected override void SettingRespond(int roleID, long dbID, ItemCategories itemCategoriy, bool show)
    {
        if (itemCategoriy == ItemCategories.Fashion_Wing)
        {
            CheckAndHintShow(dbID, show);
            // Setting responses apply the incoming show flag directly, instead of rereading the
            // hide toggle as UpdatePosUI does.
            SetFashionVisible(show);
        }
    }

    /// <summary>
    /// Static, so it needs no window instance. It raises the hint only when a wing fashion with a
    /// dbID above zero is being shown while the role has no wing data, a WingID of zero or less, or
    /// a Using value other than 1. Example: dbID 5, show true and Using 0 gives the hint, while
    /// show false never does.
    /// </summary>
    public static void CheckAndHintShow(long wingDbID, bool show)
    {
        if (wingDbID > 0
                    && show)
        {
            if (Global.Data.roleData.MyWingData == null
                || Global.Data.roleData.MyWingData.WingID <= 0
                || Global.Data.roleData.MyWingData.Using != 1)
            {
                Super.HintMainText(Localization.Get("STR_WEIPEIDAICHIBANGPI331"));
            }
        }
    }
    #endregion

    private void UpdatePosUI()
    {
        currentSurfaceData = null;
        GoodsData curGoodsData = null;
        List<SurfaceData> surfaceList = Global.Data.GetSurfaceData(OutFitTypeEnum.Wing);
        if (surfaceList != null
            && surfaceList.Count > 0)
        {
            currentSurfaceData = surfaceList[0];
            curGoodsData = Global.Data.GetGoodsDataBySurfaceData(surfaceList[0]);
        }

        SetAttrText(new[] { curGoodsData });

        SetPosData(m_FirstPos, curGoodsData);

        ShowFightNumUI();

        // The first slot's hide toggle decides visibility, so after each refresh the model follows
        // whatever that toggle currently holds.
        UIToggle hideToggle = GetToggle(n_Hide, m_FirstPos);

        SetFashionVisible(hideToggle.value);

    }

    void UpdateModel(int fashionGoodsId, bool fashionVisible)
    {
        int curWingGoodID = -1;

        if (fashionGoodsId > 0
            && fashionVisible != false)
        {
            curWingGoodID = fashionGoodsId;
        }
        else
        {
            if (Global.Data.roleData.MyWingData != null)
            {
                WingVO tempWingVO = WingVO.GetWing(Global.Data.roleData.Occupation).GetData(Global.Data.roleData.MyWingData.WingID);

                if(tempWingVO != null)
                {
                    curWingGoodID = tempWingVO.GLGoods;
                }
            }
        }

        // The model is reloaded only while mFashionShowType is Equip.
        if(mFashionShowType == FashionShowType.Equip)
        {
            LoadModel();
        }
    }

    private void SetFashionVisible(bool isVisbile)
    {
        fashionIsVisbile = isVisbile;

        // goodId stays 0 when there is no current entry.
        int goodId = 0;
        if (currentSurfaceData != null)
        {
            goodId = currentSurfaceData.goodId;
        }

        UpdateModel(goodId, isVisbile);
    }

    public override void Close()
    {
        // Returns early when the window is not open, so a repeated Close does nothing.
        if (m_bIsOpen == false)
            return;

        if (currentSurfaceData != null)
        {
            if (switchFashionCount == 1)
            {
                Global.Data.UpdateSurfaceData(currentSurfaceData.rid, currentSurfaceData.goods_dbid, currentSurfaceData.categoriy, fashionIsVisbile);
                FashionBaseUILogic.SendSettingMsg(currentSurfaceData.rid, currentSurfaceData.goods_dbid, fashionIsVisbile ? 1 : 0);
            }

            // Clearing the entry means a later OverTimeRespond matches no dbID until UpdatePosUI
            // runs again.
            currentSurfaceData = null;
        }

        base.Close();
    }

    /// <summary>
    /// Hides or shows the wing model's target and skips this when there is no Modal3DShow or no
    /// target.
    /// </summary>
    protected override void SetModelState(bool flag)
    {
        if (null != mModel3DShow
                && mModel3DShow._Target != null)
        {
            mModel3DShow._Target.SetActive(flag);
        }
    }
}
