/*
 * Drives a full-screen skill window with three tabs, tracked by currentTag as "1" (config, with
 * the skill bar), "2" (upgrade) and "3" (awakening), over a list of main skills that each own
 * child skills, plus one normal skill. OnUILoadFinish clones one item per ID in the static
 * skillIDList into the Pos slots, registers the items in mainSkillList and childSkillList, and
 * opens tab 1. From then on each selection stores its ID in mCurSkill and redraws the panel of the
 * current tab. On tabs 1 and 2 it also previews the skill on the 3D role model through
 * actionQueue, which Update advances clip by clip. Button handlers send requests to the game
 * server, and the answers routed in RegisterSocketEvent repaint items, Hongdian markers and the
 * open panel; static checks such as CheckSkillMenuRedDot give marker state without an open window,
 * using the same static ID list and normal-skill ID.
 */
using AldaRix.GameEngine;
using AldaRix.GameEngine.GameCore;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using AldaRix.Common;
using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Instance state lives only while the window is loaded, and Close clears most of it. skillIDList,
/// nNormalSkill and mainSkillAwakeList are static, so they outlast the window and are shared with
/// the static marker checks.
/// </summary>
public class SkillUILogic : SelroRel
{
    /// <summary>
    /// 注册网络通信处理函数: the answers to raising, activating and awakening skills and to setting a skill in a
    /// bar's key reach the window while it is open.
    /// </summary>
    protected override void RegisterSocketEvent()
    {
        base.RegisterSocketEvent();
        // Each of these payloads is deserialized from the whole byte array, starting at offset 0.
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_UPSKILLLEVEL, e => RefreshUpgradeSkill(DataHelperEx.BytesToObject<Server.Data.SCSkillLevelUp>(e.bytesData, 0, e.bytesData.Length)));
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_ACTIVE_SKILL, e => RefreshActiveSkill(DataHelperEx.BytesToObject<Server.Data.SkillData>(e.bytesData, 0, e.bytesData.Length)));
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_ACTIVE_TALENT, e => ActiveSkillTalent(DataHelperEx.BytesToObject<Server.Data.SkillData>(e.bytesData, 0, e.bytesData.Length)));
        // The bar-change answer's payload is not read; the handler only repaints from the role
        // data.
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_ZHANHUN_SCHEME_SKILL, e => SwitchSkillRespond());
        // The awaken answer comes as three text fields: a success flag, where any value above 0
        // counts as success, then the skill ID, then the awakening progress after the attempt.
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_UPSKILLAWAKE, e => AwakeRespond(Global.SafeConvertToInt32(e.fields[0]) > 0, Global.SafeConvertToInt32(e.fields[1]), Global.SafeConvertToInt32(e.fields[2])));
    }

    #region 枚举的初始化重载
    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_SkillUI;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    /// <summary>
    /// Binds controls by the name constants. A lookup given a panel searches only under that panel,
    /// so the single name "CostMoney" yields m_CostMoney in UpgradePanel and m_ACostMoney in
    /// AwakePanel. SkillLevelUpOn is read as "level,VIP level": UpLevelLimit becomes false once the
    /// role's level or VIP level reaches its part, so "60,3" with level 50 and VIP 4 gives false,
    /// and a missing or one-part value leaves the field false. While limited, OneKey starts
    /// disabled; otherwise DengJiLimit is hidden. When Context.IsHaiwai is set, a ShowNetImage is
    /// added to the "Texture" sibling of SkillItem.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        //此处添加初始化代码
        base.InitializeComponent(bSuccess);

        m_Equip = GetTMButton(Equip);
        m_SkillLevel = GetLabel(SkillLevel);
        m_SkillName = GetLabel(SkillName);
        m_Attr1 = GetLabel(Attr1);
        m_Attr2 = GetLabel(Attr2);
        m_SkillDesc = GetLabel(SkillDesc);
        m_LevelAdd = GetLabel(LevelAdd);
        m_SkillCondition = GetLabel(SkillCondition);
        m_ActiveMoney = GetLabel(ActiveMoney);
        m_NormalLevel = GetLabel(NormalLevel);
        m_CDValue = GetLabel(CDValue);
        m_Pos0 = GetGameObject(Pos0);
        m_Pos1 = GetGameObject(Pos1);
        m_Pos2 = GetGameObject(Pos2);
        m_Pos3 = GetGameObject(Pos3);
        m_Pos5 = GetGameObject(Pos5);
        m_Pos4 = GetGameObject(Pos4);
        m_Pos6 = GetGameObject(Pos6);
        m_Pos7 = GetGameObject(Pos7);
        m_SkillItem = GetGameObject(SkillItem);
        m_FaYinItem = GetGameObject(FaYinItem);
        m_Role3DModal = GetGameObject(Role3DModal);
        m_ConfigTab = GetGameObject(ConfigTab);
        m_UpgradeTab = GetGameObject(UpgradeTab);
        m_AwakenTab = GetGameObject(AwakenTab);
        m_UpgradePanel = GetGameObject(UpgradePanel);
        m_ConfigPanel = GetGameObject(ConfigPanel);
        m_AwakePanel = GetGameObject(AwakePanel);
        m_Common1 = GetGameObject(Common1);
        m_TiHuanAoYi_effect = GetGameObject(TiHuanAoYi_effect);
        m_AoYiJiHuo_effect = GetGameObject(AoYiJiHuo_effect);
        m_JiNengShengJi_effect = GetGameObject(JiNengShengJi_effect);
        m_JiNengXuanZe = GetGameObject(JiNengXuanZe);
        m_JiNengManJi = GetGameObject(JiNengManJi);

        /********** UpgradePanel UI控件 Start **********/
        m_Upgrade = GetTMButton(Upgrade, m_UpgradePanel);
        m_CostMoney = GetLabel(CostMoney, m_UpgradePanel);
        m_CostGood = GetGameObject(CostGood, m_UpgradePanel);
        m_NormalSkill = GetGameObject(NormalSkill, m_UpgradePanel);
        m_ActiveBtn = GetTMButton(ActiveBtn, m_UpgradePanel);
        m_OneKey = GetTMButton(OneKey, m_UpgradePanel);
        /********** UpgradePanel UI控件 End **********/

        /********** AwakePanel UI控件 Start **********/
        m_ACostMoney = GetLabel(CostMoney, m_AwakePanel);
        m_AChengGongLv = GetLabel(AChengGongLv, m_AwakePanel);
        m_ASlider = GetSlider(ASlider, m_AwakePanel);
        m_AGrid = GetGrid(AGrid, m_AwakePanel);
        m_ACaiLiaoGrid = GetGrid(ACaiLiaoGrid, m_AwakePanel);
        m_AwakeBtn = GetTMButton(AwakeBtn, m_AwakePanel);
        m_AttrSumLabel = GetLabel(AttrSumLabel, m_AwakePanel);
        m_AwakeSkillName = GetLabel(AwakeSkillName, m_AwakePanel);
        m_AwakeSkillLevel = GetLabel(AwakeSkillLevel, m_AwakePanel);
        m_AttrSingleLabel = GetLabel(AttrSingleLabel, m_AwakePanel);
        m_NoAwakeDes1 = GetLabel(NoAwakeDes1, m_AwakePanel);
        m_NoAwakeDes2 = GetLabel(NoAwakeDes2, m_AwakePanel);
        m_NoAwakeDes3 = GetLabel(NoAwakeDes3, m_AwakePanel);
        m_NoAwakeSprite1 = GetSprite(NoAwakeSprite1, m_AwakePanel);
        m_NoAwakeSprite2 = GetSprite(NoAwakeSprite2, m_AwakePanel);
        m_NoAwakeSprite3 = GetSprite(NoAwakeSprite3, m_AwakePanel);
        m_AwakeScrollView = GetUIScrollView(AwakeScrollView, m_AwakePanel);
        m_AwakeScrollViewPanel = m_AwakeScrollView.gameObject.GetComponent<UIPanel>();
        m_NoAwakeObj = GetGameObject(ANoAwakeObj, m_AwakePanel);
        m_AwakeObj = GetGameObject(AwakeObj, m_AwakePanel);
        m_AwakeMaxObj = GetGameObject(AwakeMaxObj, m_AwakePanel);
        m_AwakeMaxTips = GetGameObject(AwakeMaxTips, m_AwakePanel);
        m_AwakeChengGongEffectPanel = GetGameObject(AwakeChengGongEffectPanel, m_AwakePanel);
        m_AwakeShiBaiEffectPanel = GetGameObject(AwakeShiBaiEffectPanel, m_AwakePanel);
        m_JiNengJueXing_effect = GetGameObject(JiNengJueXing_effect, m_AwakePanel);

        string temp = ConfigSystemParam.GetSystemParamByName("SkillLevelUpOn");
        if (!string.IsNullOrEmpty(temp))
        {
            string[] levels = temp.Split(',');
            if (levels.Length > 1)
            {
                GetLabel("DengJiLimit", m_UpgradePanel).text = string.Format(Localization.Get("STR_JIHUOJIZHIHOUKAI6716"), levels[0], levels[1]);
                GetLabel("DengJiLimit", m_UpgradePanel).overflowMethod = UILabel.Overflow.ResizeFreely;
                if (Global.Data.roleData.Level >= Global.SafeConvertToInt32(levels[0]) || Global.Data.roleData.VIPLevel >= Global.SafeConvertToInt32(levels[1]))
                {
                    UpLevelLimit = false;
                }
                else
                {
                    UpLevelLimit = true;
                }
            }
        }

        if (UpLevelLimit)
        {
            m_OneKey.isEnabled = false;
        }
        else
        {
            GetLabel("DengJiLimit", m_UpgradePanel).gameObject.SetActive(false);
        }
        /********** UpgradePanel UI控件 End **********/

        /********** ConfigPanel UI控件 Start **********/
        m_ConfigBtn = GetTMButton(ConfigBtn, m_ConfigPanel);
        m_ConfigNo = GetSprite(ConfigNo, m_ConfigPanel);
        m_Left = GetSprite(Left, m_ConfigPanel);
        m_Right = GetSprite(Right, m_ConfigPanel);
        m_ConfigList = GetGameObject(ConfigList, m_ConfigPanel);
        /********** ConfigPanel UI控件 End **********/

        m_AwakeBtn.MouseLeftButtonUp = ClickSkillAwake;

        if (Context.IsHaiwai)
        {
            Transform bgTexture = m_SkillItem.transform.parent.FindChild("Texture");
            if (bgTexture != null)
            {
                ShowNetImage bgImage = bgTexture.gameObject.AddComponent<ShowNetImage>();
                if (bgImage != null)
                {
                    bgImage.URL = "NetImages/GameRes/ResourcesImages/BeiJing.jpg";
                }
            }
        }
    }

    public static int MaxHP = 500;
          /// <summary>
          /// Reopening a window that is already open runs Close first, so its cleanup (Instance,
          /// camera, cached lists, preview sprite) happens before the layout loads again. The
          /// full-screen flag is set before base.Open. The skill camera is switched on here and off
          /// again in Close.
          /// </summary>
          public override void Open()
          {
              if (this.isOpen())
              {
                  this.Close();
              }

              m_bIsFullScreenUI = true;

              base.Open();

              this.LoadUIByPath(UIConst.UI_SKILL_PATH);
              OpenForm();
              UISceneManager.Instance.RoleSkillCamera.gameObject.SetActive(true);
              RalroTia.RalroTiaManager.Instance.PlaySound("INTERFACE_Mainmenu_OpenSkill");
          }

    /// <summary>
    /// Drops the static cache, so the next InitSkillIDList call rebuilds the ID list and rereads
    /// the normal-skill ID from the role data current at that moment. A MartialArtist list is
    /// rebuilt on every call anyway, but nNormalSkill is reread only after this reset.
    /// </summary>
    public static void ResetSkillData()
    {
        skillIDList = null;
        nNormalSkill = -1;
    }

    /// <summary>
    /// Runs two timers each frame. A pending target decoration counts down mDelayTime, which
    /// PlayAction sets to one second; the countdown uses Time.deltaTime rather than the deltaTime
    /// argument. The flag is cleared before loading, so the decoration loads once.
    /// </summary>
    public override void Update(float deltaTime)
    {
        if (mDelayTime > 0)
        {
            mDelayTime -= Time.deltaTime;
        }
        if (mDelayTime <= 0)
        {
            if (mDelayLoadDecoration)
            {
                mDelayLoadDecoration = false;
                loadTargetDecoration(mDelayMagicData, mDelayGo);
            }
        }
        // Advances the preview once the current upper clip's endTime passes. The head of
        // actionQueue is the action that just finished, so it is removed and the next one plays.
        // With a chain [A, B], A ends, then B plays and sets a new endTime; when B ends, the queue
        // is empty and the looping stand action plays. That action is never queued, so nothing
        // more fires until PlaySkill fills the queue. skeletonAnimation stays null until
        // PlayAction has run once.
        if (actionQueue.Count > 0 && skeletonAnimation != null && Time.time >= endTime)
        {
            actionQueue.RemoveAt(0);
            if (actionQueue.Count > 0)
            {
                PlayAction(actionQueue[0]);
            }
            else
            {
                if (defaultActionName == null)
                {
                    GetDefautAction();
                }
                PlayAction(defaultActionName);
            }
        }
    }

    /// <summary>
    /// Undoes what loading set up: the cameras are refreshed with true (OnUILoadFinish used false),
    /// the skill camera goes off and the static Instance is dropped.
    /// </summary>
    public override void Close()
    {
        if (UIManage.GetInstance().MainCamera != null)
        {
            UIManage.GetInstance().RefreshCameras(true);
        }

        UISceneManager.Instance.RoleSkillCamera.gameObject.SetActive(false);

        Instance = null;
        // The preview sprite and its TMAnimation are dropped together, so the next PlaySkill
        // builds a new pair for whatever model is loaded at that time.
        if (fakeSprite != null)
        {
            fakeSprite.Destroy();
            fakeSprite = null;
        }
        curTMAnimation = null;

        // mainSkillAwakeList is static. After this Clear, CheckAwakeSingleRedDot with
        // isTryGetValue true finds no entries and reports false until the window is loaded again.
        // AwakeAllRedDot uses AwakeLimit instead and is not affected.
        mainSkillTempList.Clear();
        mainSkillAwakeList.Clear();

        base.Close();

        // Hides any wait indicator still shown by ActiveTalent or SwitchSkillIcon when the window
        // closes.
        Super.HideNetWaiting();
    }

    /// <summary>
    /// Occupation 4 takes scheme 2 when MjsSkill is 2 and scheme 1 otherwise; every other
    /// occupation uses scheme 1. nCurScheme is the key into Global.Data.roleData.ZhanHunSchemes for
    /// the bar.
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        //更新职业天赋方案
        if (Global.Data.roleData.Occupation == 4)
        {
            if (Global.Data.roleData.MjsSkill == 2)
            {
                nCurScheme = 2;
            }
            else
            {
                nCurScheme = 1;
            }
        }
        else
        {
            nCurScheme = 1;
        }

        // Bonus levels are gathered before any item or panel reads guruSkillLevelDir.
        LoadGuruSkill();

        Instance = this;
        m_Equip.AudioName = UIAudioName.SpecailAudio;
        m_Equip.MouseLeftButtonUp = ActiveTalent;

        // Skill i goes into the object named Pos{i}; a missing slot is skipped, so IDs beyond the
        // slots in the layout get no item. The slot's first child is its level label. That label
        // is stored in skill2LevelLabel before ProcessSkillItem runs, because ProcessSkillItem
        // reads the entry.
        InitSkillIDList();
        for (int i = 0; i < skillIDList.Count; i++)
        {
            MagicInfoVO info = ConfigVO<MagicInfoVO>.Instance.GetData(skillIDList[i]);
            GameObject go = GetGameObject(string.Format("Pos{0}", i));
            if (go != null)
            {
                UILabel level = go.transform.GetChild(0).GetComponent<UILabel>();

                skill2LevelLabel[skillIDList[i]] = level;
                GameObject item = NGUITools.AddChild(go, m_SkillItem);
                // The clone is named by skill ID. ProcessSkillItem also renames the main icon and
                // each child to their IDs, because the click handlers parse those names with
                // int.Parse.
                item.name = info.ID.ToString();
                item.SetActive(true);
                ProcessSkillItem(item, info.ID);
            }
        }
        // Each of the three effects gets its Renderer wrappers once here, before AddChild later
        // moves the effects under items.
        ProcessMeshRender(m_TiHuanAoYi_effect);
        ProcessMeshRender(m_AoYiJiHuo_effect);
        ProcessMeshRender(m_JiNengShengJi_effect);

        // One selection effect is cloned under the window's panel; SetChooseEffect reparents this
        // single instance to whatever is selected.
        m_JiNengXuanZe_effect = NGUITools.AddChild(m_aTMPanel.gameObject, m_JiNengXuanZe);

        // InitLeftMenu opens tab 1, which paints all items and selects the first main skill, so
        // skillIDList must be non-empty and its first ID must have a slot. The awake-state list is
        // cleared after that and then reseeded with false for every ID using Add, so each ID in
        // skillIDList must be distinct.
        InitLeftMenu();
        InitUpgradePanel();
        InitConfigPanel();
        ProcessSkillState(true);
        // Ties the skill camera's activity to the panel's visibility through OnUIVisible.
        aTmUIPanel.Callback += this.OnUIVisible;
        mainSkillAwakeList.Clear();
        // Tab markers come from the static checks. ResetAllHongDian then hides every item marker,
        // since tab 1 shows none.
        GetGameObject(Hongdian, m_UpgradeTab).SetActive(CheckSkillMenuHongDian());
        GetGameObject(Hongdian, m_AwakenTab).SetActive(AwakeAllRedDot());
        ResetAllHongDian();

        if (UIManage.GetInstance().MainCamera != null)
        {
            UIManage.GetInstance().RefreshCameras(false);
        }

        for (int i = 0; i < skillIDList.Count; i++)
        {
            MagicInfoVO info = ConfigVO<MagicInfoVO>.Instance.GetData(skillIDList[i]);
            mainSkillAwakeList.Add(info.ID, false);
        }

        // The awaken tab button shows only while the SkillAwark function is open.
        m_AwakenTab.SetActive(GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.SkillAwark, false));
	
    }

    private void OnUIVisible(bool flag)
    {
        UISceneManager.Instance.RoleSkillCamera.gameObject.SetActive(flag);
    }

    #endregion

    /// <summary>
    /// Set in OnUILoadFinish and cleared in Close, so it is non-null only while the layout is
    /// loaded.
    /// </summary>
    public static SkillUILogic Instance = null;

    /// <summary>
    /// 大师技能升级显示页
    /// </summary>
    private void LoadGuruSkill()
    {
        // Rebuilt from scratch on every load. Only talents whose TianFuPropertyVO has EffectType 3
        // count; the properties for the talent's nPoint map a skill ID, written as text, to a
        // bonus level. Bonuses for the same skill add up: talents giving {"1001": 2} and {"1001":
        // 1.0} leave 1001 mapped to 3.
        guruSkillLevelDir.Clear();

        if (Global.Data.roleData.guruTalentData != null)
        {
            List<Server.Data.GuruTalent_TalentSkillInfo> lstInfo = Global.Data.roleData.guruTalentData.DetailInfo;
            if (lstInfo != null && lstInfo.Count > 0)
            {
                for (int i = 0; i < lstInfo.Count; i++)
                {
                    if (lstInfo[i] == null)
                    {
                        continue;
                    }
                    //获取天赋信息
                    TianFuPropertyVO tianfuvo = TianFuPropertyVO.GetTianFuProper(lstInfo[i].nTalentSkillID);
                    if (tianfuvo == null || tianfuvo.EffectType != 3)
                    {
                        continue;
                    }
                    //获取天赋技能增伤信息
                    Dictionary<string, float> dicProper = tianfuvo.GetPropertyDirByLevel(lstInfo[i].nPoint);
                    if (dicProper != null && dicProper.Count > 0)
                    {
                        Dictionary<string, float>.Enumerator dicEmt = dicProper.GetEnumerator();
                        int skillID = -1;
                        int addLV = -1;
                        int currLV = 0;
                        while (dicEmt.MoveNext())
                        {
                            // Keys must be integer text, because int.Parse throws otherwise. The
                            // value is cast to int, so 1.9 becomes 1.
                            skillID = int.Parse(dicEmt.Current.Key);
                            addLV = (int)(dicEmt.Current.Value);
                            currLV  = 0;

                            if (guruSkillLevelDir.TryGetValue(skillID, out currLV))
                            {
                                guruSkillLevelDir[skillID] = currLV + addLV;
                            }
                            else
                            {
                                guruSkillLevelDir.Add(skillID, addLV);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// mainSkillList maps a main skill ID to its cloned item, and childSkillList maps a child skill
    /// ID to its object inside an item. ProcessSkillItem fills both, and every lookup by mCurSkill
    /// relies on them.
    /// </summary>
    private Dictionary<int, GameObject> mainSkillList = new Dictionary<int, GameObject>();
    private Dictionary<int, GameObject> childSkillList = new Dictionary<int, GameObject>();

    /// <summary>
    /// Used on the upgrade tab. Item markers follow checkSingleHongDian, and the normal skill's
    /// marker is its third transform child.
    /// </summary>
    void CheckAllHongDian()
    {
        foreach (var item in mainSkillList)
        {
            CheckHongDian(item.Value, item.Key);
        }
        m_NormalSkill.transform.GetChild(2).gameObject.SetActive(checkSingleHongDian(nNormalSkill));
    }

    /// <summary>
    /// Hides every item marker, including the normal skill's. Tabs 1 and 3 call it, and tab 3 then
    /// paints its own awake markers.
    /// </summary>
    void ResetAllHongDian()
    {
        foreach (var item in mainSkillList)
        {
            ResetHongDian(item.Value, item.Key);
        }
        m_NormalSkill.transform.GetChild(2).gameObject.SetActive(false);
    }

    /// <summary>
    /// Hides the main marker (the parent of the MainHongdian texture) and the Hongdian object of
    /// each child, finding each child by its ID name.
    /// </summary>
    void ResetHongDian(GameObject go, int mainSkillID)
    {
        if (null == go)
        {
            return;
        }

        SkillActVO svo = ConfigVO<SkillActVO>.Instance.GetData(mainSkillID);
        GetUITexture("MainHongdian", go).transform.parent.gameObject.SetActive(false);
        
        for (int i = 0; i < svo.ChildSkill.Count; i++)
        {
            GameObject item = GetGameObject(svo.ChildSkill[i].ToString(), go);
            GetGameObject(Hongdian, item).SetActive(false);
        }
    }

    /// <summary>
    /// Locked main skills show no markers. Otherwise the main marker and each child's third
    /// transform child follow checkSingleHongDian for that ID.
    /// </summary>
    void CheckHongDian(GameObject go, int mainSkillID)
    {
        if (null == go)
        {
            return;
        }

        SkillActVO svo = ConfigVO<SkillActVO>.Instance.GetData(mainSkillID);

        if (svo.Lock)
        {
            ResetHongDian(go, mainSkillID);
            return;
        }
        bool hongdian = checkSingleHongDian(mainSkillID);
        GetUITexture("MainHongdian", go).transform.parent.gameObject.SetActive(hongdian);

        //这里必须作检测是技能没有子技能的情况,若没有childrenskill, ChildSkill=null
        if (svo.ChildSkill != null)
        {
            for (int i = 0; i < svo.ChildSkill.Count; i++)
            {
                hongdian = checkSingleHongDian(svo.ChildSkill[i]);
                GetGameObject(svo.ChildSkill[i].ToString(), go).transform.GetChild(2).gameObject.SetActive(hongdian);
            }
        }

    }

    /// <summary>
    /// Decides whether a skill can be acted on now. An unlearned skill qualifies only when it is
    /// activated by hand (AutoStart 0) and meets every requirement: main task, role level, the main
    /// skill learned and at MainSLevel, goods count and Money1. An unlearned skill whose AutoStart
    /// is not 0 falls through to false, and so does any learned child skill.
    /// </summary>
    static bool checkSingleHongDian(int skillID)
    {
        SkillActVO svo = ConfigVO<SkillActVO>.Instance.GetData(skillID);
        Server.Data.SkillData sd = SkillManager.GetSkillDataByID(skillID);
        MagicInfoVO minfo = ConfigVO<MagicInfoVO>.Instance.GetData(skillID);
        if (sd == null) //未学习
        {
            if (minfo.AutoStart == 0)  //判断是否是自动激活技能
            {
                if (svo.NeedTask > Global.Data.roleData.CompletedMainTaskID)
                {
                    return false;
                }

                if (svo.NeedLevel > Global.Data.roleData.Level)
                {
                    return false;
                }

                // A child skill (MainSkillID not 0) also needs its main skill learned and at least
                // at MainSLevel.
                if (svo.MainSkillID != 0)
                {
                    Server.Data.SkillData mainSkillData = SkillManager.GetSkillDataByID(svo.MainSkillID);
                    if (mainSkillData == null)
                    {
                        return false;
                    }
                    if (svo.MainSLevel > mainSkillData.SkillLevel)
                    {
                        return false;
                    }
                }

                int totalCount = GoodsManager.GetTotalGoodsCountByID(svo.NeedGoods);
                if (svo.NeedGoodsNum > totalCount)
                {
                    return false;
                }

                //金币
                if (svo.NeedMoney > Global.Data.roleData.Money1)
                {
                    return false;
                }

                return true;
            }
        }
        else
        {
            // A learned main skill qualifies while it is below mMaxLevel, below the role level and
            // below its own MaxLevel, and the next step is affordable. At level 10 with role level
            // 30, MaxLevel 50 and a cost of 1200 against Money1 1000, it is false. A main skill
            // with no SkillLevelUpVO entry counts as upgradable.
            if (svo.MainSkillID == 0)
            {
                if (sd.SkillLevel >= SkillUILogic.mMaxLevel)
                {
                    return false;
                }

                if (sd.SkillLevel >= Global.Data.roleData.Level)
                {
                    return false;
                }

                SkillLevelUpVO slo = ConfigVO<SkillLevelUpVO>.Instance.GetData(sd.SkillID);
                if (slo == null)
                {
                    return true;  //数据为空,提示未升级
                }
                if (sd.SkillLevel >= slo.MaxLevel)
                {
                    return false;
                }

                //计算升级消耗的金币
                int costMoney = GetCostMoney(slo, sd.SkillLevel);
                // The price is for the step from the current level to the next, as in
                // UpgradeSkillLevel.
                if (costMoney > Global.Data.roleData.Money1)
                {
                    return false;
                }

                return true;
            }
        }
        return false;
    }

    #region Role3DModal


    /// <summary>
    /// Adds a TMUIRendererWidget on the Overlay queue to every Renderer that
    /// GetComponentsInChildren returns; that call skips inactive objects by default.
    /// </summary>
    private void ProcessMeshRender(GameObject go)
    {
        foreach (var r in go.GetComponentsInChildren<Renderer>())
        {
            var wrapper = r.transform.gameObject.AddComponent<TMUIRendererWidget>();
            wrapper.queue = TMUIRendererQueue.Overlay;
        }
    }

    /// <summary>
    /// Loads the role model into the Modal3DShow at a fixed local position with a 90 degree turn.
    /// Tab clicks call it only when no model target exists, and ClickAwakenTab destroys the target
    /// through the cached mModel3DShow.
    /// </summary>
    private void LoadPlayerModel()
    {
        UIHelper.ProcessLoadUIRoleModel(m_Role3DModal.GetComponent<Modal3DShow>(), new Vector3(2.95f, 15.1f, -12.7f), new Vector3(0, 90, 0));
        mModel3DShow = m_Role3DModal.GetComponent<Modal3DShow>();
    }

    #endregion

    #region LeftMenu
    /// <summary>
    /// Opens the upgrade tab and previews the child skill tied to goodsID. ClickUpgradeTab returns
    /// early when that tab is already active, and then only the child selection changes. An ID with
    /// no child object does nothing more. The toggle group is cleared before the child is selected,
    /// so only this toggle ends up on.
    /// </summary>
    public void ShowAoYi(int goodsID)
    {
        ClickUpgradeTab(GetTMButton(ButtonWidget + "2", m_UpgradeTab).gameObject);
        int skillID = SkillActVO.GetSkillIDByGoods(goodsID);
        if (childSkillList.ContainsKey(skillID))
        {
            PlaySkill(skillID);
            UIToggle toggle = childSkillList[skillID].GetComponent<UIToggle>();
            UIToggle.ClearAllState(toggle.group);
            ClickChildSkill(childSkillList[skillID]);
            toggle.value = true;

        }
    }

    /// <summary>
    /// Tag of the active tab: "1", "2" or awakenPanelType. ProcessSkillItem and ClickMainSkill
    /// branch on it, so it must change before items are repainted.
    /// </summary>
    public string currentTag = string.Empty;

    /// <summary>
    /// Tab buttons are found as ButtonWidget1 to ButtonWidget3. currentTag and currentActiveTab are
    /// seeded with tab 1 before the click, because ProcessTabState reads them as the tab being
    /// left.
    /// </summary>
    private void InitLeftMenu()
    {
        GetTMButton(ButtonWidget + "1", m_ConfigTab).MouseLeftButtonUp = ClickConfigTab;
        GetTMButton(ButtonWidget + "2", m_UpgradeTab).MouseLeftButtonUp = ClickUpgradeTab;
        GetTMButton(ButtonWidget + "3", m_AwakenTab).MouseLeftButtonUp = ClickAwakenTab;
        currentTag = "1";
        currentActiveTab = m_ConfigTab;
        ClickConfigTab(GetTMButton(ButtonWidget + currentTag, currentActiveTab).gameObject);
        // ClickConfigTab shows the config panel, and it is hidden again here so the window opens
        // with it off. PlayConfigPanelAnimation or a later skill click can show it.
        m_ConfigPanel.SetActive(false);

        //OnShowTween start
        ShowStart();
        //OnShowTween end
    }

    /// <summary>
    /// A visible ActiveState1 sprite means tab 1 is already current, so the click is ignored.
    /// </summary>
    private void ClickConfigTab(GameObject go)
    {
        GameObject root = go.transform.parent.gameObject;
        if (GetSprite(ActiveState + "1", root) != null && GetSprite(ActiveState + "1", root).gameObject.activeSelf)
        {
            return;
        }

        m_Common1.SetActive(true);
        m_ConfigPanel.SetActive(true);
        m_UpgradePanel.SetActive(false);
        m_AwakePanel.SetActive(false);
        m_AwakeChengGongEffectPanel.SetActive(false);
        m_AwakeShiBaiEffectPanel.SetActive(false);
        m_JiNengJueXing_effect.SetActive(false);

        // currentTag changes inside ProcessTabState, so the repaint after it takes the tab 1
        // branch of ProcessSkillItem.
        ProcessTabState(m_ConfigTab, "1");
        RefreshSkillItemState();

        if (m_Role3DModal.GetComponent<Modal3DShow>()._Target == null)
        {
            LoadPlayerModel();
        }

        GameObject first = GetUITexture(skillIDList[0].ToString(), mainSkillList[skillIDList[0]]).gameObject;

        ProcessTabRedDot(ActiveState, NormalState, NormalState);

        UIToggle.ClearAllState(first.GetComponent<UIToggle>().group);
        // The first main skill's icon is found by the ID name ProcessSkillItem gave it. mCurSkill
        // is set to -1 before the call so ClickMainSkill does not skip the skill as already
        // selected. It is set to -1 again afterwards, so no skill counts as current:
        // ProcessSkillPanel then does nothing, and a click on the same icon is not ignored.
        mCurSkill = -1;
        ClickMainSkill(first);

        mCurSkill = -1;

        ResetAllHongDian();

        ResetSkillIcon();
    }

    /// <summary>
    /// Ignored when ActiveState2 is already shown. Every slot's level label is shown again.
    /// </summary>
    private void ClickUpgradeTab(GameObject go)
    {
        GameObject root = go.transform.parent.gameObject;
        if (GetSprite(ActiveState + "2", root).gameObject.activeSelf)
        {
            return;
        }

        foreach (var item in mainSkillList)
        {

            UILabel level = item.Value.transform.parent.GetChild(0).GetComponent<UILabel>();
            level.gameObject.SetActive(true);
        }

        m_Common1.SetActive(true);
        m_ConfigPanel.SetActive(false);
        m_UpgradePanel.SetActive(true);
        m_AwakePanel.SetActive(false);
        m_AwakeChengGongEffectPanel.SetActive(false);
        m_AwakeShiBaiEffectPanel.SetActive(false);
        m_JiNengJueXing_effect.SetActive(false);


        ProcessTabState(m_UpgradeTab, "2");
        RefreshSkillItemState();

        if (m_Role3DModal.GetComponent<Modal3DShow>()._Target == null)
        {
            LoadPlayerModel();
        }

        ProcessTabRedDot(NormalState, ActiveState, NormalState);

        GameObject first = GetUITexture(skillIDList[0].ToString(), mainSkillList[skillIDList[0]]).gameObject;
        UIToggle.ClearAllState(first.GetComponent<UIToggle>().group);
        // Selects the normal skill. ClickMainSkill returns at once when the normal skill is
        // already mCurSkill, leaving the panel as it was drawn before.
        m_NormalSkill.GetComponent<UIToggle>().value = true;

        ClickMainSkill(m_NormalSkill);

        // Only this tab paints item markers from checkSingleHongDian.
        CheckAllHongDian();
    }

    /// <summary>
    /// The awaken tab has no model preview. The summoned monster, the current effect, the queued
    /// actions and the model are removed, and curTMAnimation is dropped so the next PlaySkill
    /// builds a new one for the model that the other tabs load back.
    /// </summary>
    private void ClickAwakenTab(GameObject go)
    {
        GameObject root = go.transform.parent.gameObject;
        if (GetSprite(ActiveState + "3", root).gameObject.activeSelf)
        {
            return;
        }

        if (null != CallMonster)
        {
            UnityEngine.Object.Destroy(CallMonster);
        }
        if (null != CurSkillEffect)
        {
            ManagedObject.RemoveObject(CurSkillEffect);
        }

        actionQueue.Clear();
        NGUITools.Destroy(mModel3DShow._Target);
        curTMAnimation = null;

        foreach (var item in mainSkillList)
        {

            UILabel level = item.Value.transform.parent.GetChild(0).GetComponent<UILabel>();
            level.gameObject.SetActive(true);
        }

        // Common1 is hidden only on this tab.
        m_Common1.SetActive(false);
        m_ConfigPanel.SetActive(false);
        m_UpgradePanel.SetActive(false);
        m_AwakePanel.SetActive(true);
        m_AwakeChengGongEffectPanel.SetActive(false);
        m_AwakeShiBaiEffectPanel.SetActive(false);
        m_JiNengJueXing_effect.SetActive(false);

        
        ProcessTabState(m_AwakenTab, "3");
        // With currentTag now "3", the repaint recomputes each main skill's entry in
        // mainSkillAwakeList and turns the child colliders off.
        RefreshSkillItemState();
 
        ProcessTabRedDot(NormalState, NormalState, ActiveState);

        UITexture first = GetUITexture(skillIDList[0].ToString(), mainSkillList[skillIDList[0]]);
        first.gameObject.GetComponent<UIToggle>().value = true;
        // Reset so ClickMainSkill does not skip the first skill and goes on to ProcessAwakenPanel.
        mCurSkill = -1;
        ClickMainSkill(first.gameObject);

        // Item markers are cleared and then repainted from awake eligibility by
        // CheckAwakeAllRedDot.
        ResetAllHongDian();
        CheckAwakeAllRedDot();
    }

    /// <summary>
    /// Moves each tab's Hongdian under whichever state sprite the tab shows (ActiveState or
    /// NormalState plus the tab number) and places it at hongDianV3, (40, 20, 0). A child of a
    /// deactivated object is hidden with it, so the marker follows the visible sprite.
    /// </summary>
    void ProcessTabRedDot(string configTabState, string upgradeTabState, string awakenTabState)
    {
        GameObject config = GetGameObject(Hongdian, m_ConfigTab);
        GameObject upgrade = GetGameObject(Hongdian, m_UpgradeTab);
        GameObject awaken = GetGameObject(Hongdian, m_AwakenTab);

        config.transform.parent = GetSprite(configTabState + "1", m_ConfigTab).transform;
        upgrade.transform.parent = GetSprite(upgradeTabState + "2", m_UpgradeTab).transform;
        awaken.transform.parent = GetSprite(awakenTabState + awakenPanelType, m_AwakenTab).transform;

        config.transform.localPosition = hongDianV3;
        upgrade.transform.localPosition = hongDianV3;
        awaken.transform.localPosition = hongDianV3;
    }

    /// <summary>
    /// Swaps the tab states. The tab being left, read from currentTag and currentActiveTab, hides
    /// its ActiveState sprite and slides its NormalState sprite from x 9 to -16. The new tab slides
    /// its ActiveState sprite from -16 to -1 and hides its NormalState sprite. The old values must
    /// be read before they are overwritten. When the same tab is passed, as in the first
    /// InitLeftMenu click, its active sprite is hidden then shown and its normal sprite shown then
    /// hidden, so it ends up active.
    /// </summary>
    void ProcessTabState(GameObject active, string tag1)
    {
        TweenPosition tweenPosition = null;

        tweenPosition = GetSprite(ActiveState + currentTag, currentActiveTab).GetComponent<TweenPosition>();
        tweenPosition.gameObject.SetActive(false);

        tweenPosition = GetSprite(NormalState + currentTag, currentActiveTab).GetComponent<TweenPosition>();
        tweenPosition.from = new Vector3(9, 0, 0);
        tweenPosition.to = new Vector3(-16, 0, 0);
        tweenPosition.gameObject.SetActive(true);
        tweenPosition.delay = 0;
        tweenPosition.ResetToBeginning();
        tweenPosition.PlayForward();

        currentTag = tag1;
        currentActiveTab = active;

        tweenPosition = GetSprite(ActiveState + tag1, active).GetComponent<TweenPosition>();
        tweenPosition.from = new Vector3(-16, 0, 0);
        tweenPosition.to = new Vector3(-1, 0, 0);
        tweenPosition.gameObject.SetActive(true);
        tweenPosition.delay = 0;
        tweenPosition.ResetToBeginning();
        tweenPosition.PlayForward();

        tweenPosition = GetSprite(NormalState + tag1, active).GetComponent<TweenPosition>();
        tweenPosition.gameObject.SetActive(false);
    }

    /// <summary>
    /// Slides the three tabs in on opening: the config tab's ActiveState sprite and the other two
    /// tabs' NormalState sprites move from x -191 to -1. The config tab waits LeftUITweenTime and
    /// the other two wait ButtonTweenInterval longer, so tab 1 arrives first.
    /// </summary>
    void ShowStart()
    {
        GameObject configtabbtn = m_ConfigTab;
        GameObject UpgradeTabbtn = m_UpgradeTab;
        GameObject AwakeTabbtn = m_AwakenTab;
        int j = 3;
        int i = 2;
        int k = 1;
        TweenPosition tweenPosition = null;
        tweenPosition = GetSprite(ActiveState + j, AwakeTabbtn).GetComponent<TweenPosition>();
        tweenPosition.duration = PublicNewLeftUILogic.ButtonTweenDuration;
        tweenPosition.gameObject.SetActive(false);

        tweenPosition = GetSprite(NormalState + j, AwakeTabbtn).GetComponent<TweenPosition>();
        tweenPosition.from = new Vector3(-191, 0, 0);
        tweenPosition.to = new Vector3(-1, 0, 0);
        tweenPosition.gameObject.SetActive(true);
        tweenPosition.duration = PublicNewLeftUILogic.ButtonTweenDuration;
        tweenPosition.delay = PublicNewLeftUILogic.LeftUITweenTime + PublicNewLeftUILogic.ButtonTweenInterval;
        tweenPosition.ResetToBeginning();
        tweenPosition.PlayForward();

        tweenPosition = GetSprite(ActiveState + i, UpgradeTabbtn).GetComponent<TweenPosition>();
        tweenPosition.duration = PublicNewLeftUILogic.ButtonTweenDuration;
        tweenPosition.gameObject.SetActive(false);

        tweenPosition = GetSprite(NormalState + i, UpgradeTabbtn).GetComponent<TweenPosition>();
        tweenPosition.from = new Vector3(-191, 0, 0);
        tweenPosition.to = new Vector3(-1, 0, 0);
        tweenPosition.gameObject.SetActive(true);
        tweenPosition.duration = PublicNewLeftUILogic.ButtonTweenDuration;
        tweenPosition.delay = PublicNewLeftUILogic.LeftUITweenTime + PublicNewLeftUILogic.ButtonTweenInterval;
        tweenPosition.ResetToBeginning();
        tweenPosition.PlayForward();

        tweenPosition = GetSprite(ActiveState + k, configtabbtn).GetComponent<TweenPosition>();
        tweenPosition.from = new Vector3(-191, 0, 0);
        tweenPosition.to = new Vector3(-1, 0, 0);
        tweenPosition.gameObject.SetActive(true);
        tweenPosition.delay = PublicNewLeftUILogic.LeftUITweenTime;
        tweenPosition.duration = PublicNewLeftUILogic.ButtonTweenDuration;
        tweenPosition.ResetToBeginning();
        tweenPosition.PlayForward();

        tweenPosition = GetSprite(NormalState + k, configtabbtn).GetComponent<TweenPosition>();
        tweenPosition.duration = PublicNewLeftUILogic.ButtonTweenDuration;
        tweenPosition.gameObject.SetActive(false);
    }

    #endregion

    #region 技能系统
    /// <summary>
    /// ID of the selected skill (main, child or normal); -1 means none. Click handlers compare
    /// against it to ignore a repeated click.
    /// </summary>
    int mCurSkill = -1;
    /// <summary>
    /// Previews a skill on the role model and does nothing until a model target exists. The
    /// TMAnimation over a fake role sprite is built once per model. The model's PlayRoleActions is
    /// disabled while the preview drives its Animator.
    /// </summary>
    public void PlaySkill(int skillID)
    {
        GameObject model = m_Role3DModal.GetComponent<Modal3DShow>()._Target;
        if (model == null)
        {
            return;
        }

        LeaderMoveUI moveUI = model.GetComponent<LeaderMoveUI>();
        if (null != moveUI)
        {
            moveUI.Stop();
        }

        if (curTMAnimation == null)
        {
            fakeSprite = new OtherRoleSprite(Global.Data.roleData, true);
            fakeSprite.animator = model.GetComponent<Animator>();
            PlayRoleActions ac = model.GetComponent<PlayRoleActions>();
            ac.enabled = false;
            fakeSprite.BodyObject = model;
            curTMAnimation = new TMAnimation(fakeSprite);
        }

        // The stand action is built lazily, here and in Update, before any queue can run out.
        if (defaultActionName == null)
        {
            GetDefautAction();
        }
        
        if (null != CurSkillEffect)
        {
            ManagedObject.RemoveObject(CurSkillEffect);
        }

        // The queue holds the skill's whole chain, following NextMagicID until GetData returns
        // null. If A names B and B names an ID with no data, the queue is [A, B]. The lower-body
        // clip is the upper clip name with an "X" prefix.
        actionQueue.Clear();
        MagicInfoVO minfo = ConfigVO<MagicInfoVO>.Instance.GetData(skillID);
        while (minfo != null)
        {
            ActionName an = new ActionName();
            an.skillID = minfo.ID;
            an.upperAnimName = AttackState.GetAttackAnim(minfo.ID, PlayZone.GetInstance().scene.Leader.WeaponState);
            an.lowerAnimName = "X" + an.upperAnimName;
            actionQueue.Add(an);
            minfo = ConfigVO<MagicInfoVO>.Instance.GetData(minfo.NextMagicID);
        }
        // Only the head plays here; Update plays the rest as each clip ends.
        if (actionQueue.Count > 0)
        {
            PlayAction(actionQueue[0]);
        }
    }


    /// <summary>
    /// Stops the upper clip and then the lower clip of an action with StopSameLayer. If the model
    /// is missing, it clears the queue and logs instead.
    /// </summary>
    void StopAction(ActionName an)
    {
        GameObject model = m_Role3DModal.GetComponent<Modal3DShow>()._Target;
        if (model == null)
        {
            actionQueue.Clear();
            MUDebug.LogError("模型加载失败");
            return;
        }
        skeletonAnimation = model.GetComponent<Animator>();
        UIHelper.StopRoleAction(model,
            Global.Data.roleData.Occupation,
            an.upperAnimName, Global.Data.roleData.RoleSex, an.wrapMode, true, PlayMode.StopSameLayer);
        UIHelper.StopRoleAction(model,
            Global.Data.roleData.Occupation,
            an.lowerAnimName, Global.Data.roleData.RoleSex, an.wrapMode, false, PlayMode.StopSameLayer);
    }

    /// <summary>
    /// Switches the skill camera back on.
    /// </summary>
    public void ShowSkeletonModel()
    {
        UISceneManager.Instance.RoleSkillCamera.gameObject.SetActive(true);
    }

    /// <summary>
    /// Starts one queued action. Without a model the queue is cleared, so Update has nothing to
    /// advance.
    /// </summary>
    void PlayAction(ActionName an)
    {
        GameObject model = m_Role3DModal.GetComponent<Modal3DShow>()._Target;
        if (model == null)
        {
            actionQueue.Clear();
            MUDebug.LogError("模型加载失败");
            return;
        }

        MagicInfoVO minfo = ConfigVO<MagicInfoVO>.Instance.GetData(an.skillID);
        if (minfo != null)
        {
           // The two movement skill types get a LeaderMoveUI, added when absent. The first type
           // passes the configured MoveDelay and true; the second passes fixed values and false.
           if (minfo.SkillType == (int)MagicSkill.战士冲锋)
           {
                LeaderMoveUI tmpUI = model.GetComponent<LeaderMoveUI>();
                if (null == tmpUI)
                {
                    tmpUI = model.AddComponent<LeaderMoveUI>();
                }
                tmpUI.enabled = true;
                tmpUI.Init(model, 3.0f, 0.5f, 1.5f, true, minfo.MoveDelay);
           }
           else if (minfo.SkillType == (int)MagicSkill.战士突刺)
           {
               LeaderMoveUI tmpUI = model.GetComponent<LeaderMoveUI>();
               if (null == tmpUI)
               {
                   tmpUI = model.AddComponent<LeaderMoveUI>();
               }
               tmpUI.enabled = true;
               tmpUI.Init(model, 3.0f, 0.3f, 1.5f, false, 0.2f);
           }
        }

        // endTime comes from the upper clip's length. When GetClip finds no clip, the previous
        // endTime stays, and Update advances as soon as Time.time passes it.
        skeletonAnimation = model.GetComponent<Animator>();
        curTMAnimation.PlayAnimation(an.upperAnimName, an.lowerAnimName);
        AnimationClip clip = curTMAnimation.GetClip(an.upperAnimName);
        if (null != clip)
        {
            endTime = Time.time + clip.length;
        }
        // The stand action has skillID -1 and loads no effect.
        if (an.skillID > 0)
        {
            UIHelper.LoadSkillEffect(AttackState.GetDecorationCode(an.skillID, PlayZone.GetInstance().scene.Leader.WeaponState), model, m_Role3DModal.GetComponent<Modal3DShow>(), false);
        }

        // Cleared first, so starting another action within the second cancels a decoration still
        // pending from the previous one. The listed skill IDs then queue their target decoration
        // for Update to load one second later.
        mDelayLoadDecoration = false;

        if (an.skillID == 53100 || an.skillID == 53110 || an.skillID == 53120 ||
            an.skillID == 52300 || an.skillID == 52310 || an.skillID == 52320 ||
            an.skillID == 52130 || an.skillID == 52140 || an.skillID == 52150 || an.skillID == 52151)
        {
            mDelayLoadDecoration = true;
            mDelayMagicData = minfo;
            mDelayGo = model;
            mDelayTime = 1.0f;
        }

        // A summoned monster is removed when a real skill starts, but kept while the stand action
        // (-1) plays after the chain.
        if (null != CallMonster && -1 != an.skillID)
        {
            UnityEngine.Object.Destroy(CallMonster);
        }

        // For these IDs, CallGuardShow is read as entries split by '|', each in the form
        // "skill,monster". With "A,M1|B,M2", a preview of skill B loads monster M2. Entries with
        // fewer than two parts are skipped, and Convert.ToInt32 throws on text that is not a
        // number.
        if (an.skillID == 53360 || an.skillID == 53370 || an.skillID == 53380)
        {
            string str = ConfigSystemParam.GetSystemParamByName("CallGuardShow", true);
            string[] NPCIDArr = str.Split('|');
            foreach (string npcinfo in NPCIDArr)
            {
                string[] temp = new string[2];
                temp = npcinfo.Split(',');
                if (temp.Length < 2)
                {
                    continue;
                }

                if (an.skillID == System.Convert.ToInt32(temp[0]))
                {
                    // The monster is loaded under the model's parent, and onMonsterLoadComplete
                    // keeps it in CallMonster.
                    UIHelper.LoadMonsterRes(model.transform.parent.gameObject, System.Convert.ToInt32(temp[1]), 1.0f, onMonsterLoadComplete);
                }
            }
        }
    }


    /// <summary>
    /// Spawns the skill's target decoration two units ahead of the model in world space, with no
    /// parent, on the RoleSkill layer. A code with no DecorationVO does nothing.
    /// </summary>
    private void loadTargetDecoration(MagicInfoVO magicData, GameObject go)
    {
        int code = Global.GetMagicCode(magicData.TargetDecoration);
        DecorationVO dvo = null;
        if (ConfigVO<DecorationVO>.Instance.GetData().TryGetValue(code, out dvo))
        {
            FxResLoaderData data = new FxResLoaderData();
            data.assetName = dvo.ResName;
            data.isLimited = false;
            data.magicID = magicData.ID;
            data.soundName = dvo.Sound;
            data.parent = null;
            data.layer = LayerMask.NameToLayer("RoleSkill");
            data.localPosition = go.transform.position + 2.0f * go.transform.forward;
            new FxResLoader(data, onLoadComplete);
        }
    }

    /// <summary>
    /// Moves the loaded effect to the RoleSkill layer and destroys every FxGrabPass object under
    /// it, inactive ones included.
    /// </summary>
    private void onLoadComplete(FxResLoaderData data, GameObject obj)
    {
        U3DUtils.ReplaceLayerInChildren(obj, LayerMask.NameToLayer("RoleSkill"));
        foreach (var grabpass in obj.GetComponentsInChildren<FxGrabPass>(true))
        {
            GameObject.Destroy(grabpass.gameObject);
        }
    }

    /// <summary>
    /// Puts the monster on the RoleSkill layer and gives each renderer's shared material the shader
    /// that Shader.Find returns for that shader's own name. It then places the monster three units
    /// in front of the model with an OtherMoveUI.
    /// </summary>
    private void onMonsterLoadComplete(MonsterNPCLoaderData data, GameObject obj)
    {
        U3DUtils.ReplaceLayerInChildren(obj, LayerMask.NameToLayer("RoleSkill"));
        Renderer[] renders = obj.GetComponentsInChildren<Renderer>();
        for (int i = 0; i < renders.Length; i++)
        {
            renders[i].sharedMaterial.shader = Shader.Find(renders[i].sharedMaterial.shader.name);
        }

        obj.transform.position = m_Role3DModal.GetComponent<Modal3DShow>()._Target.transform.position + m_Role3DModal.GetComponent<Modal3DShow>()._Target.transform.forward * 3;
        var moveUI = obj.AddComponent<OtherMoveUI>();
        moveUI.Init(obj, 0f, 0f, 3f, true);
        CallMonster = obj;
    }

    /// <summary>
    /// Built once per window instance from the weapon state at that moment, with
    /// "&lt;state&gt;Stand" as upper clip and "XZStand" as lower, and looped. skillID -1 keeps
    /// PlayAction from loading effects or removing the summoned monster.
    /// </summary>
    void GetDefautAction()
    {
        defaultActionName = new ActionName();
        WeaponStates weaponState = PlayZone.GetInstance().scene.Leader.WeaponState;
        defaultActionName.upperAnimName = weaponState.ToString() + "Stand";
        defaultActionName.lowerAnimName = "XZStand";
        defaultActionName.skillID = -1;
        defaultActionName.wrapMode = WrapMode.Loop;
    }

    /// <summary>
    /// Repaints one main skill item and registers it. Child objects pair by index with
    /// sv.ChildSkill, so the list needs an entry for each child object. Each child is renamed to
    /// its ID, wired to TrueClickChildSkill and stored in childSkillList.
    /// </summary>
    private void ProcessSkillItem(GameObject go, int mainSkillID)
    {
        GameObject[] childSkills = go.GetComponent<TMUIModulePanel>().m_allGameObject;
        SkillActVO sv = ConfigVO<SkillActVO>.Instance.GetData(mainSkillID);
        UILabel level = skill2LevelLabel[mainSkillID];
        
        // The first call finds the icon as MainSkill and renames it to the ID, so later calls find
        // it by the ID.
        UITexture mainSkill = GetUITexture(MainSkill, go);
        if (null == mainSkill)
        {
            mainSkill = GetUITexture(mainSkillID.ToString(), go);
        }
       

        mainSkill.name = mainSkillID.ToString();
        MagicInfoVO minfo = ConfigVO<MagicInfoVO>.Instance.GetData(mainSkillID);
        

        // m_AwakeVoList is the same field ProcessAwakenPanel uses. Here its first entry's
        // ShenGeLimit is the GodHeadLevel needed to awaken, or 0 when the skill has no entries.
        int awakeLimit = 0;
        m_AwakeVoList = MagicAwakeVO.GetMagicAwakeVOLstByID(mainSkillID);
        if (m_AwakeVoList.Count > 0)
        {
            awakeLimit = m_AwakeVoList[0].ShenGeLimit;
        }

        Server.Data.SkillData sd = SkillManager.GetSkillDataByID(mainSkillID);

        // A child icon is colored only when both the main skill and that child are learned.
        // hasChild counts learned children for the awaken check.
        int hasChild = 0;
        for (int i = 0; i < childSkills.Length; i++)
        {
            childSkills[i].name = sv.ChildSkill[i].ToString();
            ShowNetImage icon = childSkills[i].GetComponent<ShowNetImage>();
            UIEventListener.Get(childSkills[i]).onClick = TrueClickChildSkill;
            childSkillList[sv.ChildSkill[i]] = childSkills[i];

            SkillActVO childSv = ConfigVO<SkillActVO>.Instance.GetData(sv.ChildSkill[i]);
            MagicInfoVO childMv = ConfigVO<MagicInfoVO>.Instance.GetData(sv.ChildSkill[i]);
            icon.URL = PathUtils.GetSkillIconString(childSv.SPIcon);

            if (sd == null)
            {
                icon.GetComponent<UITexture>().GrayScale = true;
            }
            else
            {
                Server.Data.SkillData childSd = SkillManager.GetSkillDataByID(childMv.ID);
                if (childSd != null)
                {
                    icon.GetComponent<UITexture>().GrayScale = false;
                    hasChild++;
                }
                else
                {
                    icon.GetComponent<UITexture>().GrayScale = true;
                }
            }
        }

        SkillLevelUpVO levelInfo = ConfigVO<SkillLevelUpVO>.Instance.GetData(mainSkillID);
        
        bool isSkillJueXing = false;

        // On the awaken tab, the icon goes straight to ClickMainSkill with no preview and no lock
        // check. The level text is blank and the child colliders are off.
        if (currentTag == awakenPanelType)
        {
            UIEventListener.Get(mainSkill.gameObject).onClick = ClickMainSkill;

            level.text = string.Empty;
            // A main skill can awaken when it is learned, every child object's skill is learned,
            // it is at its SkillLevelUpVO MaxLevel and GodHeadLevel reaches the limit. Two learned
            // children, level 60 of MaxLevel 60 and GodHeadLevel 3 against a limit of 2 give true.
            // Otherwise the icon is grayed and its ring stops.
            if (sd == null)
            {
                mainSkillAwakeList[mainSkillID] = false;
            }
            else if(hasChild == childSkills.Length && sd.SkillLevel >= levelInfo.MaxLevel && Global.Data.roleData.GodHeadLevel >= awakeLimit)
            {
                mainSkillAwakeList[mainSkillID] = true;
                if (sd.WakeUpLev > 0)
                {
                    isSkillJueXing = true;
                }
            }
            else
            {
                mainSkillAwakeList[mainSkillID] = false;
            }

            mainSkill.GrayScale = !mainSkillAwakeList[mainSkillID];
            GetSprite(ChooseRotation, go).GetComponent<FxRotation>().enabled = mainSkillAwakeList[mainSkillID];
            for (int i = 0; i < childSkills.Length; i++)
            {
                childSkills[i].GetComponent<BoxCollider>().enabled = false;
            }
        }
  
        else
        {
            // On tabs 1 and 2, the icon previews the skill and handles locks through
            // TrueClickMainSkill. The ring turns and the icon is colored only for a learned skill,
            // whose slot label shows its level.
            UIEventListener.Get(mainSkill.gameObject).onClick = TrueClickMainSkill;
            for (int i = 0; i < childSkills.Length; i++)
            {
                childSkills[i].GetComponent<BoxCollider>().enabled = true;
            }

            bool isSkillHaveData = (sd != null);
            GetSprite(ChooseRotation, go).GetComponent<FxRotation>().enabled = isSkillHaveData;
            mainSkill.GrayScale = (sd == null);
            level.text = sd != null ? Global.SetLevel(sd.SkillLevel) : string.Empty;

            if (sd != null && sd.WakeUpLev > 0)
            {
                isSkillJueXing = true;
            }

        }

        // The highlighted frame and ring are used once the skill has an awakening level above 0;
        // on the awaken tab the skill must also be eligible.
        GetSprite(ChooseRotation, go).GetComponent<UISprite>().spriteName = !isSkillJueXing ? jiNengCao_FaZhen : jiNengCao_FaZhen_GaoLiang;
        go.GetComponent<UISprite>().spriteName = !isSkillJueXing ? jiNengCao_Di : jiNengCao_Di_GaoLiang;

        // A main skill with an equipped child (RelateSkillID not 0) shows that child's icon.
        if (sd != null && sd.RelateSkillID != 0)
        {
            minfo = ConfigVO<MagicInfoVO>.Instance.GetData(sd.RelateSkillID);
            mainSkill.GetComponent<ShowNetImage>().URL = PathUtils.GetSkillIconString(minfo);
        }
        else
        {
            mainSkill.GetComponent<ShowNetImage>().URL = PathUtils.GetSkillIconString(minfo);
        }

        // Assigned through the indexer, so repainting an item that is already registered replaces
        // its entry.
        mainSkillList[mainSkillID] = go;
    }


    /// <summary>
    /// Repaints the ring and equip markers of every learned main skill. false turns the rings and
    /// the equipped child's marker off, as the bar group arrows do before switching.
    /// </summary>
    void ProcessSkillState(bool flag = true)
    {
        if (skillIDList != null)
        {
            for (int i = 0; i < skillIDList.Count; i++)
            {
                {
                    ProcessSkillEquipState(skillIDList[i], flag);
                }
            }
        }
    }

    /// <summary>
    /// True when some learned main skill has no equipped child, its AOYI_HongDian key is unset (-1)
    /// and at least one of its children is learned. ActiveTalent sets the key to 1, so after one
    /// ActiveTalent call on a main skill it no longer counts. Role 10 and skill 20 use the key
    /// "AOYI_10_20".
    /// </summary>
    public static bool HaveAoYiHongDian()
    {
        InitSkillIDList();
        for (int i = 0; i < skillIDList.Count; i++)
        {
            Server.Data.SkillData sd = SkillManager.GetSkillDataByID(skillIDList[i]);
            if (sd != null)
            {
                int isOpen = PlayerPrefs.GetInt(string.Format(AOYI_HongDian, Global.Data.RoleID, sd.SkillID), -1);
                SkillActVO svo = ConfigVO<SkillActVO>.Instance.GetData(skillIDList[i]);
                if (sd.RelateSkillID <= 0 && isOpen == -1 && svo.ChildSkill!=null)
                {
                    for (int j = 0; j < svo.ChildSkill.Count; j++)
                    {
                        Server.Data.SkillData child = SkillManager.GetSkillDataByID(svo.ChildSkill[j]);
                        if (child != null)
                        {
                            return true;
                        }
                    }

                }
            }
        }
        return false;
    }

    /// <summary>
    /// Only learned main skills with SkillActVO data are painted. A child's Hongdian shows while no
    /// child is equipped, the key is unset and that child is learned. Each child's first transform
    /// child marks the equipped one: it is shown, with its FxRotation enabled, only for the child
    /// whose ID equals RelateSkillID and only when flag is true.
    /// </summary>
    void ProcessSkillEquipState(int skillID, bool flag)
    {
        Server.Data.SkillData sd = SkillManager.GetSkillDataByID(skillID);
        if (sd == null)
        {
            return;
        }
        SkillActVO svo = ConfigVO<SkillActVO>.Instance.GetData(skillID);
        if (svo == null)
        {
            return;
        }
        if (svo.MainSkillID == 0)
        {
            GameObject main = mainSkillList[skillID];
            GetSprite(ChooseRotation, main).GetComponent<FxRotation>().enabled = flag;

            GameObject[] gos = main.GetComponent<TMUIModulePanel>().m_allGameObject;
            if (sd != null)
            {
                int isOpen = PlayerPrefs.GetInt(string.Format(AOYI_HongDian, Global.Data.RoleID, sd.SkillID), -1);
                for (int i = 0; i < gos.Length; i++)
                {
                    GameObject child = gos[i].transform.GetChild(0).gameObject;
                    // Child names are parsed as IDs, so ProcessSkillItem must have renamed them
                    // first.
                    int childID = int.Parse(gos[i].name);
                    if (sd.RelateSkillID <= 0 && isOpen == -1)
                    {
                        Server.Data.SkillData sdNew = SkillManager.GetSkillDataByID(childID);
                        if (sdNew != null)
                        {
                            GetGameObject(Hongdian, gos[i]).SetActive(true);
                        }
                        else
                        {
                            GetGameObject(Hongdian, gos[i]).SetActive(false);
                        }
                    }
                    else
                    {
                        GetGameObject(Hongdian, gos[i]).SetActive(false);
                    }

                    if (childID == sd.RelateSkillID)
                    {
                        child.SetActive(flag);
                        FxRotation rotation = child.GetComponent<FxRotation>();
                        rotation.enabled = true;
                    }
                    else
                    {
                        child.SetActive(false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// A locked skill cannot be selected. Its toggle group is cleared and the toggle of the current
    /// selection (normal skill, main icon or child) is turned back on before the hint shows. With
    /// nothing selected (-1) it returns without the hint. The normal skill object also uses this
    /// handler, and an ID without SkillActVO skips the lock check.
    /// </summary>
    void TrueClickMainSkill(GameObject obj)
    {
        int skillID = int.Parse(obj.name);
        SkillActVO svo = ConfigVO<SkillActVO>.Instance.GetData(skillID);
        if (svo != null)
        {
            if (svo.Lock)
            {
                UIToggle.ClearAllState(obj.GetComponent<UIToggle>().group);
                if (mCurSkill == -1)
                {
                    return;
                }

                if (mCurSkill == nNormalSkill)
                {
                    m_NormalSkill.GetComponent<UIToggle>().value = true;
                }
                else if (mCurSkill != -1)
                {
                    svo = ConfigVO<SkillActVO>.Instance.GetData(mCurSkill);
                    if (svo.MainSkillID == 0)
                    {
                        GetUITexture(mCurSkill.ToString(), mainSkillList[mCurSkill]).GetComponent<UIToggle>().value = true;
                    }
                    else
                    {
                        childSkillList[mCurSkill].GetComponent<UIToggle>().value = true;
                    }
                }
                else
                {
                    obj.GetComponent<UIToggle>().value = false;
                }

                Super.HintMainText(Localization.Get("STR_JINENGCIBANBENWEI6717"));
                return;
            }
        }


        // Repeated clicks on the selection are ignored; otherwise the preview starts before the
        // panel redraw.
        if (mCurSkill == skillID)
        {
            return;
        }

        PlaySkill(skillID);
        ClickMainSkill(obj);
    }

    /// <summary>
    /// Moves the single selection effect to the center of the toggle's activeSprite, scaled 0.7 for
    /// a child and 1 for a main icon. The effect is hidden during the move and shown after it. The
    /// widget leaves its panel before the reparent and is invalidated after it.
    /// </summary>
    void SetChooseEffect(GameObject obj,bool isChild)
    {
        m_JiNengXuanZe_effect.SetActive(false);
        UIToggle tog =  obj.GetComponent<UIToggle>();
        UIWidget widget = obj.GetComponent<UIWidget>();
        widget.RemoveFromPanel();
        m_JiNengXuanZe_effect.transform.SetParent(tog.activeSprite.transform);
        if (isChild)
        {
            m_JiNengXuanZe_effect.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
        }
        else
        {
            m_JiNengXuanZe_effect.transform.localScale = Vector3.one;
        }
        m_JiNengXuanZe_effect.transform.localPosition = Vector3.zero;
        widget.Invalidate(true);
        m_JiNengXuanZe_effect.SetActive(true);
    }

    /// <summary>
    /// Selects a main or normal skill and redraws the panel of the current tab; selecting mCurSkill
    /// again does nothing. The fields a child selection hides are shown again, and the Equip
    /// button, used only for children, is hidden.
    /// </summary>
    void ClickMainSkill(GameObject mainSkill)
    {
        int skillID = int.Parse(mainSkill.name);
        if (mCurSkill == skillID)
        {
            return;
        }
        RalroTia.RalroTiaManager.Instance.PlaySound("INTERFACE_Skill_Clickskill");

        SetChooseEffect(mainSkill, false);
        

        mCurSkill = skillID;
        m_LevelAdd.gameObject.SetActive(true);
        m_Attr1.gameObject.SetActive(true);
        m_Attr2.gameObject.SetActive(true);
        m_CDValue.transform.parent.gameObject.SetActive(true);
        m_Equip.gameObject.SetActive(false);

        // On tab 1, the config panel shows the skill's data. For a learned skill whose icon toggle
        // is on, ProcessSkillPanel marks the bar slots; an unlearned skill clears those marks.
        if (currentTag == "1")
        {
            m_ConfigPanel.SetActive(true);
            ProcessConfigPanel();
            Server.Data.SkillData sd = SkillManager.GetSkillDataByID(mCurSkill);
            if (sd != null)
            {
                GameObject first = GetUITexture(mCurSkill.ToString(), mainSkillList[mCurSkill]).gameObject;
                if (first.GetComponent<UIToggle>().value)
                {
                    ProcessSkillPanel();
                }
            }
            else
            {
                ResetSkillIcon();
            }
        }
        else if (currentTag == "2")
        {
            ProcessUpgradePanel();
        }
        else if (currentTag == awakenPanelType)
        {
            ProcessAwakenPanel();
        }
    }

    /// <summary>
    /// Same lock handling as TrueClickMainSkill, except that with no selection the clicked toggle
    /// is turned off and the hint still shows.
    /// </summary>
    void TrueClickChildSkill(GameObject obj)
    {
        int skillID = int.Parse(obj.name);
        SkillActVO svo = ConfigVO<SkillActVO>.Instance.GetData(skillID);
        if (svo != null)
        {
            if (svo.Lock)
            {
                UIToggle.ClearAllState(obj.GetComponent<UIToggle>().group);
                if (mCurSkill == nNormalSkill)
                {
                    m_NormalSkill.GetComponent<UIToggle>().value = true;
                }
                else if (mCurSkill != -1)
                {
                    svo = ConfigVO<SkillActVO>.Instance.GetData(mCurSkill);
                    if (svo.MainSkillID == 0)
                    {
                        GetUITexture(mCurSkill.ToString(), mainSkillList[mCurSkill]).GetComponent<UIToggle>().value = true;
                    }

                    else
                    {
                        childSkillList[mCurSkill].GetComponent<UIToggle>().value = true;
                    }
                }
                else
                {
                    obj.GetComponent<UIToggle>().value = false;
                }

                Super.HintMainText(Localization.Get("STR_JINENGCIBANBENWEI6717"));
                return;
            }
        }
        if (mCurSkill == skillID)
        {

            return;
        }

        PlaySkill(skillID);
        ClickChildSkill(obj);
    }

    /// <summary>
    /// Selects a child skill. Unlike ClickMainSkill it does not skip a repeated ID, which is why
    /// RefreshActiveSkill, ActiveSkillTalent and ShowAoYi can call it to redraw. The main-skill
    /// fields and upgrade controls are hidden, and the text comes from AoyiDesc and SPName.
    /// </summary>
    void ClickChildSkill(GameObject childSkill)
    {
        SetChooseEffect(childSkill,true);

        int skillID = int.Parse(childSkill.name);
        SkillActVO svo = ConfigVO<SkillActVO>.Instance.GetData(skillID);
        mCurSkill = skillID;

        Server.Data.SkillData sd = SkillManager.GetSkillDataByID(skillID);

        m_LevelAdd.gameObject.SetActive(false);
        m_Attr1.gameObject.SetActive(false);
        m_Attr2.gameObject.SetActive(false);
        m_CDValue.transform.parent.gameObject.SetActive(false);
        m_OneKey.gameObject.SetActive(false);
        GetLabel("DengJiLimit", m_UpgradePanel).gameObject.SetActive(false);
        m_Upgrade.gameObject.SetActive(false);
        m_CostMoney.transform.parent.gameObject.SetActive(false);

        MagicInfoVO mainMinfo = ConfigVO<MagicInfoVO>.Instance.GetData(skillID);
        SkillDescVO childDesc = ConfigVO<SkillDescVO>.Instance.GetData(skillID);
        MagicInfoVO minfo = ConfigVO<MagicInfoVO>.Instance.GetData(svo.MainSkillID);
        m_SkillDesc.text = childDesc.AoyiDesc;
        m_SkillName.text = svo.SPName;

        m_SkillLevel.text = string.Empty;
        // An unlearned child lists each unmet requirement on its own line: main skill level, then
        // main task, then role level.
        if (sd == null)
        {
            m_SkillCondition.gameObject.SetActive(true);
            m_Equip.gameObject.SetActive(false);
            m_CostGood.SetActive(false);
            m_ActiveBtn.gameObject.SetActive(false);
            m_ActiveMoney.transform.parent.gameObject.SetActive(false);

            if (m_UpgradePanel.activeSelf == false)
            {
                m_ConfigPanel.SetActive(false);
            }

            m_JiNengManJi.SetActive(false);


            StringBuilder sb = new StringBuilder();

            Server.Data.SkillData mainSkillData = SkillManager.GetSkillDataByID(svo.MainSkillID);
            int hintCount = 0;
            if (mainSkillData == null || mainSkillData.SkillLevel < svo.MainSLevel)
            {
                hintCount++;
                sb.AppendLine(string.Format(ZhuJiNengDengJiBuZu, minfo.Name, svo.MainSLevel));
            }

            if (Global.Data.roleData.CompletedMainTaskID < svo.NeedTask)
            {
                hintCount++;
                sb.AppendLine(string.Format(RenWuBuZu, ConfigVO<TaskVO>.Instance.GetData(svo.NeedTask).Title, svo.SPName));
            }

            if (Global.Data.roleData.Level < svo.NeedLevel)
            {
                hintCount++;
                sb.AppendLine(string.Format(DengJiBuZu, svo.NeedLevel, minfo.Name));
            }

           MagicInfoVO activeMinfo = ConfigVO<MagicInfoVO>.Instance.GetData(skillID);

            // On tab 1, the config panel is hidden, and for a skill activated by hand the
            // needed-goods line is always added.
            if (m_UpgradePanel.activeSelf == false)
            {
                m_ConfigPanel.SetActive(false);
                if (activeMinfo.AutoStart == 0)  //判断是否是自动激活技能
                {
                    GoodVO pv = ConfigVO<GoodVO>.Instance.GetData(svo.NeedGoods);
                    if (pv != null)
                    {
                        hintCount++;
                        sb.AppendLine(string.Format(XuYaoWuPinJiHuo, pv.Title, svo.SPName));
                    }
                }
                m_SkillCondition.text = sb.ToString();
            }

            else
            {
                // On the upgrade tab, any unmet requirement ends the redraw here, with the goods
                // line added and the list shown. When all are met, the goods icon, needed count,
                // activate button and cost appear. For example, a main skill at level 5 against
                // MainSLevel 10 gives one line and no activate button.
                if (sb.Length != 0)
                {
                    if (activeMinfo.AutoStart == 0)  //判断是否是自动激活技能
                    {
                        GoodVO pv = ConfigVO<GoodVO>.Instance.GetData(svo.NeedGoods);
                        if (pv != null)
                        {
                            hintCount++;
                            sb.AppendLine(string.Format(XuYaoWuPinJiHuo, pv.Title, minfo.Name));
                        }
                    }
                    m_SkillCondition.gameObject.SetActive(sb.Length > 0);
                    m_SkillCondition.text = sb.ToString();

                    return;
                }
                m_SkillCondition.gameObject.SetActive(false);
                if (activeMinfo.AutoStart == 0)  //判断是否是自动激活技能
                {
                    m_CostGood.SetActive(true);
                    GoodsIcon goodIcon;
                    if (m_CostGood.transform.childCount != 0)
                    {
                        goodIcon = m_CostGood.transform.GetChild(0).GetComponent<GoodsIcon>();
                    }
                    else
                    {
                        goodIcon = GetGoodsIcon();
                    }

                    int totalCount = GoodsManager.GetTotalGoodsCountByID(svo.NeedGoods);
                    Server.Data.GoodsData gd = new Server.Data.GoodsData();
                    gd.GoodsID = svo.NeedGoods;
                    gd.GCount = totalCount;
                    goodIcon.goodsData = gd;
                    goodIcon.SetIconParent(m_CostGood.transform);

                    m_CostGood.SetActive(true);
                    m_ActiveBtn.gameObject.SetActive(true);
                    
                    goodIcon.NeedGoodsCount = svo.NeedGoodsNum;
                    goodIcon.OnMouseButtonUp = (GameObject obj) =>
                    {

                    };
                    m_ActiveMoney.text = svo.NeedMoney.ToString();
                    // The cost is white when Money1 covers it and red (0xF94F4F) otherwise.
                    m_ActiveMoney.color = (svo.NeedMoney <= Global.Data.roleData.Money1) ? TMUITool.HexToColorEx(0xffffff) : TMUITool.HexToColorEx(0xF94F4F);
                    m_ActiveMoney.transform.parent.gameObject.SetActive(true);
                }
                else
                {
                    m_CostGood.SetActive(false);
                }
            }

            // Shown only when some line was collected.
            m_SkillCondition.gameObject.SetActive(sb.Length > 0);
            if (sb.Length > 0)
            {
                m_SkillCondition.text = sb.ToString();
            }
        }
        else
        {
            // A learned child shows Equip. Its label is STR_XIEZAI5 when this child is the main
            // skill's RelateSkillID, with the marker child hidden. Otherwise the label is
            // STR_Common_Equip, and the marker shows while the main skill's AOYI_HongDian key is
            // unset.
            m_ActiveMoney.transform.parent.gameObject.SetActive(false);
            m_ActiveBtn.gameObject.SetActive(false);
            m_SkillCondition.gameObject.SetActive(false);
            m_CostGood.SetActive(false);

            m_Equip.gameObject.SetActive(true);
            Server.Data.SkillData mainSD = SkillManager.GetSkillDataByID(svo.MainSkillID);
            if (mainSD != null)
            {
                GameObject go = m_Equip.transform.GetChild(0).gameObject;
                if (mainSD.RelateSkillID == skillID)
                {
                    m_Equip.GetComponentInChildren<UILabel>().text = Localization.Get("STR_XIEZAI5");
                    go.SetActive(false);
                }
                else
                {
                    int isOpen = PlayerPrefs.GetInt(string.Format(AOYI_HongDian, Global.Data.RoleID, mainSD.SkillID), -1);
                    if (isOpen == -1)
                    {
                        go.SetActive(true);
                        
                    }
                    m_Equip.GetComponentInChildren<UILabel>().text = Localization.Get("STR_Common_Equip");
                }
            }
            if (!m_UpgradePanel.activeSelf)
            {
                m_ConfigPanel.SetActive(false);
            }
        }
    }
    #endregion

    #region 升级
    /// <summary>
    /// Fills the level and attribute labels for skillData, with the descriptions looked up by
    /// mCurSkill. The level field shows "level(+bonus)" when guruSkillLevelDir has a bonus, so
    /// level 12 with bonus 3 gives "12(+3)". Without a SkillDescVO it shows a hint and stops after
    /// the level.
    /// </summary>
    private void ShowSkillInfo(Server.Data.SkillData skillData, bool showADD)
    {
        var desVO = ConfigVO<SkillDescVO>.Instance.GetData(mCurSkill);

        m_SkillLevel.gameObject.SetActive(true);
        m_SkillLevel.text = Global.SetLevel(skillData.SkillLevel);

        if (null != guruSkillLevelDir && guruSkillLevelDir.ContainsKey(skillData.SkillID))
        {
            m_LevelAdd.transform.GetChild(0).GetComponent<UILabel>().text = string.Format("{0}(+{1})", skillData.SkillLevel, guruSkillLevelDir[skillData.SkillID]);
        }
        else
        {
            m_LevelAdd.transform.GetChild(0).GetComponent<UILabel>().text = skillData.SkillLevel + string.Empty;
        }

        UILabel add = m_LevelAdd.transform.GetChild(1).GetComponent<UILabel>();
        if (desVO == null)
        {
            Super.HintMainText(Localization.Get("STR_JINENGSHUJUCUOWU6718"));
            return;
        }
        
        m_Attr1.text = desVO.Desc1 + ":";
        UILabel valueLabel = m_Attr1.transform.GetChild(0).GetComponent<UILabel>();
        double p1_0 = 0.0f;
        double p2_0 = 0.0f;
        double p1_1 = 0.0f;
        double p2_1 = 0.0f;
        double cdTime = 0.0f;
        SkillDescVO relatedSkillDesc = null;
        // With an equipped child, the child's SkillDescVO supplies the attributes and its
        // MagicInfoVO the name, description and cooldown. Attr1 is Origin1 + Rate1 × (level − 1):
        // Origin1 100, Rate1 5 and level 12 give 155, and a bonus of 3 adds 15.
        if (skillData.RelateSkillID != 0)
        {
            relatedSkillDesc = ConfigVO<SkillDescVO>.Instance.GetData(skillData.RelateSkillID);
            p1_0 += relatedSkillDesc.Origin1 + relatedSkillDesc.Rate1 * (skillData.SkillLevel - 1);


            if (null != guruSkillLevelDir && guruSkillLevelDir.ContainsKey(skillData.RelateSkillID))
            {
                p1_1 += relatedSkillDesc.Rate1 * guruSkillLevelDir[skillData.RelateSkillID];
            }

            MagicInfoVO info = ConfigVO<MagicInfoVO>.Instance.GetData(skillData.RelateSkillID);

            m_SkillName.text = info.Name;
            m_SkillDesc.text = info.Description;
            cdTime = info.CDTime;

            // When Desc1 equals the STR_LENGQUESHIJIAN6719 text, the CD label shows Attr1's value
            // instead of CDTime.
            if (desVO.Desc1 == Localization.Get("STR_LENGQUESHIJIAN6719"))
            {
                cdTime = p1_0;
            }
        }
        else
        {
            MagicInfoVO info = ConfigVO<MagicInfoVO>.Instance.GetData(skillData.SkillID);
            m_SkillName.text = info.Name;
            m_SkillDesc.text = info.Description;
            cdTime = info.CDTime;

            p1_0 = desVO.Origin1 + desVO.Rate1 * (skillData.SkillLevel - 1);
            if (null != guruSkillLevelDir && guruSkillLevelDir.ContainsKey(skillData.SkillID))
            {
                p1_1 += desVO.Rate1 * guruSkillLevelDir[skillData.SkillID];
            }


            if (desVO.Desc1 == Localization.Get("STR_LENGQUESHIJIAN6719"))
            {
                cdTime = p1_0;
            }

        }

        // Values are rounded to three decimals. A positive bonus shows as "155(+15)", and "%"
        // follows each number when IsPercent1 is set.
        cdTime = System.Math.Round(cdTime, 3);
        m_CDValue.text = cdTime + Localization.Get("STR_MIAO1937");

        p1_0 = System.Math.Round(p1_0, 3);
        p1_1 = System.Math.Round(p1_1, 3);

        if (p1_1 <= 0)
        {
            valueLabel.text = !desVO.IsPercent1 ? p1_0.ToString() : p1_0 + "%";
        }
        else
        {
            valueLabel.text = string.Format("{0}(+{1})", !desVO.IsPercent1 ? p1_0.ToString() : p1_0 + "%", !desVO.IsPercent1 ? p1_1.ToString() : p1_1 + "%");
        }
        

        // Attr2 shows only when Desc2 is not blank after Trim. It is computed the same way from
        // Origin2 and Rate2.
        if (desVO.Desc2.Trim().Length != 0)
        {
            m_Attr2.gameObject.SetActive(true);
            m_Attr2.text = desVO.Desc2 + ":";
            valueLabel = m_Attr2.transform.GetChild(0).GetComponent<UILabel>();

            if (relatedSkillDesc != null)
            {
                p2_0 = relatedSkillDesc.Origin2 + relatedSkillDesc.Rate2 * (skillData.SkillLevel - 1);

                if (null != guruSkillLevelDir && guruSkillLevelDir.ContainsKey(skillData.SkillID))
                {
                    p2_1 += relatedSkillDesc.Rate2 * guruSkillLevelDir[skillData.SkillID];
                }
            }
            else
            {
                p2_0 = desVO.Origin2 + desVO.Rate2 * (skillData.SkillLevel - 1);

                if (null != guruSkillLevelDir && guruSkillLevelDir.ContainsKey(skillData.SkillID))
                {
                    p2_1 += desVO.Rate2 * guruSkillLevelDir[skillData.SkillID];
                }
            }
            p2_0 = System.Math.Round(p2_0, 3);
            p2_1 = System.Math.Round(p2_1, 3);

            if (p2_1 <= 0)
            {
                valueLabel.text = !desVO.IsPercent2 ? p2_0.ToString() : p2_0 + "%";
            }
            else
            {
                valueLabel.text = string.Format("{0}({1})", !desVO.IsPercent2 ? p2_0.ToString() : p2_0 + "%", !desVO.IsPercent2 ? p2_1.ToString() : p2_1 + "%");
            }
        }
        else
        {
            m_Attr2.gameObject.SetActive(false);
        }

        // Next-level gains appear only when showADD is true and the level is not mMaxLevel. The
        // add label shows 1, and each attribute shows its value at level + 1 minus the rounded
        // current value, which equals Rate: Rate1 5 shows 5.
        if (skillData.SkillLevel != SkillUILogic.mMaxLevel && showADD != false)
        {
            add.gameObject.SetActive(true);
            add.text = 1 + string.Empty;
            valueLabel = m_Attr1.transform.GetChild(1).GetComponent<UILabel>();
            valueLabel.gameObject.SetActive(true);
            valueLabel.gameObject.SetActive(!(skillData.SkillLevel == SkillUILogic.mMaxLevel));

            relatedSkillDesc = null;
            if (skillData.RelateSkillID != 0)
            {
                relatedSkillDesc = ConfigVO<SkillDescVO>.Instance.GetData(skillData.RelateSkillID);
                p1_0 = relatedSkillDesc.Origin1 + relatedSkillDesc.Rate1 * skillData.SkillLevel - p1_0;
            }
            else
            {
                p1_0 = desVO.Origin1 + desVO.Rate1 * skillData.SkillLevel - p1_0;
            }

            p1_0 = System.Math.Round(p1_0, 3);
            valueLabel.text = !desVO.IsPercent1 ? p1_0.ToString() : p1_0 + "%";

            valueLabel = m_Attr2.transform.GetChild(1).GetComponent<UILabel>();
            valueLabel.gameObject.SetActive(true);
            valueLabel.gameObject.SetActive(!(skillData.SkillLevel == SkillUILogic.mMaxLevel));

            if (relatedSkillDesc != null)
            {
                p2_0 = relatedSkillDesc.Origin2 + relatedSkillDesc.Rate2 * skillData.SkillLevel - p2_0;
            }
            else
            {
                p2_0 = desVO.Origin2 + desVO.Rate2 * skillData.SkillLevel - p2_0;
            }
            p2_0 = System.Math.Round(p2_0, 3);
            valueLabel.text = !desVO.IsPercent2 ? p2_0.ToString() : p2_0 + "%";
        }
        else
        {
            m_Attr2.transform.GetChild(1).gameObject.SetActive(false);
            m_Attr1.transform.GetChild(1).gameObject.SetActive(false);
            add.gameObject.SetActive(false);
        }
    }

    void StopAllRotation()
    {
    }

    /// <summary>
    /// Enables and plays the Animation on every main skill item.
    /// </summary>
    public void PlaySkillItemAnimation()
    {
        foreach (var item in mainSkillList)
        {

            Animation anim = item.Value.GetComponent<Animation>();

            anim.enabled = true;

            anim.Play();
        }
    }

    /// <summary>
    /// Shows the slot level labels and loads the model when neither a target nor a preview
    /// animation exists. The config panel's switch animation plays only when neither the upgrade
    /// panel nor the Equip button is showing.
    /// </summary>
    public void PlayConfigPanelAnimation()
    {

        foreach (var item in mainSkillList)
        {

            UILabel level = item.Value.transform.parent.GetChild(0).GetComponent<UILabel>();
            level.gameObject.SetActive(true);
        }

        if (null == m_Role3DModal.GetComponent<Modal3DShow>()._Target && null == curTMAnimation)
        {
            LoadPlayerModel();
        }
        if (m_UpgradePanel.activeSelf || m_Equip.gameObject.activeSelf)
        {
            return;
        }

        m_ConfigPanel.SetActive(true);
        Animator anim = m_ConfigPanel.GetComponent<Animator>();
        anim.enabled = true;
        anim.Play("JiNeng_QieHuanYe");
    }



    /// <summary>
    /// Answer to a level-up request. Item and tab markers are recomputed, and the level-up effect
    /// moves under the normal skill's parent or the main item. The level label there is set from
    /// the answer's SkillLevel. The upgrade panel is redrawn only when the upgraded skill is
    /// selected.
    /// </summary>
    public void RefreshUpgradeSkill(Server.Data.SCSkillLevelUp skillLevelUP)
    {

        CheckAllHongDian();
        GetGameObject(Hongdian, m_UpgradeTab).SetActive(CheckSkillMenuHongDian());
        GetGameObject(Hongdian, m_AwakenTab).SetActive(AwakeAllRedDot());
        if (skillLevelUP.SkillID == nNormalSkill)
        {
            AddChild(m_JiNengShengJi_effect, m_NormalSkill.transform.parent.gameObject);
            m_NormalLevel.text = Global.SetLevel(skillLevelUP.SkillLevel);
        }
        else
        {
            AddChild(m_JiNengShengJi_effect, mainSkillList[skillLevelUP.SkillID]);
        }

        if (mCurSkill == skillLevelUP.SkillID)
        {
            ProcessUpgradePanel();
        }

        if (skillLevelUP.SkillID != nNormalSkill)
        {
            GameObject go = mainSkillList[skillLevelUP.SkillID];
            skill2LevelLabel[skillLevelUP.SkillID].text = Global.SetLevel(skillLevelUP.SkillLevel);
        }
        Super.HintMainText(Localization.Get("STR_JINENGSHENGJICHENGGONG6720"));
    }

    /// <summary>
    /// The normal skill object is named with its ID so TrueClickMainSkill and ClickMainSkill can
    /// parse it. The activate and upgrade buttons are wired once here: OneKey requests with the
    /// one-key flag set, Upgrade without it.
    /// </summary>
    private void InitUpgradePanel()
    {

        m_NormalSkill.name = nNormalSkill.ToString();
        MagicInfoVO minfo = ConfigVO<MagicInfoVO>.Instance.GetData(nNormalSkill);
        m_NormalSkill.GetComponent<ShowNetImage>().URL = PathUtils.GetSkillIconString(minfo);
        
        UIEventListener.Get( m_NormalSkill.gameObject).onClick = TrueClickMainSkill;
        

        m_ActiveBtn.MouseLeftButtonUp = (GameObject obj) =>
        {
            if (!SkillManager.GetSkillUIIsClick())
            {
                Super.HintMainText(TMUITool.GetStringByLocalization("STR_MJS_NO_CLICK_DES"));
                return;
            }
            RalroTia.RalroTiaManager.Instance.PlaySound("HUD_Skill_Activation");
            ActiveSkill();
        };

        m_OneKey.MouseLeftButtonUp = (GameObject obj) =>
        {
            UpgradeSkillLevel(true);
        };
        m_Upgrade.MouseLeftButtonUp = (GameObject obj) =>
        {
            UpgradeSkillLevel(false);
        };

        m_NormalSkill.GetComponent<UIToggle>().value = true;

        Server.Data.SkillData sd = SkillManager.GetSkillDataByID(nNormalSkill);
        if (sd != null)
        {
            m_NormalLevel.text = Global.SetLevel(sd.SkillLevel);
        }
    }

    /// <summary>
    /// Read from the PlayerMaxLevel system parameter on every access, not cached.
    /// </summary>
    public static int mMaxLevel
    {
        get
        {
            return ConfigSystemParam.GetSystemParamIntNumByName("PlayerMaxLevel");
        }
    }

    /// <summary>
    /// Cost of raising a skill from level to level + 1: NeedJinBi + MoneyMulti × (level −
    /// 1)^MoneyRate, rounded to the nearest integer (Math.Round sends halves to the even
    /// neighbour). NeedJinBi 100, MoneyMulti 10, MoneyRate 2 and level 4 give 100 + 10 × 9 = 190.
    /// At level 1 the power is 0 for a positive MoneyRate, so the cost is NeedJinBi.
    /// </summary>
    private static int GetCostMoney(SkillLevelUpVO levelVO, int level)
    {
        double szjbdegreeup1 = Math.Pow(level - 1, levelVO.MoneyRate);

        szjbdegreeup1 = levelVO.NeedJinBi + levelVO.MoneyMulti * szjbdegreeup1;

        return (int)System.Math.Round(szjbdegreeup1);
    }

    /// <summary>
    /// Requests a level-up of mCurSkill. It needs the click gate, a learned skill below both the
    /// role level and MaxLevel, and a main or normal skill; a child skill returns silently. When
    /// even the first step is unaffordable, it shows a hint, hides the skill camera and opens the
    /// gold guide.
    /// </summary>
    private void UpgradeSkillLevel(bool oneKey)
    {
        if (!SkillManager.GetSkillUIIsClick())
        {
            Super.HintMainText(TMUITool.GetStringByLocalization("STR_MJS_NO_CLICK_DES"));
            return;
        }
        Server.Data.SkillData sd = SkillManager.GetSkillDataByID(mCurSkill);
        if (sd == null)
        {
            Super.HintMainText(Localization.Get("STR_SHUJUCUOWUQINGZHONG6721"));
            return;
        }
        SkillLevelUpVO svo = ConfigVO<SkillLevelUpVO>.Instance.GetData(mCurSkill);
        int curSLevel = sd.SkillLevel;

        if (curSLevel >= Global.Data.roleData.Level || curSLevel >= svo.MaxLevel)
        {
            Super.HintMainText(Localization.Get("STR_YIDADAOZUIGAODENG6722"));
            return;
        }

        if (mCurSkill != nNormalSkill)
        {
            SkillActVO actVO = ConfigVO<SkillActVO>.Instance.GetData(mCurSkill);
            if (actVO.MainSkillID != 0) //非主技能不能升级
            {
                return;
            }
        }

        MagicInfoVO minfo = ConfigVO<MagicInfoVO>.Instance.GetData(mCurSkill);

        int totalMoney = 0;

        totalMoney += GetCostMoney(svo, curSLevel);

        if (totalMoney > Global.Data.roleData.Money1)
        {
            Super.HintMainText(Localization.Get("STR_JINBIBUZUWUFA6723"));
            UISceneManager.Instance.RoleSkillCamera.gameObject.SetActive(false);
            PlayZone.GetInstance().ShowBaodianGuideWindow(BaodianUILogic.GuideType.NeedJinbi, null, string.Empty, string.Empty);
            return;
        }
        // Hidden so that AddChild in RefreshUpgradeSkill switches it on again.
        m_JiNengShengJi_effect.SetActive(false);
        // For one-key, levels are added while below both caps and affordable, only to show the
        // total in the confirmation; the request carries just the skill and the flag. With level
        // 10, role level 13, costs 100, 120 and 140 and Money1 250: 100 + 120 = 220, adding 140
        // would exceed 250, so 220 is shown.
        if (oneKey)
        {
            while (true)
            {
                curSLevel += 1;
                if (curSLevel >= Global.Data.roleData.Level || curSLevel >= svo.MaxLevel)
                {
                    break;
                }
                int tempCost = GetCostMoney(svo, curSLevel);
                if (totalMoney + tempCost > Global.Data.roleData.Money1)
                {
                    break;
                }
                totalMoney += tempCost;
            }

            TMUITool.MessageBox(string.Format(Localization.Get("STR_SHIFOUXIAOHAOJINBI6724"), totalMoney, minfo.Name), (go) =>
            {
                RalroTia.RalroTiaManager.Instance.PlaySound("HUD_Skill_Upgrade");
                GameInstance.Game.SpriteUpSkillLevel(mCurSkill, oneKey ? 1 : 0);
            }, null, Localization.Get("STR_Common_Sure"), Localization.Get("STR_Common_Cancel"));
        }
        else
        {
            // A single level is requested at once, with no confirmation.
            RalroTia.RalroTiaManager.Instance.PlaySound("HUD_Skill_Upgrade");
            GameInstance.Game.SpriteUpSkillLevel(mCurSkill, oneKey ? 1 : 0);
        }
    }

    /// <summary>
    /// Requests activation of mCurSkill. A skill activated by hand needs NeedGoodsNum of NeedGoods
    /// and NeedMoney. Short goods show a hint, hide the skill camera and open the goods guide;
    /// short money only shows a hint. Auto-activated skills skip both checks.
    /// </summary>
    private void ActiveSkill()
    {
        SkillActVO svo = ConfigVO<SkillActVO>.Instance.GetData(mCurSkill);
        MagicInfoVO minfo = ConfigVO<MagicInfoVO>.Instance.GetData(mCurSkill);
        if (minfo == null || svo == null)
        {
            Super.HintMainText(Localization.Get("STR_SHUJUCUOWUQINGZHONG6725"));
            return;
        }
        if (minfo.AutoStart == 0)  //判断是否是自动激活技能
        {
            int totalCount = GoodsManager.GetTotalGoodsCountByID(svo.NeedGoods);

            GoodVO pv = ConfigVO<GoodVO>.Instance.GetData(svo.NeedGoods);
            if (totalCount < svo.NeedGoodsNum)
            {
                Super.HintMainText(string.Format(Localization.Get("STR_BUZUWUFAJIHUO445"), pv.Title));

                UISceneManager.Instance.RoleSkillCamera.gameObject.SetActive(false);
                Super.ShowGuideWindow(pv.ID);
                return;
            }

            if (Global.Data.roleData.Money1 < svo.NeedMoney)
            {
                Super.HintMainText(Localization.Get("STR_JINBIBUZUWUFA446"));
                return;
            }
        }

        m_AoYiJiHuo_effect.SetActive(false);
        // The request text is built by GetStringWithSplitStr from the role ID, the skill ID and 0
        // with ':'. The activation effect is hidden first so the answer's AddChild shows it again.
        string str = TMTools.GetStringWithSplitStr(":", Global.Data.RoleID, mCurSkill, 0);
        SendMessage(TCPGameServerCmds.CMD_SPR_ACTIVE_SKILL, str);
    }

    /// <summary>
    /// Answer to an activation, with markers recomputed first. For a main skill, its item and the
    /// upgrade panel are redrawn. For a child, the activation effect plays on it, the selection is
    /// redrawn when mCurSkill is a child, and its main item is repainted so the child's icon is
    /// colored.
    /// </summary>
    public void RefreshActiveSkill(Server.Data.SkillData skillData)
    {
        GetGameObject(Hongdian, m_UpgradeTab).SetActive(CheckSkillMenuHongDian());
        GetGameObject(Hongdian, m_AwakenTab).SetActive(AwakeAllRedDot());
        CheckAllHongDian();
        SkillActVO svo = ConfigVO<SkillActVO>.Instance.GetData(skillData.SkillID);
        if (svo != null)
        {
            if (svo.MainSkillID == 0)
            {
                GameObject go;
                if (mainSkillList.TryGetValue(skillData.SkillID, out go))
                {
                    ProcessSkillItem(go, skillData.SkillID);
                }
                ProcessUpgradePanel();
            }
            else
            {
                GameObject child;
                if (childSkillList.TryGetValue(skillData.SkillID, out child))
                {
                    AddChild(m_AoYiJiHuo_effect, child);
                }


                GameObject go;
                if (childSkillList.TryGetValue(mCurSkill, out go))
                {
                    ClickChildSkill(go);
                }
                GameObject main;
                if (mainSkillList.TryGetValue(svo.MainSkillID, out main))
                {
                    ProcessSkillItem(main, svo.MainSkillID);
                }
            }
        }
    }

    /// <summary>
    /// Moves an effect to its parent's origin and switches on both the effect and its
    /// FxPlayController; the request methods switch the effect off before sending. A null child or
    /// parent does nothing, and the parent's name is logged when the parent is known.
    /// </summary>
    private void AddChild(GameObject child, GameObject parent)
    {
        if (child == null || parent == null)
        {
            if (parent != null)
            {
                MUDebug.LogError("添加失败" + parent.name);
            }
            return;
        }
        FxPlayController controller = child.GetComponent<FxPlayController>();
        if (null != controller)
        {
            controller.enabled = true;
        }

        child.SetActive(true);
        child.transform.SetParent(parent.transform);
        child.transform.localPosition = Vector3.zero;
    }
    #endregion

    #region 技能天赋
    /// <summary>
    /// Sends the selected child for its main skill, ending the request with 1 when the child is
    /// already the main skill's RelateSkillID and 0 otherwise. The AOYI_HongDian key is set to 1
    /// for good, which ends the equip markers and the activity tip's count for that main skill, and
    /// a wait indicator is shown. Nothing happens when the main skill is unlearned.
    /// </summary>
    private void ActiveTalent(GameObject go)
    {
        if (!SkillManager.GetSkillUIIsClick())
        {
            Super.HintMainText(TMUITool.GetStringByLocalization("STR_MJS_NO_CLICK_DES"));
            return;
        }
        SkillActVO svo = ConfigVO<SkillActVO>.Instance.GetData(mCurSkill);
        Server.Data.SkillData sd = SkillManager.GetSkillDataByID(svo.MainSkillID);
        if (sd != null)
        {
            if (sd.RelateSkillID == mCurSkill)
            {
                RalroTia.RalroTiaManager.Instance.PlaySound("HUD_Skill_Xie");
            }
            else
            {
                RalroTia.RalroTiaManager.Instance.PlaySound("HUD_Skill_Chuan");
            }
            PlayerPrefs.SetInt(string.Format(AOYI_HongDian, Global.Data.RoleID, sd.SkillID), 1);
            ActivityTipManager.SetActivityTipItemActive(ActivityTipTypes.SkillAoYi, HaveAoYiHongDian());
            m_TiHuanAoYi_effect.SetActive(false);

            string str = TMTools.GetStringWithSplitStr(":", Global.Data.RoleID, mCurSkill, sd.RelateSkillID == mCurSkill ? 1 : 0);


            SendMessage(TCPGameServerCmds.CMD_SPR_ACTIVE_TALENT, str);
            Super.ShowNetWaiting();
        }
    }

    public void ActiveSkillTalent(Server.Data.SkillData sd)
    {
        // The answer's child was kept nowhere, so the redraw below read the held main skill's old
        // RelateSkillID; the held main skill takes it first.
        SkillManager.GetSkillDataByID(sd.SkillID).RelateSkillID = sd.RelateSkillID;
        // The effect plays only when the answer leaves a RelateSkillID set; 0 plays none. The
        // redraw below needs the selected skill to be a child in childSkillList. The bar icons are
        // refreshed because an equipped child's icon replaces the main skill's.
        if (sd.RelateSkillID != 0)
        {
            AddChild(m_TiHuanAoYi_effect, mainSkillList[sd.SkillID]);
        }

        ProcessSkillItem(mainSkillList[sd.SkillID], sd.SkillID);
        ProcessSkillState(true);
        ClickChildSkill(childSkillList[mCurSkill]);
        ShowEquipSkill(nCurScheme);
    }

    /// <summary>
    /// Draws tab 2 for mCurSkill, with the activation controls hidden at first. A learned skill
    /// shows stats with next-level gains and the step cost, white when affordable and red
    /// otherwise. OneKey and DengJiLimit follow UpLevelLimit, and at mMaxLevel the upgrade controls
    /// give way to JiNengManJi.
    /// </summary>
    private void ProcessUpgradePanel()
    {
        MagicInfoVO minfo = ConfigVO<MagicInfoVO>.Instance.GetData(mCurSkill);
        if (minfo == null)
        {
            return;
        }
        Server.Data.SkillData sd = SkillManager.GetSkillDataByID(minfo.ID);
        SkillLevelUpVO levelInfo = ConfigVO<SkillLevelUpVO>.Instance.GetData(mCurSkill);
        SkillActVO actInfo = ConfigVO<SkillActVO>.Instance.GetData(mCurSkill);
        m_ActiveBtn.gameObject.SetActive(false);
        m_CostGood.gameObject.SetActive(false);
        m_ActiveMoney.transform.parent.gameObject.SetActive(false);
        if (sd != null)
        {
            ShowSkillInfo(sd, true);
            int Cost = GetCostMoney(levelInfo, sd.SkillLevel);
            m_CostMoney.text = Cost.ToString();
            m_CostMoney.color = (Cost <= Global.Data.roleData.Money1) ? TMUITool.HexToColorEx(0xffffff) : TMUITool.HexToColorEx(0xF94F4F);

            if (!UpLevelLimit)
            {
                m_OneKey.isEnabled = true;
                GetLabel("DengJiLimit", m_UpgradePanel).gameObject.SetActive(false);
            }
            else
            {
                m_OneKey.isEnabled = false;
                GetLabel("DengJiLimit", m_UpgradePanel).gameObject.SetActive(true);
            }

            m_SkillCondition.gameObject.SetActive(false);

            bool chengShuXianZhi = sd.SkillLevel >= SkillUILogic.mMaxLevel;
            m_OneKey.gameObject.SetActive(!chengShuXianZhi);
            m_Upgrade.gameObject.SetActive(!chengShuXianZhi);
            m_CostMoney.transform.parent.gameObject.SetActive(!chengShuXianZhi);

            m_JiNengManJi.SetActive(chengShuXianZhi);

        }
        else
        {
            // An unlearned skill shows level 1 stats without gains. The first unmet requirement,
            // checked as main task before role level, sets the condition text and ends the redraw.
            // Otherwise a skill activated by hand shows its goods icon, activate button and cost.
            m_SkillCondition.gameObject.SetActive(true);
            Server.Data.SkillData temp = new Server.Data.SkillData();
            temp.SkillID = minfo.ID;
            temp.SkillLevel = 1;
            ShowSkillInfo(temp, false);
            m_Upgrade.gameObject.SetActive(false);
            m_OneKey.gameObject.SetActive(false);
            m_CostMoney.transform.parent.gameObject.SetActive(false);
            GetLabel("DengJiLimit", m_UpgradePanel).gameObject.SetActive(false);

            m_SkillCondition.gameObject.SetActive(false);

            if (Global.Data.roleData.CompletedMainTaskID < actInfo.NeedTask)
            {
                TaskVO tv = ConfigVO<TaskVO>.Instance.GetData(actInfo.NeedTask);
                m_SkillCondition.text = string.Format(RenWuBuZu, tv.Title, minfo.Name);
                return;
            }
            if (Global.Data.roleData.Level < actInfo.NeedLevel)
            {
                m_SkillCondition.text = string.Format(DengJiBuZu, actInfo.NeedLevel, minfo.Name);
                return;
            }
            if (minfo.AutoStart == 0)  //判断是否是自动激活技能
            {
                m_SkillCondition.gameObject.SetActive(false);

                m_ActiveBtn.gameObject.SetActive(true);
                m_CostGood.SetActive(true);
                m_ActiveMoney.transform.parent.gameObject.SetActive(true);
                GoodsIcon goodIcon;
                if (m_CostGood.transform.childCount != 0)
                {
                    goodIcon = m_CostGood.transform.GetChild(0).GetComponent<GoodsIcon>();
                }
                else
                {
                    goodIcon = GetGoodsIcon();
                }
                int totalCount = GoodsManager.GetTotalGoodsCountByID(actInfo.NeedGoods);
                Server.Data.GoodsData gd = new Server.Data.GoodsData();
                gd.GoodsID = actInfo.NeedGoods;
                gd.GCount = totalCount;
                goodIcon.goodsData = gd;
                goodIcon.SetIconParent(m_CostGood.transform);
                // Clicking the goods hides the role model before the tip opens.
                goodIcon.OnMouseButtonUp = (obj) =>
                {
                    m_Role3DModal.GetComponent<Modal3DShow>()._Target.SetActive(false);
                    TMTools.ShowTip(goodIcon, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts,goodIcon.goodsData, true);
                };

                m_CostGood.SetActive(true);
                m_ActiveBtn.gameObject.SetActive(true);
                goodIcon.NeedGoodsCount = actInfo.NeedGoodsNum;
                m_ActiveMoney.text = actInfo.NeedMoney.ToString();
                m_ActiveMoney.color = (actInfo.NeedMoney <= Global.Data.roleData.Money1) ? TMUITool.HexToColorEx(0xffffff) : TMUITool.HexToColorEx(0xF94F4F);
            }
        }
    }
    #endregion

    #region 主界面
    /// <summary>
    /// Handler for a bar slot icon, whose name is the skill in that slot. It finds the slot's index
    /// in the current group. When the selection is learned and not already there, it sends the
    /// role, scheme, slot i + group × 4 and mCurSkill; group 1 with index 2 gives slot 6. The wait
    /// indicator and success hint show before the answer.
    /// </summary>
    private void SwitchSkillIcon(GameObject go)
    {
        if (!SkillManager.GetSkillUIIsClick())
        {
            Super.HintMainText(TMUITool.GetStringByLocalization("STR_MJS_NO_CLICK_DES"));
            return;
        }
        int skillID = int.Parse(go.name);
        int[] skillIDs = Global.Data.roleData.ZhanHunSchemes[nCurScheme].GetSkillIDs(nCurSkillGroup);
        int i = 0;
        for (; i < skillIDs.Length; i++)
        {
            if (skillIDs[i] == skillID)
            {
                break;
            }
        }
        if (i >= skillIDs.Length)
        {
            Super.HintMainText(Localization.Get("STR_JINENGSHUJUCUOWU6718"));//技能不存在或未启用
            return;
        }
        if (mCurSkill == skillID)
        {
            return;
        }
        Server.Data.SkillData sd = SkillManager.GetSkillDataByID(mCurSkill);
        if (sd != null)
        {
            string str = TMTools.GetStringWithSplitStr(":", Global.Data.RoleID, nCurScheme, i + nCurSkillGroup * 4, mCurSkill);
            SendMessage(TCPGameServerCmds.CMD_SPR_ZHANHUN_SCHEME_SKILL, str);
            Super.ShowNetWaiting();
            Super.HintMainText(Localization.Get("STR_JINENGSHEZHICHENGGONG6728"));
        }
    }

    /// <summary>
    /// Answer to a bar change. Repaints the bar for the current scheme, the item rings and equip
    /// markers, and the slot marks for the selection.
    /// </summary>
    public void SwitchSkillRespond()
    {
        ShowEquipSkill(nCurScheme);
        ProcessSkillState();
        ProcessSkillPanel();
    }

    /// <summary>
    /// The arrows switch the bar group. The group is clamped with Clamp01 and cast to int, so it
    /// stays 0 or 1: 0 − 1 gives 0 and 1 + 1 gives 1. Rings are switched off before the change, and
    /// SwitchSkillRespond turns them on again.
    /// </summary>
    private void InitConfigPanel()
    {
        ShowEquipSkill(nCurScheme);

        UIEventListener.Get(m_Left.gameObject).onClick = ((GameObject obj) =>
        {
            ResetSkillIcon();
            ProcessSkillState(false);
            nCurSkillGroup--;
            nCurSkillGroup = (int)Mathf.Clamp01(nCurSkillGroup);
            m_ConfigNo.alpha = 1.0f;
            m_ConfigNo.spriteName = (nCurSkillGroup == 0) ? "Nomber01" : "Nomber02";
            SwitchSkillRespond();
        });
        UIEventListener.Get(m_Right.gameObject).onClick = ((GameObject obj) =>
        {
            ResetSkillIcon();
            ProcessSkillState(false);
            nCurSkillGroup++;
            nCurSkillGroup = (int)Mathf.Clamp01(nCurSkillGroup);
            m_ConfigNo.alpha = 1.0f;
            m_ConfigNo.spriteName = (nCurSkillGroup == 0) ? "Nomber01" : "Nomber02";
            SwitchSkillRespond();
        });
    }

    /// <summary>
    /// Paints slots item_zuo1, item_zuo2 and onward for group nCurSkillGroup of scheme idx. A
    /// learned skill hides the slot's first child, names the icon with its ID for SwitchSkillIcon
    /// and shows its equipped child's icon when it has one. An empty or unlearned slot shows that
    /// child, clears the texture and only gives a hint when clicked.
    /// </summary>
    private void ShowEquipSkill(int idx)
    {
        Server.Data.ZhanHunSchemeData sv = Global.Data.roleData.ZhanHunSchemes[idx];
        int[] equipSkill = sv.GetSkillIDs(nCurSkillGroup);
        for (int i = 0; i < equipSkill.Length; i++)
        {
            Transform item = GetGameObject(string.Format(item_zuo, i + 1), m_ConfigList).transform;
            Server.Data.SkillData sd = SkillManager.GetSkillDataByID(equipSkill[i]);
            Transform icon = item.GetChild(0);
            if (sd != null)
            {
                icon.GetChild(0).gameObject.SetActive(false);
                icon.name = sd.SkillID.ToString();
                MagicInfoVO minfo = ConfigVO<MagicInfoVO>.Instance.GetData(sd.SkillID);
                if (sd.RelateSkillID != 0)
                {
                    minfo = ConfigVO<MagicInfoVO>.Instance.GetData(sd.RelateSkillID);
                }
                ShowNetImage urlImage = icon.GetComponent<ShowNetImage>();
                if (urlImage != null)
                {
                    urlImage.URL = PathUtils.GetSkillIconString(minfo);
                }
                else
                {
                    MUDebug.LogError("界面错误");
                }

                UIEventListener.Get(icon.gameObject).onClick = SwitchSkillIcon;
            }
            else
            {
                icon.GetChild(0).gameObject.SetActive(true);
                UITexture tempTexture = icon.GetComponent<UITexture>();
                tempTexture.mainTexture = null;
                UIEventListener.Get(icon.gameObject).onClick = SetTextTips;
            }
        }
    }

    void SetTextTips(GameObject go)
    {
        Super.HintMainText(Localization.Get("STR_GAIJINENGLANHUANWEI6729"));
    }

    /// <summary>
    /// Draws tab 1 for mCurSkill. A learned skill shows its stats without gains. An unlearned one
    /// shows level 1 stats and its unmet requirements, with a newline only between entries, so an
    /// unmet task and missing goods give "task line\ngoods line".
    /// </summary>
    private void ProcessConfigPanel()
    {
        MagicInfoVO minfo = ConfigVO<MagicInfoVO>.Instance.GetData(mCurSkill);
        if (minfo == null)
        {
            return;
        }
        Server.Data.SkillData sd = SkillManager.GetSkillDataByID(minfo.ID);
        m_SkillName.text = minfo.Name;
        m_SkillDesc.text = minfo.Description;
        SkillActVO actInfo = ConfigVO<SkillActVO>.Instance.GetData(mCurSkill);
        if (sd != null)
        {
            ShowSkillInfo(sd, false);
            m_SkillCondition.gameObject.SetActive(false);
        }
        else
        {
            Server.Data.SkillData temp = new Server.Data.SkillData();
            temp.SkillID = minfo.ID;
            temp.SkillLevel = 1;
            ShowSkillInfo(temp, false);
            m_SkillCondition.gameObject.SetActive(true);


            StringBuilder sb = new StringBuilder();
            if (Global.Data.roleData.CompletedMainTaskID < actInfo.NeedTask)
            {
                TaskVO tv = ConfigVO<TaskVO>.Instance.GetData(actInfo.NeedTask);
                sb.Append(string.Format(RenWuBuZu, tv.Title, minfo.Name));
            }
            if (Global.Data.roleData.Level < actInfo.NeedLevel)
            {
                if (sb.Length != 0)
                    sb.Append("\n");
                sb.Append(string.Format(DengJiBuZu, actInfo.NeedLevel, minfo.Name));
            }
            if (minfo.AutoStart == 0)  //判断是否是自动激活技能
            {
                GoodVO pv = ConfigVO<GoodVO>.Instance.GetData(actInfo.NeedGoods);
                if (pv != null)
                {
                    if (sb.Length != 0)
                        sb.Append("\n");
                    sb.Append(string.Format(XuYaoWuPinJiHuo, pv.Title, minfo.Name));
                }
            }
            m_SkillCondition.text = sb.ToString();
        }
    }

    /// <summary>
    /// Marks, with each slot's second child, the bar slots that hold a learned skill other than the
    /// selection; the selection's own slot and empty slots stay unmarked. Clicking a learned slot
    /// calls SwitchSkillIcon. With bar [A, B, empty, C] and B selected, A and C are marked.
    /// </summary>
    private void ProcessSkillPanel()
    {
        if (mCurSkill == -1)
        {
            return;
        }
        Server.Data.ZhanHunSchemeData sv = Global.Data.roleData.ZhanHunSchemes[nCurScheme];
        if (sv != null)
        {
            int[] equipSkill = sv.GetSkillIDs(nCurSkillGroup);
            for (int i = 0; i < equipSkill.Length; i++)
            {
                Transform go = GetGameObject(string.Format(item_zuo, i + 1), m_ConfigList).transform;
                Server.Data.SkillData sd = SkillManager.GetSkillDataByID(equipSkill[i]);
                if (equipSkill[i] == mCurSkill || sd == null)
                {
                    go.GetChild(1).gameObject.SetActive(false);
                }
                else
                {
                    go.GetChild(1).gameObject.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Clears the slot marks on as many item_zuo slots as ConfigList has children.
    /// </summary>
    private void ResetSkillIcon()
    {
        for (int i = 0; i < m_ConfigList.transform.childCount; i++)
        {
            Transform go = GetGameObject(string.Format(item_zuo, i + 1), m_ConfigList).transform;
            go.GetChild(1).gameObject.SetActive(false);
        }
    }


    #endregion

    #region 觉醒

    /// <summary>
    /// Draws tab 3 for mCurSkill, which must be a key of mainSkillAwakeList. An eligible skill
    /// shows its stage list; otherwise the three awaken conditions are listed.
    /// </summary>
    private void ProcessAwakenPanel(bool isPlayEffect = false)
    {

        bool showSkillAwake = mainSkillAwakeList[mCurSkill];
        Server.Data.SkillData sd = SkillManager.GetSkillDataByID(mCurSkill);

        m_AwakeSkillLevel.text = string.Empty;
        if (sd != null)
        {
            m_AwakeSkillLevel.text = Global.SetLevel(sd.SkillLevel);
        }

        MagicInfoVO minfo = ConfigVO<MagicInfoVO>.Instance.GetData(mCurSkill);
        if (minfo != null)
        {
            m_AwakeSkillName.text = minfo.Name;
        }

        m_AwakeObj.SetActive(showSkillAwake);
        m_NoAwakeObj.SetActive(!showSkillAwake);

        if (showSkillAwake)
        {
            // Grid children are hidden and the stage list is reloaded. With no stages, a hint
            // naming the skill ID shows and the stage view hides. The call without an index
            // activates child 0, creating it when the grid is empty, and stages then use children
            // 1 onward.
            int sdWakeUpLevel = sd.WakeUpLev;

            for (int i = 0; i < m_AGrid.transform.childCount; i++)
            {
                m_AGrid.transform.GetChild(i).gameObject.SetActive(false);
            }

            if (m_AwakeVoList != null)
            {
                m_AwakeVoList.Clear();
            }
            m_AwakeVoList = MagicAwakeVO.GetMagicAwakeVOLstByID(mCurSkill);
            if (m_AwakeVoList.Count == 0)
            {
                Super.HintMainText(Localization.Get("STR_ZHONGWEIPEIZHIJINENG448") + mCurSkill);
                m_AwakeObj.SetActive(false);
            }

            FaYinItemObjPool();
            GameObject jinengjuexing_effectGo = null;
            int isOpenNum = 0;
            for (int i = 0; i < m_AwakeVoList.Count; i++)
            {
                MagicAwakeVO manageVO = m_AwakeVoList[i];

                GameObject go = FaYinItemObjPool(i + 1);
                UISprite icon = GetSprite("Icon", go);
                UILabel name = GetLabel("Name", go);
                UILabel desc = GetLabel("Des", go);
                go.name = i.ToString();
                // isPlayEffect marks the stage equal to the new WakeUpLev for the stage effect.
                if (isPlayEffect && manageVO.JueXingLv == sdWakeUpLevel)
                {
                    jinengjuexing_effectGo = icon.gameObject;
                }

                if (manageVO.IsOpen == (int)ESkillAwake.Open)
                {
                    isOpenNum++;
                }

                // Stage WakeUpLev + 1 is the one in progress. A locked stage is grayed with the
                // [8e8e8f] color tag, hides AwakeMaxObj and shows AwakeMaxTips. An open one shows
                // the progress slider, summed attribute, cost, success rate and material, and sets
                // isCostMoney, isCaiLiao and currCaiLiaoId for ClickSkillAwake. Those flags keep
                // their last values when no open stage is in progress.
                if (manageVO.JueXingLv == sdWakeUpLevel + 1)
                {
                    icon.GetComponent<UISprite>().spriteName = manageVO.FaYinIcon;
                    if (manageVO.IsOpen == (int)ESkillAwake.Lock)
                    {
                        name.text = string.Format("[8e8e8f]{0}[-]", manageVO.FaYinName);
                        desc.text = string.Format("[8e8e8f]{0}[-]", manageVO.Description);
                        m_AwakeMaxObj.SetActive(false);
                        m_AwakeMaxTips.SetActive(true);
                    }
                    else
                    {
                        m_AwakeMaxObj.SetActive(true);
                        m_AwakeMaxTips.SetActive(false);
                        SetAwakeExp(sd.WakeUpExp);
                        m_AttrSumLabel.text = string.Format("{0}+{1}", manageVO.TSDescription, ProcessArrt().ToString());
                        name.text = string.Format("[8dacc8]{0}[-]", manageVO.FaYinName);
                        desc.text = string.Format("[8e8e8f]{0}[-]", manageVO.Description);

                        // TSDefence overrides TSAttack in the single value when both are set; -1
                        // marks an unused attribute.
                        if (manageVO.TSAttack != -1)
                        {
                            m_AttrSingleLabel.text = manageVO.TSAttack.ToString();
                        }
                        if (manageVO.TSDefence != -1)
                        {
                            m_AttrSingleLabel.text = manageVO.TSDefence.ToString();
                        }
                        



                        m_ACostMoney.text = manageVO.JueXingCost.ToString();
                        isCostMoney = Global.Data.roleData.Money1 >= manageVO.JueXingCost;
                        m_ACostMoney.color = isCostMoney ? TMUITool.HexToColorEx(0xffffff) : TMUITool.HexToColorEx(0xF94F4F);
                        m_AChengGongLv.text = string.Format("{0}%", manageVO.SuccessRate.ToString());

                        List<Server.Data.GoodsData> lst = UIHelper.ParseRewardGoodsList(manageVO.GoodsStr);
                        if (lst != null && lst.Count > 0)
                        {
                            m_ACaiLiaoGrid.Clear();
                            GoodsIcon CaiLiaoGoodsIcon = GetGoodsIcon(lst[0]);
                            if (CaiLiaoGoodsIcon != null)
                            {
                                CaiLiaoGoodsIcon.OnMouseButtonUp = (GameObject s) =>
                                {
                                    Super.ShowGuideWindow(CaiLiaoGoodsIcon.goodsData.GoodsID);
                                };
                                CaiLiaoGoodsIcon.SetIconParent(m_ACaiLiaoGrid.transform);

                                // The material shows "held/needed" and turns red with the mask
                                // when short. The count is taken for manageVO.Goods, while the
                                // icon comes from the first entry of GoodsStr.
                                int totalCount = GoodsManager.GetTotalGoodsCountByID(manageVO.Goods);
                                CaiLiaoGoodsIcon.GoodsNum.text = totalCount + "/" + manageVO.GoodsNum;
                                CaiLiaoGoodsIcon.GoodsNum.gameObject.SetActive(true);

                                if (totalCount < manageVO.GoodsNum)
                                {
                                    isCaiLiao = false;
                                    currCaiLiaoId = CaiLiaoGoodsIcon.goodsData.GoodsID;
                                    CaiLiaoGoodsIcon.GoodsNum.color = new Color(1.0f, 0, 0);
                                    CaiLiaoGoodsIcon.ZheZhao.gameObject.SetActive(true);
                                }
                                else
                                {
                                    isCaiLiao = true;
                                    CaiLiaoGoodsIcon.GoodsNum.color = new Color(1.0f, 1.0f, 1.0f);
                                    CaiLiaoGoodsIcon.ZheZhao.gameObject.SetActive(false);
                                }
                            }
                        }
                    }
                }
                else if (manageVO.JueXingLv <= sdWakeUpLevel)
                {
                    // Completed stages use the awake icon and plain text; later stages are grayed.
                    icon.GetComponent<UISprite>().spriteName = manageVO.AwakeFaYinIcon;
                    name.text = manageVO.FaYinName;
                    desc.text = manageVO.Description + "";
                }
                else
                {
                    icon.GetComponent<UISprite>().spriteName = manageVO.FaYinIcon;
                    name.text = string.Format("[8e8e8f]{0}[-]", manageVO.FaYinName);
                    desc.text = string.Format("[8e8e8f]{0}[-]", manageVO.Description);
                }
            }
            m_AGrid.Reposition();

            m_AwakeScrollView.ResetPosition();
            // The view scrolls one cell per completed stage, or one cell less once all open stages
            // are done. WakeUpLev 3 with 5 open stages moves 3 cells; WakeUpLev 5 with 5 moves 4.
            int actionIdx = sdWakeUpLevel == isOpenNum ? sdWakeUpLevel - 1 : sdWakeUpLevel;
            AwakeClipOffset(actionIdx);

            // The effect is switched off then on, so it starts again on the new stage.
            if (jinengjuexing_effectGo != null)
            {
                m_JiNengJueXing_effect.transform.parent = jinengjuexing_effectGo.transform.parent;
                m_JiNengJueXing_effect.transform.localPosition = Vector3.zero;
                m_JiNengJueXing_effect.SetActive(false);
                m_JiNengJueXing_effect.SetActive(true);
            }
            else if (m_JiNengJueXing_effect.activeSelf)
            {
                m_JiNengJueXing_effect.SetActive(false);
            }
        }
        else
        {
            // Condition 1 needs the first two child skills learned, condition 2 the SkillLevelUpVO
            // MaxLevel, and condition 3 a GodHeadLevel at the first stage's ShenGeLimit (0 when
            // there are no stages). Met conditions use the unlocked sprite; unmet ones use the
            // locked sprite and gray text.
            SkillActVO childVo = ConfigVO<SkillActVO>.Instance.GetData(mCurSkill);
            int awakeSkillNum = 0;
            for (int i = 0; i < 2; ++i)
            {
                MagicInfoVO cMinfo = ConfigVO<MagicInfoVO>.Instance.GetData(childVo.ChildSkill[i]);
                if (sd != null)
                {
                    Server.Data.SkillData cSd = SkillManager.GetSkillDataByID(cMinfo.ID);
                    if (cSd != null)
                    {
                        awakeSkillNum++;
                    }
                }
            }


            SkillLevelUpVO levelInfo = ConfigVO<SkillLevelUpVO>.Instance.GetData(mCurSkill);

            if (awakeSkillNum == 2)
            {
                m_NoAwakeDes1.text = JueXingTiaoJian1;
                m_NoAwakeSprite1.spriteName = baoShi_JieSuo;
            }
            else
            {
                m_NoAwakeDes1.text = string.Format("[8e8e8f]{0}[-]", JueXingTiaoJian1);
                m_NoAwakeSprite1.spriteName = baoShi_WeiJieSuo;
            }

            if (sd != null)
            {
                if (sd.SkillLevel >= levelInfo.MaxLevel)
                {
                    m_NoAwakeDes2.text = string.Format(JueXingTiaoJian2, levelInfo.MaxLevel);
                    m_NoAwakeSprite2.spriteName = baoShi_JieSuo;
                }
                else
                {
                    m_NoAwakeDes2.text = string.Format("[8e8e8f]{0}[-]", string.Format(JueXingTiaoJian2, levelInfo.MaxLevel));
                    m_NoAwakeSprite2.spriteName = baoShi_WeiJieSuo;
                }
            }
            else
            {
                m_NoAwakeDes2.text = string.Format("[8e8e8f]{0}[-]", string.Format(JueXingTiaoJian2, levelInfo.MaxLevel));
                m_NoAwakeSprite2.spriteName = baoShi_WeiJieSuo;
            }
            m_AwakeVoList = MagicAwakeVO.GetMagicAwakeVOLstByID(mCurSkill);
            int awakeLimit = 0;
            if (m_AwakeVoList.Count > 0)
            {
               awakeLimit = m_AwakeVoList[0].ShenGeLimit;
            }
            if (Global.Data.roleData.GodHeadLevel >= awakeLimit)
            {
                m_NoAwakeDes3.text = string.Format(JueXingTiaoJian3, awakeLimit);
                m_NoAwakeSprite3.spriteName = baoShi_JieSuo;
            }
            else
            {
                m_NoAwakeDes3.text = string.Format("[8e8e8f]{0}[-]", string.Format(JueXingTiaoJian3, awakeLimit));
                m_NoAwakeSprite3.spriteName = baoShi_WeiJieSuo;
            }
        }
    }


    /// <summary>
    /// Attribute total shown for the stage in progress. Each completed stage adds its TSAttack and
    /// TSDefence times 100, and the stage in progress adds them times WakeUpExp. A completed
    /// TSAttack 5 and an in-progress TSAttack 8 at exp 40 give 500 + 320 = 820.
    /// </summary>
    int ProcessArrt()
    {
        int attr = 0;
        Server.Data.SkillData sd = SkillManager.GetSkillDataByID(mCurSkill);
        int sdWakeUpLevel = sd.WakeUpLev;
        int sdWakeUpExp = sd.WakeUpExp;
        ListView<MagicAwakeVO> voList = MagicAwakeVO.GetMagicAwakeVOLstByID(mCurSkill);
        for (int i = 0; i < voList.Count; ++i)
        {
            MagicAwakeVO manageVO = voList[i];
            if (sdWakeUpLevel >= manageVO.JueXingLv)  //以前技能对应的值
            {
                if (manageVO.TSAttack != -1)
                {
                    attr += manageVO.TSAttack * 100;
                }
                if (manageVO.TSDefence != -1)
                {
                    attr += manageVO.TSDefence * 100;
                }
            }
            if (manageVO.JueXingLv == sdWakeUpLevel + 1) //技能觉醒的属性
            {
                if (manageVO.TSAttack != -1)
                {
                    attr += manageVO.TSAttack * sdWakeUpExp;
                }
                if (manageVO.TSDefence != -1)
                {
                    attr += manageVO.TSDefence * sdWakeUpExp;
                }
            }
        }
        return attr;
    }

    /// <summary>
    /// Local time, in milliseconds, of the last awaken press that passed the throttle.
    /// </summary>
    private long lastTime = 0;
    /// <summary>
    /// Presses less than 1000 ms after the last accepted one return without moving lastTime, while
    /// presses stopped by the later checks do move it. Presses at 5000, 5600 and 6100 ms let the
    /// first and third through.
    /// </summary>
    private void ClickSkillAwake(GameObject go)
    {
        long nowTime = Global.GetCorrectLocalTime();

        if (nowTime - lastTime < 1000)
            return;

        lastTime = nowTime;

        if (!SkillManager.GetSkillUIIsClick())
        {
            Super.HintMainText(TMUITool.GetStringByLocalization("STR_MJS_NO_CLICK_DES"));
            return;
        }
        // The money and material flags come from the last ProcessAwakenPanel draw. A shortfall
        // opens the gold guide or the guide for currCaiLiaoId instead of sending.
        if (!isCostMoney)
        {
            PlayZone.GetInstance().ShowBaodianGuideWindow(BaodianUILogic.GuideType.NeedJinbi, null, string.Empty, string.Empty);
            return;
        }

        if (!isCaiLiao)
        {
            Super.ShowGuideWindow(currCaiLiaoId);
            return;
        }

        GameInstance.Game.SpriteUpSkillAwake(mCurSkill);
    }

    public void AwakeRespond(bool isSucceed, int skillID, int awakeExp)
    {
        if (isSucceed)
        {
            // Mended: the answer's progress was never kept in the skill's data, so the panel redrew the stage
            // before the press; the progress is kept now, and a stage completed (0) raises WakeUpLev.
            Server.Data.SkillData awoken = SkillManager.GetSkillDataByID(skillID);
            if (awoken != null)
            {
                awoken.WakeUpLev += awakeExp == 0 ? 1 : 0;
                awoken.WakeUpExp = awakeExp;
            }
            // A completed stage fills the slider, repaints the main item and redraws with the
            // stage effect. When a further open stage exists, the redraw sets the slider again
            // from WakeUpExp, which is now 0.
            if (awakeExp == 0)
            {
                SetAwakeExp(100);
                ProcessSkillItem(mainSkillList[skillID], skillID);
            }
            ProcessAwakenPanel(awakeExp == 0);
            // The result panels are switched off then on, so their effect starts again on every
            // answer.
            m_AwakeChengGongEffectPanel.SetActive(false);
            m_AwakeChengGongEffectPanel.SetActive(true);
            RalroTia.RalroTiaManager.Instance.PlaySound("HUD_Strengthen_Success");
        }
        else
        {
            ProcessAwakenPanel();
            m_AwakeShiBaiEffectPanel.SetActive(false);
            m_AwakeShiBaiEffectPanel.SetActive(true);
            RalroTia.RalroTiaManager.Instance.PlaySound("HUD_Strengthen_Failed");
        }
        // Item markers and the tab marker are repainted from the new state.
        bool hongdian = CheckAwakeAllRedDot();
        GetGameObject(Hongdian, m_AwakenTab).SetActive(hongdian);
    }

    /// <summary>
    /// Scrolls the stage view by awakeLv cells of gridCellWidth (185), so 2 gives 370. The clip
    /// offset moves right and the panel left by the same amount, so the clip stays in place while
    /// the content shifts. Level 0 leaves the view as reset.
    /// </summary>
    private void AwakeClipOffset(int awakeLv)
    {
        if (awakeLv == 0)
        {
            return;
        }

        float offset = awakeLv * gridCellWidth;
        Vector2 clipOffset = m_AwakeScrollViewPanel.clipOffset;
        m_AwakeScrollViewPanel.clipOffset = new Vector2(clipOffset.x + offset, clipOffset.y);
        Vector3 localPos = m_AwakeScrollViewPanel.gameObject.transform.localPosition;
        m_AwakeScrollViewPanel.gameObject.transform.localPosition = new Vector3(localPos.x - offset, localPos.y, localPos.z);
    }

    /// <summary>
    /// Static check for the awaken tab marker. It is false while SkillAwark is not open; otherwise
    /// it is true at the first skill that can awaken now. Eligibility is judged by AwakeLimit, so
    /// it works with the window closed.
    /// </summary>
    private static bool AwakeAllRedDot()
    {
        if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.SkillAwark, false, false))
        {
            return false;
        }

        InitSkillIDList();
        for (int i = 0; i < skillIDList.Count; i++)
        {
            bool hongdian = CheckAwakeSingleRedDot(skillIDList[i], false);
            if (hongdian)
            {
                return hongdian;
            }
        }
        return false;
    }

    /// <summary>
    /// Paints each item's main marker from CheckAwakeSingleRedDot on the instance's eligibility
    /// list and returns whether any marker is on.
    /// </summary>
    public bool CheckAwakeAllRedDot()
    {
        bool hongdian = false;
        foreach (var item in mainSkillList)
        {
            bool single = CheckAwakeSingleRedDot(item.Key, true);
            GetUITexture("MainHongdian", item.Value).transform.parent.gameObject.SetActive(single);
            if (single)
            {
                hongdian = single;
            }
        }
        return hongdian;
    }

    /// <summary>
    /// True when the skill may awaken and its next stage is affordable. The stage count is the
    /// number of entries whose IsOpen is Open, and reaching it means the skill is done. Otherwise
    /// the entry at index WakeUpLev is the next stage and needs Money1 at JueXingCost and GoodsNum
    /// of Goods: WakeUpLev 1 with 3 open stages checks entry 1.
    /// </summary>
    private static bool CheckAwakeSingleRedDot(int mainSkillID, bool isTryGetValue = true)
    {
        bool canAwake = false;
        if (isTryGetValue)
        {
            mainSkillAwakeList.TryGetValue(mainSkillID, out canAwake);
        }
        else
        {
            canAwake = AwakeLimit(mainSkillID);
        }

        if (!canAwake)
        {
            return false;
        }

        Server.Data.SkillData sd = SkillManager.GetSkillDataByID(mainSkillID);
        int sdWakeUpLevel = sd.WakeUpLev;
        ListView<MagicAwakeVO> voList = MagicAwakeVO.GetMagicAwakeVOLstByID(mainSkillID);
        if (voList.Count > 0)
        {
            int isOpenNum = 0;
            for (int i = 0; i < voList.Count; i++)
            {
                if (voList[i].IsOpen == (int)ESkillAwake.Open)
                {
                    isOpenNum++;
                }
            }

            if (sdWakeUpLevel == isOpenNum)
            {
                return false;
            }

            MagicAwakeVO manageVO = voList[sdWakeUpLevel];
            int totalCount = GoodsManager.GetTotalGoodsCountByID(manageVO.Goods);
            if (Global.Data.roleData.Money1 >= manageVO.JueXingCost && totalCount >= manageVO.GoodsNum)
            {
                return true;
            }
            return false;
        }
        return false;
    }

    /// <summary>
    /// Same rule as the awaken branch of ProcessSkillItem, but it counts only the first two child
    /// skills.
    /// </summary>
    private static bool AwakeLimit(int mainSkillID)
    {
        SkillActVO svo = ConfigVO<SkillActVO>.Instance.GetData(mainSkillID);
        Server.Data.SkillData sd = SkillManager.GetSkillDataByID(mainSkillID);
        int awakeSkillNum = 0;
        for (int i = 0; i < 2; i++)
        {
            MagicInfoVO cMinfo = ConfigVO<MagicInfoVO>.Instance.GetData(svo.ChildSkill[i]);
            if (sd != null)
            {
                Server.Data.SkillData cSd = SkillManager.GetSkillDataByID(cMinfo.ID);
                if (cSd != null)
                {
                    awakeSkillNum++;
                }
            }
        }

        SkillLevelUpVO levelInfo = ConfigVO<SkillLevelUpVO>.Instance.GetData(mainSkillID);
        if (sd == null)
        {
            return false;
        }

        int awakeLimit = 0;
        ListView<MagicAwakeVO> voList = MagicAwakeVO.GetMagicAwakeVOLstByID(mainSkillID);
        if (voList.Count > 0)
        {
            awakeLimit = voList[0].ShenGeLimit;
        }

        if (awakeSkillNum == 2 && sd.SkillLevel >= levelInfo.MaxLevel && Global.Data.roleData.GodHeadLevel >= awakeLimit)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Progress is out of 100, so 40 sets the slider to 0.4.
    /// </summary>
    public void SetAwakeExp(int exp)
    {
        float value = exp / 100f;
        m_ASlider.value = value;
    }

    /// <summary>
    /// Returns grid child i, or a new FaYinItem clone appended to the grid when i is past the last
    /// child, and activates it.
    /// </summary>
    public GameObject FaYinItemObjPool(int i = 0)
    {
        GameObject item = null;
        if (i < m_AGrid.transform.childCount)
        {
            item = m_AGrid.transform.GetChild(i).gameObject;
        }
        else
        {
            item = NGUITools.AddChild(m_AGrid.gameObject, m_FaYinItem);
        }
        item.SetActive(true);
        return item;
    }
    #endregion

    /// <summary>
    /// Copies mainSkillList first because ProcessSkillItem assigns entries of mainSkillList, and
    /// changing a Dictionary while enumerating it can make the enumerator throw.
    /// </summary>
    private void RefreshSkillItemState()
    {
        mainSkillTempList.Clear();
        foreach (var item in mainSkillList)
        {
            mainSkillTempList.Add(item.Key, item.Value);
        }

        foreach (var item in mainSkillTempList)
        {
            ProcessSkillItem(item.Value, item.Key);
        }
    }

    /// <summary>
    /// Maps a learn-result code to its localized message; codes outside the listed cases give an
    /// empty string.
    /// </summary>
    public static string GetELearnSkillStr(int code)
    {
        ELearnSkill result = (ELearnSkill)code;
        switch (result)
        {
            case ELearnSkill.AlreadyLearn:
                return Localization.Get("STR_JINENGYIXUEXI6730");
            case ELearnSkill.NotValidType:
                return Localization.Get("STR_FEIFACAOZUOLEIXING6731");
            case ELearnSkill.NotValidOccupation:
                return Localization.Get("STR_FEIFACAOZUOZHIYE6732");
            case ELearnSkill.NotEnoughRoleLevel:
                return Localization.Get("STR_WANJIADENGJIBUZU6733");
            case ELearnSkill.NotEnoughMainTask:
                return Localization.Get("STR_ZHUJINENGDENGJIREN6734");
            case ELearnSkill.NotEnoughMainSkillData:
                return Localization.Get("STR_ZHUJINENGSHUJUCUO6735");
            case ELearnSkill.NotEnoughMainSkillLevel:
                return Localization.Get("STR_ZHUJINENGDENGJIBU6736");
            case ELearnSkill.NotEnoughGold:
                return Localization.Get("STR_ZUANSHIBUZU2988");
            case ELearnSkill.NotEnoughMoney:
                return Localization.Get("STR_ITEM_GOLD_NOTENOUGH");
            case ELearnSkill.NotEnoughGoods:
                return Localization.Get("STR_WUPINBUZU3472");
            default:
                return string.Empty;
        }
    }

    #region 填充数据
    /// <summary>
    /// Shared by the window and the static marker checks. It is null until InitSkillIDList runs and
    /// again after ResetSkillData.
    /// </summary>
    private static List<int> skillIDList = null;
    /// <summary>
    /// For MartialArtist the list is rebuilt on every call from MjsSkill, defaulting to JianHun, so a
    /// scheme change is picked up. Other classes build it once and keep it until ResetSkillData
    /// clears it.
    /// </summary>
    private static void InitSkillIDList()
    {
        if (Global.Data.roleData.Occupation == (int)Occupation.MartialArtist)
        {
            int MJSSkill = Global.Data.roleData.MjsSkill;
            if (MJSSkill <= 0)
            {
                MJSSkill = (int)MJSSchemeType.JianHun;
            }
            skillIDList = SkillManager.GetOccupationSkillIds(Global.Data.roleData.Occupation, MJSSkill);
        }
        else if (skillIDList == null)
        {
            skillIDList = SkillManager.GetOccupationSkillIds();
        }

        // The normal-skill ID is read once from PuGongSkill, a comma list indexed by occupation
        // number: with "a,b,c", occupation 1 takes b. The list needs an integer entry at that
        // index.
        if (nNormalSkill == -1)
        {
            string normalAttacks = ConfigSystemParam.GetSystemParamByName("PuGongSkill");
            string[] nA = normalAttacks.Split(',');
            nNormalSkill = int.Parse(nA[Global.Data.roleData.Occupation]);
        }
    }
    /// <summary>
    /// -1 until InitSkillIDList reads it.
    /// </summary>
    static int nNormalSkill = -1;
    /// <summary>
    /// Maps a main skill ID to awaken eligibility on the open window. ProcessSkillItem writes it on
    /// tab 3, and Close empties it.
    /// </summary>
    static Dictionary<int, bool> mainSkillAwakeList = new Dictionary<int, bool>();

    /// <summary>
    /// Combined marker for the whole skill menu: upgrade or activation is checked first, then
    /// awakening.
    /// </summary>
    public static bool CheckSkillMenuRedDot()
    {
        if (CheckSkillMenuHongDian())
        {
            return true;
        }
        if (AwakeAllRedDot())
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Static upgrade-marker check. It is false until SkillSystem is open; otherwise it is true at
    /// the first hit among the normal skill, then each unlocked main skill and its children, in
    /// list order.
    /// </summary>
    public static bool CheckSkillMenuHongDian()
    {
        if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.SkillSystem))
        {
            return false;
        }

        InitSkillIDList();

        bool hongDian = checkSingleHongDian(nNormalSkill);
        if (hongDian)
            return true;

        for (int i = 0; i < skillIDList.Count; i++)
        {
            SkillActVO svo = ConfigVO<SkillActVO>.Instance.GetData(skillIDList[i]);
            if (svo.Lock)
            {
                continue;
            }

            hongDian = checkSingleHongDian(skillIDList[i]);
            if (hongDian)
                return true;

            for (int j = 0; j < svo.ChildSkill.Count; j++)
            {
                hongDian = checkSingleHongDian(svo.ChildSkill[j]);
                if (hongDian)
                    return true;
            }
        }
        return false;
    }
    #endregion


    #region 1

    /// <summary>
    /// Bar group shown (0 or 1) and the scheme key into ZhanHunSchemes (1 or 2).
    /// </summary>
    private int nCurSkillGroup = 0;
    private int nCurScheme = 1;
    /// <summary>
    /// Maps a skill ID to bonus levels from talents; filled by LoadGuruSkill.
    /// </summary>
    private Dictionary<int, int> guruSkillLevelDir = new Dictionary<int,int>();
    /// <summary>
    /// Preview animation over fakeSprite; null means PlaySkill must build both.
    /// </summary>
    private TMAnimation curTMAnimation = null;
    /// <summary>
    /// Scratch copy used by RefreshSkillItemState.
    /// </summary>
    private Dictionary<int, GameObject> mainSkillTempList = new Dictionary<int, GameObject>();
    private OtherRoleSprite fakeSprite;
    /// <summary>
    /// Removed before each preview and when the awaken tab opens.
    /// </summary>
    public GameObject CurSkillEffect;
    /// <summary>
    /// Animator of the previewed model, set by PlayAction; Update advances nothing while it is
    /// null.
    /// </summary>
    public Animator skeletonAnimation;

    /// <summary>
    /// Maps a main skill ID to its slot's level label; filled in OnUILoadFinish.
    /// </summary>
    private Dictionary<int, UILabel> skill2LevelLabel = new Dictionary<int, UILabel>(); 

    /// <summary>
    /// Stage list shared by ProcessSkillItem and ProcessAwakenPanel; each reassigns it before
    /// reading.
    /// </summary>
    private ListView<MagicAwakeVO> m_AwakeVoList;
    /// <summary>
    /// True while both the role's level and VIP level are below their SkillLevelUpOn thresholds.
    /// </summary>
    private bool UpLevelLimit;

    /// <summary>
    /// Tag of the awaken tab, compared with currentTag and used as the suffix of the tab's state
    /// sprites.
    /// </summary>
    public string awakenPanelType = "3";
    /// <summary>
    /// One queued preview action. wrapMode is Once unless set, and the stand action loops;
    /// PlayAction does not pass wrapMode on, but StopAction does.
    /// </summary>
    class ActionName
    {
        public int skillID;
        public string upperAnimName;
        public string lowerAnimName;
        public WrapMode wrapMode = WrapMode.Once;
    }

    private ActionName defaultActionName = null;
    /// <summary>
    /// Time.time at which the playing upper clip ends.
    /// </summary>
    private float endTime = 0.0f;
    /// <summary>
    /// Pending target decoration: the seconds left, whether one is waiting, and the skill data and
    /// model it is for.
    /// </summary>
    private float mDelayTime = 0.0f;
    private bool mDelayLoadDecoration = false;
    private MagicInfoVO mDelayMagicData = null;
    private GameObject mDelayGo = null;

    /// <summary>
    /// Summoned monster kept by onMonsterLoadComplete and destroyed when another skill plays or the
    /// awaken tab opens.
    /// </summary>
    private GameObject CallMonster = null;

    /// <summary>
    /// Preview actions; the head is the one playing.
    /// </summary>
    private List<ActionName> actionQueue = new List<ActionName>();

    /// <summary>
    /// Names of the child objects that the Get lookups search for.
    /// </summary>
    protected const string Level = "Level";
    protected const string MainSkill = "MainSkill";
    protected const string SkillIcon = "SkillIcon";
    protected const string ChooseRotation = "ChooseRotation";
    protected const string ButtonWidget = "ButtonWidget";
    protected const string NormalState = "NormalState";
    protected const string ActiveState = "ActiveState";

    //UpgradePanel
    protected const string Upgrade = "Upgrade";
    protected const string ActiveBtn = "ActiveBtn";
    protected const string OneKey = "OneKey";
    protected const string CostMoney = "CostMoney";
    protected const string CostGood = "CostGood";
    protected const string NormalSkill = "NormalSkill";
    //Config

    protected const string ConfigBtn = "ConfigBtn";

    protected const string ConfigNo = "ConfigNo";
    protected const string Left = "Left";
    protected const string Right = "Right";
    protected const string ConfigList = "ConfigList";

    //Awake
    protected const string ANoAwakeObj = "NoAwakeObj";
    protected const string AwakeObj = "AwakeObj";
    protected const string AwakeMaxObj = "AwakeMaxObj";
    protected const string AwakeChengGongEffectPanel = "ChengGong_effect";
    protected const string AwakeShiBaiEffectPanel = "ShiBai_effect";
    protected const string JiNengJueXing_effect = "JiNengJueXing_effect";
    protected const string AwakeMaxTips = "AwakeMaxTips";
    protected const string ACostMoney = "CostMoney";
    protected const string AChengGongLv = "ChengGongLv";
    protected const string ASlider = "Slider";
    protected const string AGrid = "Grid";
    protected const string ACaiLiaoGrid = "CaiLiaoGrid";
    protected const string AwakeBtn = "AwakeBtn";
    protected UIGrid m_AGrid;

    protected const string AShangWeiKaiQi = "ShangWeiKaiQi";



    protected const string AttrSumLabel = "AttrSumLabel";
    protected const string AttrSingleLabel = "AttrSingleLabel";
    protected const string NoAwakeDes1 = "NoAwakeDes1";
    protected const string NoAwakeDes2 = "NoAwakeDes2";
    protected const string NoAwakeDes3 = "NoAwakeDes3";
    protected const string AwakeSkillName = "AwakeSkillName";
    protected const string AwakeSkillLevel = "AwakeSkillLevel";
    protected const string NoAwakeSprite1 = "NoAwakeSprite1";
    protected const string NoAwakeSprite2 = "NoAwakeSprite2";
    protected const string NoAwakeSprite3 = "NoAwakeSprite3";
    protected const string AwakeScrollView = "AwakeScrollView";


    //SkillMiaoShu
    protected const string Equip = "Equip";
    protected const string SkillLevel = "SkillLevel";
    protected const string SkillName = "SkillName";
    protected const string Attr1 = "Attr1";
    protected const string Attr2 = "Attr2";
    protected const string SkillDesc = "SkillDesc";
    protected const string LevelAdd = "LevelAdd";
    protected const string SkillCondition = "SkillCondition";
    protected const string ActiveMoney = "ActiveMoney";
    //Panel
    protected const string NormalLevel = "NormalLevel";
    protected const string CDValue = "CDValue";

    /// <summary>
    /// Slot names; OnUILoadFinish looks slots up as "Pos{i}" for each skill index.
    /// </summary>
    protected const string Pos0 = "Pos0";
    protected const string Pos1 = "Pos1";
    protected const string Pos2 = "Pos2";
    protected const string Pos3 = "Pos3";
    protected const string Pos5 = "Pos5";
    protected const string Pos4 = "Pos4";
    protected const string Pos6 = "Pos6";
    protected const string Pos7 = "Pos7";
    protected const string SkillItem = "SkillItem";
    protected const string FaYinItem = "FaYinItem";
    protected const string Role3DModal = "Role3DModal";
    protected const string ConfigTab = "ConfigTab";
    protected const string UpgradeTab = "UpgradeTab";
    protected const string AwakenTab = "AwakenTab";
    protected const string UpgradePanel = "UpgradePanel";
    protected const string ConfigPanel = "ConfigPanel";
    protected const string AwakePanel = "AwakePanel";
    protected const string Common1 = "Common1";

    /// <summary>技能提换,觉醒及技能升级特效
    /// </summary>
    protected const string TiHuanAoYi_effect = "TiHuanAoYi_effect";
    protected const string AoYiJiHuo_effect = "AoYiJiHuo_effect";
    protected const string JiNengShengJi_effect = "JiNengShengJi_effect";
    protected const string JiNengXuanZe = "JiNengXuanZe";

    /// <summary>
    /// Normal skill icon, renamed to the normal-skill ID.
    /// </summary>
    protected GameObject m_NormalSkill;
    private GameObject m_JiNengXuanZe;
    /// <summary>
    /// Selection effect cloned once in OnUILoadFinish and moved by SetChooseEffect.
    /// </summary>
    private GameObject m_JiNengXuanZe_effect;

    //UpgradePanel
    protected TMButton m_Upgrade;
    protected TMButton m_ActiveBtn;
    protected TMButton m_OneKey;

    protected UILabel m_CostMoney;
    protected GameObject m_CostGood;

    //Config
    protected TMButton m_ConfigBtn;
    protected UISprite m_ConfigNo;
    protected UISprite m_Left;
    protected UISprite m_Right;
    protected GameObject m_ConfigList;

    //Awake
    protected GameObject m_NoAwakeObj;
    protected GameObject m_AwakeObj;
    protected GameObject m_AwakeMaxObj;
    protected GameObject m_AwakeMaxTips;
    protected GameObject m_AwakeChengGongEffectPanel;
    protected GameObject m_AwakeShiBaiEffectPanel;
    protected GameObject m_JiNengJueXing_effect;

    protected UILabel m_ACostMoney;
    protected UILabel m_AChengGongLv;
    protected UISlider m_ASlider;
    protected UIGrid m_ACaiLiaoGrid;
    protected TMButton m_AwakeBtn;

    protected UILabel m_AwakeSkillName;
    protected UILabel m_AwakeSkillLevel;
    protected UILabel m_AttrSumLabel;
    protected UILabel m_AttrSingleLabel;
    protected UILabel m_NoAwakeDes1;
    protected UILabel m_NoAwakeDes2;
    protected UILabel m_NoAwakeDes3;
    protected UISprite m_NoAwakeSprite1;
    protected UISprite m_NoAwakeSprite2;
    protected UISprite m_NoAwakeSprite3;
    protected UIScrollView m_AwakeScrollView;
    protected UIPanel m_AwakeScrollViewPanel;

    protected TMButton m_Equip;
    protected UILabel m_SkillLevel;
    protected UILabel m_SkillName;
    protected UILabel m_Attr1;
    protected UILabel m_Attr2;
    protected UILabel m_SkillDesc;
    protected UILabel m_LevelAdd;
    protected UILabel m_SkillCondition;
    protected UILabel m_ActiveMoney;

    protected UILabel m_NormalLevel;
    protected UILabel m_CDValue;

    //init
    protected GameObject m_Pos0;
    protected GameObject m_Pos1;
    protected GameObject m_Pos2;
    protected GameObject m_Pos3;
    protected GameObject m_Pos5;
    protected GameObject m_Pos4;
    protected GameObject m_Pos6;
    protected GameObject m_Pos7;
    protected GameObject m_SkillItem;
    protected GameObject m_FaYinItem;

    protected GameObject m_Role3DModal;
    protected GameObject m_ConfigTab;
    protected GameObject m_UpgradeTab;
    protected GameObject m_AwakenTab;
    protected GameObject m_UpgradePanel;
    protected GameObject m_ConfigPanel;
    protected GameObject m_AwakePanel;
    protected GameObject m_Common1;

    protected GameObject m_TiHuanAoYi_effect;
    protected GameObject m_AoYiJiHuo_effect;
    protected GameObject m_JiNengShengJi_effect;

    private GameObject m_JiNengManJi;

    /// <summary>
    /// PlayerPrefs key per role and main skill: -1 when unset, 1 after ActiveTalent.
    /// </summary>
    public const string AOYI_HongDian = "AOYI_{0}_{1}";
    Modal3DShow mModel3DShow = null;

    /// <summary>
    /// Affordability flags and the ID of the short material, set by ProcessAwakenPanel and read by
    /// ClickSkillAwake.
    /// </summary>
    bool isCostMoney = false;
    bool isCaiLiao = false;
    int currCaiLiaoId;

    /// <summary>
    /// Tab root that ProcessTabState treats as the one being left.
    /// </summary>
    GameObject currentActiveTab;


    /// <summary>
    /// Localized formats read when the instance is built. RenWuBuZu takes a task title and a skill
    /// name, DengJiBuZu a level and a name, ZhuJiNengDengJiBuZu a main skill name and a level, and
    /// XuYaoWuPinJiHuo a goods title and a name.
    /// </summary>
    public string RenWuBuZu = Localization.Get("STR_KAIQIJINENGXUYAO6711");

    public string DengJiBuZu = Localization.Get("STR_KAIQIJINENGXUYAO6712");

    public string ZhuJiNengDengJiBuZu = Localization.Get("STR_XUYAOJINENGDADAO6713");

    public string JiNengWeiJiHuo = Localization.Get("STR_XUYAOJIHUOJINENG443");

    public string XuYaoWuPinJiHuo = Localization.Get("STR_JIHUOAOYIXUYAO444");

    /// <summary>
    /// Local position of each tab's Hongdian under its state sprite.
    /// </summary>
    private Vector3 hongDianV3 = new Vector3(40, 20, 0);

    /// <summary>
    /// Awaken condition texts; the second takes MaxLevel and the third takes ShenGeLimit.
    /// </summary>
    private string JueXingTiaoJian1 = Localization.Get("STR_JIHUOGAIJINENGDE445");
    private string JueXingTiaoJian2 = Localization.Get("STR_GAIJINENGDEDENGJI446");
    private string JueXingTiaoJian3 = Localization.Get("STR_SHENGEDENGJIEDADAO447");

    private const string str1 = "{0}";
    private const string str2 = "{0}{1}";
    private const string str3 = "{0}+{1}";
    private const string str4 = "[8e8e8f]{0}[-]";
    private const string str5 = "[8dacc8]{0}[-]";

    /// <summary>
    /// Width of one stage cell in the awaken scroll view.
    /// </summary>
    private const float gridCellWidth = 185;

    private const string configPanelType = "1";
    private const string upgradePanelType = "2";
    /// <summary>
    /// Sprites for a met and an unmet awaken condition.
    /// </summary>
    private const string baoShi_JieSuo = "BaoShi_JieSuo";
    private const string baoShi_WeiJieSuo = "BaoShi_WeiJieSuo";
    #endregion

    /// <summary>
    /// Plain and GaoLiang frames; the GaoLiang pair is used once a skill has an awakening level.
    /// </summary>
    private const string jiNengCao_FaZhen = "JiNengCao_FaZhen";
    private const string jiNengCao_FaZhen_GaoLiang = "JiNengCao_FaZhen_GaoLiang";
    private const string jiNengCao_Di = "JiNengCao_Di";
    private const string jiNengCao_Di_GaoLiang = "JiNengCao_Di_GaoLiang";

    /// <summary>
    /// Format of the bar slot names, numbered from 1.
    /// </summary>
    protected const string item_zuo = "item_zuo{0}";

    private const string JiNengManJi = "JiNengManJi";

    /// <summary>
    /// Name of the marker object under the tabs, the child skills and the normal skill.
    /// </summary>
    protected const string Hongdian = "Hongdian";
}
