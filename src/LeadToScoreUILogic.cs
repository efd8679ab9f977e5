/*
 * Shows a top-level normal window with a tip label and two buttons asking the player to rate the
 * app. Open loads the prefab, OnUILoadFinish binds the buttons, and SetData then fills the label.
 * Cancel only closes, while OK saves the corrected current time to PlayerPrefs, closes, and calls
 * the platform store-rating entry.
 */
using UnityEngine;


using AldaRix.UIEngine;
using AldaRix.GameEngine.Logic;

public class LeadToScoreUILogic : SelroRel {
    protected const string n_BtnCancel = "BtnCancel";
    protected const string n_BtnOk = "BtnOk";
    protected const string n_ContentLb = "ContentLb";
    protected TMButton m_BtnCancel;
    protected TMButton m_BtnOk;
    protected UILabel m_ContentLb;

    public static readonly string PREFS_LEAD_TO_SCORE_DONE = "LeadToScoreDone";
    public static readonly string PREFS_LEAD_TO_SCORE_LEAVETIME = "LeadToScoreLeaveTime";
    public static readonly int LEAVE_TIME_DURATION = 40;
    public enum LeadToScoreType : int {
        LoginDay = 1,
        TouXianLV = 2,
        PetQuality = 3,
        ActiveMountSkin = 4,
    }

    private void OnBtnCancelClick(GameObject go) {
        Close();
    }

    private void OnBtnOkClick(GameObject go) {
        // The time is stored as the DateTime's default string form under the leave-time key before
        // the window closes and the store opens.
        PlayerPrefs.SetString(PREFS_LEAD_TO_SCORE_LEAVETIME, Global.GetCorrectDateTime().ToString());
        Close();
        PlatSDKMgr.ToStoreScore();
    }
    public override E_UIWindows_Type UIWinowsType() {
        return E_UIWindows_Type.E_UIWindows_LeadToScoreUI;
    }
    public override E_UIWindow_Level UIWindowLevel() {
        return E_UIWindow_Level.E_UIWindow_Level_NormalTop;
    }
    public override void Open() {
        // Reopening an already open window closes it first, so base.Open, the prefab load and
        // OpenForm always run on a closed window.
        if (isOpen()) {
            Close();
        }
        base.Open();
        LoadUIByPath(UIConst.UI_LeadToScoreUI_PATH);
        OpenForm();
    }

    public override void Close() {
        if (aTmUIPanel != null) {
            // Coroutines running on the panel are stopped before base.Close; the panel can be null
            // when nothing was loaded.
            aTmUIPanel.StopAllCoroutines();
        }
        base.Close();
    }
    protected override void InitializeComponent(bool bSuccess) {
        if (!bSuccess) {
            Close();
            return;
        }
    }
    protected override void OnUILoadFinish(bool bSuccess) {
        // Controls are found by the child names declared above; SetData relies on m_ContentLb
        // being assigned here first.
        m_BtnCancel = GetTMButton(n_BtnCancel);
        m_BtnOk = GetTMButton(n_BtnOk);
        m_ContentLb = GetLabel(n_ContentLb);
        m_BtnCancel.MouseLeftButtonUp = OnBtnCancelClick;
        m_BtnOk.MouseLeftButtonUp = OnBtnOkClick;
    }
    public override void OnApplicationPause(bool pauseStatus) {
        base.OnApplicationPause(pauseStatus);
        // Only on resume (pauseStatus false) does the duration check run and the window close;
        // pausing leaves it open.
        if (!pauseStatus) {
            CheckByTimeDuration();
            Close();
        }
    }

    #region 引擎接口回调方法
    public void SetData(AppFiveStarVO fiveStarVO) {
        if (fiveStarVO == null) {
            return;
        }

        m_ContentLb.text = fiveStarVO.Tips;
    }
    #endregion
    #region function

    public static void CheckByTimeDuration() {
    }

    public static void CheckAndShowLeadUI(LeadToScoreType type, int param) {
        if(Context.IsHaiwai) {
            return;
        }
    }
    #endregion
}
