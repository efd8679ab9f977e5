/*
 * A single row of the player-selection list. It is filled by one of five SetData overloads and
 * reacts to its button according to the mode stored in currType. Each overload stores the target's
 * role id (or -1 for null data), sets the button caption, resets the button and done marker, and
 * writes the icon, name, level, VIP and combat-power labels. On click, team mode sends an invite
 * and swaps the button for a done marker, and flower mode sets the target on an open flower
 * window. The two marriage modes build a RoleData and open the request or response marriage UI,
 * then close the window they came from.
 */
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.UIEngine;
using Server.Data;
using UnityEngine;

public class TeamInviteRoleItem : TMItemUIBase
{
    /// <summary>
    /// The widget references are not assigned in this class; Awake uses inviteBtn at once, so it
    /// must be set before the row awakes.
    /// </summary>
    public ShowNetImage iconImg;
    public ShowNetImage occImg;
    public UILabel nameLb;
    public UILabel levelLb;
    public UILabel vipLb;
    public UILabel fightScoreLb;
    public TMButton inviteBtn;
    public GameObject applyDone;

    public TeamInviteUIPanelType currType;

    /// <summary>
    /// The marriage data objects are kept so a click can build a RoleData; only their own SetData
    /// overloads set them, and other overloads leave them unchanged.
    /// </summary>
    MarryApplyPlayerData mMarryApplyPlayerData = null;
    SpinsterhoodPlayerData mSearchMarryRoleData = null;

    /// <summary>
    /// -1 marks a row with no target; every click branch needs a value above 0 before acting.
    /// </summary>
    private int roleid = -1;

    void Awake()
    {
        inviteBtn.MouseLeftButtonUp = (e) => { ClickInviteBtn(e); };
    }

    /// <summary>
    /// Rows are pooled and switched on and off, so the button is enabled again each time a row
    /// becomes active.
    /// </summary>
    void OnEnable()
    {
        if (inviteBtn != null && !inviteBtn.isEnabled)
        {
            inviteBtn.isEnabled = true;
        }
    }

    void ClickInviteBtn(GameObject obj)
    {
        if (currType == TeamInviteUIPanelType.TeamInvite)
        {
            // Button and done marker swap even when roleid is not positive; Init swaps them back
            // on the next SetData.
            if (roleid > 0)
            {
                TeamUIManager.RequestInviteRole(roleid);
            }
            inviteBtn.gameObject.SetActive(false);
            applyDone.SetActive(true);
        }
        else if (currType == TeamInviteUIPanelType.FlowerChooseTarget)
        {
            FlowerUILogic flowerLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_FlowerUI) as FlowerUILogic;
            // Nothing happens unless the flower window is open; once the target is handed over,
            // the list window closes.
            if (roleid > 0 && flowerLogic != null && flowerLogic.isOpen())
            {
                flowerLogic.InitTargetData(roleid);
                TeamInviteListUILogic inviteListLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_TeamNewInvite) as TeamInviteListUILogic;
                if (inviteListLogic != null && inviteListLogic.isOpen())
                {
                    inviteListLogic.Close();
                }
            }
        }
        else if (currType == TeamInviteUIPanelType.QiuHunUI)
        {
            if (roleid > 0)
            {
                // A minimal RoleData is built from the stored search data; if none is stored, only
                // the id is filled in.
                RoleData roleData = new RoleData();
                roleData.RoleID = roleid;
                if (mSearchMarryRoleData != null)
                {
                    roleData.RoleName = mSearchMarryRoleData.m_nRoleName;
                    roleData.Level = mSearchMarryRoleData.m_nLevel;
                    roleData.Occupation = mSearchMarryRoleData.m_nOccupation;
                    roleData.ChangeLifeCount = mSearchMarryRoleData.m_nChangeLifeLev;
                }
                MarrySystemUIManager.ShowRequestMarryUI(roleData, RequestMarryUILogic.MarryUIType.RequestMarry);
                GetRequestMarryListUILogic getReqMarryUILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_GetRequestMarryListUI) as GetRequestMarryListUILogic;
                if (getReqMarryUILogic != null && getReqMarryUILogic.isOpen())
                {
                    getReqMarryUILogic.Close();
                }
            }
        }
        else if (currType == TeamInviteUIPanelType.RequestMarryList)
        {
            if (roleid > 0)
            {
                RoleData roleData = null;
                // A cached entry in Global.Data.OtherRoles is preferred; otherwise the fields come
                // from the stored apply data.
                if (Global.Data.OtherRoles != null && Global.Data.OtherRoles.ContainsKey(roleid))
                {
                    roleData = Global.Data.OtherRoles[roleid];
                }
                else
                {
                    roleData = new RoleData();
                    roleData.RoleID = roleid;
                    if (mMarryApplyPlayerData != null)
                    {
                        roleData.RoleName = mMarryApplyPlayerData.m_nRoleName;
                        roleData.Level = mMarryApplyPlayerData.m_nLevel;
                        roleData.Occupation = mMarryApplyPlayerData.m_nOccupation;
                        roleData.ChangeLifeCount = mMarryApplyPlayerData.m_nChangeLifeLev;
                    }
                }
                MarrySystemUIManager.ShowRequestMarryUI(roleData, RequestMarryUILogic.MarryUIType.ResponseMarry);
                TeamInviteListUILogic inviteUi = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_TeamNewInvite) as TeamInviteListUILogic;
                if (inviteUi != null && inviteUi.isOpen())
                {
                    inviteUi.Close();
                }
            }
        }
    }

    /// <summary>
    /// Restores a row reused from the pool to its unclicked state.
    /// </summary>
    void Init()
    {
        applyDone.SetActive(false);
        inviteBtn.gameObject.SetActive(true);
    }

    private void SetZhuanZhiInfo(int occ, int zhuanZhiLv)
    {
        occImg.ShowImage(TouXianUILogic.GetZhiYeTitleTextureName(occ, zhuanZhiLv));
    }

    /// <summary>
    /// 设置角色数据
    /// </summary>
    public void SetData(SearchRoleData data, TeamInviteUIPanelType type = TeamInviteUIPanelType.TeamInvite)
    {
        // The caption is set from the same type that the click handler later reads through
        // currType.
        currType = type;
        SetInviteBtnName(type);
        roleid = data != null ? data.RoleID : -1;
        Init();
        SetHeadIconTex(iconImg.gameObject, Global.CalcOriginalOccupationID(data.Occupation), data.openid, data.headIconURL);
        nameLb.text = data.RoleName;
        levelLb.text = string.Format(Localization.Get("STR_DENGJI454"), Global.SetLevel(data.Level, true, true));
        // VIP 0 or below leaves the label empty; otherwise it reads "v" plus the level, e.g. 5
        // gives "v5".
        vipLb.text = data.VipLv <= 0 ? string.Empty : string.Format("v{0}", data.VipLv);

        fightScoreLb.text = string.Format(Localization.Get("STR_ZHANDOULI6808"), data.CombatForce);
        //三觉
        SetZhuanZhiInfo(data.Occupation, data.ZhuanZhiLv);
    }

    public void SetData(MarryApplyPlayerData data)
    {
        mMarryApplyPlayerData = data;
        // Always forces RequestMarryList mode, so a click on this row opens the response UI.
        this.currType = TeamInviteUIPanelType.RequestMarryList;
        SetInviteBtnName(this.currType);
        roleid = data != null ? data.m_nRoleID : -1;
        Init();
        SetHeadIconTex(iconImg.gameObject, Global.CalcOriginalOccupationID(data.m_nOccupation), data.openid, data.headIconURL);
        nameLb.text = data.m_nRoleName;
        levelLb.text = string.Format(Localization.Get("STR_DENGJI454"), Global.SetLevel(data.m_nLevel, true, true));
        vipLb.text = data.VipLv <= 0 ? string.Empty : string.Format("v{0}", data.VipLv);
        fightScoreLb.text = string.Format(Localization.Get("STR_ZHANDOULI6808"), data.m_nCombatForce);
        //三觉
        SetZhuanZhiInfo(data.m_nOccupation, data.m_nChangeLifeLev);
    }

    /// <summary>
    /// 设置角色数据
    /// </summary>
    public void SetData(FriendData data, TeamInviteUIPanelType type = TeamInviteUIPanelType.TeamInvite)
    {
        currType = type;
        SetInviteBtnName(type);
        roleid = data != null ? data.OtherRoleID : -1;
        Init();
        SetHeadIconTex(iconImg.gameObject, Global.CalcOriginalOccupationID(data.Occupation), data.openid, data.headIconURL);
        nameLb.text = data.OtherRoleName;
        levelLb.text = string.Format(Localization.Get("STR_DENGJI454"), Global.SetLevel(data.OtherLevel, true, true));
        vipLb.text = data.VipLv <= 0 ? string.Empty : string.Format("v{0}", data.VipLv);
        fightScoreLb.text = string.Format(Localization.Get("STR_ZHANDOULI6808"), data.FriendCombatForce);
        //三觉
        SetZhuanZhiInfo(data.Occupation, data.ZhuanZhiLv);
    }

    /// <summary>
    /// 设置角色数据
    /// </summary>
    public void SetData(SpinsterhoodPlayerData data, TeamInviteUIPanelType type = TeamInviteUIPanelType.TeamInvite)
    {
        mSearchMarryRoleData = data;
        currType = type;
        SetInviteBtnName(type);

        roleid = data != null ? data.m_nRoleID : -1;
        Init();
        SetHeadIconTex(iconImg.gameObject, Global.CalcOriginalOccupationID(data.m_nOccupation), data.openid, data.headIconURL);
        nameLb.text = data.m_nRoleName;
        levelLb.text = string.Format(Localization.Get("STR_DENGJI454"), Global.SetLevel(data.m_nLevel, true, true));
        vipLb.text = data.VipLv <= 0 ? string.Empty : string.Format("v{0}", data.VipLv);
        fightScoreLb.text = string.Format(Localization.Get("STR_ZHANDOULI6808"), data.m_nCombatForce);
        //三觉
        SetZhuanZhiInfo(data.m_nOccupation, data.m_nChangeLifeLev);
    }

    /// <summary>
    /// 设置角色数据
    /// </summary>
    public void SetData(BangHuiMemberData data, TeamInviteUIPanelType type = TeamInviteUIPanelType.TeamInvite)
    {
        // With null data the whole body is skipped and the row keeps whatever it showed before.
        if (data != null)
        {
            currType = type;
            SetInviteBtnName(type);
            roleid = data != null ? data.RoleID : -1;
            Init();
            SetHeadIconTex(iconImg.gameObject, Global.CalcOriginalOccupationID(data.Occupation), data.openid, data.headIconURL);
            nameLb.text = data.RoleName;
            levelLb.text = string.Format(Localization.Get("STR_DENGJI454"), Global.SetLevel(data.Level, true, true));
            // The VIP level is derived by counting config rows whose NeedExp is at or below
            // VIPExp, e.g. thresholds 100, 500 and 2000 with VIPExp 600 give 2, shown as "v2"; the
            // count does not rely on row order.
            if (data.VIPExp > 0)
            {
                int vipLev = 0;
                AldaRix.Common.ListView<MuVipVO> listMuVIPAttrVO = ConfigVO<MuVipVO>.Instance.GetDataList();

                if (listMuVIPAttrVO != null)
                {
                    for (int i = 0; i < listMuVIPAttrVO.Count; i++)
                    {
                        MuVipVO muVipVO = listMuVIPAttrVO[i];
                        int ExcelID = muVipVO.NeedExp;
                        if (data.VIPExp >= ExcelID)
                        {
                            vipLev++;
                        }
                    }
                }
                vipLb.text = vipLev <= 0 ? string.Empty : string.Format("v{0}", vipLev);
            }
            else
            {
                vipLb.text = string.Empty;
            }
            fightScoreLb.text = string.Format(Localization.Get("STR_ZHANDOULI6808"), data.BangHuiMemberCombatForce);
            //三觉
            SetZhuanZhiInfo(data.Occupation, data.ZhuanZhiLv);
        }
    }

    /// <summary>
    /// The caption label is found by the child name "Label" on every call; a type not listed below
    /// leaves the caption unchanged.
    /// </summary>
    public void SetInviteBtnName(TeamInviteUIPanelType type)
    {
        UILabel lbl = inviteBtn.transform.FindChild("Label").GetComponent<UILabel>();
        switch (type)
        {
            case TeamInviteUIPanelType.TeamInvite:
                lbl.text = Localization.Get("STR_YAOQING987");
                break;
            case TeamInviteUIPanelType.FlowerChooseTarget:
                lbl.text = Localization.Get("STR_XUANZE509");
                break;
            case TeamInviteUIPanelType.QiuHunUI:
                lbl.text = Localization.Get("STR_QIUHUN297");
                break;
            case TeamInviteUIPanelType.RequestMarryList:
                lbl.text = Localization.Get("STR_HUIYING467");
                break;
        }
    }
}
