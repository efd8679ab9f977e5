/*
 * Outfit page for the HunQi category, showing the equipped item's slot, attributes, fight number
 * and a visibility toggle over a 3D role model. Init, load, unload and expiry events all go
 * through UpdatePosUI, which re-reads the first HunQi surface entry. A system parameter read when
 * loading finishes picks the toggle mode. When it is nonzero, clicks change the model at once and
 * are sent to the server on Close only after an odd number of clicks. When it is zero, each click
 * sends a setting message and SettingRespond applies the reply. Model changes rebuild the HunQi
 * attachment on the UI scene role.
 */
using AldaRix.UIEngine;
using UnityEngine;
using Server.Data;
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine.Logic;
using System.Collections.Generic;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.GameCore;


public class FashionHunQiUILogic : FashionBaseUILogic
{
    private const string n_Role3DModal = "Role3DModal";
    /// <summary>
    /// First HunQi surface entry, refreshed by UpdatePosUI and OnUpdateAttrText and cleared on
    /// Close; null when none is equipped.
    /// </summary>
    private SurfaceData currentSurfaceData;
    /// <summary>
    /// Last visibility set through SetFashionVisible; Close sends it in local mode.
    /// </summary>
    private bool fashionIsVisbile;
    /// <summary>
    /// Parity of local toggle clicks. Because (n + 1) % 2 is stored, it is 1 after an odd count,
    /// and two clicks bring it back to 0 so that Close sends nothing.
    /// </summary>
    private int switchFashionCount;
    /// <summary>
    /// True when the system parameter is nonzero; toggle clicks then act locally and are sent on
    /// Close.
    /// </summary>
    private bool setVisibleHideSwitchIsNB;
    public enum RunEvent
    {
        INIT,
        LOAD,
        UNLOAD,
        SETTING,
        OVER_TIME,
    }
    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_Fashion_HunQi;
    }
    protected override OutFitTypeEnum GetOutFitType()
    {
        return OutFitTypeEnum.HunQi;
    }

    protected override string GetPrefabPath()
    {
        return UIConst.UI_FashionHunQi_Path;
    }
    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);
        mModel3DShow = GetGameObject(n_Role3DModal).GetComponent<Modal3DShow>();
    }
    protected override void OnUpdateAttrText()
    {
        currentSurfaceData = Global.Data.GetFirstSurfaceData(OutFitTypeEnum.HunQi);
        GoodsData goodsData = null;
        if (currentSurfaceData != null)
        {
            goodsData = Global.Data.GetGoodsDataBySurfaceData(currentSurfaceData);
        }
        SetAttrText(goodsData);
        ShowFightNumUI();
    }
    protected override void AddBtnEvent()
    {

    }
    protected override void OnUILoadFinish(bool bSuccess)
    {
        base.OnUILoadFinish(bSuccess);
        // Read on each load finish, before the INIT refresh below.
        setVisibleHideSwitchIsNB = ConfigSystemParam.GetSystemParamIntNumByName("setVisibleHideIsNB") == 0 ? false : true;
        UpdatePosUI(RunEvent.INIT);

        FashionContext.curSelectOutFit = OutFitTypeEnum.HunQi;
    }

    protected override void SetPosTexture()
    {
        m_FirstPos.GetComponent<UISprite>().spriteName = "WaiGuan_HunQi";
    }

    /// <summary>
    /// Only HunQi events refresh the page and rebuild the model.
    /// </summary>
    protected override void LoadRespond(int roleID, long dbID, ItemCategories itemCategoriy, bool show)
    {
        if (itemCategoriy != ItemCategories.Fashion_HunQi)
        {
            return;
        }
        UpdatePosUI(RunEvent.LOAD);   
    }

    protected override void UnLoadRespond(int roleID, long dbID, ItemCategories itemCategoriy)
    {
        if (itemCategoriy != ItemCategories.Fashion_HunQi)
        {
            return;
        }
        UpdatePosUI(RunEvent.UNLOAD);
    }
    /// <summary>
    /// Expiry of any other item is ignored.
    /// </summary>
    protected override void OverTimeRespond(long dbID, bool isNeedReloadModel)
    {
        if (currentSurfaceData != null && currentSurfaceData.goods_dbid == dbID)
        {
            UpdatePosUI(RunEvent.OVER_TIME);
        }
    }

    /// <summary>
    /// In local mode the reply is ignored; otherwise the stored visibility and the model follow it.
    /// </summary>
    protected override void SettingRespond(int roleID, long dbID, ItemCategories itemCategoriy, bool show)
    {
        if (itemCategoriy != ItemCategories.Fashion_HunQi)
        {
            return;
        }
        if (!setVisibleHideSwitchIsNB)
        {
            SetFashionVisible(show, true);
        }
    }

    /// <summary>
    /// Rebuilds the slot from stored data, so after every event the toggle matches
    /// currentSurfaceData.state &gt; 0.
    /// </summary>
    private void UpdatePosUI(RunEvent runEvent)
    {
        currentSurfaceData = Global.Data.GetFirstSurfaceData(OutFitTypeEnum.HunQi);
        GoodsData goodsData = null;
        if (currentSurfaceData != null)
        {
            goodsData = Global.Data.GetGoodsDataBySurfaceData(currentSurfaceData);
        }
        SetPosData(m_FirstPos, goodsData);
        UIToggle toggl = GetToggle(n_Hide, m_FirstPos);
        // This uses the stored state; on INIT the model is
        // not rebuilt.
        SetFashionVisible(currentSurfaceData != null && currentSurfaceData.state > 0, runEvent != RunEvent.INIT);
        ShowFightNumUI();

        SetAttrText(goodsData);
        toggl.value = currentSurfaceData != null && currentSurfaceData.state > 0;
        // The click handler is replaced on each refresh, so only one is bound.
        UIEventListener.Get(toggl.gameObject).onClick=(GameObject obj)=>
        {
            if (currentSurfaceData != null)
            {
                if (setVisibleHideSwitchIsNB)
                {
                    SetFashionVisible(toggl.value, true);
                    switchFashionCount = (switchFashionCount + 1) % 2;
                }
                else
                {
                    SendSettingMsg(currentSurfaceData.rid, currentSurfaceData.goods_dbid, toggl.value ? 1 : 0);
                }
            }
            else
            {
                // With nothing equipped, the toggle is forced back off and a hint is shown.
                toggl.value = false;
                Super.HintMainText(Localization.Get("STR_DANGQIANWEIZHUANGBEIWAI297"));
            }
        };
    }

    /// <summary>
    /// Always records the state, but rebuilds the model only when asked.
    /// </summary>
    private void SetFashionVisible(bool isVisbile, bool isUpdateModel)
    {
        fashionIsVisbile = isVisbile;
        if (isUpdateModel)
        {
            UpdateUISceneRoleHunQi(isVisbile);
        }
    }

    private void UpdateUISceneRoleHunQi(bool fashionIsVisbile)
    {
        // Stops without touching the model when the role model is missing, HunQi is off, or the
        // suit level is not positive.
        GameObject ModelParent = UISceneManager.Instance.RoleModel;
        if (ModelParent == null)
        {
            return;
        }
        if (!RoleSpriteBase.isOpenHunQi)
        {
            return;
        }
        int hunQiLev = Global.GetRoleCommonUseParamsValue(RoleCommonUseIntParamsIndexs.HunQiSuit);
        if (hunQiLev <= 0)
        {
            return;
        }

        HunQiLoaderData loaderData = new HunQiLoaderData();
        loaderData.parent = ModelParent;
        loaderData.scale = 0.6f;
        List<SurfaceData> surfaceList = Global.Data.roleData.surfaceList;
        SurfaceData firstData = Global.Data.GetFirstSurfaceData(surfaceList, OutFitTypeEnum.HunQi);
        SurfaceData cloneData = null;
        if (firstData != null)
        {
            // A copy carries the requested visibility in state and leaves the stored surface entry
            // unchanged; with no HunQi entry, null is passed on.
            cloneData = new SurfaceData();
            cloneData.rid = firstData.rid;
            cloneData.categoriy = firstData.categoriy;
            cloneData.state = fashionIsVisbile ? 1 : 0;
            cloneData.goods_dbid = firstData.goods_dbid;
            cloneData.goodId = firstData.goodId;
        }
        // Loading is abandoned when the loader data can't be built for this level and entry.
        if (!loaderData.InitLoaderData(hunQiLev, cloneData))
        {
            return;
        }

        new HunQiResLoader(loaderData, delegate(HunQiLoaderData data, GameObject go)
        {
            // Unity's bool check also catches an object that was destroyed.
            if (!go)
            {
                return;
            }
            GameObject hang = U3DUtils.FindGameObjectByName(data.parent, data.hangPointName);
            // Without the hang point, the loaded object is destroyed so it doesn't stay in the
            // scene.
            if (null == hang)
            {
                GameObject.Destroy(go);
                return;
            }
            if (hang.transform.childCount > 0)
            {
                // Clears earlier attachments. In play mode NGUITools.Destroy detaches each child
                // at once, so childCount drops and the loop ends.
                while (hang.transform.childCount > 0)
                {
                    NGUITools.Destroy(hang.transform.GetChild(0).gameObject);
                }
            }
            // Matches the model's layer and the loader scale, and turns effects toward the UI
            // scene camera.
            U3DUtils.ReplaceLayerInChildren(go, data.parent.layer);
            U3DUtils.AddChild(hang, go, true, false);
            go.transform.localScale = Vector3.one * data.scale;
            UIHelper.UpdateFxLookAtCamera(go, UISceneManager.Instance.UISceneCamera.transform);
        });
    }

    public override void Close()
    {
        // Does nothing when the page isn't open, so the send below runs at most once per open.
        if (!m_bIsOpen)
        {
            return;
        }
        if (currentSurfaceData != null)
        {
            // Local mode with an odd click count stores the final visibility locally and sends it;
            // an even count means no net change.
            if (setVisibleHideSwitchIsNB && switchFashionCount == 1)
            {
                Global.Data.UpdateSurfaceData(currentSurfaceData.rid, currentSurfaceData.goods_dbid, currentSurfaceData.categoriy, fashionIsVisbile);
                SendSettingMsg(currentSurfaceData.rid, currentSurfaceData.goods_dbid, fashionIsVisbile ? 1 : 0);
            }
            currentSurfaceData = null; 
        }
        base.Close();

    }

    /// <summary>
    /// Shows or hides the 3D model target only when both the viewer and its target exist.
    /// </summary>
    protected override void SetModelState(bool flag)
    {
        if (null != mModel3DShow && mModel3DShow._Target != null)
        {
            mModel3DShow._Target.SetActive(flag);
        }
    }
}
