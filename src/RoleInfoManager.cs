/*
 * Keeps floating name, bar and icon widgets over 3D characters on NGUI panels, reusing pre-built
 * widgets instead of creating them per role. Awake and PreloadAssets fill per-kind pools with
 * disabled widgets parked at (2000, -2000, 0). Each tracked role borrows a RoleInfoDisplay record,
 * keyed by RoleID in mActiveRoleInfos, and takes widgets from the pools, returning them when
 * released. ShowRoleInfo, UpdateRoleLife and UpdateRoleHolyShield add or refresh records.
 * LateUpdate drops stale records, refreshes content through UpdateRoleInfo and lays out each stack
 * through RoleInfoDisplay.Update. When a pool is empty, its getter either returns null or creates
 * an extra widget.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text;
using ICSharpCode.SharpZipLib.Zip;
using AldaRix.Common;
using AldaRix.GameEngine.GameCore;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;
using UnityEngine;

/// <summary>
/// 角色HUD管理。
/// </summary>
public class RoleInfoManager : MonoBehaviour
{
    /// <summary>
    /// GameObject->Panel
    /// </summary>
    static Matrix4x4 WorldToPanel;

    /// <summary>
    /// HUD根节点
    /// </summary>
    public UIPanel leaderHeadHintPanel;
    /// <summary>
    /// Parent of nearly every pooled widget. Awake copies its worldToLocalMatrix into WorldToPanel,
    /// and RoleInfoDisplay.Update uses that matrix to turn UI-camera world points into this panel's
    /// local coordinates.
    /// </summary>
    public UIPanel roleNamePanel;

    /// <summary>
    /// Parent of the title textures that LoadInfoAssets creates for mTitlePool; achievement icons
    /// are drawn here rather than on roleNamePanel.
    /// </summary>
    public UIPanel roleTitlePanel;

    /// <summary>
    /// HUD字体
    /// </summary>
    public UIFont textFont;

    /// <summary>
    /// HUD图集
    /// </summary>
    public UIAtlas roleAtlas;

    /// <summary>
    /// Per-RoleID body height used only by UpdateYOffset while a sprite is mounted. Entries are
    /// added or overwritten there and are not removed anywhere in this class, so a RoleID keeps its
    /// last stored height between mounts.
    /// </summary>
    private Dictionary<int, float> roleHighPosY = new Dictionary<int, float>();

    /// <summary>
    /// 是否启用其他角色HUD
    /// </summary>
    bool mEnableOtherRoleHUD = true;
    /// <summary>
    /// Setting the same value is a no-op. Turning it off calls DisableHUD once to park other roles'
    /// widgets, and LateUpdate keeps parking them each frame. Turning it back on does nothing
    /// immediately; the next LateUpdate lays those records out again.
    /// </summary>
    public bool EnableOtherRoleHUD
    {
        get { return mEnableOtherRoleHUD; }
        set
        {
            // The early return keeps DisableHUD from running again when the flag does not actually
            // change.
            if (value == mEnableOtherRoleHUD)
                return;
            mEnableOtherRoleHUD = value;
            // Only the switch to false needs immediate work, because re-enabling is handled by the
            // normal per-frame layout in LateUpdate.
            if (!mEnableOtherRoleHUD)
                DisableHUD();
        }
    }

    /// <summary>
    /// 是否启用主角HUD
    /// </summary>
    bool mEnableLeaderHUD = true;

    /// <summary>
    /// Same pattern as EnableOtherRoleHUD, but for the entry whose key equals Global.Data.RoleID.
    /// While it is false, LateUpdate skips that entry entirely, so it stays wherever DisableHUD
    /// parked it.
    /// </summary>
    public bool EnabelLeaderHUD
    {
        get { return mEnableLeaderHUD; }
        set
        {
            if (value == mEnableLeaderHUD)
                return;
            mEnableLeaderHUD = value;
            // DisableHUD reads both flags, so the flag is stored before the call; otherwise the
            // leader entry would be skipped as still enabled.
            if (!mEnableLeaderHUD)
                DisableHUD();
        }
    }

    /// <summary>
    /// 称号组件池
    /// </summary>
    private ListView<UITexture> mTitlePool = new ListView<UITexture>();
    /// <summary>
    /// 队长名称图标
    /// </summary>
    private ListView<NHUDSprite> mTeamLeaderPool = new ListView<NHUDSprite>(MaxTeamIconNumber);
    /// <summary>
    /// 成员图标
    /// </summary>
    private ListView<NHUDSprite> mTeamatePool = new ListView<NHUDSprite>(MaxTeamIconNumber);
    /// <summary>
    /// 转职图标
    /// </summary>
    private ListView<NHUDSprite> mZhuanZhiPool = new ListView<NHUDSprite>(MaxTeamIconNumber);
    /// <summary>
    /// 属性守护图标
    /// </summary>
    private ListView<NHUDSprite> mGuardPool = new ListView<NHUDSprite>(MaxTeamIconNumber);
    /// <summary>
    /// 战盟图标
    /// </summary>
    private ListView<NHUDSprite> mZhanMengPool = new ListView<NHUDSprite>(MaxTeamIconNumber);
    /// <summary>
    /// 战盟敌人图标
    /// </summary>
    private ListView<NHUDSprite> mZhanMengEnemyPool = new ListView<NHUDSprite>(MaxTeamIconNumber);
    /// <summary>
    /// 战盟同盟图标
    /// </summary>
    private ListView<NHUDSprite> mZhanMengLeaguePool = new ListView<NHUDSprite>(MaxTeamIconNumber);
    /// <summary>
    /// 仇人图标
    /// </summary>
    private ListView<NHUDSprite> mEnemyPool = new ListView<NHUDSprite>(MaxEnemyNumber);
    /// <summary>
    /// 归属图标
    /// </summary>
    private ListView<NHUDSprite> mMonsterBelongPool = new ListView<NHUDSprite>(MaxMonsterBelongNumber);

    /// <summary>
    /// Icons borrowed here get their sprite name from the caller of GetCaiJiIcon, which depends on
    /// the current scene class.
    /// </summary>
    private ListView<NHUDSprite> mCaiJiPool = new ListView<NHUDSprite>(MaxCaiJiNumber);
    /// <summary>
    /// HUD文字池
    /// </summary>
    private ListView<NHUDLabel> mHUDLabelPool = new ListView<NHUDLabel>();

    /// <summary>
    /// 角色血条池
    /// </summary>
    private ListView<NHUDBloodBar> mLifeBarPool = new ListView<NHUDBloodBar>(MaxLifeBarNumber);

    /// <summary>
    /// 角色护盾池
    /// </summary>
    private ListView<NHUDBloodBar> mHolyShieldPool = new ListView<NHUDBloodBar>(MaxHolyShieldNumber);
    /// <summary>
    /// Filled in the same Awake loop as mHolyShieldPool, so both start with 15 items. A shield bar
    /// and its icon are borrowed and returned together through the shield helpers.
    /// </summary>
    private ListView<NHUDSprite> mHolyShieldIconPool = new ListView<NHUDSprite>(MaxHolyShieldNumber);
    /// <summary>
    /// 神格头像池
    /// </summary>
    private ListView<NHUDSprite> mGodHeadIconPool = new ListView<NHUDSprite>(MaxRoleInfoCount);
    /// <summary>
    /// 神格文字池
    /// </summary>
    private ListView<NHUDLabel> mGodHeadLabelPool = new ListView<NHUDLabel>(MaxRoleInfoCount);

    /// <summary>
    /// 角色HUD对象池
    /// </summary>
    private DictionaryView<int, RoleInfoDisplay> mActiveRoleInfos = new DictionaryView<int, RoleInfoDisplay>();
    /// <summary>
    /// Holds the free records; Awake creates 15. ShowRoleInfo returns without showing anything when
    /// this list is empty, so at most that many roles carry a HUD unless records are added
    /// elsewhere.
    /// </summary>
    private ListView<RoleInfoDisplay> mRoleInfoPool = new ListView<RoleInfoDisplay>();
    /// <summary>
    /// Stale records are collected here during the LateUpdate loop and removed afterwards by
    /// ClearTempRoleInfoRemoveList, so mActiveRoleInfos is not changed while it is being
    /// enumerated.
    /// </summary>
    private ListView<RoleInfoDisplay> mTempRoleInfoRemoveList = new ListView<RoleInfoDisplay>();

    /// <summary>
    /// 队员图标数量（1个队长+4个成员）
    /// 因为要判断上次队长是谁的
    /// </summary>
    private static readonly int MaxTeamIconNumber = 5;
    /// <summary>
    /// 称号位置（可显示的称号数量）
    /// </summary>
    private static readonly int MaxMultiTitleIcon = 5;
    /// <summary>
    /// 角色血条数量
    /// </summary>
    static private readonly int MaxLifeBarNumber = 6;
    /// <summary>
    /// 角色信息数量
    /// </summary>
    static private readonly int MaxRoleInfoCount = 15;
    /// <summary>
    /// 护盾数量
    /// </summary>
    static private readonly int MaxHolyShieldNumber = 15;
    /// <summary>
    /// 敌人数量
    /// </summary>
    static private readonly int MaxEnemyNumber = 5;
    /// <summary>
    /// 归属数量
    /// </summary>
    static private readonly int MaxMonsterBelongNumber = 5;

    static private readonly int MaxCaiJiNumber = 5;

    static private readonly int PKKingID = 39;

    static private readonly int CityLordID = 108;
    /// <summary>
    /// 称号类型
    /// </summary>
    enum TitleType
    {
        Teamate = 0,                    // 队员
        TeamLeader = 1,              // 队长
        PKKing = 2,                 // 红色名称
        CityLoard = 3,          // 城主称号
    }

    private class TitleVO
    {
        public int titleID;
        public int iconID;
        public bool multiple = false;
    }

    /// <summary>
    /// The HUD state for one tracked role: the transform it follows, every widget it has borrowed
    /// (null when not held), cached ids used to skip redundant sprite changes, and localPos, a
    /// layout cursor. The manager fills the fields, and Update plus InternalUpdatePosition only
    /// move the widgets.
    /// </summary>
    private class RoleInfoDisplay
    {
        public Transform anchor;
        /// <summary>
        /// The key of this record in mActiveRoleInfos. ShowRoleInfo sets it when the record is
        /// taken from the pool, and it stays set after release until the record is reused.
        /// </summary>
        public int roleID = 0;
        public NHUDBloodBar lifeBar;
        public NHUDBloodBar shieldBar;
        public NHUDLabel nameLabel;
        public NHUDLabel allianceLabel;
        public NHUDLabel campLabel;
        public NHUDLabel serverLabel;
        /// <summary>
        /// The ZhuanZhiLv currently shown, or -1 when no icon is held. UpdateRoleInfo compares it
        /// with role.ZhuanZhiLv so the sprite is only swapped when the level changes.
        /// </summary>
        public int zhuanZhiID = -1;
        /// <summary>
        /// The ElementGuard value whose icon is shown. It is compared with role.ElementGuard to
        /// decide whether the guard sprite must be looked up again.
        /// </summary>
        public int ysGuardID = -1;
        public NHUDSprite zhuanZhiIcon;
        public NHUDSprite ysGuardIcon;
        public NHUDSprite shieldIcon;
        public NHUDSprite teamIcon;
        public NHUDSprite enemyIcon;
        public NHUDSprite zhanmengIcon;
        public NHUDSprite monsterBelongIcon;
        /// <summary>
        /// 采集物资图标
        /// </summary>
        public NHUDSprite caijiWuZiIcon;
        /// <summary>
        /// The TitleID2 whose image is loaded into achievementIcon. A different TitleID2 makes
        /// UpdateRoleInfo return the texture and borrow a fresh one.
        /// </summary>
        public int achievementID = 0;
        public UITexture achievementIcon;
        /// <summary>
        /// A layout cursor. Update sets it to the anchor's panel-space point, and
        /// InternalUpdatePosition raises its y as each row is placed, so afterwards it holds the
        /// top of the stack. LateUpdate continues from there for the leader hint icons, and the
        /// hide paths set it to the parking position before laying out.
        /// </summary>
        public Vector3 localPos = Vector3.zero;
        /// <summary>
        /// Records which pool teamIcon came from, so ReleaseTeamIcon returns it to the leader pool
        /// or the member pool accordingly.
        /// </summary>
        public bool isTeamLeader = false;
        public float lifeBarEndTime;
        /// <summary>
        /// Height in world units added to the anchor position before projection. ShowRoleInfo and
        /// UpdateYOffset set it to 2.0, 2.1 for occupation value 4, 2.3 when flying, or a
        /// body-height value when mounted.
        /// </summary>
        public float yOffset;
        /// <summary>
        /// The x scale of the ZhuanZhi icon, read once on the first layout that has the icon; -1
        /// means not yet read. The cached value is used in the name-row offsets from then on.
        /// </summary>
        private float zhuanZhiScale = -1f;
        /// <summary>
        /// The same parking position every released widget is moved to; Update moves this record's
        /// widgets here when the anchor point is behind the camera.
        /// </summary>
        private static readonly Vector3 InitPosVector = new Vector3(2000.0f, -2000.0f, 0.0f);
        //战盟敌人图标
        public NHUDSprite zhanmengEnemyIcon;
        //战盟同盟图标
        public NHUDSprite zhanmengLeagueIcon;

        /// <summary>
        /// When set, InternalUpdatePosition lifts the name row and everything above it by
        /// Global.Data.StatueSpriteNameOff, or by 0 when Global.Data is null.
        /// </summary>
        public bool isStatueSprite = false;

        public NHUDSprite GodHeadIcon;
        public NHUDLabel GodHeadLab;

        /// <summary>
        /// Projects the head point of the anchor into roleNamePanel space and lays out the stack,
        /// or parks every held widget when the point is behind the camera. It returns without
        /// moving anything when there is no anchor or no main camera, so widgets then keep their
        /// last positions.
        /// </summary>
        public void Update()
        {
            if(anchor == null)
                return ;

            // The head point is the anchor's world position raised by yOffset, for example an
            // anchor at (10, 0, 5) with yOffset 2.0 gives (10, 2, 5).
            Vector3 pos = anchor.position + new Vector3(0, yOffset, 0);

            // if this object is behind the camera, don't draw it
            if (Global.MainCamera == null)
                return;
            // A negative dot product between the camera-to-point vector and the camera's forward
            // vector means the point lies behind the camera plane. For example, with the camera at
            // the origin facing +z and the point at z = -3, the dot product is -3 and everything
            // is parked.
            Vector3 dir = pos - Global.MainCamera.transform.position;
            if (Global.MainCamera != null && 0f > Vector3.Dot(dir, Global.MainCamera.transform.forward))
            {
                // Each widget this record may hold is moved to the parking position individually,
                // with the optional ones checked first; localPos is left unchanged.
                nameLabel.cachedTransform.localPosition = InitPosVector;
                if (lifeBar)
                    lifeBar.cachedTransform.localPosition = InitPosVector;

                if (shieldBar)
                    shieldBar.cachedTransform.localPosition = InitPosVector;

                if (shieldIcon)
                    shieldIcon.cachedTransform.localPosition = InitPosVector;

                if (teamIcon)
                {
                    teamIcon.cachedTransform.localPosition = InitPosVector;
                }

                // 战盟
                if (zhanmengIcon)
                {
                    zhanmengIcon.cachedTransform.localPosition = InitPosVector;
                }

                //战盟敌人图标
                if (zhanmengEnemyIcon)
                {
                    zhanmengEnemyIcon.cachedTransform.localPosition = InitPosVector;
                }
                //战盟同盟图标
                if (zhanmengLeagueIcon)
                {
                    zhanmengLeagueIcon.cachedTransform.localPosition = InitPosVector;
                }
                // 墨魂
                if (monsterBelongIcon)
                {
                    monsterBelongIcon.cachedTransform.localPosition = InitPosVector;
                }
                // 采集物资
                if (caijiWuZiIcon)
                {
                    caijiWuZiIcon.cachedTransform.localPosition = InitPosVector;
                }


                // 仇人
                if (enemyIcon)
                {
                    enemyIcon.cachedTransform.localPosition = InitPosVector;
                }
                // 转职
                if (zhuanZhiIcon)
                {
                    zhuanZhiIcon.cachedTransform.localPosition = InitPosVector;
                }

                // 属性守护
                if (ysGuardIcon)
                {
                    ysGuardIcon.cachedTransform.localPosition = InitPosVector;
                }

                // 战盟
                if (allianceLabel)
                {
                    allianceLabel.cachedTransform.localPosition = InitPosVector;
                }

                if (campLabel)
                {
                    campLabel.cachedTransform.localPosition = InitPosVector;
                }

                if (achievementIcon)
                {
                    achievementIcon.cachedTransform.localPosition = InitPosVector;
                }

                if (serverLabel != null)
                    serverLabel.cachedTransform.localPosition = InitPosVector;

                if (GodHeadIcon)
                {
                    GodHeadIcon.cachedTransform.localPosition = InitPosVector;
                }
                if (GodHeadLab)
                {
                    GodHeadLab.cachedTransform.localPosition = InitPosVector;
                }

                return;
            }

            if (Global.MainCamera != null)
            {
                // WorldToScreenPoint gives pixel x and y plus depth in z. ScreenToWorldPoint on
                // the UI camera turns that into a UI world point, and the cached WorldToPanel
                // matrix maps it into roleNamePanel local coordinates.
                pos = Global.MainCamera.WorldToScreenPoint(pos);
            }
            // The final position
            pos = Global.UICamera.ScreenToWorldPoint(pos);
            localPos = WorldToPanel.MultiplyPoint(pos);
            // Depth is flattened to zero so every row starts on the same plane;
            // InternalUpdatePosition then adds small z offsets only for the shield bar and its
            // icon.
            localPos.z = 0;
            InternalUpdatePosition();
        }

        /// <summary>
        /// Stacks the rows upward from localPos. The shield bar adds 15, the life bar 25, a statue
        /// adds the configured offset, then come the name row with its side icons, then alliance,
        /// god head and camp, each adding 25, then the achievement texture and the server label.
        /// For example, starting at y 100 with a shield and a life bar, the shield sits at 100, the
        /// life bar at 115 and the name at 140. It is also called with the parking position to hide
        /// a whole record.
        /// </summary>
        public void InternalUpdatePosition()
        {
            // 护盾
            if (shieldBar)
            {
                // The shield bar is placed at the base point with z raised by 2, and its icon 47
                // units to the left with z raised by 1, so the two are kept apart in depth from
                // the z 0 rows.
                shieldBar.cachedTransform.localPosition = MathUtils.SnapValue(new Vector3(localPos.x, localPos.y, localPos.z + 2));
                if (shieldIcon)
                {
                    shieldIcon.cachedTransform.localPosition = MathUtils.SnapValue(new Vector3(localPos.x - 47.0f, localPos.y, localPos.z + 1));
                }

                // The shield row raises the cursor by 15 before the life bar is placed, so the
                // life bar is drawn above the shield bar.
                localPos.y += 15;
            }

            // 血条
            if (lifeBar)
            {
                lifeBar.cachedTransform.localPosition = MathUtils.SnapValue(localPos);
                // The life bar raises the cursor by 25, so the name row sits above it. Without a
                // life bar, the name starts at the base point or just above the shield.
                localPos.y += 25;
            }

            // Statues get an extra lift taken from global data; when Global.Data is null the lift
            // is 0.
            if (isStatueSprite)
            {
                float StatueSpriteNameOff = 0;
                if (Global.Data != null)
                {
                    StatueSpriteNameOff = Global.Data.StatueSpriteNameOff;
                }

                localPos.y += StatueSpriteNameOff;
            }

            // 名字
            if (nameLabel)
            {
                // offsetX moves the whole name row 30 units right when a ZhuanZhi icon is shown,
                // making room for it on the left. genderOffset becomes the guard icon's width so
                // that the icons right of the name are pushed past it.
                int offsetX = 0;
                int genderOffset = 0;
                if (zhuanZhiIcon)
                {
                    offsetX = 30;
                    if (zhuanZhiScale < 0)
                        zhuanZhiScale = zhuanZhiIcon.transform.localScale.x;
                }

                // The name label is centred on the cursor plus offsetX and, unlike the icons, is
                // not passed through MathUtils.SnapValue.
                nameLabel.cachedTransform.localPosition = localPos + new Vector3(offsetX, 0, 0);

                // The team icon goes left of the name, and further left when the ZhuanZhi icon
                // also occupies that side. For example, with x 0, a name 80 wide, a ZhuanZhi icon
                // 24 wide at scale 1, and offsetX 30, it lands at 0 + 30 - 40 - 24 - 10 = -44.
                if (teamIcon)
                {
                    int w = nameLabel.width / 2;
                    if (zhuanZhiIcon)
                    {
                        teamIcon.cachedTransform.localPosition = MathUtils.SnapValue(
                            new Vector3(localPos.x + offsetX - w - zhuanZhiIcon.width * zhuanZhiScale - 10, localPos.y, localPos.z));
                    }
                    else
                    {
                        teamIcon.cachedTransform.localPosition = MathUtils.SnapValue(
                            new Vector3(localPos.x + offsetX - w - 15, localPos.y, localPos.z));
                    }
                    
                }

                // The guard icon sits 15 units past the right half of the name and 2 units higher.
                // Its width is stored in genderOffset before the belong, enemy and CaiJi icons are
                // placed.
                if (ysGuardIcon)
                {
                    genderOffset = ysGuardIcon.width;
                    int w = nameLabel.width / 2;
                    ysGuardIcon.cachedTransform.localPosition = MathUtils.SnapValue(
                        new Vector3(
                            localPos.x + offsetX + w + 15,
                            localPos.y + 2, localPos.z));
                }

                // 归属图标
                if (monsterBelongIcon)
                {
                    // The belong icon goes further right, 35 units past the name plus the guard
                    // icon's width, and is raised 10 units.
                    int w = nameLabel.width / 2;
                    monsterBelongIcon.cachedTransform.localPosition = MathUtils.SnapValue(
                        new Vector3(localPos.x + offsetX + w + genderOffset + 35,
                            localPos.y + 10, localPos.z));
                }
                // 仇人图标
                if (enemyIcon && !monsterBelongIcon)
                {
                    int w = nameLabel.width / 2;
                    enemyIcon.cachedTransform.localPosition = MathUtils.SnapValue(
                        new Vector3(localPos.x + offsetX + w + genderOffset + 10,
                            localPos.y, localPos.z));
                }

                // 采集图标
                if (caijiWuZiIcon)
                {
                    // The CaiJi icon uses the same x as the belong icon but stays on the name's
                    // baseline.
                    int w = nameLabel.width / 2;
                    caijiWuZiIcon.cachedTransform.localPosition = MathUtils.SnapValue(
                        new Vector3(localPos.x + offsetX + w + genderOffset + 35,
                            localPos.y, localPos.z));
                }

                if (zhuanZhiIcon)
                {
                    // The ZhuanZhi icon is centred half its scaled width left of the name's left
                    // edge. With x 0, offsetX 30, a name 80 wide and an icon 24 wide at scale 1,
                    // its centre is 30 - 40 - 12 = -22, so for a centred label its right edge
                    // meets the name's left edge at -10.
                    int w = nameLabel.width / 2;
                    zhuanZhiIcon.cachedTransform.localPosition = MathUtils.SnapValue(
                        new Vector3(localPos.x + offsetX - w - zhuanZhiIcon.width * zhuanZhiScale / 2, localPos.y + 2, localPos.z));
                }
            }

            // 战盟
            if (allianceLabel)
            {
                // The alliance row sits 25 above the name row. Its three icons share one slot 15
                // units left of the label's left half-width, so any that are held at once overlap.
                localPos.y += 25;
                allianceLabel.cachedTransform.localPosition = localPos;
                // 战盟图标
                if (zhanmengIcon)
                {
                    int w = allianceLabel.width / 2;
                    zhanmengIcon.cachedTransform.localPosition = MathUtils.SnapValue(
                        new Vector3(localPos.x  - w - 15,
                            localPos.y, localPos.z));
                }
                //战盟敌人图标
                if (zhanmengEnemyIcon)
                {
                    int w = allianceLabel.width / 2;
                    zhanmengEnemyIcon.cachedTransform.localPosition = MathUtils.SnapValue(
                        new Vector3(localPos.x - w - 15,
                            localPos.y, localPos.z));
                }
                //战盟同盟图标
                if (zhanmengLeagueIcon)
                {
                    int w = allianceLabel.width / 2;
                    zhanmengLeagueIcon.cachedTransform.localPosition = MathUtils.SnapValue(
                        new Vector3(localPos.x - w - 15,
                            localPos.y, localPos.z));
                }
            }

            // God head rows are laid out only when both the frame icon and the label are held. The
            // label is placed 2 units below the icon so that it sits inside the frame.
            if (GodHeadIcon && GodHeadLab)
            {
                localPos.y += 25;
                GodHeadIcon.cachedTransform.localPosition = localPos;
                localPos.y -= 2;
                GodHeadLab.cachedTransform.localPosition = localPos;
            }

            // 称号
            if (campLabel)
            {
                localPos.y += 25;
                campLabel.cachedTransform.localPosition = localPos;
            }

            if (achievementIcon)
            {
                // The achievement texture is raised by half its height plus 12, so its bottom
                // clears the previous row. For example, a texture 40 high moves the cursor by 32.
                localPos.y += (achievementIcon.height / 2 + 12);
                achievementIcon.cachedTransform.localPosition = localPos;
            }

            // 服务器
            if (serverLabel != null)
            {
                // The server label repeats the half-height-plus-12 step when an achievement
                // texture exists, otherwise it rises 25, so it stays above whichever row is on
                // top.
                if (achievementIcon)
                    localPos.y += (achievementIcon.height / 2 + 12);
                else
                    localPos.y += 25;

                serverLabel.cachedTransform.localPosition = localPos;
            }
        }
    }

    /// <summary>
    /// Publishes the singleton and copies the panel matrix. It then builds the widgets that need no
    /// extra config data: 15 shield bars with 15 shield icons, 6 life bars, 15 display records and
    /// 60 labels. All of them start disabled at the parking position. The remaining icon pools are
    /// filled later by PreloadAssets.
    /// </summary>
    private void Awake()
    {
        // 万恶的类定义在DLL里，只能这样了
        Instance = this;

        // This matrix is taken once, and every later Update uses this copy rather than reading the
        // panel transform again.
        WorldToPanel = roleNamePanel.cachedTransform.worldToLocalMatrix;
        // 初始化护盾池
        for (int i = 0; i < MaxHolyShieldNumber; ++i)
        {
            // Each shield bar is parented to roleNamePanel with a background and foreground sprite
            // from roleAtlas, then disabled and parked until a role borrows it.
            NHUDBloodBar shieldBar = NHUDBloodBar.AddChild(roleNamePanel.cachedTransform);
            shieldBar.atlas = roleAtlas;
            shieldBar.backgroundSpriteName = "GuanWuXueTiaoDi";
            shieldBar.foregroundSpriteName = "HuDunTiao";
            shieldBar.cachedTransform.localPosition = new Vector3(2000.0f, -2000.0f, 0.0f);
            shieldBar.enabled = false;
            mHolyShieldPool.Add(shieldBar);

            NHUDSprite shieldIcon = NHUDSprite.AddChild(roleNamePanel.cachedTransform);
            shieldIcon.atlas = roleAtlas;
            shieldIcon.spriteName = "HuDun";
            shieldIcon.SetDimensions(12,17);
            shieldIcon.cachedTransform.localPosition = new Vector3(2000.0f, -2000.0f, 0.0f);
            shieldIcon.enabled = false;
            mHolyShieldIconPool.Add(shieldIcon);
        }
        // 初始化血条池
        for (int i = 0; i < MaxLifeBarNumber; ++i)
        {
            // Life bars get only their background here; GetAvaliableLifeBar sets the foreground
            // sprite on each borrow to match the role's BloodColor.
            NHUDBloodBar lifeBar = NHUDBloodBar.AddChild(roleNamePanel.cachedTransform);
            lifeBar.atlas = roleAtlas;
            lifeBar.backgroundSpriteName = "GuanWuXueTiaoDi";
            lifeBar.cachedTransform.localPosition = new Vector3(2000.0f, -2000.0f, 0.0f);
            lifeBar.enabled = false;
            mLifeBarPool.Add(lifeBar);
        }

        // 初始化角色信息池
        for (int i = 0; i < MaxRoleInfoCount; ++i)
        {
            // The records hold no widgets yet; widgets are attached when ShowRoleInfo and
            // UpdateRoleInfo borrow them.
            RoleInfoDisplay roleInfoDisplay = new RoleInfoDisplay();
            mRoleInfoPool.Add(roleInfoDisplay);
        }

        // 初始化HUD文字池
        for (int i = 0; i < MaxRoleInfoCount * 4; ++i)
        {
            // Four labels per record are created (15 × 4 = 60), one for each of the name,
            // alliance, camp and server rows a record can hold at once.
            GameObject go = new GameObject("HUDLabel");
            go.layer = roleNamePanel.gameObject.layer;
            NHUDLabel label = go.AddComponent<NHUDLabel>();
            label.cachedTransform.parent = roleNamePanel.transform;
            label.cachedTransform.localScale = Vector3.one;
            label.dynamicFont = textFont.dynamicFont;
            label.fontSize = 14;
            // This sets only the starting colour. GetAvaliableHUDLabel resets font size and
            // gradient but not colour, so every caller assigns its own colour after borrowing.
            label.color = TMUITool.HexToColorEx(UInt32.Parse("FFF1D4", System.Globalization.NumberStyles.HexNumber));
            label.cachedTransform.localPosition = new Vector3(2000.0f, -2000.0f, 0.0f);
            label.enabled = false;
            mHUDLabelPool.Add(label);
        }
    }

    /// <summary>
    /// 预加载资源。
    /// </summary>
    public void PreloadAssets()
    {
        // Fills the team, ZhanMeng, guard, enemy, belong, CaiJi, god head, ZhuanZhi and title
        // pools and builds ZhuanZhiSprites. Until this runs those getters find empty pools, and
        // ZhuanZhiSprites rows are still null.
        LoadInfoAssets();
    }

    /// <summary>
    /// Stops showing a role's HUD at once instead of waiting for LateUpdate to notice. It finds the
    /// record whose roleID matches, returns its widgets, removes the key and puts the record back
    /// in the free pool. A null sprite or an untracked RoleID does nothing.
    /// </summary>
    public void DeleteSprite(GSprite sprite)
    {
        if (sprite == null)
            return;

        RoleInfoDisplay removeInfo = null;
        var iter = mActiveRoleInfos.GetEnumerator();
        while (iter.MoveNext())
        {
            RoleInfoDisplay info = iter.Current.Value;
            if (sprite.RoleID == info.roleID)
            {
                removeInfo = info;
                break;
            }
        }

        // The order matters: widgets are returned first, then the record leaves mActiveRoleInfos
        // by its roleID, then the record rejoins mRoleInfoPool for reuse.
        if (removeInfo != null)
        {
            ReleaseRoleInfo(removeInfo);
            mActiveRoleInfos.Remove(removeInfo.roleID);
            mRoleInfoPool.Add(removeInfo);
        }
    }

    /// <summary>
    /// 显示角色信息。
    /// 给传送团体获得玩家的时候使用。
    /// </summary>
    /// <param name="sprite"></param>
    public void ShowRoleInfo(GSprite sprite, bool showLifebar)
    {
        // Nothing is shown for a null sprite, a sprite with no 3D object, or a sprite with VLife
        // of 0 or less unless it is a statue, which is shown regardless of life.
        if (sprite == null || sprite.The3DGameObject == null ||
            (sprite.SpriteType != GSpriteTypes.Statue && sprite.VLife <= 0))
            return;

        RoleInfoDisplay roleInfo = null;
        // For a role that is already tracked, only the anchor, statue flag and height are
        // refreshed. The name and bars are set up only when the record has no name label yet, so
        // showLifebar has no effect on a record that already shows a name.
        if (mActiveRoleInfos.TryGetValue(sprite.RoleID, out roleInfo))
        {
            roleInfo.isStatueSprite = sprite.SpriteType == GSpriteTypes.Statue;
            roleInfo.anchor = sprite.The3DGameObject.transform;
            if (sprite.Occupation == 4)
            {
                roleInfo.yOffset = 2.1f; //higher pos
            }
            else
            {
                roleInfo.yOffset = 2.0f;
            }
            // UpdateYOffset looks the same record up again and overrides the base height just set
            // when the sprite is mounted or flying.
            UpdateYOffset(sprite);
            //名字
            if (roleInfo.nameLabel == null)
            {
                roleInfo.nameLabel = GetAvaliableHUDLabel();
                if (roleInfo.nameLabel)
                {
                    roleInfo.nameLabel.text = sprite.ShowName;
                    roleInfo.nameLabel.color = UpdateNameColor(sprite);
                }

                // 血条
                if (showLifebar)
                {
                    // Passing true lets GetAvaliableLifeBar create a new bar when the pool of 6 is
                    // empty, so this call does not come back empty.
                    roleInfo.lifeBar = GetAvaliableLifeBar(true, sprite.BloodColor);
                    roleInfo.lifeBarEndTime = Mathf.Infinity;
                    // The fill is the ratio of VLife to VLifeMax.
                    roleInfo.lifeBar.fillAmount = (float)(sprite.VLife / sprite.VLifeMax);
                    // HolyShieldData decides per RoleID whether shields apply. When they do, a bar
                    // and icon are borrowed only if none is held and VShieldMax is positive;
                    // otherwise any existing shield widgets are returned.
                    bool HuDunOpen = HolyShieldData.IsOpenHolyShield(sprite.RoleID);
                    if (HuDunOpen)
                    {
                        if (!roleInfo.shieldBar && sprite.VShieldMax > 0)
                        {
                            roleInfo.shieldBar = GetAvaliableHolyShield(true);
                            roleInfo.shieldIcon = GetAvaliableHolyShieldIcon(true);
                        }
                        if (roleInfo.shieldBar != null)
                        {
                            float HpPer = Convert.ToSingle(sprite.VShield / sprite.VShieldMax);
                            // A zero or negative ratio is raised to 0.001. For example, VShield 0
                            // with VShieldMax 500 gives a fill of 0.001 instead of 0.
                            if (HpPer <= 0)
                            {
                                HpPer = 0.001f;
                            }
                            roleInfo.shieldBar.fillAmount = HpPer;
                        }
                    }
                    else
                    {
                        ReleaseRoleHolyShield(sprite);
                    }
                }
            }
        }
        else
        {
            // A new role needs both a free record and a free label for its name; if either pool is
            // empty the role gets no HUD this call.
            if (mRoleInfoPool.Count == 0 ||
                mHUDLabelPool.Count == 0)
                return;

            // The last record is taken, so records are reused in last-in, first-out order.
            roleInfo = mRoleInfoPool[mRoleInfoPool.Count - 1];
            if (roleInfo == null)
                return;

            roleInfo.isStatueSprite = sprite.SpriteType == GSpriteTypes.Statue;

            mRoleInfoPool.RemoveAt(mRoleInfoPool.Count - 1);
            roleInfo.roleID = sprite.RoleID;

            // The key is known to be absent because TryGetValue just failed, so this Add does not
            // collide.
            mActiveRoleInfos.Add(roleInfo.roleID, roleInfo);
            roleInfo.anchor = sprite.The3DGameObject.transform;
            // 名称
            roleInfo.nameLabel = GetAvaliableHUDLabel();
            if (sprite.Occupation == 4)
            {
                roleInfo.yOffset = 2.1f; //higher pos
            }
            else
            {
                roleInfo.yOffset = 2.0f;
            }
            UpdateYOffset(sprite);
            
            // This is the same life-bar and shield setup as in the tracked branch, except that the
            // shield fill is used without the 0.001 floor.
            if (showLifebar)
            {
                roleInfo.lifeBar = GetAvaliableLifeBar(true, sprite.BloodColor);
                roleInfo.lifeBarEndTime = Mathf.Infinity;
                roleInfo.lifeBar.fillAmount = (float)(sprite.VLife / sprite.VLifeMax);
                bool HuDunOpen = HolyShieldData.IsOpenHolyShield(sprite.RoleID);
                if (HuDunOpen)
                {
                    if (!roleInfo.shieldBar && sprite.VShieldMax > 0)
                    {
                        roleInfo.shieldBar = GetAvaliableHolyShield(true);
                        roleInfo.shieldIcon = GetAvaliableHolyShieldIcon(true);
                    }
                    if (roleInfo.shieldBar != null)
                    {
                        roleInfo.shieldBar.fillAmount = (float)(sprite.VShield / sprite.VShieldMax);
                    }
                }
                else
                {
                    ReleaseRoleHolyShield(sprite);
                }
            }
        }
    }
    
    /// <summary>
    /// 更新角色生命值。
    /// </summary>
    /// <param name="sprite"></param>
    /// <param name="forceShow"></param>
    public void UpdateRoleLife(GSprite sprite, bool forceShow)
    {
        // Refreshes the life bar of a tracked role. An untracked role is only added, through
        // ShowRoleInfo with a life bar, when forceShow is true; otherwise the call does nothing.
        if (sprite == null) 
            return;

        RoleInfoDisplay roleInfo = null;
        if (!mActiveRoleInfos.TryGetValue(sprite.RoleID, out roleInfo))
        {
            if (forceShow) ShowRoleInfo(sprite, true);
            return;
        }

        if (roleInfo != null)
        {
            //血条
            if (!roleInfo.lifeBar)
            {
                // A life bar is borrowed for a record without one only when forceShow is true, so
                // ordinary updates never add bars to roles shown without them.
                if (forceShow)
                {
                    roleInfo.lifeBar = GetAvaliableLifeBar(forceShow, sprite.BloodColor);
                }
            }

            if (roleInfo.lifeBar)
            {
                roleInfo.lifeBar.fillAmount = (float)(sprite.VLife / sprite.VLifeMax);
                // Sprites of type Role get an end time of infinity; all other sprites get the
                // current time plus 5 seconds.
                roleInfo.lifeBarEndTime = (sprite.SpriteType != GSpriteTypes.Role) ? Time.time + 5.0f : Mathf.Infinity;
                // A role whose shield maximum becomes positive after the bar was shown gets its
                // shield widgets through UpdateRoleHolyShield on this update.
                if (!roleInfo.shieldBar && sprite.VShieldMax > 0)
                {
                    UpdateRoleHolyShield(sprite, false);
                }
            }
        }
    }

    /// <summary>
    /// 更新角色护盾值。
    /// </summary>
    /// <param name="sprite"></param>
    /// <param name="forceShow"></param>
    public void UpdateRoleHolyShield(GSprite sprite, bool forceShow)
    {
        // Refreshes or removes a tracked role's shield. Shield widgets are only added when the
        // record already has a life bar, because the shield row is laid out beneath that bar. An
        // untracked role is added through ShowRoleInfo only when forceShow is true.
        if (sprite == null)
            return;

        RoleInfoDisplay roleInfo = null;
        if (!mActiveRoleInfos.TryGetValue(sprite.RoleID, out roleInfo))
        {
            if (forceShow) 
                ShowRoleInfo(sprite, true);

            return;
        }

        bool HuDunOpen = HolyShieldData.IsOpenHolyShield(sprite.RoleID);
        if (HuDunOpen)
        {
            // With a zero or negative maximum the method returns early and leaves any shield
            // widgets already held exactly as they are.
            if (sprite.VShieldMax <= 0)
                return;

            if (roleInfo.lifeBar && !roleInfo.shieldBar && sprite.VShieldMax > 0)
            {
                roleInfo.shieldBar = GetAvaliableHolyShield(true);
                roleInfo.shieldIcon = GetAvaliableHolyShieldIcon(true);
            }

            if (roleInfo.shieldBar != null)
            {
                roleInfo.shieldBar.fillAmount = (float)(sprite.VShield / sprite.VShieldMax);
            }
        }
        else
        {
            // When HolyShieldData reports shields closed for this RoleID, the bar and icon go back
            // to their pools.
            ReleaseRoleHolyShield(sprite);
        }
    }
    
    /// <summary>
    /// Returns a tracked role's shield bar and its icon to their pools. The icon is released only
    /// when a bar was held; an untracked RoleID does nothing.
    /// </summary>
    public void ReleaseRoleHolyShield(GSprite sprite)
    {
        RoleInfoDisplay roleInfo = null;
        if (mActiveRoleInfos.TryGetValue(sprite.RoleID, out roleInfo))
        {
            if (roleInfo != null && roleInfo.shieldBar != null)
            {
                ReleaseHolyShield(roleInfo.shieldBar);
                roleInfo.shieldBar = null;

                if (roleInfo.shieldIcon != null)
                {
                    ReleaseHolyShieldIcon(roleInfo.shieldIcon);
                    roleInfo.shieldIcon = null;
                }
            }
        }
    }

    /// <summary>
    /// 更新角色HUD高度。
    /// </summary>
    /// <param name="sprite"></param>
    public void UpdateYOffset(GSprite sprite)
    {
        // Resets the height to the occupation default, then overrides it for mounted or flying
        // sprites. It returns early when the sprite has no body or root object, and does nothing
        // for untracked RoleIDs.
        if (sprite.BodyObject == null || sprite.The3DGameObject == null)
            return;

        RoleInfoDisplay roleInfo = null;
        if (mActiveRoleInfos.TryGetValue(sprite.RoleID, out roleInfo))
        {
            // The base value is reapplied first, so dismounting or landing drops the height back
            // to 2.0 or 2.1 on the next call.
            if (sprite.Occupation == 4)
            {
                roleInfo.yOffset = 2.1f; //higher pos
            }
            else
            {
                roleInfo.yOffset = 2.0f;
            }
            if (sprite.OnHorse)
            {
                Vector3 diffPos = sprite.BodyObject.transform.position;
                // roleHighPosY holds each sprite's own body height. It changes only when the body
                // and root differ in whole-unit y (or none is stored for the sprite yet), and
                // otherwise keeps the sprite's last stored value. With the body at y 3.7 and the
                // root at 1.2, yOffset = 3.7 − 1.2 + 1.3 = 3.8.
                float highPosY;
                if ((int)diffPos.y != (int)sprite.The3DGameObject.transform.position.y || !roleHighPosY.TryGetValue(sprite.RoleID, out highPosY))
                {
                    highPosY = sprite.BodyObject.transform.position.y;
                    roleHighPosY[sprite.RoleID] = highPosY;
                }

                roleInfo.yOffset = highPosY - sprite.The3DGameObject.transform.position.y + 1.3f;
            }
            else if (sprite.IsFlying)
            {
                // Flying sprites that are not mounted use a fixed 2.3; a mounted sprite uses the
                // body-height rule even when it is also flying.
                roleInfo.yOffset = 2.3f;
            }
        }
    }

    private float GetYOffset(GameObject g)
    {
        if (!g)
            return 2.2f;

        float offset = 2.2f;
        SkinnedMeshRenderer[] renderers = g.GetComponentsInChildren<SkinnedMeshRenderer>();
        for (int i = 0; i < renderers.Length; ++i)
        {
            if (renderers[i].name.Contains("Skeleton"))
            {
                Bounds bounds = renderers[i].bounds;
                return bounds.max.y - g.transform.position.y;
            }
        } 
        // 没有skeleton的也有可能出现位移，取最大值
        MeshRenderer mr = g.GetComponentInChildren<MeshRenderer>();
        if (mr)
        {
            Bounds bounds = mr.bounds;
            offset = Mathf.Max(bounds.max.y + (mr.transform.position.y - g.transform.position.y), 2.2f); 
        }
        return offset;
    }

    /// <summary>
    /// Applies a role's changed data to its widgets, driven by two flags that this method clears.
    /// RoleInfoBasicUpdated covers the name text, bar style and team icon. RoleInfoUpdated covers
    /// all other icons and labels. Without either flag, only the name colour is rechecked. Sprites
    /// that are not RoleSpriteBase are left untouched.
    /// </summary>
    private void UpdateRoleInfo(GSprite sprite, RoleInfoDisplay roleInfo)
    {
        RoleSpriteBase role = sprite as RoleSpriteBase;

        if (role == null)
            return;
        
        Color nameColor;
        if (sprite.RoleInfoBasicUpdated)
        {
            // The flag is cleared before the work so each basic change is applied once; the next
            // change sets it again.
            sprite.RoleInfoBasicUpdated = false;
            //名字
            if (roleInfo.nameLabel)
            {
                roleInfo.nameLabel.text = sprite.ShowName;
                roleInfo.nameLabel.color = UpdateNameColor(sprite);
            }
            // 血条样式
            SetLifeBarStyle(roleInfo.lifeBar, sprite.BloodColor);

            // 队伍图标
            if (roleInfo.teamIcon)
            {
                // Team icon transitions: no flag returns the held icon. Becoming leader swaps the
                // held icon for one from the leader pool. Leader turning member returns the leader
                // icon. A member that holds no icon stays without one, because only the leader
                // case borrows.
                if (sprite.TeamIcon == FlagsTypes.None)
                {
                    ReleaseTeamIcon(roleInfo.isTeamLeader, roleInfo.teamIcon);
                    roleInfo.teamIcon = null;
                }
                else if (sprite.TeamIcon == FlagsTypes.TeamLeader && roleInfo.isTeamLeader == false)
                {
                    ReleaseTeamIcon(roleInfo.isTeamLeader, roleInfo.teamIcon);
                    roleInfo.teamIcon = null;
                    roleInfo.teamIcon = GetAvaliableTeamIcon(true);
                    roleInfo.isTeamLeader = true;
                }
                else if (sprite.TeamIcon == FlagsTypes.TeamMember && roleInfo.isTeamLeader == true)
                {
                    ReleaseTeamIcon(roleInfo.isTeamLeader, roleInfo.teamIcon);
                    roleInfo.teamIcon = null;
                    roleInfo.isTeamLeader = false;
                }
            }
            else
            {
                if (sprite.TeamIcon == FlagsTypes.TeamLeader)
                {
                    roleInfo.teamIcon = GetAvaliableTeamIcon(true);
                    roleInfo.isTeamLeader = true;
                }
                else if (sprite.TeamIcon == FlagsTypes.TeamMember)
                {
                    roleInfo.teamIcon = null;
                    roleInfo.isTeamLeader = false;
                }
            }
        }
        else
        {
            // 玩家PK状态
            nameColor = UpdateNameColor(sprite);
            if (roleInfo.nameLabel && roleInfo.nameLabel.color != nameColor)
                roleInfo.nameLabel.color = UpdateNameColor(sprite);
        }

        // Everything below runs only after the sprite marks RoleInfoUpdated, and that flag is
        // cleared right away, so each change is handled once.
        if (!sprite.RoleInfoUpdated)
            return;

        sprite.RoleInfoUpdated = false;
        // 转职
        if (roleInfo.zhuanZhiIcon)
        {
            // A negative level removes the ZhuanZhi icon and resets the cached id to -1. A new
            // level looks up ZhuanZhiSprites by occupation and level, so both must fall within the
            // table built in LoadInfoAssets.
            if (role.ZhuanZhiLv < 0)
            {
                ReleaseZhuanZhiIcon(roleInfo.zhuanZhiIcon);
                roleInfo.zhuanZhiIcon = null;
                roleInfo.zhuanZhiID = -1;
            }
            else if (role.ZhuanZhiLv != roleInfo.zhuanZhiID)
            {
                UISpriteData spr = ZhuanZhiSprites[role.Occupation][role.ZhuanZhiLv];
                if (spr != null)
                {
                    roleInfo.zhuanZhiIcon.spriteName = spr.name;
                    roleInfo.zhuanZhiIcon.SetDimensions(spr.width, spr.height);
                }
                roleInfo.zhuanZhiID = role.ZhuanZhiLv;
            }
        }
        else
        {
            // Without an icon, one is borrowed for the current level. The cached id stays -1 when
            // the pool is empty, so the next update tries again.
            roleInfo.zhuanZhiIcon = GetAvaliableZhuanZhiIcon(role.Occupation, role.ZhuanZhiLv);
            roleInfo.zhuanZhiID = (roleInfo.zhuanZhiIcon) ? role.ZhuanZhiLv : -1;
        }
        // 属性守护
        if (role.ElementGuard <= 0)
        {
            if (roleInfo.ysGuardIcon)
            {
                ReleaseYSGuardIcon(roleInfo.ysGuardIcon);
                roleInfo.ysGuardIcon = null;
                roleInfo.ysGuardID = 0;
            }
        }
        else if (role.ElementGuard != roleInfo.ysGuardID)
        {
            if (roleInfo.ysGuardIcon == null)
            {
                roleInfo.ysGuardIcon = GetAvaliableGuradIcon();
                roleInfo.ysGuardID = role.ElementGuard;
            }
            GuardAndSoulStoneVO vo = ConfigVO<GuardAndSoulStoneVO>.Instance.GetData(role.ElementGuard);
            if (vo != null && roleInfo.ysGuardIcon != null)
            {
                roleInfo.ysGuardIcon.spriteName = RoleTipVO.GetElementPropLargerIconName((ElementPorpType)vo.ElementType);
                roleInfo.ysGuardID = role.ElementGuard;
            }

        }

        // The alliance label exists only while GangName is non-empty. Its text and colour are
        // rewritten on every update, and it is borrowed with the default font size of 16.
        if (roleInfo.allianceLabel)
        {
            if (String.IsNullOrEmpty(sprite.GangName))
            {
                ReleaseHUDLabel(roleInfo.allianceLabel);
                roleInfo.allianceLabel = null;
            }
            else
            {
                roleInfo.allianceLabel.text = sprite.GangName;
                roleInfo.allianceLabel.color = sprite.GangNameColor;
            }
        }
        else
        {
            if (!String.IsNullOrEmpty(sprite.GangName))
            {
                roleInfo.allianceLabel = GetAvaliableHUDLabel();
                if (roleInfo.allianceLabel)
                {
                    roleInfo.allianceLabel.text = sprite.GangName;
                    roleInfo.allianceLabel.color = sprite.GangNameColor;
                }
            }
        }

        // 战盟
        if (sprite.LuoLanCampFlag >= 0)
        {
            if (roleInfo.zhanmengIcon)
            {
                roleInfo.zhanmengIcon.spriteName = sprite.LuoLanCampFlag.ToString();
                roleInfo.zhanmengIcon.MakePixelPerfect();
            }
            else
            {
                roleInfo.zhanmengIcon = GetAvaliableZhanMengIcon(sprite.LuoLanCampFlag);
                if (roleInfo.zhanmengIcon)
                {
                    roleInfo.zhanmengIcon.spriteName = sprite.LuoLanCampFlag.ToString();
                    roleInfo.zhanmengIcon.MakePixelPerfect();
                }
            }
        }
        else
        {
            if (roleInfo.zhanmengIcon)
            {
                ReleaseZhanMengIcon(roleInfo.zhanmengIcon);
                roleInfo.zhanmengIcon = null;
            }
        }

        //仇人图标
        if (role != null && Global.Data.roleData != null &&
            Global.Data.FriendDataList != null &&
            Global.Data.FriendDataList.Count > 0)
        {
            List<Server.Data.FriendData> mFriendDataList = Global.Data.FriendDataList;
            foreach (Server.Data.FriendData r in mFriendDataList)
            {
                if (r.OtherRoleID == roleInfo.roleID && roleInfo.monsterBelongIcon == null)
                {
                    if (r.FriendType == 2)
                    {
                        if (roleInfo.enemyIcon == null)
                            roleInfo.enemyIcon = GetEnemyIcon();
                    }
                    else
                    {
                        if (roleInfo.enemyIcon != null)
                        {
                            ReleaseEnemyIcon(roleInfo.enemyIcon);
                            roleInfo.enemyIcon = null;
                        }
                    }
                }
            }
        }
        else
        {
            if (roleInfo.enemyIcon != null)
            {
                ReleaseEnemyIcon(roleInfo.enemyIcon);
                roleInfo.enemyIcon = null;
            }
        }

        //归属图标
        if (role != null && role.CurRoleData != null)
        {
            // A non-zero FirstAttackerType adds the belong icon once, and zero returns it; the
            // icon is only touched when its state actually needs to change.
            if (role.CurRoleData.FirstAttackerType != 0 && roleInfo.monsterBelongIcon == null)
            {
                roleInfo.monsterBelongIcon = GetMonsterBelongIcon();
            }
            else if (roleInfo.monsterBelongIcon != null && role.CurRoleData.FirstAttackerType == 0)
            {
                ReleaseMonsterBelongIcon(roleInfo.monsterBelongIcon);
                roleInfo.monsterBelongIcon = null;
            }
        }
        //采集图标
        if (role != null && role.CurRoleData != null)
        {
            // The sprite depends on the scene class: "FlagOwner" for scenes
            // Global.IsShenYuanZhengBaScene accepts, "ShengWu" for HuanYingSiYuan, and "WuZi"
            // otherwise. The icon is chosen when it is borrowed and is not changed later if the
            // scene changes.
            if (role.HasCaiJiWuZiIcon && roleInfo.caijiWuZiIcon == null)
            {
                SceneUIClasses uiClass = Global.GetMapSceneUIClass();

                if (Global.IsShenYuanZhengBaScene(uiClass))
                {
                    roleInfo.caijiWuZiIcon = GetCaiJiIcon("FlagOwner");
                }
                else if (uiClass == SceneUIClasses.HuanYingSiYuan)
                {
                    roleInfo.caijiWuZiIcon = GetCaiJiIcon("ShengWu");
                }
                else
                {
                    roleInfo.caijiWuZiIcon = GetCaiJiIcon("WuZi");
                }
                roleInfo.caijiWuZiIcon.MakePixelPerfect();
            }
            else if (roleInfo.caijiWuZiIcon != null && !role.HasCaiJiWuZiIcon)
            {
                ReleaseCaiJiIcon(roleInfo.caijiWuZiIcon);
                roleInfo.caijiWuZiIcon = null;
            }
        }

        // 称号
        if (role != null)
        {
            // The camp label's GameObject name doubles as a cache key. For example, TitleID1 12
            // gives "ChengHao12", and the text is only looked up again when that key differs. The
            // text comes from the GoodVO that the ChengHaoVO's title field points to.
            if (roleInfo.campLabel)
            {
                if (role.TitleID1 <= 0)
                {
                    ReleaseHUDLabel(roleInfo.campLabel);
                    roleInfo.campLabel = null;
                }
                else
                {
                    if ("ChengHao" + role.TitleID1 != roleInfo.campLabel.name)
                    {
                        roleInfo.campLabel.name = "ChengHao" + role.TitleID1;
                        roleInfo.campLabel.pivot = UIWidget.Pivot.Bottom;
                        ChengHaoVO ch = ConfigVO<ChengHaoVO>.Instance.GetData(role.TitleID1);
                        GoodVO good = ConfigVO<GoodVO>.Instance.GetData(ch.title);
                        string str = good.Title;
                        roleInfo.campLabel.text = str;

                    }
                }
            }
            else
            {
                if (role.TitleID1 > 0)
                {
                    // A new camp label uses font size 18 and a vertical gradient between two
                    // parsed colours. The last colour assignment in this block is the one that
                    // stays.
                    roleInfo.campLabel = GetAvaliableHUDLabel(18);
                    roleInfo.campLabel.applyGradient = true;
                    roleInfo.campLabel.gradientBottom = NGUIText.ParseColor("f79c53");
                    roleInfo.campLabel.gradientTop = NGUIText.ParseColor("fceacc");
                    roleInfo.campLabel.color = TMUITool.HexToColorEx(UInt32.Parse("ffffff", System.Globalization.NumberStyles.HexNumber));
                    roleInfo.campLabel.name = "ChengHao" + role.TitleID1;
                    ChengHaoVO ch = ConfigVO<ChengHaoVO>.Instance.GetData(role.TitleID1);
                    GoodVO good = ConfigVO<GoodVO>.Instance.GetData(ch.title);
                    string s = good.Title;
                    roleInfo.campLabel.text = s;
                    roleInfo.campLabel.color = TMUITool.HexToColorEx(UInt32.Parse("FFF1D4", System.Globalization.NumberStyles.HexNumber));

                }
            }
        }
        //成就
        if (role != null)
        {
            // A changed TitleID2 returns the current texture and borrows another, whose
            // ShowNetImage loads the image for the new id. Zero or less removes the texture. The
            // id is stored even if the pool was empty.
            if (roleInfo.achievementIcon)
            {
                if (role.TitleID2 <= 0)
                {
                    ReleaseTitleIcon(roleInfo.achievementID, roleInfo.achievementIcon);
                    roleInfo.achievementIcon = null;
                }
                else if (role.TitleID2 != roleInfo.achievementID)
                {
                    ReleaseTitleIcon(roleInfo.achievementID, roleInfo.achievementIcon);
                    roleInfo.achievementIcon = null;
                    roleInfo.achievementIcon = GetAvaliableTitleIcon(role.TitleID2);
                    roleInfo.achievementID = role.TitleID2;
                }
            }
            else
            {
                if (role.TitleID2 > 0)
                {
                    roleInfo.achievementID = role.TitleID2;
                    roleInfo.achievementIcon = GetAvaliableTitleIcon(role.TitleID2);
                }
            }
        }

        //跨服区服名
        if (roleInfo.serverLabel != null)
        {
            // An existing server label is kept only while Global.isKuaFuMap() is true; otherwise
            // it is returned. The shared builder is emptied and refilled with RoleServerName each
            // time.
            if (Global.isKuaFuMap())
            {
                m_StringBuilder.Remove(0, m_StringBuilder.Length);
                m_StringBuilder.Append(role.RoleServerName);

                roleInfo.serverLabel.text = m_StringBuilder.ToString();
                roleInfo.serverLabel.color = role.ServerNameColor;
            }
            else
            {
                ReleaseHUDLabel(roleInfo.serverLabel);
                roleInfo.serverLabel = null;
            }
        }
        else
        {
            // A new server label is also created on the two map codes of the first
            // KuaFuSiegeWarfareVO entry, but only while the scene class is LuoLanChengZhan. Only
            // that first entry of the config dictionary is examined.
            KuaFuSiegeWarfareVO kfData = null;
            SceneUIClasses uiClass = Global.GetMapSceneUIClass();
            if (uiClass == SceneUIClasses.LuoLanChengZhan)
            {
                AldaRix.Common.DictionaryView<int, KuaFuSiegeWarfareVO> kfDic = ConfigVO<KuaFuSiegeWarfareVO>.Instance.GetData();
                foreach (KeyValuePair<int, KuaFuSiegeWarfareVO> kv in kfDic)
                {
                    kfData = kv.Value;
                    break;
                }
            }
            bool isLuoLanMap = (kfData != null && (Global.Data.roleData.MapCode == kfData.MapCode1 || Global.Data.roleData.MapCode == kfData.MapCode2));

            if (Global.isKuaFuMap() || isLuoLanMap)
            {
                roleInfo.serverLabel = GetAvaliableHUDLabel(16);
                if (roleInfo.serverLabel)
                {
                    m_StringBuilder.Remove(0, m_StringBuilder.Length);
                    m_StringBuilder.Append(role.RoleServerName);

                    roleInfo.serverLabel.text = m_StringBuilder.ToString();
                    roleInfo.serverLabel.color = role.ServerNameColor;
                }
            }
        }


        // All three flags default to false, so a role without CurRoleData loses any guild enemy or
        // league icon in the checks below.
        bool isCanShow = false;
        bool isEnemy = false;
        bool isLeague = false;
        if (role.CurRoleData != null)
        {
            //战盟敌人判断 & 显示
            isCanShow = Global.Data.CanShowBaoHuiEmemyFlag();
            isEnemy = Global.Data.IsBangHuiEnemy(role.CurRoleData.Faction, role.CurRoleData.ZoneID);
            //战盟同盟
            isLeague = Global.Data.IsBangHuiLeague(role.CurRoleData.Faction, role.CurRoleData.ZoneID);
        }
        if (roleInfo.zhanmengEnemyIcon)
        {
            // The enemy icon needs all three conditions, and losing any one of them returns it:
            // the role counts as a guild enemy, the global data allows the flag, and
            // FightTeamListUILogic.CanDeclareWar is set.
            if (!isEnemy || !isCanShow || !FightTeamListUILogic.CanDeclareWar)
            {
                ReleaseZhanMengEnemyIcon(roleInfo.zhanmengEnemyIcon);
                roleInfo.zhanmengEnemyIcon = null;
            }
        }
        else if (isEnemy)
        {
            if (isCanShow && FightTeamListUILogic.CanDeclareWar)
            {
                NHUDSprite icon = GetAvaliableZhanMengEnemyIcon();
                roleInfo.zhanmengEnemyIcon = icon;
                if (roleInfo.zhanmengEnemyIcon)
                    roleInfo.zhanmengEnemyIcon.MakePixelPerfect();
            }
        }

        if (roleInfo.zhanmengLeagueIcon)
        {
            // The league icon follows the same rule, using IsBangHuiLeague and
            // FightTeamListUILogic.CanBeLeague in place of the enemy checks.
            if (!isLeague || !isCanShow || !FightTeamListUILogic.CanBeLeague)
            {
                ReleaseZhanMengLeagueIcon(roleInfo.zhanmengLeagueIcon);
                roleInfo.zhanmengLeagueIcon = null;
            }
        }
        else if (isLeague)
        {
            if (isCanShow && FightTeamListUILogic.CanBeLeague)
            {
                NHUDSprite icon = GetAvaliableZhanMengLeagueIcon();
                roleInfo.zhanmengLeagueIcon = icon;
                if (roleInfo.zhanmengLeagueIcon)
                    roleInfo.zhanmengLeagueIcon.MakePixelPerfect();
            }
        }

        if (role != null)
        {
            // God head widgets are removed when the function is forbidden, not yet opened, or the
            // role's GodHead is zero or less. Otherwise the label text is rebuilt on every update
            // from the localized format string and the GodHead value.
            if (Global.IsForbidFun((int)GongNengIDs.GodHead)
                || !GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.GodHead)
                || role.GodHead <= 0)
            {
                if (roleInfo.GodHeadIcon != null)
                {
                    ReleaseGodHeadIcon(roleInfo.GodHeadIcon);
                    roleInfo.GodHeadIcon = null;
                }

                if (roleInfo.GodHeadLab != null)
                {
                    ReleaseGodHeadLabel(roleInfo.GodHeadLab);
                    roleInfo.GodHeadLab = null;
                }
            }
            else
            {
                if (!roleInfo.GodHeadLab)
                {
                    roleInfo.GodHeadLab = GetGodHeadLabel();
                }

                if (roleInfo.GodHeadLab)
                {
                    roleInfo.GodHeadLab.text = string.Format(Localization.Get("STR_SHENGE244"), role.GodHead.ToString());
                }

                if (!roleInfo.GodHeadIcon)
                {
                    roleInfo.GodHeadIcon = GetGodHeadIcon();
                    if (roleInfo.GodHeadIcon)
                    {
                        roleInfo.GodHeadIcon.name = "GodHead_Spr";
                        roleInfo.GodHeadIcon.MakePixelPerfect();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Works out the name colour in priority order. A white name becomes white for the player's own
    /// role, red for a guild enemy when enemy flags are allowed, white for statues, the team colour
    /// for copy-team members, and the fight-team colour for the same positive faction. In
    /// LuoLanChengZhan it becomes the enemy or fight-team colour by faction. Names that are not
    /// white only get the LuoLanChengZhan and statue overrides; anything else keeps
    /// sprite.NameColor.
    /// </summary>
    UnityEngine.Color UpdateNameColor(GSprite sprite)
    {
        if (sprite.NameColor == Color.white)
        {
            if (Global.Data != null && Global.Data.roleData != null && sprite.RoleID == Global.Data.roleData.RoleID)
            {
                return TMUITool.HexToColorEx(UIConst.NewUI_UInt_White);
            }
            else if (sprite.SpriteType == GSpriteTypes.Other && Global.Data != null && Global.Data.CanShowBaoHuiEmemyFlag() && Global.Data.IsBangHuiEnemy(sprite) && FightTeamListUILogic.CanDeclareWar)
            {
                return TMUITool.HexToColorEx(UIConst.NewUI_UInt_Red);
            }
            else if (sprite.SpriteType == GSpriteTypes.Statue)
            {
                return TMUITool.HexToColorEx(UIConst.NewUI_UInt_White);
            }
            else if (TeamUIManager.GetCopyMemberTeamData(sprite.RoleID) != null)
            {
                return TMUITool.HexToColorEx(UIConst.NewUI_UInt_RoleColor_Team);
            }
            else if (Global.Data != null && Global.Data.roleData != null && Global.Data.roleData.Faction > 0 && Global.Data.roleData.Faction == sprite.FactionID)
            {
                return TMUITool.HexToColorEx(UIConst.NewUI_UInt_RoleColor_FightTeam);
            }
            else if (Global.GetMapSceneUIClass() == SceneUIClasses.LuoLanChengZhan)
            {
                if (Global.Data != null && Global.Data.roleData != null && Global.Data.roleData.Faction > 0 && Global.Data.roleData.Faction != sprite.FactionID)
                {
                    return TMUITool.HexToColorEx(UIConst.NewUI_UInt_RoleColor_Enemy);
                }
                else
                {
                    return TMUITool.HexToColorEx(UIConst.NewUI_UInt_RoleColor_FightTeam);
                }
            }
            else
            {
                return sprite.NameColor;
            }
        }
        else
        {
            if (Global.GetMapSceneUIClass() == SceneUIClasses.LuoLanChengZhan)
            {
                if (Global.Data != null && Global.Data.roleData != null && Global.Data.roleData.Faction > 0 && Global.Data.roleData.Faction != sprite.FactionID)
                {
                    return TMUITool.HexToColorEx(UIConst.NewUI_UInt_RoleColor_Enemy);
                }
                else
                {
                    return TMUITool.HexToColorEx(UIConst.NewUI_UInt_RoleColor_FightTeam);
                }
            }
            else if (sprite.SpriteType == GSpriteTypes.Statue)
            {
                return TMUITool.HexToColorEx(UIConst.NewUI_UInt_White);
            }
            return sprite.NameColor;
        }
    }

    RoleInfoDisplay GetAvaliableRoleInfo()
    {
        RoleInfoDisplay roleInfo = null;
        if (mRoleInfoPool.Count > 0)
        {
            roleInfo = mRoleInfoPool[mRoleInfoPool.Count - 1];
            mRoleInfoPool.RemoveAt(mRoleInfoPool.Count - 1);
        }
        return roleInfo;
    }

    /// <summary>
    /// Returns every widget the record holds to its pool and resets the cached ids and the anchor.
    /// The record itself stays in mActiveRoleInfos; the callers remove it and put it back in
    /// mRoleInfoPool.
    /// </summary>
    void ReleaseRoleInfo(RoleInfoDisplay roleInfo)
    {
        // 名字
        if (roleInfo.nameLabel)
        {
            ReleaseHUDLabel(roleInfo.nameLabel);
            roleInfo.nameLabel = null;
        }

        // 战盟名字
        if (roleInfo.allianceLabel)
        {
            ReleaseHUDLabel(roleInfo.allianceLabel);
            roleInfo.allianceLabel = null;
        }

        // 称号
        if (roleInfo.campLabel)
        {
            ReleaseHUDLabel(roleInfo.campLabel);
            roleInfo.campLabel = null;
        }

        // 生命值
        if (roleInfo.lifeBar)
        {
            ReleaseLifeBar(roleInfo.lifeBar);
            roleInfo.lifeBar = null;
        }

        // 护盾值
        if (roleInfo.shieldBar)
        {
            ReleaseHolyShield(roleInfo.shieldBar);
            roleInfo.shieldBar = null;
        }

        if (roleInfo.shieldIcon)
        {
            ReleaseHolyShieldIcon(roleInfo.shieldIcon);
            roleInfo.shieldIcon = null;
        }

        // 成就
        if (roleInfo.achievementIcon)
        {
            ReleaseTitleIcon(roleInfo.achievementID, roleInfo.achievementIcon);
            roleInfo.achievementIcon = null;
            roleInfo.isStatueSprite = false;
        }

        // 转职
        if (roleInfo.zhuanZhiIcon)
        {
            ReleaseZhuanZhiIcon(roleInfo.zhuanZhiIcon);
            roleInfo.zhuanZhiIcon = null;
            roleInfo.zhuanZhiID = -1;
        }

        // 属性守护
        if (roleInfo.ysGuardIcon)
        {
            ReleaseYSGuardIcon(roleInfo.ysGuardIcon);
            roleInfo.ysGuardIcon = null;
            roleInfo.ysGuardID = -1;
        }

        // 战盟图标
        if (roleInfo.zhanmengIcon)
        {
            ReleaseZhanMengIcon(roleInfo.zhanmengIcon);
            roleInfo.zhanmengIcon = null;
        }
        // 仇人图标
        if (roleInfo.enemyIcon)
        {
            ReleaseEnemyIcon(roleInfo.enemyIcon);
            roleInfo.enemyIcon = null;
        }

        //归属图标
        if (roleInfo.monsterBelongIcon)
        {
            ReleaseMonsterBelongIcon(roleInfo.monsterBelongIcon);
            roleInfo.monsterBelongIcon = null;
        }

        //战盟敌人图标
        if (roleInfo.zhanmengEnemyIcon)
        {
            ReleaseZhanMengEnemyIcon(roleInfo.zhanmengEnemyIcon);
            roleInfo.zhanmengEnemyIcon = null;
        }
        //战盟同盟
        if (roleInfo.zhanmengLeagueIcon)
        {
            ReleaseZhanMengLeagueIcon(roleInfo.zhanmengLeagueIcon);
            roleInfo.zhanmengLeagueIcon = null;
        }

        //采集物资图标
        if (roleInfo.caijiWuZiIcon)
        {
            ReleaseCaiJiIcon(roleInfo.caijiWuZiIcon);
            roleInfo.caijiWuZiIcon = null;
        }

        // 队长/队员
        if (roleInfo.teamIcon)
        {
            ReleaseTeamIcon(roleInfo.isTeamLeader, roleInfo.teamIcon);
            roleInfo.teamIcon = null;
        }

        //跨服区服名
        if (roleInfo.serverLabel)
        {
            ReleaseHUDLabel(roleInfo.serverLabel);
            roleInfo.serverLabel = null;
        }

        if (roleInfo.GodHeadIcon)
        {
            ReleaseGodHeadIcon(roleInfo.GodHeadIcon);
            roleInfo.GodHeadIcon = null;
        }

        if (roleInfo.GodHeadLab)
        {
            ReleaseGodHeadLabel(roleInfo.GodHeadLab);
            roleInfo.GodHeadLab = null;
        }

        // Clearing the anchor also makes Update return early if this record is laid out again
        // before being reused.
        roleInfo.anchor = null;
    }

    /// <summary>
    /// Pops the last pooled shield icon. When the pool is empty, a new icon is built only if
    /// isLeader is true; created icons join the pool on release, so the pool can grow past 15.
    /// </summary>
    NHUDSprite GetAvaliableHolyShieldIcon(bool isLeader)
    {
        NHUDSprite icon = null;
        if (mHolyShieldIconPool.Count > 0)
        {
            icon = mHolyShieldIconPool[mHolyShieldIconPool.Count - 1];
            mHolyShieldIconPool.RemoveAt(mHolyShieldIconPool.Count - 1);
        }
        else
        {
            if (isLeader)
            {
                icon = NHUDSprite.AddChild(roleNamePanel.cachedTransform);
                icon.atlas = roleAtlas;
                icon.spriteName = "HuDun";
                icon.SetDimensions(12, 17);
                icon.cachedTransform.localPosition = new Vector3(2000.0f, -2000.0f, 0.0f);
            }
        }

        icon.enabled = true;
        return icon;
    }

    /// <summary>
    /// Same pop-or-create rule for shield bars: with isLeader true, an empty pool builds a new bar
    /// that has the same sprites as the ones built in Awake.
    /// </summary>
    NHUDBloodBar GetAvaliableHolyShield(bool isLeader)
    {
        NHUDBloodBar lifeBar = null;
        if (mHolyShieldPool.Count > 0)
        {
            lifeBar = mHolyShieldPool[mHolyShieldPool.Count - 1];
            mHolyShieldPool.RemoveAt(mHolyShieldPool.Count - 1);
        }
        else
        {
            if (isLeader)
            {
                lifeBar = NHUDBloodBar.AddChild(roleNamePanel.cachedTransform);
                lifeBar.atlas = roleAtlas;
                lifeBar.backgroundSpriteName = "GuanWuXueTiaoDi";
                lifeBar.foregroundSpriteName = "HuDunTiao";
                lifeBar.cachedTransform.localPosition = new Vector3(2000.0f, -2000.0f, 0.0f);
            }
        }

        lifeBar.enabled = true;
        return lifeBar;
    }

    /// <summary>
    /// Pops a life bar, or creates one when the pool of 6 is empty and isLeader is true. The
    /// foreground is restyled from bloodStyle on every borrow, because a returned bar may still
    /// carry the previous role's style.
    /// </summary>
    NHUDBloodBar GetAvaliableLifeBar(bool isLeader, BloodColorStyle bloodStyle)
    {
        NHUDBloodBar lifeBar = null;
        if (mLifeBarPool.Count > 0)
        {
            lifeBar = mLifeBarPool[mLifeBarPool.Count - 1];
            mLifeBarPool.RemoveAt(mLifeBarPool.Count - 1);
        }
        else
        {
            if (isLeader)
            {
                lifeBar = NHUDBloodBar.AddChild(roleNamePanel.cachedTransform);
                lifeBar.atlas = roleAtlas;
                lifeBar.backgroundSpriteName = "GuanWuXueTiaoDi";
                lifeBar.cachedTransform.localPosition = new Vector3(2000.0f, -2000.0f, 0.0f);
            }
        }
        SetLifeBarStyle(lifeBar, bloodStyle);
        lifeBar.enabled = true;
        return lifeBar;
    }

    /// <summary>
    /// Self uses one foreground sprite, Enemy uses another, and every other style shares a third; a
    /// null bar is ignored.
    /// </summary>
    void SetLifeBarStyle(NHUDBloodBar lifeBar, BloodColorStyle style)
    {
        if (!lifeBar)
            return;

        if (style == BloodColorStyle.Self)
        {
            lifeBar.foregroundSpriteName = "ZiJiXueTiao";
        }
        else if (style == BloodColorStyle.Enemy)
        {
            lifeBar.foregroundSpriteName = "BOSSXueTiao";
        }
        else
        {
            lifeBar.foregroundSpriteName = "DuiWuXueTiao";
        }
    }

    /// <summary>
    /// The bar rejoins its pool and is parked and disabled; its fill amount is left as it was until
    /// the next borrower sets it.
    /// </summary>
    void ReleaseLifeBar(NHUDBloodBar lifeBar)
    {
        mLifeBarPool.Add(lifeBar);
        lifeBar.cachedTransform.localPosition = new Vector3(2000.0f, -2000.0f, 0.0f);
        lifeBar.enabled = false;
    }

    void ReleaseHolyShield(NHUDBloodBar shieldBar)
    {
        mHolyShieldPool.Add(shieldBar);
        shieldBar.cachedTransform.localPosition = new Vector3(2000.0f, -2000.0f, 0.0f);
        shieldBar.enabled = false;
    }

    void ReleaseHolyShieldIcon(NHUDSprite shieldIcon)
    {
        mHolyShieldIconPool.Add(shieldIcon);
        shieldIcon.cachedTransform.localPosition = new Vector3(2000.0f, -2000.0f, 0.0f);
        shieldIcon.enabled = false;
    }

    /// <summary>
    /// Returns null when no label is free. Font size and gradient are reset here, but the colour is
    /// not, so callers set it. Text is cleared on release, not on borrow.
    /// </summary>
    NHUDLabel GetAvaliableHUDLabel(int fontSize = 16)
    {
        if (mHUDLabelPool.Count == 0)
            return null;

        NHUDLabel label = mHUDLabelPool[mHUDLabelPool.Count - 1];
        mHUDLabelPool.RemoveAt(mHUDLabelPool.Count - 1);
        label.enabled = true;
        label.fontSize = fontSize;
        label.applyGradient = false;
        return label;
    }

    /// <summary>
    /// The text is emptied so a label that is borrowed again never shows its previous role's
    /// string.
    /// </summary>
    void ReleaseHUDLabel(NHUDLabel label)
    {
        mHUDLabelPool.Add(label);
        label.text = string.Empty;
        label.enabled = false;
    }

    /// <summary>
    /// Pops a texture and points its ShowNetImage at ChengHaoVO.GetTitleImgURL for the given id,
    /// adding that component if it is missing. AutoResize and AutoPerfect are switched on. It
    /// returns null when the pool is empty.
    /// </summary>
    UITexture GetAvaliableTitleIcon(int titleID)
    {
        ListView<UITexture> pool = mTitlePool;
        if (pool.Count == 0)
            return null;

        UITexture icon = pool[pool.Count - 1];
        pool.RemoveAt(pool.Count - 1);
        icon.enabled = true;

        ShowNetImage shotNetImage = icon.gameObject.GetComponent<ShowNetImage>();
        if (shotNetImage == null)
        {
            shotNetImage = icon.gameObject.AddComponent<ShowNetImage>();
        }
        shotNetImage.AutoResize = true;
        shotNetImage.AutoPerfect = true;
        //根据titleid加载不同的称号
        shotNetImage.URL = ChengHaoVO.GetTitleImgURL(titleID);
        return icon;
    }

    /// <summary>
    /// The texture is parked, its mainTexture cleared so the old image is not shown on reuse,
    /// disabled and pushed back onto mTitlePool.
    /// </summary>
    void ReleaseTitleIcon(int titleID, UITexture icon)
    {
        ListView<UITexture> pool = mTitlePool;
        icon.cachedTransform.localPosition = new Vector3(2000.0f, -2000.0f, 0.0f);
        icon.mainTexture = null;
        icon.enabled = false;
        pool.Add(icon);
    }

    /// <summary>
    /// Leader and member icons come from separate pools chosen by the flag, and ReleaseTeamIcon
    /// must be given the same flag so the icon goes back to the pool it came from.
    /// </summary>
    NHUDSprite GetAvaliableTeamIcon(bool isTeamLeader)
    {
        ListView<NHUDSprite> pool = isTeamLeader ? mTeamLeaderPool : mTeamatePool;
        if (pool.Count == 0)
            return null;

        NHUDSprite icon = pool[pool.Count - 1];
        pool.RemoveAt(pool.Count - 1);
        icon.enabled = true;
        return icon;
    }

    void ReleaseTeamIcon(bool isTeamLeader, NHUDSprite icon)
    {
        ListView<NHUDSprite> pool = isTeamLeader ? mTeamLeaderPool : mTeamatePool;
        icon.cachedTransform.localPosition = new Vector3(2000.0f, -2000.0f, 0.0f);
        icon.enabled = false;
        pool.Add(icon);
    }

    /// <summary>
    /// Pops a ZhanMeng icon or returns null. The caller sets the sprite name and size afterwards
    /// from LuoLanCampFlag.
    /// </summary>
    NHUDSprite GetAvaliableZhanMengIcon(int zhanmengLv)
    {
        ListView<NHUDSprite> pool = mZhanMengPool;
        if (pool.Count == 0)
            return null;

        NHUDSprite icon = pool[pool.Count - 1];
        pool.RemoveAt(pool.Count - 1);
        icon.enabled = true;
        return icon;
    }

    void ReleaseZhanMengIcon(NHUDSprite icon)
    {
        ListView<NHUDSprite> pool = mZhanMengPool;
        icon.cachedTransform.localPosition = new Vector3(2000.0f, -2000.0f, 0.0f);
        icon.enabled = false;
        pool.Add(icon);
    }

    //获取战盟敌人图标
    NHUDSprite GetAvaliableZhanMengEnemyIcon()
    {
        ListView<NHUDSprite> pool = mZhanMengEnemyPool;
        if (pool.Count == 0)
            return null;

        NHUDSprite icon = pool[pool.Count - 1];
        pool.RemoveAt(pool.Count - 1);
        icon.enabled = true;
        return icon;
    }

    void ReleaseZhanMengEnemyIcon(NHUDSprite icon)
    {
        ListView<NHUDSprite> pool = mZhanMengEnemyPool;
        icon.cachedTransform.localPosition = new Vector3(2000.0f, -2000.0f, 0.0f);
        icon.enabled = false;
        pool.Add(icon);
    }

    NHUDSprite GetAvaliableZhanMengLeagueIcon()
    {
        ListView<NHUDSprite> pool = mZhanMengLeaguePool;
        if (pool.Count == 0)
            return null;

        NHUDSprite icon = pool[pool.Count - 1];
        pool.RemoveAt(pool.Count - 1);
        icon.enabled = true;
        return icon;
    }

    void ReleaseZhanMengLeagueIcon(NHUDSprite icon)
    {
        ListView<NHUDSprite> pool = mZhanMengLeaguePool;
        icon.cachedTransform.localPosition = new Vector3(2000.0f, -2000.0f, 0.0f);
        icon.enabled = false;
        pool.Add(icon);
    }

    /// <summary>
    /// One row per occupation index 0 to 4, each built in LoadInfoAssets with entries for levels 0
    /// through the maximum ZhuanZhi level; entries can be null when the atlas lacks a sprite.
    /// </summary>
    private static UISpriteData[][] ZhuanZhiSprites = new UISpriteData[5][];
    /// <summary>
    /// Pops an icon and sizes it from ZhuanZhiSprites[occupation][zhuanZhiLv] when that entry
    /// exists; otherwise the icon keeps its previous sprite. It returns null when the pool is
    /// empty.
    /// </summary>
    NHUDSprite GetAvaliableZhuanZhiIcon(int occupation, int zhuanZhiLv)
    {
        ListView<NHUDSprite> pool = mZhuanZhiPool;
        if (pool.Count == 0)
            return null;

        NHUDSprite icon = pool[pool.Count - 1];
        pool.RemoveAt(pool.Count - 1);

        UISpriteData spr = ZhuanZhiSprites[occupation][zhuanZhiLv];
        if (spr != null)
        {
            icon.SetDimensions(spr.width, spr.height);
            icon.spriteName = spr.name;
        }
        icon.enabled = true;
        return icon;
    }

    void ReleaseZhuanZhiIcon(NHUDSprite icon)
    {
        ListView<NHUDSprite> pool = mZhuanZhiPool;
        icon.cachedTransform.localPosition = new Vector3(2000.0f, -2000.0f, 0.0f);
        icon.enabled = false;
        pool.Add(icon);
    }

    /// <summary>
    /// Pops a guard icon or returns null. The sprite is chosen by UpdateRoleInfo from the element
    /// type after borrowing.
    /// </summary>
    NHUDSprite GetAvaliableGuradIcon()
    {
        ListView<NHUDSprite> pool = mGuardPool;
        if (pool.Count == 0)
            return null;

        NHUDSprite icon = pool[pool.Count - 1];
        pool.RemoveAt(pool.Count - 1);

        icon.enabled = true;
        return icon;
    }

    void ReleaseYSGuardIcon(NHUDSprite icon)
    {
        ListView<NHUDSprite> pool = mGuardPool;
        icon.cachedTransform.localPosition = new Vector3(2000.0f, -2000.0f, 0.0f);
        icon.enabled = false;
        pool.Add(icon);
    }

    /// <summary>
    /// 获取仇人/归属图标
    /// </summary>
    /// <returns></returns>
    NHUDSprite GetEnemyIcon()
    {
        ListView<NHUDSprite> pool = mEnemyPool;
        if (pool.Count == 0)
            return null;

        NHUDSprite icon = pool[pool.Count - 1];
        pool.RemoveAt(pool.Count - 1);

        icon.enabled = true;
        return icon;
    }
    /// <summary>
    /// Pops a belong icon from mMonsterBelongPool or returns null.
    /// </summary>
    NHUDSprite GetMonsterBelongIcon()
    {
        ListView<NHUDSprite> pool = mMonsterBelongPool;
        if (pool.Count == 0)
            return null;

        NHUDSprite icon = pool[pool.Count - 1];
        pool.RemoveAt(pool.Count - 1);

        icon.enabled = true;
        return icon;
    }

    /// <summary>
    /// 释放仇人图表
    /// </summary>
    /// <param name="icon"></param>
    void ReleaseEnemyIcon(NHUDSprite icon)
    {
        ListView<NHUDSprite> pool = mEnemyPool;
        icon.cachedTransform.localPosition = new Vector3(2000.0f, -2000.0f, 0.0f);
        icon.enabled = false;
        pool.Add(icon);
    }

    void ReleaseMonsterBelongIcon(NHUDSprite icon)
    {
        ListView<NHUDSprite> pool = mMonsterBelongPool;
        icon.cachedTransform.localPosition = new Vector3(2000.0f, -2000.0f, 0.0f);
        icon.enabled = false;
        pool.Add(icon);
    }

    /// <summary>
    /// Pops a CaiJi icon and sets its sprite to sprName, which defaults to "WuZi"; it returns null
    /// when the pool is empty.
    /// </summary>
    NHUDSprite GetCaiJiIcon(string sprName = "WuZi")
    {
        ListView<NHUDSprite> pool = mCaiJiPool;
        if (pool.Count == 0)
            return null;

        NHUDSprite icon = pool[pool.Count - 1];
        pool.RemoveAt(pool.Count - 1);

        icon.enabled = true;
        icon.spriteName = sprName;
        return icon;
    }

    void ReleaseCaiJiIcon(NHUDSprite icon)
    {
        ListView<NHUDSprite> pool = mCaiJiPool;
        icon.cachedTransform.localPosition = new Vector3(2000.0f, -2000.0f, 0.0f);
        icon.enabled = false;
        pool.Add(icon);
    }


    /// <summary>
    /// Unlike most release helpers, this one accepts null and then does nothing; the same holds for
    /// ReleaseGodHeadLabel.
    /// </summary>
    void ReleaseGodHeadIcon(NHUDSprite icon)
    {
        if (icon == null)
        {
            return;
        }
        ListView<NHUDSprite> pool = mGodHeadIconPool;
        icon.cachedTransform.localPosition = new Vector3(2000.0f, -2000.0f, 0.0f);
        icon.enabled = false;
        pool.Add(icon);
    }
    void ReleaseGodHeadLabel(NHUDLabel nLabel)
    {
        if (nLabel == null)
        {
            return;
        }
        ListView<NHUDLabel> pool = mGodHeadLabelPool;
        nLabel.cachedTransform.localPosition = new Vector3(2000.0f, -2000.0f, 0.0f);
        nLabel.enabled = false;
        pool.Add(nLabel);
    }

    /// <summary>
    /// The sprite and the 93×21 size are set on every borrow, replacing the placeholder sprite that
    /// LoadInfoAssets gave these icons.
    /// </summary>
    NHUDSprite GetGodHeadIcon()
    {
        ListView<NHUDSprite> pool = mGodHeadIconPool;
        if (pool.Count == 0)
            return null;

        NHUDSprite icon = pool[pool.Count - 1];
        pool.RemoveAt(pool.Count - 1);

        icon.enabled = true;
        icon.spriteName = "ShenGe_Kuang";
        icon.SetDimensions(93, 21);
        return icon;
    }
    /// <summary>
    /// Each borrow reapplies the gradient colours, the GameObject name and a base colour, so the
    /// label looks the same whatever it was last used for.
    /// </summary>
    NHUDLabel GetGodHeadLabel()
    {
        ListView<NHUDLabel> pool = mGodHeadLabelPool;
        if (pool.Count == 0)
            return null;

        NHUDLabel genLabel = pool[pool.Count - 1];
        pool.RemoveAt(pool.Count - 1);

        genLabel.enabled = true;
        genLabel.applyGradient = true;
        genLabel.gradientBottom = NGUIText.ParseColor("FBBB32");
        genLabel.gradientTop = NGUIText.ParseColor("FFFAEC");
        genLabel.name = "GodHead_Lbl";
        genLabel.color = TMUITool.HexToColorEx(UInt32.Parse("FFFFFF", System.Globalization.NumberStyles.HexNumber));

        return genLabel;
    }
    /// <summary>
    /// 预加载资源。
    /// </summary>
    void LoadInfoAssets()
    {
        // 队长图标
        for (int i = 0; i < MaxTeamIconNumber; ++i)
        {
            NHUDSprite icon = NHUDSprite.AddChild(roleNamePanel.cachedTransform);
            icon.atlas = roleAtlas;
            icon.spriteName = "team1";
            icon.SetDimensions(21, 16);
            icon.cachedTransform.localPosition = new Vector3(2000.0f, -2000.0f, 0.0f);
            icon.enabled = false;
            mTeamLeaderPool.Add(icon);
        }
        // 成员图标
        for (int i = 0; i < MaxTeamIconNumber; ++i)
        {
            NHUDSprite icon = NHUDSprite.AddChild(roleNamePanel.cachedTransform);
            icon.atlas = roleAtlas;
            icon.spriteName = "team2";
            icon.SetDimensions(21, 16);
            icon.cachedTransform.localPosition = new Vector3(2000.0f, -2000.0f, 0.0f);
            icon.enabled = false;
            mTeamatePool.Add(icon);
        }

        // 战盟图标
        for (int i = 0; i < MaxTeamIconNumber; ++i)
        {
            NHUDSprite icon = NHUDSprite.AddChild(roleNamePanel.cachedTransform);
            icon.atlas = roleAtlas;
            icon.spriteName = "team2";
            icon.SetDimensions(21, 16);
            icon.cachedTransform.localPosition = new Vector3(2000.0f, -2000.0f, 0.0f);

            icon.enabled = false;
            mZhanMengPool.Add(icon);
        }

        // 战盟敌人图标
        for (int i = 0; i < MaxTeamIconNumber; ++i)
        {
            NHUDSprite icon = NHUDSprite.AddChild(roleNamePanel.cachedTransform);
            icon.atlas = roleAtlas;
            icon.spriteName = "Icon_DiDui";
            icon.SetDimensions(30, 24);
            icon.cachedTransform.localPosition = new Vector3(2000.0f, -2000.0f, 0.0f);
            icon.enabled = false;
            mZhanMengEnemyPool.Add(icon);
        }

        // 神格图标和文字
        for (int i = 0; i < MaxTeamIconNumber; ++i)
        {
            NHUDSprite icon = NHUDSprite.AddChild(roleNamePanel.cachedTransform);
            icon.atlas = roleAtlas;
            icon.spriteName = "Icon_DiDui";
            icon.SetDimensions(30, 24);
            icon.cachedTransform.localPosition = new Vector3(2000.0f, -2000.0f, 0.0f);
            icon.enabled = false;
            mGodHeadIconPool.Add(icon);

            GameObject go = new GameObject("HUDLabel");
            go.layer = roleNamePanel.gameObject.layer;
            NHUDLabel label = go.AddComponent<NHUDLabel>();
            label.cachedTransform.parent = roleNamePanel.transform;
            label.cachedTransform.localScale = Vector3.one;
            label.dynamicFont = textFont.dynamicFont;
            label.fontSize = 14;
            label.color = TMUITool.HexToColorEx(UInt32.Parse("FFF1D4", System.Globalization.NumberStyles.HexNumber));
            label.cachedTransform.localPosition = new Vector3(2000.0f, -2000.0f, 0.0f);
            label.enabled = false;
            mGodHeadLabelPool.Add(label);
        }

        // 战盟同盟图标
        for (int i = 0; i < MaxTeamIconNumber; ++i)
        {
            NHUDSprite icon = NHUDSprite.AddChild(roleNamePanel.cachedTransform);
            icon.atlas = roleAtlas;
            icon.spriteName = "Icon_ZhanMeng";
            icon.SetDimensions(30, 24);
            icon.cachedTransform.localPosition = new Vector3(2000.0f, -2000.0f, 0.0f);
            icon.enabled = false;
            mZhanMengLeaguePool.Add(icon);
        }

        // 转职
        int MaxZhuanZhiLv = ZhuanZhiVO.GetMaxZhuanZhiLv((int)Occupation.None);// 最大环数
        int MaxOccu = 5; // 职业数量
        for (int i = 0; i < MaxOccu; ++i)
        {
            UISpriteData[] sprs = new UISpriteData[MaxZhuanZhiLv + 1];
            for (int j = 0; j <= MaxZhuanZhiLv; ++j)
            {
                sprs[j] = roleAtlas.GetSprite(ZhuanZhiVO.GetTitleIcon(i, j));
            }
            if (ZhuanZhiSprites != null)
                ZhuanZhiSprites[i] = sprs;
        }
        // Ten ZhuanZhi icons are created (MaxTeamIconNumber × 2). Each starts with the occupation
        // 0, level 0 sprite when that entry exists; GetAvaliableZhuanZhiIcon resizes and resprites
        // them on borrow.
        for (int i = 0; i < MaxTeamIconNumber * 2; ++i)
        {
            NHUDSprite icon = NHUDSprite.AddChild(roleNamePanel.cachedTransform);
            icon.atlas = roleAtlas;
            if (ZhuanZhiSprites != null && ZhuanZhiSprites.Length > 0 && ZhuanZhiSprites[0].Length > 0 && ZhuanZhiSprites[0][0] != null)
                icon.spriteName = ZhuanZhiSprites[0][0].name;
            icon.cachedTransform.localPosition = new Vector3(2000.0f, -2000.0f, 0.0f);
            icon.enabled = false;
            mZhuanZhiPool.Add(icon);
        }

        // 属性守护
        for (int i = 0; i < MaxEnemyNumber; ++i)
        {
            NHUDSprite icon = NHUDSprite.AddChild(roleNamePanel.cachedTransform);
            icon.atlas = roleAtlas;
            icon.spriteName = "YuanSu_Huo";
            icon.SetDimensions(30, 30);
            icon.cachedTransform.localPosition = new Vector3(2000.0f, -2000.0f, 0.0f);
            icon.enabled = false;
            mGuardPool.Add(icon);
        }

        // 仇人图片加载
        for (int i = 0; i < MaxEnemyNumber; ++i)
        {
            NHUDSprite icon = NHUDSprite.AddChild(roleNamePanel.cachedTransform);
            icon.atlas = roleAtlas;
            icon.spriteName = "ChouRen";
            icon.SetDimensions(20, 24);
            icon.cachedTransform.localPosition = new Vector3(2000.0f, -2000.0f, 0.0f);
            icon.enabled = false;
            mEnemyPool.Add(icon);
        }

        //墨魂归属
        for (int i = 0; i < MaxMonsterBelongNumber; ++i)
        {
            NHUDSprite icon = NHUDSprite.AddChild(roleNamePanel.cachedTransform);
            icon.atlas = roleAtlas;
            icon.spriteName = "Boss_Guishu";
            icon.SetDimensions(74, 39);
            icon.cachedTransform.localPosition = new Vector3(2000.0f, -2000.0f, 0.0f);
            icon.enabled = false;
            mMonsterBelongPool.Add(icon);
        }


        // 采集图片加载
        for (int i = 0; i < MaxCaiJiNumber; ++i)
        {
            NHUDSprite icon = NHUDSprite.AddChild(roleNamePanel.cachedTransform);
            icon.atlas = roleAtlas;
            icon.spriteName = "WuZi";
            icon.SetDimensions(56, 30);
            icon.cachedTransform.localPosition = new Vector3(2000.0f, -2000.0f, 0.0f);
            icon.enabled = false;
            mCaiJiPool.Add(icon);
        }

        // 称号
        for (int i = 0; i < MaxTeamIconNumber; ++i)
        {
            // Title textures are parented to roleTitlePanel and carry a ShowNetImage from the
            // start; GetAvaliableTitleIcon only sets its URL and options.
            UITexture bg = NGUITools.AddChild<UITexture>(roleTitlePanel.cachedGameObject);
            bg.cachedTransform.localPosition = new Vector3(2000.0f, -2000.0f, 0.0f);
            bg.enabled = false;
            bg.transform.gameObject.AddComponent<ShowNetImage>();
            mTitlePool.Add(bg);
        }
    }

    /// <summary>
    /// 更新。每帧代码。
    /// </summary>
    void LateUpdate()
    {
        ClearTempRoleInfoRemoveList();

        var iter = mActiveRoleInfos.GetEnumerator();
        while (iter.MoveNext())
        {
            RoleInfoDisplay roleInfo = iter.Current.Value;
            // A destroyed anchor compares false here, so the record is queued for release without
            // looking the sprite up.
            if (!roleInfo.anchor)
            {
                mTempRoleInfoRemoveList.Add(roleInfo);
                continue;
            }

            GSprite sprite = ObjectsManager.FindSprite(roleInfo.roleID);
            // Role and Statue sprites keep their HUD at zero life; any other type is released as
            // soon as its VLife drops to zero or below.
            if (sprite == null || sprite.The3DGameObject == null ||
                 (sprite.VLife <= 0 && sprite.SpriteType != GSpriteTypes.Role && sprite.SpriteType != GSpriteTypes.Statue))
            {
                mTempRoleInfoRemoveList.Add(roleInfo);
                continue;
            }

            // Disabled other-role HUDs are parked every frame, and the check below then skips
            // their content and layout, so they stay hidden even while data changes.
            if (sprite.SpriteType == GSpriteTypes.Other && !EnableOtherRoleHUD)
            {
                roleInfo.localPos = new Vector3(2000.0f, -2000.0f, 0.0f);
                roleInfo.InternalUpdatePosition();
            }

            if (sprite.SpriteType == GSpriteTypes.Role && !mEnableLeaderHUD)
                continue;

            if (sprite.SpriteType == GSpriteTypes.Other && !mEnableOtherRoleHUD)
                continue;

            // Content is applied before Update lays the record out, so newly borrowed widgets are
            // positioned in the same frame.
            UpdateRoleInfo(sprite, roleInfo);

            roleInfo.Update();

            // Each active hint goes 44 above the previous one. For example, with the stack top at
            // y 200 and both the find-road and auto-fight hints active, they land at 244 and 288.
            if (sprite.SpriteType == GSpriteTypes.Role)
            {
                if (LeaderAutoFindRoad && LeaderAutoFindRoad.activeSelf)
                {
                    roleInfo.localPos.y += 44;
                    LeaderAutoFindRoad.transform.localPosition = roleInfo.localPos;
                }

                if (LeaderAutoFight && LeaderAutoFight.activeSelf)
                {
                    roleInfo.localPos.y += 44;
                    LeaderAutoFight.transform.localPosition = roleInfo.localPos;
                }

                if (LeaderAutoFollow && LeaderAutoFollow.activeSelf)
                {
                    roleInfo.localPos.y += 44;
                    LeaderAutoFollow.transform.localPosition = roleInfo.localPos;
                }
            }
        }
        ClearTempRoleInfoRemoveList();
    }

    /// <summary>
    /// For each queued record, the key is removed, the widgets are returned, and then all records
    /// rejoin mRoleInfoPool in one AddRange before the queue is emptied.
    /// </summary>
    private void ClearTempRoleInfoRemoveList()
    {
        // 删除失效角色
        if (mTempRoleInfoRemoveList.Count > 0)
        {
            for (int i = 0; i < mTempRoleInfoRemoveList.Count; ++i)
            {
                mActiveRoleInfos.Remove(mTempRoleInfoRemoveList[i].roleID);
                ReleaseRoleInfo(mTempRoleInfoRemoveList[i]);
            }

            mRoleInfoPool.AddRange(mTempRoleInfoRemoveList);
            mTempRoleInfoRemoveList.Clear();
        }
    }

    /// <summary>
    /// Parks the records whose HUD category is now disabled: the entry keyed by Global.Data.RoleID
    /// when the leader HUD is off, and every other entry when the other-role HUD is off. Records in
    /// a category that is still enabled are skipped.
    /// </summary>
    void DisableHUD()
    {
        var enumerator = mActiveRoleInfos.GetEnumerator();
        while (enumerator.MoveNext())
        {
            if (enumerator.Current.Key == Global.Data.RoleID && mEnableLeaderHUD == true)
            {
                continue;
            }
            if (enumerator.Current.Key != Global.Data.RoleID && mEnableOtherRoleHUD == true)
            {
                continue;
            }

            enumerator.Current.Value.localPos = new Vector3(2000.0f, -2000.0f, 0.0f);
            enumerator.Current.Value.InternalUpdatePosition();
        }
    }

    /// <summary>
    /// Assigned in Awake, so it stays null until this component has woken.
    /// </summary>
    public static RoleInfoManager Instance = null;

    // 队长自动找路图标位置
    GameObject mLeaderAutoFindRoad = null;
    /// <summary>
    /// The setter reparents the given object under leaderHeadHintPanel, parks it, resets rotation
    /// and scale, and copies the panel's layer. LateUpdate then moves it above the leader's HUD
    /// only while it is active.
    /// </summary>
    public GameObject LeaderAutoFindRoad
    {
        get { return mLeaderAutoFindRoad; }
        set
        {
            Transform trans = value.transform;
            trans.parent = leaderHeadHintPanel.transform;
            trans.localPosition = new Vector3(2000, -2000, 0);
            trans.localRotation = Quaternion.identity;
            trans.localScale = Vector3.one;
            value.layer = leaderHeadHintPanel.gameObject.layer;
            mLeaderAutoFindRoad = value;
        }
    }

    // 队长自动跟随战斗图标位置
    GameObject mLeaderAutoFollow = null;
    /// <summary>
    /// Same setup as LeaderAutoFindRoad. In LateUpdate this hint is stacked after the auto-fight
    /// hint when both are active.
    /// </summary>
    public GameObject LeaderAutoFollow
    {
        get { return mLeaderAutoFollow; }
        set
        {
            Transform trans = value.transform;
            trans.parent = leaderHeadHintPanel.transform;
            trans.localPosition = new Vector3(2000, -2000, 0);
            trans.localRotation = Quaternion.identity;
            trans.localScale = Vector3.one;
            value.layer = leaderHeadHintPanel.gameObject.layer;
            mLeaderAutoFollow = value;
        }
    }

    // 队长自动战斗图标位置
    GameObject mLeaderAutoFight = null;

    /// <summary>
    /// A builder shared by both server-label paths in UpdateRoleInfo; it is emptied before each
    /// use.
    /// </summary>
    StringBuilder m_StringBuilder = new StringBuilder();

    /// <summary>
    /// Same setup as the other leader hints. LateUpdate places it after the find-road hint and
    /// before the follow hint.
    /// </summary>
    public GameObject LeaderAutoFight
    {
        get { return mLeaderAutoFight; }
        set
        {
            Transform trans = value.transform;
            trans.parent = leaderHeadHintPanel.transform;
            trans.localPosition = new Vector3(2000, -2000, 0);
            trans.localRotation = Quaternion.identity;
            trans.localScale = Vector3.one;
            value.layer = leaderHeadHintPanel.gameObject.layer;
            mLeaderAutoFight = value;
        }
    }
}
