/*
 * Runs a popup where the player types an announcement and submits it as a join request. Open loads
 * the layout from UI_MaiWangJoin_PATH and shows the form. OnUILoadFinish then fetches the widgets,
 * attaches the click handlers and a character counter, and calls InitData. InitData fills in the
 * role name, the head image, the show-date range and three tip lines from config row 1.
 * OnBtnApplyClick checks that row, the role level and the text, then builds a MaiWangJoinRoleData
 * and passes it to MaiWangDataManager.RequestJoin. Head images arrive later through
 * CacheImgManager, and GIF playback runs as a panel coroutine that Close stops.
 */
using UnityEngine;
using System;
using AldaRix;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using AldaRix.GameFramework;
using Server.Data;
using GameEngine = AldaRix.GameEngine;

public class MaiWangJoinUILogic : SelroRel {
    #region 变量定义

    protected const string n_btnClose = "btnClose";
    protected const string n_BtnApply = "BtnApply";
    protected const string n_nameLb = "nameLb";
    protected const string n_numLb = "numLb";
    protected const string n_showLb = "showLb";
    protected const string n_headIconImg = "headIconImg";
    protected const string n_Content1 = "Content1";
    protected const string n_Content2 = "Content2";
    protected const string n_Content3 = "Content3";
    protected const string n_Content4 = "Content4";

    /*控件变量*/
    protected TMButton m_btnClose; //"btnClose"
    protected TMButton m_BtnApply; //"BtnApply"
    protected UILabel m_nameLb; //"nameLb"
    protected UILabel m_numLb; //"numLb"
    protected UIInput m_showLb; //"showLb"
    protected UITexture m_headIconImg; //"headIconImg"
    protected GameObject m_Content1; //"Content1"
    protected GameObject m_Content2; //"Content2"
    protected GameObject m_Content3; //"Content3"
    protected GameObject m_Content4; //"Content4"


    /// <summary>
    /// Config row set by InitData; OnBtnApplyClick refuses to submit while it is null.
    /// </summary>
    private MaiWangVO _maiWangConfigVO;

    #endregion

    #region 函数定义

    /***关闭事件***/
    void OnbtnCloseClick(UnityEngine.GameObject go) {
        Close();
    }

    void OnBtnApplyClick(GameObject go) {
        if (_maiWangConfigVO == null) {
            Debug.LogError("MaiWang.xml表格数据错误");
            return;
        }

        // Level gate: with CanSaiLv 30 and a level-25 role, a hint shows the required level
        // (formatted by Global.SetLevel) and nothing is sent.
        if (GameEngine.Logic.Global.Data.roleData.Level < _maiWangConfigVO.CanSaiLv) {
            Super.HintMainText(string.Format(Localization.Get("STR_BAOHANYISHANGCAIKE414"),
                GameEngine.Logic.Global.SetLevel(_maiWangConfigVO.CanSaiLv)), 0);
            return;
        }

        if (string.IsNullOrEmpty(m_showLb.value)) {
            Super.HintMainText(Localization.Get("STR_QINGSHURUCANSAIXUAN6524"), 0);
            return;
        }

        // Only this filter check sees the trimmed text; the request below carries m_showLb.value
        // as typed.
        if (GameEngine.Logic.Global.IncludeReplaceFilterFileds(m_showLb.value.Trim())) {
            Super.HintMainText(Localization.Get("STR_NINDEXUANYANZHONGHAN6525"), 0);
            return;
        }

        var data = new MaiWangJoinRoleData();
        data.AnnounceStr = m_showLb.value;
        data.OpenID = GameEngine.Logic.Global.Data.UserID;
        data.RoleID = GameEngine.Logic.Global.Data.RoleID;
        data.RoleNameStr = GameEngine.Logic.Global.Data.RoleName;
        // Without platform data, a localized string stands in as the head icon value.
        if (GameEngine.Logic.Global.Data.RolePlatformData != null) {
            data.RoleHeadIconStr = GameEngine.Logic.Global.Data.RolePlatformData.pictureLarge;
        }
        else {
            data.RoleHeadIconStr = Localization.Get("STR_CESHI6526");
        }

        MaiWangDataManager.RequestJoin(data);
    }

    public override E_UIWindows_Type UIWinowsType() {
        return E_UIWindows_Type.E_UIWindows_MaiWangJoinUI;
    }


    public override E_UIWindow_Level UIWindowLevel() {
        return E_UIWindow_Level.E_UIWindow_Level_NormalTop;
    }

    /// <summary>
    /// An already open window is closed first, so the layout is loaded and the widgets are fetched
    /// again from scratch.
    /// </summary>
    public override void Open() {
        if (this.isOpen() == true) {
            Close();
        }

        base.Open();
        this.LoadUIByPath(UIConst.UI_MaiWangJoin_PATH);
        this.OpenForm();
    }

    /// <summary>
    /// Stops panel coroutines, including GIF playback started by SetGifTexture, before the base
    /// close.
    /// </summary>
    public override void Close() {
        if (aTmUIPanel != null) {
            aTmUIPanel.StopAllCoroutines();
        }

        base.Close();
    }

    /// <summary>
    /// Only load failure is handled here; widget binding and data filling happen in OnUILoadFinish.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess) {
        if (bSuccess == false) {
            Close();
            return;
        }


    }

    /// <summary>
    /// Order matters: widgets must be fetched before handlers use them and before InitData writes
    /// into them.
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess) {
        /*控件变量赋值*/
        m_btnClose = GetTMButton("btnClose"); //"btnClose"
        m_BtnApply = GetTMButton("BtnApply"); //"BtnApply"
        m_nameLb = GetLabel("nameLb"); //"nameLb"
        m_numLb = GetLabel("numLb"); //"numLb"
        m_showLb = GetUIInput("showLb"); //"showLb"
        m_headIconImg = GetUITexture("headIconImg"); //"headIconImg"
        m_Content1 = GetGameObject("Content1"); //"Content1"
        m_Content2 = GetGameObject("Content2"); //"Content2"
        m_Content3 = GetGameObject("Content3"); //"Content3"
        m_Content4 = GetGameObject("Content4"); //"Content4"
        /*控件事件注册*/
        m_btnClose.MouseLeftButtonUp = OnbtnCloseClick;
        m_BtnApply.MouseLeftButtonUp = OnBtnApplyClick;
        // Shows length against limit on every change; with 12 characters typed and a
        // characterLimit of 50 it reads "12/50".
        EventDelegate.Add(m_showLb.onChange, () => { m_numLb.text = string.Format("{0}/{1}", m_showLb.value.Length, m_showLb.characterLimit); });

        InitData();
    }

    private void InitData() {
        _maiWangConfigVO = MaiWangVO.GetDataByID(1);
        m_nameLb.text = GameEngine.Logic.Global.Data.RoleName;
        // The head image is requested only when platform data exists; the result arrives later in
        // OnHeadImgLoadCallBack.
        if (GameEngine.Logic.Global.Data.RolePlatformData != null) {
            CacheImgManager.Instance.LoadImgItem(GameEngine.Logic.Global.Data.RolePlatformData.openId,
                GameEngine.Logic.Global.Data.RolePlatformData.pictureLarge, OnHeadImgLoadCallBack);

        }

        DateTime startTime;
        DateTime endTime;
        MaiWangDataManager.GetShowTime(out startTime, out endTime);
        var lab1 = m_Content1.GetComponentInChildren<UILabel>();
        lab1.text = string.Format(Localization.Get("STR_ZHIBOSHIJIANLINGDIAN6527"), startTime.ToString("yyyy-MM-dd"),
            endTime.ToString("yyyy-MM-dd"));

        if (!string.IsNullOrEmpty(_maiWangConfigVO.MaiWangPingXuanTips)) {
            try {
                // Splits on both a literal backslash-n and a real newline, so config text written
                // either way works. The first three pieces fill Content2–4. A tip like "a\nb"
                // fills Content2 and Content3, then throws at arr[2]; the catch logs it and leaves
                // the labels already set.
                var arr = _maiWangConfigVO.MaiWangPingXuanTips.Split(new[] {"\\n", "\n"}, StringSplitOptions.None);
                var lab2 = m_Content2.GetComponentInChildren<UILabel>();
                lab2.text = arr[0];
                var lab3 = m_Content3.GetComponentInChildren<UILabel>();
                lab3.text = arr[1];
                var lab4 = m_Content4.GetComponentInChildren<UILabel>();
                lab4.text = arr[2];
            }
            catch (Exception) {
                Debug.LogError("MaiWang.xml配置错误");
            }
        }
    }

    /// <summary>
    /// JPG and PNG become a plain texture, GIF gets a decoder component, and other types are
    /// ignored. Exceptions are logged, not rethrown.
    /// </summary>
    private void OnHeadImgLoadCallBack(CacheImgManager.CacheImgItem imgItem) {
        try {
            switch (imgItem.imgType) {
                case CacheImgManager.CacheImgItem.ImgType.JPG:
                case CacheImgManager.CacheImgItem.ImgType.PNG:
                    // autoSize false keeps the widget size from the layout instead of forcing
                    // 80×80.
                    SetTexture(m_headIconImg, imgItem.texture, false);
                    break;
                case CacheImgManager.CacheImgItem.ImgType.GIF:
                    // Adds UniGifTexture only if it is missing, so repeated loads reuse one
                    // component.
                    var page = NGUITools.AddMissingComponent<UniGifTexture>(m_headIconImg.gameObject);
                    page.rawImage = m_headIconImg;
                    SetGifTexture(page, imgItem.bytes);
                    break;
            }
        }
        catch (Exception e) {
            MUDebug.LogException(e);
        }
    }

    /// <summary>
    /// Null widget or texture is a silent no-op; with autoSize true the widget is forced to 80 by
    /// 80.
    /// </summary>
    private void SetTexture(UITexture uiTex, Texture2D tex, bool autoSize = true) {
        if (uiTex == null || tex == null) {
            return;
        }
        uiTex.mainTexture = tex;
        if (autoSize) {
            uiTex.height = 80;
            uiTex.width = 80;
        }
    }

    private void SetGifTexture(UniGifTexture uiTex, byte[] bytes) {
        if (uiTex == null || bytes == null) {
            return;
        }
        // The GIF is decoded from bytes in a coroutine on the panel, so Close can stop it; nothing
        // starts if the panel is gone.
        if (aTmUIPanel)
            aTmUIPanel.StartCoroutine(uiTex.SetGifFromBytesCoroutine(bytes));
    }


    #endregion

}
