/*
 * Full-screen window for the merge-server boss activity, showing its rule text, activity time, an
 * optional help panel and a 3D model loaded asynchronously. Open closes an already open instance,
 * then loads the layout. OnUILoadFinish binds the widgets, takes the first non-null MergeBossVO
 * entry into m_vo, starts instantiating that entry's model bundle and fills the labels.
 * LoadComplete later parents the model under m_ModalShow and places it from the entry's position,
 * rotation and scale strings. mBundleID is shared with Close, which cancels a still-pending load
 * using the same bundle ID and callback.
 */
using System;
using AldaRix.UIEngine;
using UnityEngine;
using Server.Data;
using Server.Tools;
using AldaRix.GameEngine.Network;
using AldaRix.Drawing;
using AldaRix.GameEngine.AssetManagement;
using AldaRix.GameEngine.Logic;

public class HeFuHuoDongBossUILogic : SelroRel
{
    protected const string n_BtnHint = "BtnHint";
    protected const string n_guizeLabeValue = "guizeLabeValue";
    protected const string n_activityTimeLabelValue = "activityTimeLabelValue";
    protected const string n_HelpLb = "HelpLb";

    protected const string n_ModalShow = "ModalShow";
    protected const string n_HelpPanel = "HelpPanel";
    protected const string n_Collider = "Collider";

    protected const string n_grid = "grid";

    protected TMButton m_BtnHint;
    protected UILabel m_guizeLabeValue;
    protected UILabel m_activityTimeLabelValue;
    protected UILabel m_HelpLb;
    protected GameObject m_ModalShow;
    protected GameObject m_HelpPanel;
    protected TMButton m_Collider;
    protected UIGrid m_grid;

    string mBundleID = string.Empty;
    HorseResLoader _horseLoader = null;
    MergeBossVO m_vo = null;


    public override AldaRix.UIEngine.E_UIWindows_Type UIWinowsType() { return AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_HeFuHuoDong_BossUI; }
    public override AldaRix.UIEngine.E_UIWindow_Level UIWindowLevel() { return AldaRix.UIEngine.E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen; }

    public override void Open()
    {
        // An open instance is closed first, which stops its coroutines and any pending model load
        // before a new layout is loaded.
        if (isOpen())
            Close();

        base.Open();

        //打開窗口
        LoadUIByPath(UIConst.UI_HeFuHuoDongBossUI_PATH);
        OpenForm();

        
    }

    public override void Close()
    {
        if (aTmUIPanel != null)
        {
            aTmUIPanel.StopAllCoroutines();
        }
        // mBundleID is only set once a config entry was found. While it is empty, no load was
        // started and there is nothing to cancel.
        if (!string.IsNullOrEmpty(mBundleID))
        {
            MuAssetManager.Instance.StopInstantiate(mBundleID, LoadComplete);
        }
		
        base.Close();
    }


    /// <summary>
    /// A failed load closes the window. On success nothing happens here; widgets are bound later in
    /// OnUILoadFinish.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        if (!bSuccess)
        {
            Close();
            return;
        }

    }

    void OnBtnHintClick(GameObject go)
    {
        m_HelpPanel.SetActive(true);
    }


    protected override void OnUILoadFinish(bool bSuccess)
    {
        m_BtnHint = GetTMButton(n_BtnHint);
        m_guizeLabeValue = GetLabel(n_guizeLabeValue);
        m_activityTimeLabelValue = GetLabel(n_activityTimeLabelValue);
        m_HelpLb = GetLabel(n_HelpLb);
        m_ModalShow = GetGameObject(n_ModalShow);
        m_HelpPanel = GetGameObject(n_HelpPanel);
        m_Collider = GetTMButton(n_Collider);
        m_grid = GetGrid(n_grid);

        m_BtnHint.MouseLeftButtonUp = OnBtnHintClick;
        // The collider hides the help panel that OnBtnHintClick shows.
        m_Collider.MouseLeftButtonUp = delegate(GameObject e) { m_HelpPanel.SetActive(false); };

        //初始化配置信息
        var enu = MergeBossVO.GetEnumrator();
        // Only the first entry with a non-null value is used, in enumerator order. If there is
        // none, an error is logged and the method returns with no model, time, rules or help text
        // set.
        while (enu.MoveNext())
        {
            if (enu.Current.Value != null)
            {
                m_vo = enu.Current.Value;
                break;
            }
        }
        if (m_vo == null)
        {
            MUDebug.LogError("MergeBoss.xml配置错误");
            return;
        }

        mBundleID = m_vo.moxing;
        if (!string.IsNullOrEmpty(mBundleID))
        {
            // LoadComplete is the callback, and Close passes the same ID and callback to
            // StopInstantiate.
            MuAssetManager.Instance.BeginInstantiate(mBundleID, LoadComplete, CacheType.CacheAutoRelease, CacheType.CacheAutoRelease, CacheType.NotCache);//异步创建
        }

        m_activityTimeLabelValue.text = HeFuHuoDongDataManager.Instance.GetActivityStartAndEndTimeString(HeFuHuoDongType.HeFuHoushengunBoss);

        // Replace turns literal backslash-n sequences in the localized text into real line breaks.
        m_guizeLabeValue.text = Localization.Get("STR_HeFuHuoDong_BossZhanDesc").Replace("\\n", "\n");//活动规则
 
        string helpString = Localization.Get("STR_HeFuHuoDong_BossZhanHelp").Replace("\\n", "\n");
        // With no help text, the hint button is hidden, so the help panel cannot be opened.
        if (string.IsNullOrEmpty(helpString))
        {
            m_BtnHint.gameObject.SetActive(false);
        }
        else
        {
            m_BtnHint.gameObject.SetActive(true);
            m_HelpLb.text = helpString;
        }
    }

    /// <summary>
    /// 资源加载成功回调
    /// </summary>
    void LoadComplete(GameObject go)
    {
        // Unity's object truth test also rejects a destroyed object, not only null.
        if (!go)
            return;

        if (m_vo == null)
        {
            return;
        }

        // The model takes its container's layer before it is parented, so every child renders on
        // the same layer as m_ModalShow.
        U3DUtils.ReplaceLayerInChildren(go, m_ModalShow.layer);
        U3DUtils.AddChild(m_ModalShow, go);

        Vector3 pos = Vector3.zero;
        if (!string.IsNullOrEmpty(m_vo.modalpos))
        {
            // Each string holds three comma-separated whole numbers, for example "0,-120,300",
            // which gives position (0,-120,300). At least three parts are needed.
            var arr = m_vo.modalpos.Split(',');
            pos = new Vector3(int.Parse(arr[0]), int.Parse(arr[1]), int.Parse(arr[2]));
        }
        Vector3 rot = Vector3.zero;
        if (!string.IsNullOrEmpty(m_vo.modalRotation))
        {
            var arr = m_vo.modalRotation.Split(',');
            rot = new Vector3(int.Parse(arr[0]), int.Parse(arr[1]), int.Parse(arr[2]));
        }
        // When modalscal is empty, the scale stays (0,0,0) instead of (1,1,1).
        Vector3 sca = Vector3.zero;
        if (!string.IsNullOrEmpty(m_vo.modalscal))
        {
            var arr = m_vo.modalscal.Split(',');
            sca = new Vector3(int.Parse(arr[0]), int.Parse(arr[1]), int.Parse(arr[2]));
        }

        go.transform.localPosition = pos;
        // The rotation values are Euler angles in degrees, for example "0,180,0" turns the model
        // half a turn about Y.
        go.transform.localRotation = Quaternion.Euler(rot.x, rot.y, rot.z);
        go.transform.localScale = sca;

        
        Animator anim = go.gameObject.GetComponent<Animator>();
        if (anim != null)
        {
            // Only the Stand parameter is left true, so the animator is not in a run, walk or
            // ride-skill state.
            anim.SetBool("Run", false);
            anim.SetBool("Walk", false);
            anim.SetBool("Stand", true);
            anim.SetBool("Ride_Skill", false);
        }

        UIHelper.SetRenderQueue(go, m_ModalShow.GetComponent<Modal3DShow>(), true);
    }
}
