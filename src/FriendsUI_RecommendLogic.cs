/*
 * Shows one recommended player and asks whether to add them as a friend. After opening the window,
 * the caller passes the player's details through SetData. SetData stores the role ID and name,
 * then fills the head icon, level, VIP, prompt text and title image. The yes button sends an
 * add-friend request of Friend type using the stored ID and name, then closes the window; the no
 * button only closes it.
 */
using UnityEngine;
using AldaRix.UIEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework;
using AldaRix.GameFramework.Logic;
using Server.Tools;
using Server.Data;

public class FriendsUI_RecommendLogic : SelroRel {

    #region Control Names
    protected const string n_btnClose = "btnClose";
    protected const string n_BtnYes = "BtnYes";
    protected const string n_BtnNO = "BtnNO";
    protected const string n_ContentLb = "ContentLb";
    protected const string n_lvLb = "lvLb";
    protected const string n_vipLb = "vipLb";
    protected const string n_InfoObj = "InfoObj";
    protected const string n_OccSpr = "OccSpr";
    protected const string n_OccName = "OccName";
    #endregion

    #region Control Variables
    protected TMButton m_btnClose;
    protected TMButton m_BtnYes;
    protected TMButton m_BtnNO;
    protected UILabel m_ContentLb;
    protected UILabel m_lvLb;
    protected UILabel m_vipLb;
    protected ShowNetImage m_InfoObj;
    protected ShowNetImage m_OccSpr;
    #endregion

    /// <summary>
    /// Stays -1 until SetData runs, and OnBtnYesClick sends whatever value is here, so SetData has
    /// to be called before the yes button is used.
    /// </summary>
    private int m_ID = -1;
    private string m_Name = string.Empty;

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_FriendRecommend;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    public override void Open()
    {
        // An already open window is closed first, so the prefab is loaded again from its path and
        // the form starts fresh.
        if (isOpen())
        {
            Close();
        }
        base.Open();
        LoadUIByPath(UIConst.UI_Friends_RecommendPath);
        OpenForm();
    }

    public override void Close()
    {
        // Stops any coroutines still running on the panel before the base close tears the window
        // down.
        if (aTmUIPanel != null)
        {
            aTmUIPanel.StopAllCoroutines();
        }
        base.Close();
    }

    protected override void InitializeComponent(bool bSuccess)
    {
        if (!bSuccess)
        {
            Close();
            return;
        }
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        // Controls are looked up here, once the prefab has finished loading; InitializeComponent
        // only handles a failed load by closing.
        m_btnClose = GetTMButton(n_btnClose);
        m_BtnYes = GetTMButton(n_BtnYes);
        m_BtnNO = GetTMButton(n_BtnNO);
        m_ContentLb = GetLabel(n_ContentLb);
        m_lvLb = GetLabel(n_lvLb);
        m_vipLb = GetLabel(n_vipLb);
        m_InfoObj = GetNetImage(n_InfoObj);
        m_OccSpr = GetNetImage(n_OccSpr);
        m_btnClose.MouseLeftButtonUp = new ButtonUpEventHandler(OnbtnCloseClick);
        m_BtnYes.MouseLeftButtonUp = new ButtonUpEventHandler(OnBtnYesClick);
        m_BtnNO.MouseLeftButtonUp = new ButtonUpEventHandler(OnBtnNOClick);
    }

    //点 X
    private void OnbtnCloseClick(GameObject go)
    {
    }

    //点 是
    private void OnBtnYesClick(GameObject go)
    {
        // Sends the ID and name stored by SetData with the Friend type, then closes without
        // waiting for the server's answer.
        GameInstance.Game.SpriteAddFriend(m_ID, m_Name, (int)FriendType.Friend);
        Close();
    }

    //点 否
    private void OnBtnNOClick(GameObject go)
    {
        Close();
    }

    public void SetData(int id, int occ, string name, int lv, int vip, int zhuanZhiLv, string openid = "", string headIconURL = "")
    {
        m_ID = id;
        m_Name = name;
        // The head icon gets the occupation passed through Global.CalcOriginalOccupationID, while
        // the title image below uses the raw occ together with zhuanZhiLv.
        SetHeadIconTex(m_InfoObj.gameObject, Global.CalcOriginalOccupationID(occ), openid, headIconURL);

        m_lvLb.text = string.Format("{0}", Global.SetLevel(lv, true));
        // A VIP level of zero or less leaves the label empty; vip 3 shows as "v3".
        m_vipLb.text = vip <= 0 ? string.Empty : string.Format("v{0}", vip);

        // The localized format string receives the player name as its only argument.
        m_ContentLb.text = string.Format(Localization.Get("STR_XIAOYONGSHANZHANJIATA5996"), m_Name);
        m_OccSpr.ShowImage(TouXianUILogic.GetZhiYeTitleTextureName(occ, zhuanZhiLv));
    }

}
