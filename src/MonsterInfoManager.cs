/*
 * Draws screen-space name labels, life bars and an extra sprite above monsters, battle flags and
 * pets, and keeps them following their 3D anchors. Callers register, refresh and remove entries
 * through the Show/Update/Remove methods, which draw widgets from pools built once in Awake.
 * LateUpdate moves each active widget from world space into the UI panel's local space every
 * frame. It also retires entries whose anchor is gone, whose sprite is dead or missing, or whose
 * hide time has passed, and returns their widgets to the pools. Three flags decide whether
 * monster, other-pet and local-player-pet widgets are placed or parked off screen.
 */
using System.Collections.Generic;
using UnityEngine;
using AldaRix.GameEngine.GameCore;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;
using AldaRix.Common;

/// <summary>
/// Runs as a single scene component whose Awake sets Instance. The inspector fields textFont,
/// lifeBarAtlas and nameTextPanel must be assigned before Awake, because every pooled widget is
/// built from them and parented under the panel.
/// </summary>
public class MonsterInfoManager : MonoBehaviour
{
    /// <summary>
    /// Set only in Awake, so calls through Instance before that component wakes will find it null.
    /// </summary>
    public static MonsterInfoManager Instance;

    public Font textFont;
    public UIAtlas lifeBarAtlas;
    public UIPanel nameTextPanel;
    public int nameFontSize = 18;
    public Color nameColor = Color.white;
    /// <summary>
    /// The three enable flags are read each frame in LateUpdate. Switching one off through its
    /// property parks the widgets at once, and switching it back on takes effect on the next
    /// LateUpdate.
    /// </summary>
    private bool mEnableMonsterHUD = true;
    private bool mEnableOtherPetHUD = true;
    private bool mEnableLeaderPetHUD = true;

    #region 怪物血条头顶名字
    /// <summary>
    /// Sets the number of life bars and extra sprites built up front, and the most of each kept in
    /// the pool when widgets come back.
    /// </summary>
    private const int MaxMonsterBloodBarCount = 8;
    /// <summary>
    /// This caps how many monster name labels one monsterID may hold at a time, counted in
    /// maxNumDic. It is separate from the 20 labels in the shared pool.
    /// </summary>
    private static readonly int MaxMonsterNameCount = 8;
    /// <summary>
    /// Free monster and battle-flag name labels, used as a stack from the end. Awake fills it with
    /// 20 and nothing adds more, apart from released labels coming back.
    /// </summary>
    private ListView<NHUDLabel> mUsableHUDLabels = new ListView<NHUDLabel>();
    /// <summary>
    /// Free life bars. It can run empty, and then only boss-like sprites get a new bar built for
    /// them.
    /// </summary>
    private ListView<NHUDBloodBar> mLifeBarPool = new ListView<NHUDBloodBar>(MaxMonsterBloodBarCount);
    private ListView<NHUDSprite> mSpritePool = new ListView<NHUDSprite>();
    /// <summary>
    /// Active monster and battle-flag entries. Monsters are keyed by RoleID and battle flags by
    /// JunQiID, and LateUpdate looks the key up again through ObjectsManager.FindSprite.
    /// </summary>
    private DictionaryView<int, MonsterHeadInfo> mActiveHeadInfos = new DictionaryView<int, MonsterHeadInfo>();
    private ListView<MonsterHeadInfo> mHeadInfoPool = new ListView<MonsterHeadInfo>(MaxMonsterBloodBarCount);
    /// <summary>
    /// Scratch list of entries to drop, filled while a dictionary is enumerated and emptied
    /// afterwards. LateUpdate reuses it first for monsters and then for pets.
    /// </summary>
    private ListView<MonsterHeadInfo> mTempRemoveList = new ListView<MonsterHeadInfo>(MaxMonsterBloodBarCount);
    /// <summary>
    /// Number of name labels handed out per monsterID. GetAvaliableNameLabel raises it and
    /// ReleaseNameLabel lowers it, and ClearHUDInfo resets it.
    /// </summary>
    private Dictionary<int, int> maxNumDic = new Dictionary<int, int>();


    /// <summary>
    /// Per-target widget bundle with the anchor transform it follows. The same class serves
    /// monsters, battle flags, other pets and the local player's pet, and only the fields each
    /// caller sets are used.
    /// </summary>
    private class MonsterHeadInfo
    {
        /// <summary>
        /// Off-screen parking spot for disabled widgets. Hiding code moves widgets here and also
        /// disables them, or only moves them, instead of destroying them.
        /// </summary>
        static public readonly Vector3 InitPosVector3 = new Vector3(2000, -2000, 0);
        public int roleID;
        public int monsterID;
        public ulong petID;
        public Transform anchor;
        public NHUDLabel nameLabel;
        public NHUDBloodBar lifeBar;
        public NHUDSprite jueXingSprite;
        /// <summary>
        /// Time.time after which LateUpdate retires the entry. Mathf.Infinity means the entry never
        /// expires by time.
        /// </summary>
        public float hideTime;
        public string PetName;
        /// <summary>
        /// World-space height added to the anchor's position before projection. GetYOffset normally
        /// supplies it.
        /// </summary>
        public float OffectY = 0;
        /// <summary>
        /// Chooses the upper clamp in GetYOffset: 4.0 when true and 10.0 when false.
        /// </summary>
        public bool limitMaxHight = true;

        /// <summary>
        /// Projects the raised anchor point through the main camera to screen space, then through
        /// the UI camera back to world space, then into panel space with the static WorldToPanel
        /// matrix. If the anchor has been destroyed or either camera is missing, nothing moves for
        /// that frame.
        /// </summary>
        public void UpdatePosition()
        {
            if (!anchor || null == Global.UICamera || null == Global.MainCamera)
            {
                return;
            }

            Vector3 worldPos = anchor.position;
            worldPos += new Vector3(0, OffectY, 0);

            Vector3 _worldPos = Global.MainCamera.WorldToScreenPoint(worldPos);
            worldPos = Global.UICamera.ScreenToWorldPoint(_worldPos);
            Vector3 localPos = MonsterInfoManager.WorldToPanel.MultiplyPoint(worldPos);

            // WorldToScreenPoint gives a negative depth for points behind the main camera, and
            // here a negative panel z means exactly that. All three widgets are disabled and
            // parked, so they are not drawn mirrored in front of the player.
            if (localPos.z < 0)
            {
                if (nameLabel && nameLabel.enabled)
                {
                    nameLabel.enabled = false;
                    nameLabel.gameObject.transform.localPosition = InitPosVector3;

                }
                if (lifeBar && lifeBar.enabled)
                {
                    lifeBar.enabled = false;
                    lifeBar.gameObject.transform.localPosition = InitPosVector3;
                }
                if (jueXingSprite && jueXingSprite.enabled)
                {
                    jueXingSprite.enabled = false;
                    jueXingSprite.gameObject.transform.localPosition = InitPosVector3;
                }
                return;
            }

            // The depth is zeroed so the widgets sit flat on the panel plane.
            localPos.z = 0;
            InternalUpdatePosition(localPos);
        }

        /// <summary>
        /// Stacks the widgets upward from localPos and enables any that are disabled. For example,
        /// with localPos.y = 100 and a life bar, the bar is at 100, the name at 120 and the extra
        /// sprite at 150. With no bar, the name is at 100 and the sprite at 130. Callers also pass
        /// the parking spot here to hide the widgets, which leaves them enabled but off screen.
        /// </summary>
        public void InternalUpdatePosition(Vector3 localPos)
        {
            NHUDBloodBar lifeBarTemp = lifeBar;
            if (lifeBarTemp)
            {
                if (!lifeBarTemp.enabled)
                {
                    lifeBarTemp.enabled = true;
                }
                lifeBarTemp.gameObject.transform.localPosition = localPos;
                localPos.y += 20;
            }

            if (nameLabel)
            {
                if (!nameLabel.enabled)
                {
                    nameLabel.enabled = true;
                }

                nameLabel.gameObject.transform.localPosition = localPos;
            }

            NHUDSprite jueXingSpriteTemp = jueXingSprite;
            if (jueXingSpriteTemp)
            {
                if (!jueXingSpriteTemp.enabled)
                {
                    jueXingSpriteTemp.enabled = true;
                }
                localPos.y += 30;
                jueXingSpriteTemp.gameObject.transform.localPosition = localPos;
            }
        }
    }
    #endregion

    #region 宠物头顶名字
    /// <summary>
    /// Other players' pets, keyed by pet ID. The local player's pet never goes in here, because
    /// ShowPetInfo sends it to LeaderPet.
    /// </summary>
    DictionaryView<ulong, MonsterHeadInfo> mActivePetInfos = new DictionaryView<ulong, MonsterHeadInfo>();
    /// <summary>
    /// Pet entries come from this pool. GetPetHeadInfo creates a new one when it is empty, and
    /// ReleasePetHeadInfo always adds the entry back, so the pool can grow past the 10 built in
    /// Awake.
    /// </summary>
    ListView<MonsterHeadInfo> mPetInfoPool = new ListView<MonsterHeadInfo>();
    /// <summary>
    /// Ten green pet name labels. When they run out, pets go without a label until LateUpdate's
    /// retry finds one free.
    /// </summary>
    ListView<NHUDLabel> mUsablePetHUDLabels = new ListView<NHUDLabel>();
    /// <summary>
    /// A single entry with its own label for the local player's pet. It is created in Awake and
    /// never released, only unanchored and parked.
    /// </summary>
    private MonsterHeadInfo LeaderPet;
    #endregion

    /// <summary>
    /// The setter ignores repeated values. Turning it off parks every active monster widget at
    /// once, and LateUpdate keeps them parked while it stays off.
    /// </summary>
    public bool EnableMonsterHUD
    {
        get { return mEnableMonsterHUD; }
        set
        {
            if (value == mEnableMonsterHUD)
            {
                return;
            }

            mEnableMonsterHUD = value;
            if (!mEnableMonsterHUD)
            {
                this.HideMonsterHUD();
            }
        }
    }

    /// <summary>
    /// Turning this off parks other players' pet labels. While it is off, LateUpdate skips those
    /// entries, so they stay where they were parked.
    /// </summary>
    public bool EnableOtherPetHUD
    {
        get { return mEnableOtherPetHUD; }

        set
        {
            if (value == mEnableOtherPetHUD)
            {
                return;
            }

            mEnableOtherPetHUD = value;
            if (!mEnableOtherPetHUD)
            {
                this.HidePetHUD();
            }
        }
    }

    /// <summary>
    /// This setter calls the same HidePetHUD as the other-pet flag. LateUpdate is what parks the
    /// LeaderPet label, every frame while this is off.
    /// </summary>
    public bool EnableLeaderPetHUD
    {
        get { return mEnableLeaderPetHUD; }

        set
        {
            if (value == mEnableLeaderPetHUD)
            {
                return;
            }

            mEnableLeaderPetHUD = value;
            if (!mEnableLeaderPetHUD)
            {
                this.HidePetHUD();
            }
        }
    }

    /// <summary>
    /// Builds every pool up front. It creates 8 life bars, 8 extra sprites (set to 245 by 81) and 8
    /// monster head entries, then 20 monster name labels, then 10 pet labels with 10 pet entries,
    /// and finally the LeaderPet label. Each widget starts disabled at the parking spot. The
    /// panel's world-to-local matrix is cached last, at the panel's placement at this moment, and
    /// every later projection uses it.
    /// </summary>
    void Awake()
    {
        Instance = this;

        for (int i = 0; i < MaxMonsterBloodBarCount; ++i)
        {
            NHUDBloodBar hudLifeBar = NHUDBloodBar.AddChild(this.nameTextPanel.cachedTransform);
            hudLifeBar.atlas = this.lifeBarAtlas;
            hudLifeBar.backgroundSpriteName = "GuanWuXueTiaoDi";
            hudLifeBar.cachedTransform.localPosition = MonsterHeadInfo.InitPosVector3;
            hudLifeBar.enabled = false;
            mLifeBarPool.Add(hudLifeBar);

            NHUDSprite hudSprite = NHUDSprite.AddChild(this.nameTextPanel.cachedTransform);
            hudSprite.atlas = this.lifeBarAtlas;
            hudSprite.spriteName = "JueXing";
            hudSprite.SetDimensions(245, 81);
            hudSprite.cachedTransform.localPosition = MonsterHeadInfo.InitPosVector3;
            hudSprite.enabled = false;
            mSpritePool.Add(hudSprite);

            MonsterHeadInfo info = new MonsterHeadInfo();
            mHeadInfoPool.Add(info);
        }

        // Monster labels take the inspector font size and color. The pet labels below use a fixed
        // size 14 and green instead.
        for (int i = 0; i < 20; ++i)
        {
            GameObject HUDLabelObject = new GameObject("HUDLabel");
            HUDLabelObject.layer = this.nameTextPanel.gameObject.layer;
            NHUDLabel hudNameLabel = HUDLabelObject.AddComponent<NHUDLabel>();
            hudNameLabel.cachedTransform.parent = this.nameTextPanel.cachedTransform;
            hudNameLabel.cachedTransform.localScale = Vector3.one;
            hudNameLabel.dynamicFont = this.textFont;
            hudNameLabel.fontSize = this.nameFontSize;
            hudNameLabel.color = this.nameColor;
            hudNameLabel.applyGradient = false;
            hudNameLabel.cachedTransform.localPosition = MonsterHeadInfo.InitPosVector3;
            hudNameLabel.enabled = false;
            mUsableHUDLabels.Add(hudNameLabel);
        }

        for (int i = 0; i < 10; ++i)
        {
            GameObject HUDLabelObject = new GameObject("HUDLabel");
            HUDLabelObject.layer = this.nameTextPanel.gameObject.layer;
            NHUDLabel hudNameLabel = HUDLabelObject.AddComponent<NHUDLabel>();
            hudNameLabel.cachedTransform.parent = this.nameTextPanel.cachedTransform;
            hudNameLabel.cachedTransform.localScale = Vector3.one;
            hudNameLabel.dynamicFont = this.textFont;
            hudNameLabel.fontSize = 14;
            hudNameLabel.color = Color.green;
            hudNameLabel.applyGradient = false;
            hudNameLabel.cachedTransform.localPosition = MonsterHeadInfo.InitPosVector3;
            hudNameLabel.enabled = false;
            mUsablePetHUDLabels.Add(hudNameLabel);

            MonsterHeadInfo pethead = new MonsterHeadInfo();
            mPetInfoPool.Add(pethead);
        }

        GameObject HUDLabel = new GameObject("HUDLabel");
        HUDLabel.layer = this.nameTextPanel.gameObject.layer;
        NHUDLabel label = HUDLabel.AddComponent<NHUDLabel>();
        label.cachedTransform.parent = this.nameTextPanel.cachedTransform;
        label.cachedTransform.localScale = Vector3.one;
        label.dynamicFont = this.textFont;
        label.fontSize = 14;
        label.color = Color.green;
        label.applyGradient = false;
        label.cachedTransform.localPosition = MonsterHeadInfo.InitPosVector3;
        label.enabled = false;

        LeaderPet = new MonsterHeadInfo();
        LeaderPet.nameLabel = label;

        // WorldToPanel is static and is assigned only here, so UpdatePosition depends on Awake
        // having run.
        WorldToPanel = this.nameTextPanel.cachedTransform.worldToLocalMatrix;
    }

    /// <summary>
    /// 玩家离开地图之后清除所有的HUD信息
    /// </summary>
    public void ClearHUDInfo()
    {
        // Each monster entry is released and pushed back onto mHeadInfoPool inside the loop. The
        // dictionary is cleared only after both loops, so neither enumeration sees it change.
        DictionaryView<int, MonsterHeadInfo>.Enumerator it = mActiveHeadInfos.GetEnumerator();
        while (it.MoveNext())
        {
            this.ReleaseHeadInfo(it.Current.Value);
            mHeadInfoPool.Add(it.Current.Value);
        }

        //宠物
        DictionaryView<ulong, MonsterHeadInfo>.Enumerator it1 = mActivePetInfos.GetEnumerator();
        while (it1.MoveNext())
        {
            // ReleasePetHeadInfo returns the entry to mPetInfoPool itself, so this loop adds
            // nothing to a pool here.
            this.ReleasePetHeadInfo(it1.Current.Value);
        }

        mActivePetInfos.Clear();
        mActiveHeadInfos.Clear();
        // The per-monsterID label counts are reset along with the entries that held them.
        maxNumDic.Clear();
        #region 队长头顶宠物名字
        LeaderPet.nameLabel.gameObject.transform.localPosition = MonsterHeadInfo.InitPosVector3;
        LeaderPet.nameLabel.enabled = false;
        LeaderPet.anchor = null;
        #endregion
    }

    /// <summary>
    /// 显示军旗
    /// </summary>
    public void ShowJunQiInfo(JunQiSprite sprite)
    {
        // Battle-flag entries are keyed by mData.JunQiID in mActiveHeadInfos and never expire by
        // time. The head info and the name label come from the monster pools.
        if (null == sprite.The3DGameObject)
        {
            // Without a 3D object there is no anchor to follow, so nothing is registered.
            return;
        }

        MonsterHeadInfo info = null;
        // Refresh path for a flag that is already shown. It re-points the anchor and name, tries
        // again for a label if the pool was empty before, and re-applies the height and bar style,
        // which change with the flag's level.
        if (mActiveHeadInfos.TryGetValue(sprite.mData.JunQiID, out info))
        {
            info.anchor = sprite.The3DGameObject.transform;
            info.roleID = sprite.mData.JunQiID;
            info.PetName = sprite.VSName;

            if (null == info.nameLabel)
            {
                // The entry's monsterID was set to JunQiID when it was created, so the label count
                // is tracked under the flag's ID.
                info.nameLabel = GetAvaliableNameLabel(info.monsterID);
                if (info.nameLabel)
                {
                    info.nameLabel.text = info.PetName;
                    info.nameLabel.color = sprite.NameColor;
                }
            }

            UpdateJunQiYOffset(sprite);
            UpdateLifeBarStyle(sprite);//军旗等级变化，样式也会变化
            return;
        }

        info = this.GetMonsterHeadInfo();
        info.monsterID = sprite.mData.JunQiID;
        info.nameLabel = GetAvaliableNameLabel(info.monsterID);
        if (info.nameLabel != null)
        {
            info.nameLabel.transform.name = "JunQiName" + sprite.mData.JunQiLevel;
        }
        info.roleID = sprite.mData.JunQiID;
        info.hideTime = Mathf.Infinity;
        info.anchor = sprite.The3DGameObject.transform;
        info.PetName = sprite.VSName;

        if (info.nameLabel)
        {
            info.nameLabel.text = sprite.VSName;
            info.nameLabel.color = sprite.NameColor;
        }

        // Flags of type CaiJiByTime get only a name label and never a life bar.
        if (sprite.MonsterType != MonsterTypes.CaiJiByTime)
        {
            info.lifeBar = GetAvaliableLifeBar(sprite);
            if (info.lifeBar)
            {
                info.lifeBar.transform.name = "JunQiName Life" + sprite.mData.JunQiLevel;
                info.lifeBar.enabled = true;
            }
        }

        if (info.lifeBar)
        {
            info.lifeBar.fillAmount = (float)(sprite.VLife / sprite.VLifeMax);
        }

        // Added only after all fields are set. UpdateJunQiYOffset and UpdateLifeBarStyle find the
        // entry by key, so they must run after this Add.
        mActiveHeadInfos.Add(info.roleID, info);
        UpdateJunQiYOffset(sprite);
        UpdateLifeBarStyle(sprite);//军旗等级变化，样式也会变化
    }

    /// <summary>
    /// Looks the entry up by sprite.RoleID. When it is missing, forceShow falls back to
    /// ShowJunQiInfo, which keys by JunQiID. Without forceShow a missing entry is ignored.
    /// </summary>
    public void UpdateJunQiLife(JunQiSprite sprite, bool forceShow)
    {
        if (sprite == null || sprite.VLife <= 0)
        {
            return;
        }

        MonsterHeadInfo info = null;
        if (!mActiveHeadInfos.TryGetValue(sprite.RoleID, out info))
        {
            if (forceShow)
            {
                this.ShowJunQiInfo(sprite);
            }

            return;
        }

        if (info.nameLabel == null)
        {
            info.nameLabel = GetAvaliableNameLabel(sprite.RoleID);
            if (info.nameLabel)
            {
                info.nameLabel.color = sprite.NameColor;
            }
        }

        // A missing bar is acquired only when forceShow is true, and the style is re-applied right
        // after.
        if (!info.lifeBar && sprite.MonsterType != MonsterTypes.CaiJiByTime)
        {
            if (forceShow)
            {
                info.lifeBar = GetAvaliableLifeBar(sprite);
                this.UpdateLifeBarStyle(sprite);//军旗等级变化，样式也会变化
            }
        }

        if (info.lifeBar)
        {
            info.lifeBar.fillAmount = (float)(sprite.VLife / sprite.VLifeMax);
        }

        if (info.nameLabel && info.nameLabel.text != sprite.VSName)
        {
            info.nameLabel.text = sprite.VSName;
        }
    }

    /// <summary>
    /// Frees the flag's label, bar and extra sprite through ReleaseHeadInfo. The entry object
    /// itself does not go back to mHeadInfoPool here.
    /// </summary>
    public void RemoveJunQiInfo(JunQiSprite sprite)
    {
        if (sprite == null)
        {
            return;
        }

        MonsterHeadInfo info = null;
        if (mActiveHeadInfos.TryGetValue(sprite.mData.JunQiID, out info))
        {
            ReleaseHeadInfo(info);
            mActiveHeadInfos.Remove(sprite.mData.JunQiID);
        }
    }

    public void UpdateJunQiYOffset(JunQiSprite sprite)
    {
        if (sprite == null)
        {
            return;
        }

        MonsterHeadInfo info = null;
        if (mActiveHeadInfos.TryGetValue(sprite.mData.JunQiID, out info))
        {
            info.OffectY = GetYOffset(sprite.The3DGameObject);//军旗等级变化，大小也不一样
        }
    }

    /// <summary>
    /// The pet's root object is the anchor, so a pet without one is skipped.
    /// </summary>
    public void ShowPetInfo(PetSprite sprite)
    {
        if (null == sprite.RootObject)
        {
            return;
        }

        //当前显示为当前玩家的宠物
        if (Global.Data.RoleID == sprite.MasterSprite.RoleID)
        {
            LeaderPet.PetName = sprite.Name;
            // The label is enabled here even when EnableLeaderPetHUD is off. LateUpdate parks
            // LeaderPet every frame while that flag is off.
            LeaderPet.nameLabel.text = sprite.Name;
            LeaderPet.anchor = sprite.RootObject.transform;
            LeaderPet.nameLabel.enabled = true;
            this.UpdatePetYOffset(sprite);

            return;
        }

        MonsterHeadInfo info = null;
        // A known pet only has its anchor, name and height refreshed. A label is taken only if it
        // had none.
        if (mActivePetInfos.TryGetValue(sprite.ID, out info))
        {
            info.anchor = sprite.RootObject.transform;
            info.petID = sprite.ID;
            info.PetName = sprite.Name;

            if (null == info.nameLabel)
            {
                info.nameLabel = GetPetAvaliableLabel();
                if (info.nameLabel)
                {
                    info.nameLabel.text = info.PetName;
                }
            }

            this.UpdatePetYOffset(sprite);
            return;
        }

        info = this.GetPetHeadInfo();
        info.nameLabel = GetPetAvaliableLabel();
        info.petID = sprite.ID;
        info.anchor = sprite.RootObject.transform;
        info.PetName = sprite.Name;
        // Pets do not expire by time. They leave through RemovePetInfo, ClearHUDInfo, or
        // LateUpdate once the pet or its master can no longer be found.
        info.hideTime = Mathf.Infinity;

        if (info.nameLabel)
        {
            info.nameLabel.text = sprite.Name;
        }

        mActivePetInfos.Add(info.petID, info);
    }

    /// <summary>
    /// Gives back the label and returns the entry to mPetInfoPool, then drops the key.
    /// </summary>
    public void RemovePetInfo(PetSprite sprite)
    {
        if (sprite == null)
        {
            return;
        }

        MonsterHeadInfo info = null;
        if (mActivePetInfos.TryGetValue(sprite.ID, out info))
        {
            ReleasePetHeadInfo(info);
            mActivePetInfos.Remove(sprite.ID);
        }
    }

    /// <summary>
    /// Routes the local player's pet to LeaderPet, the same way ShowPetInfo does. Pets with no
    /// master are ignored.
    /// </summary>
    public void UpdatePetYOffset(PetSprite sprite)
    {
        if (sprite == null || sprite.MasterSprite == null)
        {
            return;
        }

        if (Global.Data.RoleID == sprite.MasterSprite.RoleID)
        {
            LeaderPet.OffectY = GetYOffset(sprite.RootObject);
            return;
        }

        MonsterHeadInfo info = null;
        if (mActivePetInfos.TryGetValue(sprite.ID, out info))
        {
            info.OffectY = GetYOffset(sprite.RootObject);
        }
    }


    /// <summary>
    /// The panel-space matrix shared by every MonsterHeadInfo. It is assigned only in Awake.
    /// </summary>
    static Matrix4x4 WorldToPanel;
    /// <summary>
    /// Dead sprites are never registered. An entry that already exists only has its bar fill
    /// updated, so name, hide time and height are set only on first show.
    /// </summary>
    public void ShowMonsterInfo(MonsterSprite sprite)
    {
        if (sprite == null || null == sprite.The3DGameObject || sprite.VLife <= 0)
        {
            return;
        }

        MonsterHeadInfo info = null;
        if (mActiveHeadInfos.TryGetValue(sprite.RoleID, out info))
        {
            if (info.lifeBar)
            {
                info.lifeBar.fillAmount = (float)(sprite.VLife / sprite.VLifeMax);
            }
            return;
        }

        MonsterHeadInfo newInfo = this.GetMonsterHeadInfo();

        // Registered under RoleID before its fields are filled. LateUpdate later looks the key up
        // through FindSprite.
        mActiveHeadInfos.Add(sprite.RoleID, newInfo);

        newInfo.roleID = sprite.RoleID;
        newInfo.monsterID = sprite.ExtensionID;
        newInfo.anchor = sprite.The3DGameObject.transform;
        // The label count is per ExtensionID. For example, when 8 monsters sharing one ExtensionID
        // already have labels, a ninth gets null and shows only its bar.
        newInfo.nameLabel = GetAvaliableNameLabel(sprite.ExtensionID);

        if (sprite.MonsterType != MonsterTypes.CaiJiByTime)
        {
            newInfo.lifeBar = GetAvaliableLifeBar(sprite);
        }

        //只要设置过BOSS，稀有怪物，采集怪物的血条都要一直显示
        if (sprite.MonsterType == MonsterTypes.Boss ||
                sprite.MonsterType == MonsterTypes.Rarity ||
                sprite.MonsterType == MonsterTypes.BingBoss ||
                sprite.MonsterType == MonsterTypes.HuoBoss ||
                sprite.MonsterType == MonsterTypes.BloodCastleGateAndCrystal ||
                sprite.MonsterType == MonsterTypes.TieXueBingBoss ||
                sprite.MonsterType == MonsterTypes.TieXueHuoBossBoss ||
                sprite.MonsterType == MonsterTypes.LangHunTower ||
                sprite.MonsterType == MonsterTypes.CaiJiByTime ||
                sprite.MData.MasterRoleID == Global.Data.roleData.RoleID ||
                sprite.MonsterType == MonsterTypes.ZhanMengZhanChangBoss ||
                (sprite.MonsterType == MonsterTypes.JunQi
                    && Global.GetMapSceneUIClass(-1) == SceneUIClasses.ZhanMengZhanChang
                    || sprite.MData.MasterRoleID > 0))
        {
            // Because of how && and || group, any monster with MasterRoleID above zero stays
            // visible, in any scene. Only the JunQi test is limited to the ZhanMengZhanChang
            // scene.
            newInfo.hideTime = Mathf.Infinity;
        }
        else
        {
            // For example, a monster first shown at Time.time 10 is retired by LateUpdate at 15,
            // unless UpdateMonsterLife pushes the time back.
            newInfo.hideTime = Time.time + 5.0f; // 5秒后会隐藏头顶信息
        }

        if (sprite.MonsterType == MonsterTypes.CaiJiByTime
            && Global.GetMapSceneUIClass(-1) == SceneUIClasses.HuanYingSiYuan)
        {
            // Only this case takes the 10.0 clamp in GetYOffset.
            newInfo.limitMaxHight = false;
        }
        else
        {
            newInfo.limitMaxHight = true;
        }

        // 获得怪物的高度
        newInfo.OffectY = GetYOffset(sprite.The3DGameObject, newInfo.limitMaxHight);

        if (newInfo.nameLabel)
        {
            // In this scene, flags, LangHunTower and BingBoss/HuoBoss take one of two localized
            // names chosen by which side they are on. GetFightTargetType returning -1 picks the
            // first key and any other value picks the second.
            if (Global.GetMapSceneUIClass(-1) == SceneUIClasses.ZhanMengZhanChang)
            {
                //这里要区分军旗和塔还有神饼宝箱的名称
                int nFightTargetType = Global.GetFightTargetType(sprite, false, Global.Data.GameScene.CurrentMapData.PKMode);

                if (sprite.MonsterType == MonsterTypes.JunQi)
                {
                    if (-1 == nFightTargetType)
                    {
                        newInfo.nameLabel.text = Localization.Get("STR_DIFANGZHANQI1776");
                    }
                    else
                    {
                        newInfo.nameLabel.text = Localization.Get("STR_WOFANGZHANQI1777");
                    }

                    newInfo.nameLabel.color = sprite.NameColor;
                }
                else if (sprite.MonsterType == MonsterTypes.LangHunTower)
                {
                    if (-1 == nFightTargetType)
                    {
                        newInfo.nameLabel.text = Localization.Get("STR_DIFANGSHUIJING371");
                    }
                    else
                    {
                        newInfo.nameLabel.text = Localization.Get("STR_WOFANGSHUIJING369");
                    }

                    newInfo.nameLabel.color = sprite.NameColor;
                }
                else if (sprite.MonsterType == MonsterTypes.BingBoss ||
                           sprite.MonsterType == MonsterTypes.HuoBoss)
                {
                    if (-1 == nFightTargetType)
                    {
                        newInfo.nameLabel.text = Localization.Get("STR_DIFANGJIANTA1778");
                    }
                    else
                    {
                        newInfo.nameLabel.text = Localization.Get("STR_WOFANGJIANTA1779");
                    }

                    newInfo.nameLabel.color = sprite.NameColor;
                }
                else
                {
                    if (newInfo.nameLabel.text != sprite.VSName)
                    {
                        newInfo.nameLabel.text = sprite.VSName;
                        newInfo.nameLabel.color = sprite.NameColor;
                    }
                }
            }
            else
            {
                if (newInfo.nameLabel.text != sprite.VSName)
                {
                    newInfo.nameLabel.text = sprite.VSName;
                    newInfo.nameLabel.color = sprite.NameColor;
                }
            }
        }

        if (newInfo.lifeBar)
        {
            newInfo.lifeBar.fillAmount = (float)(sprite.VLife / sprite.VLifeMax);
        }

        // When bit 8192 is set in BuffStatus, the extra sprite is attached. This has to come after
        // the Add above, because ShowJueXingSprite finds the entry by RoleID.
        if ((8192 & sprite.MData.BuffStatus) != 0)
        {
            ShowJueXingSprite(sprite);
        }

    }

    /// <summary>
    /// Called on life changes. Without an entry it creates one only when forceShow is true. With an
    /// entry it fills in missing widgets and refreshes the fill, hide time and name.
    /// </summary>
    public void UpdateMonsterLife(MonsterSprite sprite, bool forceShow)
    {
        if (sprite == null || sprite.VLife <= 0)
        {
            return;
        }

        MonsterHeadInfo info = null;
        if (!mActiveHeadInfos.TryGetValue(sprite.RoleID, out info))
        {
            if (forceShow)
            {
                this.ShowMonsterInfo(sprite);
            }

            return;
        }

        if (info.nameLabel == null)
        {
            info.nameLabel = GetAvaliableNameLabel(sprite.ExtensionID);
        }

        // A bar is added later only on a forced update. Otherwise a monster that missed a bar when
        // the pool was empty stays without one.
        if (!info.lifeBar && sprite.MonsterType != MonsterTypes.CaiJiByTime)
        {
            if (forceShow)
            {
                info.lifeBar = GetAvaliableLifeBar(sprite);
            }
        }

        // The hide time is refreshed only when the entry has a bar. For a monster shown at 10 and
        // updated at 13, hiding moves from 15 to 18.
        if (info.lifeBar)
        {
            info.lifeBar.fillAmount = (float)(sprite.VLife / sprite.VLifeMax);

            //只要设置过BOSS，稀有怪物，采集怪物的血条都要一直显示
            if (sprite.MonsterType == MonsterTypes.Boss ||
                sprite.MonsterType == MonsterTypes.Rarity ||
                sprite.MonsterType == MonsterTypes.BloodCastleGateAndCrystal ||
                sprite.MonsterType == MonsterTypes.BingBoss ||
                sprite.MonsterType == MonsterTypes.HuoBoss ||
                sprite.MonsterType == MonsterTypes.LangHunTower ||
                sprite.MonsterType == MonsterTypes.CaiJiByTime ||
                sprite.MData.MasterRoleID == Global.Data.roleData.RoleID ||
                sprite.MonsterType == MonsterTypes.TieXueBingBoss ||
                sprite.MonsterType == MonsterTypes.TieXueHuoBossBoss ||
                sprite.MonsterType == MonsterTypes.ZhanMengZhanChangBoss ||
                (sprite.MonsterType == MonsterTypes.JunQi
                    && Global.GetMapSceneUIClass(-1) == SceneUIClasses.ZhanMengZhanChang
                    || sprite.MData.MasterRoleID > 0))
            {
                info.hideTime = Mathf.Infinity;
            }
            else
            {
                info.hideTime = Time.time + 5.0f; // 5秒后会隐藏头顶信息
            }
        }

        if (info.nameLabel != null)
        {
            if (Global.GetMapSceneUIClass(-1) == SceneUIClasses.ZhanMengZhanChang)
            {
                //这里要区分军旗和塔还有神饼宝箱的名称
                int nFightTargetType = Global.GetFightTargetType(sprite, false, Global.Data.GameScene.CurrentMapData.PKMode);

                if (sprite.MonsterType == MonsterTypes.JunQi)
                {
                    if (-1 == nFightTargetType)
                    {
                        info.nameLabel.text = Localization.Get("STR_DIFANGZHANQI1776");
                    }
                    else
                    {
                        info.nameLabel.text = Localization.Get("STR_WOFANGZHANQI1777");
                    }
                    info.nameLabel.color = sprite.NameColor;
                }
                else if (sprite.MonsterType == MonsterTypes.LangHunTower)
                {
                    if (-1 == nFightTargetType)
                    {
                        info.nameLabel.text = Localization.Get("STR_DIFANGSHUIJING371");
                    }
                    else
                    {
                        info.nameLabel.text = Localization.Get("STR_WOFANGSHUIJING369");
                    }
                    info.nameLabel.color = sprite.NameColor;
                }
                else if (sprite.MonsterType == MonsterTypes.BingBoss ||
                           sprite.MonsterType == MonsterTypes.HuoBoss)
                {
                    if (-1 == nFightTargetType)
                    {
                        info.nameLabel.text = Localization.Get("STR_DIFANGJIANTA1778");
                    }
                    else
                    {
                        info.nameLabel.text = Localization.Get("STR_WOFANGJIANTA1779");
                    }

                    info.nameLabel.color = sprite.NameColor;
                }
                else
                {
                    if (info.nameLabel.text != sprite.VSName)
                    {
                        info.nameLabel.text = sprite.VSName;
                    }
                    info.nameLabel.color = sprite.NameColor;
                }
            }
            else
            {
                // Outside ZhanMengZhanChang only the text is refreshed. The color set at first
                // show is left as it was.
                if (info.nameLabel.text != sprite.VSName)
                {
                    info.nameLabel.text = sprite.VSName;
                }
            }
        }
    }

    // 更新头顶的偏移
    public void UpdateYOffset(GSprite sprite)
    {
        MonsterHeadInfo info = null;
        if (mActiveHeadInfos.TryGetValue(sprite.RoleID, out info))
        {
            info.OffectY = GetYOffset(sprite.The3DGameObject, info.limitMaxHight);
        }
    }

    // 更新血条颜色，怪物血条，队友血条，BOSS血条，PK的时候敌方血条
    public void UpdateLifeBarStyle(GSprite sprite)
    {
        MonsterHeadInfo info = null;
        if (mActiveHeadInfos.TryGetValue(sprite.RoleID, out info))
        {
            SetLifebarStyle(info.lifeBar, sprite);
        }
    }

    /// <summary>
    /// The height is the top of the first renderer's bounds above the object's root, clamped to 1.5
    /// to 4.0, or to 1.5 to 10.0 when limitMaxHight is false. For example, a top at 6.3 over a root
    /// at 1.0 gives 5.3, which becomes 4.0 when limited and stays 5.3 otherwise. With no object, or
    /// no renderer, the height is 2.2.
    /// </summary>
    private float GetYOffset(GameObject g, bool limitMaxHight = true)
    {
        if (false == g)
        {
            return 2.2f;
        }

        SkinnedMeshRenderer smr = g.GetComponentInChildren<SkinnedMeshRenderer>();
        if (smr)
        {
            Bounds b = smr.bounds;
            float max_height = b.max.y - g.transform.position.y;
            max_height = Mathf.Clamp(max_height, 1.5f, limitMaxHight == true ? 4.0f : 10.0f);
            return max_height;
        }

        // The MeshRenderer lookup also searches inactive children, while the SkinnedMeshRenderer
        // lookup above does not.
        MeshRenderer m = g.GetComponentInChildren<MeshRenderer>(true);
        if (m)
        {
            Bounds b = m.bounds;
            float max_height = b.max.y - g.transform.position.y;
            max_height = Mathf.Clamp(max_height, 1.5f, limitMaxHight == true ? 4.0f : 10.0f);
            return max_height;
        }

        return 2.2f;
    }

    private void SetLifebarStyle(NHUDBloodBar lifebar, GSprite sprite)
    {
        if (!lifebar)
        {
            return;
        }

        // This boss group leaves out BloodCastleGateAndCrystal, battle flags and summoned
        // monsters, which GetAvaliableLifeBar counts as boss-like. Those still get the non-boss
        // foreground here.
        bool isBossOrRarity = sprite.MonsterType == MonsterTypes.Boss
                                || sprite.MonsterType == MonsterTypes.Rarity || sprite.MonsterType == MonsterTypes.LangHunTower
                                || sprite.MonsterType == MonsterTypes.BingBoss || sprite.MonsterType == MonsterTypes.HuoBoss
                                || sprite.MonsterType == MonsterTypes.TieXueBingBoss || sprite.MonsterType == MonsterTypes.TieXueHuoBossBoss || sprite.MonsterType == MonsterTypes.ZhanMengZhanChangBoss;
        // Any BloodColor other than these three leaves the current foreground sprite unchanged.
        if (sprite.BloodColor == BloodColorStyle.Self)
        {
            lifebar.foregroundSpriteName = isBossOrRarity ? "ZiJiXueTiao" : "ZiJiZhaoHanShouXueTiao";
        }
        else if (sprite.BloodColor == BloodColorStyle.Teamate)
        {
            lifebar.foregroundSpriteName = isBossOrRarity ? "DuiWuXueTiao" : "DuiYouZhaoHanShouXueTiao";
        }
        else if (sprite.BloodColor == BloodColorStyle.Enemy)
        {
            lifebar.foregroundSpriteName = isBossOrRarity ? "BOSSXueTiao" : "XiaoGuaiXueTiao";
        }
    }

    /// <summary>
    /// 获得一个可用的宠物头顶名字
    /// </summary>
    private NHUDLabel GetPetAvaliableLabel()
    {
        NHUDLabel label = null;
        if (mUsablePetHUDLabels.Count > 0)
        {
            label = mUsablePetHUDLabels[mUsablePetHUDLabels.Count - 1];
            label.enabled = true;
            mUsablePetHUDLabels.RemoveAt(mUsablePetHUDLabels.Count - 1);
        }
        return label;
    }

    /// <summary>
    /// 获得一个宠物头顶信息
    /// </summary>
    private MonsterHeadInfo GetPetHeadInfo()
    {
        MonsterHeadInfo info = null;
        if (mPetInfoPool.Count > 0)
        {
            info = mPetInfoPool[mPetInfoPool.Count - 1];
            mPetInfoPool.RemoveAt(mPetInfoPool.Count - 1);
        }
        else
        {
            info = new MonsterHeadInfo();
        }
        return info;
    }


    /// <summary>
    /// 释放一个宠物头顶的信息
    /// </summary>
    private void ReleasePetHeadInfo(MonsterHeadInfo headInfo)
    {
        if (null == headInfo)
        {
            return;
        }

        if (headInfo.nameLabel)
        {
            headInfo.nameLabel.enabled = false;
            mUsablePetHUDLabels.Add(headInfo.nameLabel);
            headInfo.nameLabel = null;
        }

        headInfo.anchor = null;
        mPetInfoPool.Add(headInfo);
    }

    /// 获得一个可用的血条
    private NHUDBloodBar GetAvaliableLifeBar(GSprite sprite)
    {
        if (null == sprite)
        {
            return null;
        }

        NHUDBloodBar lifeBar = null;
        if (mLifeBarPool.Count > 0)
        {
            lifeBar = mLifeBarPool[mLifeBarPool.Count - 1];
            mLifeBarPool.RemoveAt(mLifeBarPool.Count - 1);
        }

        bool isBossOrRarity = sprite.MonsterType == MonsterTypes.Rarity
            || sprite.MonsterType == MonsterTypes.Boss
            || sprite.MonsterType == MonsterTypes.BingBoss
            || sprite.MonsterType == MonsterTypes.HuoBoss
            || sprite.MonsterType == MonsterTypes.LangHunTower
            || sprite.MonsterType == MonsterTypes.BloodCastleGateAndCrystal
            || sprite.MonsterType == MonsterTypes.TieXueBingBoss
            || sprite.MonsterType == MonsterTypes.TieXueHuoBossBoss
            || sprite.MonsterType == MonsterTypes.ZhanMengZhanChangBoss
            || (sprite.MonsterType == MonsterTypes.JunQi
                && Global.GetMapSceneUIClass(-1) == SceneUIClasses.ZhanMengZhanChang);

        MonsterSprite monsterSprite = sprite as MonsterSprite;
        if (monsterSprite != null && monsterSprite.MData.MasterRoleID > 0)
        {
            isBossOrRarity = true;
        }

        if (!lifeBar)
        {
            if (isBossOrRarity)
            {
                lifeBar = NHUDBloodBar.AddChild(this.nameTextPanel.cachedTransform);
                lifeBar.atlas = this.lifeBarAtlas;
                lifeBar.backgroundSpriteName = "GuanWuXueTiaoDi";
            }
        }

        if (lifeBar)
        {
            lifeBar.enabled = true;
            // Styling happens here on every hand-out, so a reused bar does not keep the previous
            // target's colors.
            this.SetLifebarStyle(lifeBar, sprite);
        }
        return lifeBar;
    }

    // 获得一个可用的怪物名字
    private NHUDLabel GetAvaliableNameLabel(int monsterID)
    {
        int inUsedNumber;
        if (maxNumDic.TryGetValue(monsterID, out inUsedNumber))
        {
            if (inUsedNumber >= MaxMonsterNameCount)
            {
                return null;
            }
        }
        else
        {
            maxNumDic.Add(monsterID, 0);
        }

        if (mUsableHUDLabels.Count == 0)
        {
            return null;
        }

        NHUDLabel hudNameLabel = mUsableHUDLabels[mUsableHUDLabels.Count - 1];
        mUsableHUDLabels.RemoveAt(mUsableHUDLabels.Count - 1);
        // When the ID was just added, inUsedNumber is 0 from the failed TryGetValue, so the first
        // label makes the count 1.
        ++inUsedNumber;
        maxNumDic[monsterID] = inUsedNumber;

        if (null != hudNameLabel)
        {
            hudNameLabel.enabled = true;
        }
        return hudNameLabel;
    }

    // 获得一个头部信息
    private MonsterHeadInfo GetMonsterHeadInfo()
    {
        MonsterHeadInfo info = null;
        if (mHeadInfoPool.Count > 0)
        {
            info = mHeadInfoPool[mHeadInfoPool.Count - 1];
            mHeadInfoPool.RemoveAt(mHeadInfoPool.Count - 1);
        }
        else
        {
            info = new MonsterHeadInfo();
        }
        return info;
    }

    // 释放血条
    private void ReleaseLifeBar(NHUDBloodBar lifeBar)
    {
        if (mLifeBarPool.Count >= MaxMonsterBloodBarCount)
        {
            GameObject.Destroy(lifeBar.gameObject);
            return;
        }

        mLifeBarPool.Add(lifeBar);
        lifeBar.enabled = false;
        lifeBar.cachedTransform.localPosition = MonsterHeadInfo.InitPosVector3;
    }

    /// <summary>
    /// Lowers the count for monsterID, then clears and disables the label and pushes it back onto
    /// the shared pool. The count is lowered only when the ID is still in maxNumDic.
    /// </summary>
    private void ReleaseNameLabel(int monsterID, NHUDLabel label)
    {
        int inUsedNumber;
        if (maxNumDic.TryGetValue(monsterID, out inUsedNumber))
        {
            --inUsedNumber;
            maxNumDic[monsterID] = inUsedNumber;
        }

        if (null != label)
        {
            label.text = string.Empty;
            label.enabled = false;
        }

        mUsableHUDLabels.Add(label);
    }

    /// <summary>
    /// Returns the name label, life bar and extra sprite to their pools and clears the anchor.
    /// Callers decide whether the entry itself goes back to mHeadInfoPool.
    /// </summary>
    private void ReleaseHeadInfo(MonsterHeadInfo headInfo)
    {
        if (headInfo.nameLabel)
        {
            this.ReleaseNameLabel(headInfo.monsterID, headInfo.nameLabel);
            headInfo.nameLabel = null;
        }

        if (headInfo.lifeBar)
        {
            this.ReleaseLifeBar(headInfo.lifeBar);
            headInfo.lifeBar = null;
        }

        if (headInfo.jueXingSprite)
        {
            this.ReleaseJueXingSprite(headInfo.jueXingSprite);
            headInfo.jueXingSprite = null;
        }
        headInfo.anchor = null;
    }

    /// <summary>
    /// Takes the last pooled extra sprite, or returns null when all are in use. No new sprite is
    /// built.
    /// </summary>
    private NHUDSprite GetAvaliableSprite()
    {
        if (mSpritePool.Count == 0)
        {
            return null;
        }

        NHUDSprite jueXingSprite = mSpritePool[mSpritePool.Count - 1];
        mSpritePool.RemoveAt(mSpritePool.Count - 1);

        if (null != jueXingSprite)
        {
            jueXingSprite.enabled = true;
        }
        return jueXingSprite;
    }

    /// <summary>
    /// Works only on a live monster that already has an entry under RoleID. It attaches a sprite if
    /// the entry has none and makes sure that sprite is enabled.
    /// </summary>
    public void ShowJueXingSprite(MonsterSprite sprite)
    {
        if (sprite == null || null == sprite.The3DGameObject || sprite.VLife <= 0)
        {
            return;
        }

        MonsterHeadInfo info = null;
        if (mActiveHeadInfos.TryGetValue(sprite.RoleID, out info))
        {
            if (!info.jueXingSprite)
            {
                info.jueXingSprite = GetAvaliableSprite();
            }

            if (info.jueXingSprite)
            {
                info.jueXingSprite.enabled = true;
            }
            return;
        }
    }

    /// <summary>
    /// Uses the same liveness check as ShowJueXingSprite. A dead monster's sprite is freed by
    /// LateUpdate's cleanup instead.
    /// </summary>
    public void ReleaseJueXingSprite(MonsterSprite sprite)
    {
        if (sprite == null || null == sprite.The3DGameObject || sprite.VLife <= 0)
        {
            return;
        }

        MonsterHeadInfo info = null;
        if (mActiveHeadInfos.TryGetValue(sprite.RoleID, out info))
        {
            this.ReleaseJueXingSprite(info.jueXingSprite);
            info.jueXingSprite = null;
            return;
        }
    }
    /// <summary>
    /// Keeps at most MaxMonsterBloodBarCount sprites pooled and destroys any beyond that.
    /// </summary>
    private void ReleaseJueXingSprite(NHUDSprite jueXingSprite)
    {
        if (!jueXingSprite)
        {
            return;
        }

        if (mSpritePool.Count >= MaxMonsterBloodBarCount)
        {
            GameObject.Destroy(jueXingSprite.gameObject);
            return;
        }

        mSpritePool.Add(jueXingSprite);
        jueXingSprite.enabled = false;
        jueXingSprite.cachedTransform.localPosition = MonsterHeadInfo.InitPosVector3;
    }

    // 更新位置
    void LateUpdate()
    {
        DictionaryView<int, MonsterHeadInfo>.Enumerator monsterHeadInfoEnumerator = mActiveHeadInfos.GetEnumerator();
        while (monsterHeadInfoEnumerator.MoveNext())
        {
            KeyValuePair<int, MonsterHeadInfo> info = monsterHeadInfoEnumerator.Current;
            MonsterHeadInfo headInfo = info.Value;

            // Entries whose anchor was destroyed or whose hide time has passed are queued for
            // removal rather than removed, so the dictionary is not changed while it is being
            // enumerated.
            if (!headInfo.anchor || Time.time >= headInfo.hideTime)
            {
                mTempRemoveList.Add(headInfo);
                continue;
            }

            GSprite thesprite = ObjectsManager.FindSprite(monsterHeadInfoEnumerator.Current.Key);

            if (thesprite == null || thesprite.VLife <= 0)
            {
                mTempRemoveList.Add(headInfo);
                continue;
            }

            if (mEnableMonsterHUD == false)
            {
                // While the monster HUD is off, widgets are parked off screen each frame. They
                // stay enabled and pooled with their entries.
                headInfo.InternalUpdatePosition(new Vector3(2000, -2000, 0));
            }
            else
            {
                headInfo.UpdatePosition();
            }

        }

        if (mTempRemoveList.Count > 0)
        {
            for (int i = 0; i < mTempRemoveList.Count; ++i)
            {
                mActiveHeadInfos.Remove(mTempRemoveList[i].roleID);
                this.ReleaseHeadInfo(mTempRemoveList[i]);
            }

            // Unlike the pet cleanup below, monster entries are pushed back to mHeadInfoPool here,
            // after ReleaseHeadInfo has freed their widgets.
            mHeadInfoPool.AddRange(mTempRemoveList);
            mTempRemoveList.Clear();
        }

        #region 队长头顶宠物名字
        if (null != LeaderPet)
        {
            if (null != LeaderPet.anchor && mEnableLeaderPetHUD)
            {
                LeaderPet.UpdatePosition();
            }
            else
            {
                // Kept parked every frame while no pet is attached or the HUD is switched off.
                LeaderPet.nameLabel.enabled = false;
                LeaderPet.nameLabel.gameObject.transform.localPosition = MonsterHeadInfo.InitPosVector3;
            }
        }
        #endregion

        // 更新宠物
        DictionaryView<ulong, MonsterHeadInfo>.Enumerator it = mActivePetInfos.GetEnumerator();
        while (it.MoveNext())
        {
            KeyValuePair<ulong, MonsterHeadInfo> info = it.Current;
            MonsterHeadInfo headInfo = info.Value;

            if (!headInfo.anchor)
            {
                mTempRemoveList.Add(headInfo);
                continue;
            }

            var thesprite = ObjectsManager.FindPet(it.Current.Key);

            if (thesprite == null || thesprite.MasterSprite == null)
            {

                mTempRemoveList.Add(headInfo);
                continue;
            }

            // Entries hidden by a flag are left where HidePetHUD parked them. They are not
            // repositioned and do not retry for a label.
            if (thesprite.MasterSprite.RoleID == Global.Data.RoleID && !mEnableLeaderPetHUD)
            {
                continue;
            }

            if (thesprite.MasterSprite.RoleID != Global.Data.RoleID && !mEnableOtherPetHUD)
            {
                continue;
            }

            if (null == headInfo.nameLabel)
            {
                // Pets that found the label pool empty when shown try again here every frame,
                // until ReleasePetHeadInfo frees a label.
                headInfo.nameLabel = GetPetAvaliableLabel();
                if (headInfo.nameLabel)
                {
                    headInfo.nameLabel.text = headInfo.PetName;
                }
            }

            headInfo.UpdatePosition();
        }

        if (mTempRemoveList.Count > 0)
        {
            // The scratch list was cleared after the monster phase, so it now holds only pet
            // entries. ReleasePetHeadInfo returns each one to mPetInfoPool.
            for (int i = 0; i < mTempRemoveList.Count; ++i)
            {
                mActivePetInfos.Remove(mTempRemoveList[i].petID);
                ReleasePetHeadInfo(mTempRemoveList[i]);
            }

            mTempRemoveList.Clear();
        }
    }

    /// <summary>
    /// Parks every active monster entry once. LateUpdate repeats this each frame while the monster
    /// flag stays off.
    /// </summary>
    private void HideMonsterHUD()
    {
        DictionaryView<int, MonsterHeadInfo>.Enumerator monsterHeadInfoEnumerator = mActiveHeadInfos.GetEnumerator();
        while (monsterHeadInfoEnumerator.MoveNext())
        {
            monsterHeadInfoEnumerator.Current.Value.InternalUpdatePosition(new Vector3(2000, -2000, 0));
        }
    }

    /// <summary>
    /// Parks entries whose owner matches a flag that is now off. Entries whose pet or master cannot
    /// be found are left for LateUpdate to retire.
    /// </summary>
    private void HidePetHUD()
    {
        DictionaryView<ulong, MonsterHeadInfo>.Enumerator it = mActivePetInfos.GetEnumerator();
        while (it.MoveNext())
        {
            KeyValuePair<ulong, MonsterHeadInfo> info = it.Current;

            var thesprite = ObjectsManager.FindPet(info.Key);

            if (thesprite == null || thesprite.MasterSprite == null)
            {
                continue;
            }

            if (thesprite.MasterSprite.RoleID == Global.Data.RoleID && !mEnableLeaderPetHUD)
            {
                it.Current.Value.InternalUpdatePosition(new Vector3(2000, -2000, 0));
                continue;
            }

            if (thesprite.MasterSprite.RoleID != Global.Data.RoleID && !mEnableOtherPetHUD)
            {
                it.Current.Value.InternalUpdatePosition(new Vector3(2000, -2000, 0));
                continue;
            }
        }
    }
}
