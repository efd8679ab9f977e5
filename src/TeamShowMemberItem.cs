/*
 * Shows one team member slot in the team panel and handles the actions a player can take on that
 * member. SetData stores the member record in the shared data field and fills the labels, head
 * icon and element badge from it, or shows the empty placeholder when the record is null. Clicking
 * the head icon opens a context menu whose keys OnMenuItemClick dispatches to network or UI calls,
 * all reading the same data field. SetMenuDepth should be called before the menu is opened,
 * because the stored depth is passed to the menu widget, and SetMatchState switches the searching
 * label and spinner for auto-matching.
 */
using Server.Data;
using System;
using System.Collections.Generic;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using UnityEngine;

public class TeamShowMemberItem : TMItemUIBase
{
    public GameObject leaderFlag;

    public ShowNetImage iconImg;

    public ShowNetImage occImg;

    public UILabel ServerLb;

    public UILabel nameLb;

    public UILabel levelLb;

    public UILabel vipLb;

    public UILabel fightScoreLb;

    public UILabel searchingLb;

    public UILabel disLb;

    public GameObject headObj;

    public GameObject NullObj;

    public TMButton inviteBtn;

    public FxRotation rotation;

    public UISprite ysIcon;

    /// <summary>
    /// Render depth handed to the context menu so it draws above this item. It is set only through
    /// SetMenuDepth and is zero until then.
    /// </summary>
    private int depth;

    /// <summary>
    /// Member shown in this slot, or null for an empty slot. The menu handlers read it at click
    /// time, so they act on whatever record SetData stored last.
    /// </summary>
    protected CopyTeamMemberData data;

    /// <summary>
    /// Wires the invite button and the head-icon click once per item, so the handlers outlive every
    /// later SetData call.
    /// </summary>
    private void Awake()
    {
        this.inviteBtn.MouseLeftButtonUp = new ButtonUpEventHandler(this.OnInviteBtnClick);
        UIEventListener.Get(this.iconImg.gameObject).onClick = delegate
        {
            // Clicks on an empty slot or on the local player's own entry open no menu.
            if (this.data != null)
            {
                if (this.data.RoleID == Global.Data.RoleID)
                {
                    return;
                }
                // Menu keys are shared with OnMenuItemClick. The leader gets keys 1 to 5,
                // including 2 (change leader) and 4 (kick out), while other members get only 1, 3
                // and 5.
                if (TeamUIManager.IsMeLeader)
                {
                    Dictionary<int, string> content = new Dictionary<int, string>
                    {
                        {
                            1,
                            Localization.Get("STR_CHAKANSHUXING6815")
                        },
                        {
                            2,
                            Localization.Get("STR_YIJIAODUICHANG6759")
                        },
                        {
                            3,
                            Localization.Get("STR_TIANJIAHAOYOU411")
                        },
                        {
                            4,
                            Localization.Get("STR_TICHUDUIWU3913")
                        },
                        {
                            5,
                            Localization.Get("STR_ZENGSONGXIANHUA46")
                        }
                    };
                    TMUITool.ShowMenuWidget(content, new MenuUIWidget.MenuItemClickHandler(this.OnMenuItemClick), this.iconImg.transform, this.depth, false);
                }
                else
                {
                    Dictionary<int, string> content = new Dictionary<int, string>
                    {
                        {
                            1,
                            Localization.Get("STR_CHAKANSHUXING6815")
                        },
                        {
                            3,
                            Localization.Get("STR_TIANJIAHAOYOU411")
                        },
                        {
                            5,
                            Localization.Get("STR_ZENGSONGXIANHUA46")
                        }
                    };
                    TMUITool.ShowMenuWidget(content, new MenuUIWidget.MenuItemClickHandler(this.OnMenuItemClick), this.iconImg.transform, this.depth, false);
                }
            }
        };
    }

    /// <summary>
    /// Runs the action for a menu key. Every branch uses data.RoleID, so it depends on data having
    /// been non-null when the menu was opened.
    /// </summary>
    private void OnMenuItemClick(int key)
    {
        switch (key)
        {
            case 1:
                GameInstance.Game.SpriteGetOtherAttrib(this.data.RoleID, false, -1);
                break;
            case 2:
                TeamUIManager.RequestChangeLeader(this.data.RoleID);
                break;
            case 3:
                // Adding a friend is refused with a hint in the KFXuHuanFuBen scene class. In
                // every other scene it is sent directly.
                if (Global.GetMapSceneUIClass(-1) == SceneUIClasses.KFXuHuanFuBen)
                {
                    Super.HintMainText(Localization.Get("STR_DANGQIANBUNENGJINXING3268"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                }
                else
                {
                    GameInstance.Game.SpriteAddFriend(this.data.RoleID, this.data.RoleName, 0);
                }
                break;
            case 4:
                TeamUIManager.RequestKickOutTeam(this.data.RoleID);
                break;
            case 5:
                // Any OnlineState other than 1 counts as offline, so the flower action stops here
                // with a hint.
                if (this.data.OnlineState != 1)
                {
                    Super.HintMainText(Localization.Get("STR_DUIFANGYILIXIANWU506"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                }
                else
                {
                    // The return leaves the method early. Nothing past the feature check runs
                    // while the flower feature is closed.
                    if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.Flower, false, false))
                    {
                        Super.HintMainText(Localization.Get("STR_GONGNENGWEIKAIQI2611"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                        return;
                    }
                    // The flower window opens only in the ZhanMengLingDi or NotOnScene scene
                    // classes. Otherwise a cross-server map gets its own hint, and any other scene
                    // gets a general refusal.
                    if (Global.GetMapSceneUIClass(-1) == SceneUIClasses.ZhanMengLingDi || Global.GetMapSceneUIClass(-1) == SceneUIClasses.NotOnScene)
                    {
                        TMUITool.UI(E_UIWindows_Type.E_UIWindows_FlowerUI, true, false, true, true, null);
                        FlowerUILogic flowerUILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_FlowerUI) as FlowerUILogic;
                        // Targets the window only if the lookup returned a FlowerUILogic that is
                        // open after the open request. If not, the window shows no target.
                        if (flowerUILogic != null && flowerUILogic.isOpen())
                        {
                            flowerUILogic.InitTargetData(this.data.RoleID);
                        }
                    }
                    else if (Global.isKuaFuMap(-1, true))
                    {
                        Super.HintMainText(Localization.Get("STR_WUFAZAIKUAFUSHI335"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                    }
                    else
                    {
                        Super.HintMainText(Localization.Get("STR_DANGQIANCHANGJINGBUYUN155"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Opens the invite window and ignores which slot was clicked.
    /// </summary>
    private void OnInviteBtnClick(GameObject obj)
    {
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_TeamNewInvite, true, false, true, true, null);
    }

    public CopyTeamMemberData Data
    {
        get
        {
            return this.data;
        }
    }

    public void SetMenuDepth(int menuDepth)
    {
        this.depth = menuDepth;
    }

    /// <summary>
    /// Fills the slot from a member record, where null turns it into an empty placeholder.
    /// </summary>
    public void SetData(CopyTeamMemberData memberData)
    {
        bool reloadHeadIcon = true;
        // The head texture is skipped only when the old and new records share a non-empty openid
        // and a non-empty headIconURL. Any change, or an empty value, reloads the icon.
        if (this.data != null && memberData != null && !string.IsNullOrEmpty(this.data.openid) && string.Equals(this.data.openid, memberData.openid) && !string.IsNullOrEmpty(this.data.headIconURL) && string.Equals(this.data.headIconURL, memberData.headIconURL))
        {
            reloadHeadIcon = false;
        }
        // Assigned before the null check so that an empty slot also clears the record the menu
        // handlers use.
        this.data = memberData;
        if (this.data == null)
        {
            this.headObj.SetActive(false);
            this.NullObj.SetActive(true);
        }
        else
        {
            this.headObj.SetActive(true);
            this.NullObj.SetActive(false);
            if (reloadHeadIcon)
            {
                base.SetHeadIconTex(this.iconImg.gameObject, Global.CalcOriginalOccupationID(this.data.Occupation), this.data.openid, this.data.headIconURL, 80, 80, 5, false);
            }
            // For example, ServerId 12 shows "[S.12]".
            this.ServerLb.text = string.Format("[S.{0}]", this.data.ServerId);
            this.nameLb.text = this.data.RoleName;
            // A VipLv of 0 or below hides the text, while VipLv 7 shows "v7".
            this.vipLb.text = ((this.data.VipLv <= 0) ? string.Empty : string.Format("v{0}", this.data.VipLv));
            this.levelLb.text = Global.SetLevel(this.data.Level, true, true);
            this.occImg.ShowImage(TouXianUILogic.GetZhiYeTitleTextureName(this.data.Occupation, this.data.ZhuanZhiLv));
            this.fightScoreLb.text = string.Format(Localization.Get("STR_ZHANDOULI6808"), this.data.CombatForce);
            // Only OnlineState 1 keeps the icon in color, and every other state grays it.
            bool toGrayBitmap = this.data.OnlineState == 1;
            this.iconImg.ToGrayBitmap = !toGrayBitmap;
            TeamUIManager.TeamDistanceType teamPlayerDistance = TeamUIManager.GetTeamPlayerDistance(this.data.RoleID);
            this.disLb.text = TeamUIManager.GetDisStr(teamPlayerDistance);
            // The badge code is skipped entirely when no ysIcon is assigned in the prefab.
            if (this.ysIcon != null)
            {
                bool hasElementBadge = false;
                string empty = string.Empty;
                int guardGoodsId;
                // For the local player's own entry, the guard goods id is read from
                // Global.Data.roleData instead of the member record.
                if (Global.Data.roleData != null && this.data.RoleID == Global.Data.roleData.RoleID)
                {
                    guardGoodsId = Global.Data.roleData.ElementGuardGoodsId;
                }
                else
                {
                    guardGoodsId = this.data.ElementGuardGoodsId;
                }
                // A guard goods id with no config entry leaves hasElementBadge false, which hides
                // the badge.
                GuardAndSoulStoneVO data = ConfigVO<GuardAndSoulStoneVO>.Instance.GetData(guardGoodsId);
                if (data != null)
                {
                    hasElementBadge = true;
                    empty = RoleTipVO.GetElementPropIconName((ElementPorpType)data.ElementType);
                }
                if (this.ysIcon != null)
                {
                    if (!hasElementBadge)
                    {
                        ShowHideTool.SetObjEnable(this.ysIcon.gameObject, false, true);
                    }
                    else
                    {
                        // The sprite is resized to its native pixel size after the name changes
                        // and before the badge is shown.
                        this.ysIcon.spriteName = empty;
                        this.ysIcon.MakePixelPerfect();
                        ShowHideTool.SetObjEnable(this.ysIcon.gameObject, true, true);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Drives the matching indicator. States other than NotMatch and Matching change nothing.
    /// </summary>
    public void SetMatchState(TeamUIManager.NewTeamAutoMatchState state)
    {
        switch (state)
        {
            case TeamUIManager.NewTeamAutoMatchState.NotMatch:
                this.searchingLb.gameObject.SetActive(false);
                // Stops the spin by zeroing the rotation speed and resets the transform's
                // rotation.
                this.rotation.RotationValue = Vector3.zero;
                this.rotation.transform.localRotation = default(Quaternion);
                break;
            case TeamUIManager.NewTeamAutoMatchState.Matching:
                // The searching label appears only on empty slots, but the spinner runs on every
                // slot while matching.
                if (this.data == null)
                {
                    this.searchingLb.gameObject.SetActive(true);
                }
                // Sets the spin speed to (0, 0, 30), a turn about the z axis.
                this.rotation.RotationValue = Vector3.forward * 30f;
                break;
        }
    }
}
