/*
 * Shows a detail window for one ZMGuardVO entry chosen by id: its name, 3D model, attribute list,
 * one row per listed skill with upgrade buttons, and a combat-power total. Open loads the UI, and
 * OnUILoadFinish binds the named controls, reads the ZMGuardVO table into voList and calls
 * InitStatic. InitStatic fills every part for the current shengshouID and rewires the arrow
 * buttons so they step that id and redraw. Skill rows are named by skill id, so RefreshItem, run
 * when the server answers an upgrade, can find and rebuild them after the role's learned levels
 * change. The model is delivered through the LoadComplete callback, after which Update cycles its
 * animations; Close destroys the model, clears the shared state and redraws FightTeamSkillUILogic
 * if it is open.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Server.Data;
using AldaRix.Common;
using AldaRix.GameEngine;
using AldaRix.GameEngine.AssetManagement;
using AldaRix.GameFramework;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.Logic;
using GameEngine = AldaRix.GameEngine;


/// <summary>
/// Window logic for one guard's skill details. The n_ constants are child names passed to the Get
/// helpers in OnUILoadFinish, so they must match the names in the loaded UI hierarchy.
/// </summary>
public class FightTeamSkillDetailUILogic : SelroRel {
    #region 控件名定义
    // 技能属性
    protected const string n_SkillAttr = "SkillAttr";
    // 右侧技能条目
    protected const string n_RightSkillItem = "RightSkillItem";
    // 关闭按钮
    protected const string n_BtnClose = "BtnClose";
    // 标题
    protected const string n_TitleLb = "TitleLb";
    // 等级
    protected const string n_Level = "Level";
    // 名字
    protected const string n_Name = "Name";
    // 锁
    protected const string n_Lock = "Lock";
    // 帮助文案
    protected const string n_HelpLb = "HelpLb";
    // 帮助文案2
    protected const string n_RightTipsLabel = "RightTipsLabel";
    // 右侧面板
    protected const string n_RightlPanel = "RightlPanel";
    // 左侧面板
    protected const string n_LeftlPanel = "LeftlPanel";
    // 3D模型
    protected const string n_ModalPart = "ModalPart";
    // 左切换按钮
    protected const string n_BtnLeft = "BtnLeft";
    // 右切换按钮
    protected const string n_BtnRight = "BtnRight";
    // 帮助面板
    protected const string n_HelpPanel = "HelpPanel";
    // 帮助面板碰撞
    protected const string n_HelpCollider = "HelpCollider";
    // 左侧属性 grid
    protected const string n_AttributeGrid = "AttributeGrid";
    // 右侧技能 grid
    protected const string n_RightSkillGrid = "RightSkillGrid";
    // 详细按钮
    protected const string n_BtnDetailShow = "BtnDetailShow";
    #endregion

    #region UI变量
    // 关闭按钮
    protected TMButton m_BtnClose;
    protected TMButton m_BtnDetailShow;
    protected UILabel m_TitleLb;
    protected UILabel m_Level;
    protected UILabel m_Name;
    protected UILabel m_Lock;
    protected UILabel m_HelpLb;
    protected UILabel m_RightTipsLabel;
    protected GameObject m_SkillAttr;
    protected GameObject m_RightSkillItem;
    protected GameObject m_RightlPanel;
    protected GameObject m_LeftlPanel;
    protected GameObject m_ModalPart;
    protected GameObject m_BtnLeft;
    protected GameObject m_BtnRight;
    protected GameObject m_HelpPanel;
    protected GameObject m_HelpCollider;
    protected UIGrid m_AttributeGrid;
    protected UIGrid m_RightSkillGrid;
    #endregion

    private const string PATH_IMAGE_ROOT = "NetImages/GameRes/MU2ImagesNew/FightTeamSkill/";
    /// <summary>
    /// Format string for a skill icon URL; InitSkillItem fills {0} with ZMSkillVO.Iconid.
    /// </summary>
    private const string PATH_SKILL_ROOT = "NetImages/GameRes/Images/Skill/{0}.png";
    #region Token-生兽-开启生兽的技能界面

    /// <summary>
    /// The whole ZMGuardVO table keyed by guard id. It is null after Close, and InitStatic and
    /// RefreshItem index it directly, so both need OnUILoadFinish to have loaded it first.
    /// </summary>
    private DictionaryView<int, ZMGuardVO> voList;

    //生兽4种动作
    private Animator animator;
    /// <summary>
    /// Animation cycle walked by GetNextAction: one Relax followed by three Stand entries, so the
    /// model stands three times as often as it relaxes.
    /// </summary>
    private string[] actionList = new string[] { "Relax", "Stand", "Stand", "Stand" };

    //3D模型位置，旋转，大小
    private Vector3 modelPos = Vector3.zero;
    /// <summary>
    /// InitStatic fills these from the guard entry before it requests the model, and LoadComplete
    /// applies them as the instance's local transform.
    /// </summary>
    private Vector3 modelRotate = Vector3.zero;
    private Vector3 modelScale = Vector3.one;

    /// <summary>
    /// Seconds the current animation plays before Update switches to the next one. It starts at -1,
    /// so if no positive state length has been read, the first Update after the model starts
    /// switches at once.
    /// </summary>
    private float backTime = -1f;
    /// <summary>
    /// Position in actionList; it starts at -1 so that the first GetNextAction returns entry 0.
    /// </summary>
    private int index = -1;
    /// <summary>
    /// Set by StartAnimator. Update advances animations only when this is true and animator is set.
    /// </summary>
    private bool isStartAnim = false;
    private float deltaAnimTimer = 0f;

    //生兽等级限制
    private int shengShouLevelMin = 1;
    /// <summary>
    /// OnUILoadFinish overwrites this with voList.Count. InitStatic hides the right arrow when
    /// shengshouID equals it, just as it hides the left arrow at shengShouLevelMin.
    /// </summary>
    private int shengShouLevelMax = 4;

    //当前显示生兽id
    private int shengshouID = 1;

    /// <summary>
    /// Greyed colour taken from UIConst.Color_UInt_Grey in OnUILoadFinish and used for every locked
    /// label and button.
    /// </summary>
    private Color grey;
    #endregion

    /// <summary>
    /// Update clears this field 0.3 seconds after it becomes true. The skill rows use their own
    /// captured local of the same name, not this field.
    /// </summary>
    bool isLock = false;
    /// <summary>
    /// Seconds elapsed while isLock is true; it goes back to zero when isLock clears.
    /// </summary>
    float deltaTotal;
    public override AldaRix.UIEngine.E_UIWindows_Type UIWinowsType() {
        return E_UIWindows_Type.E_UIWindows_FightTeamSkillDetailUI;
    }

    #region Override-重载
    /// <summary>
    /// 注册网络通信处理函数: a raise's answer (the skill's new level) is kept with the role's guild skills and
    /// redraws the skill's row.
    /// </summary>
    protected override void RegisterSocketEvent()
    {
        base.RegisterSocketEvent();
        // Each answer is decoded from its whole payload. A null result, or a level of zero or
        // less, changes nothing.
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_UPGRADE_BANGHUI_SKILL, e =>
        {
            BangHuiSkillUpgradeRes res = DataHelperEx.BytesToObject<BangHuiSkillUpgradeRes>(e.bytesData, 0, e.bytesData.Length);
            if (res != null && res.RetLev > 0)
            {
                // Creates the learned-skill map on first use so the store below never writes into
                // a null dictionary.
                Global.Data.roleData.LearnBangHuiSkill = Global.Data.roleData.LearnBangHuiSkill ?? new Dictionary<int, int>();
                Global.Data.roleData.LearnBangHuiSkill[res.SkillID] = res.RetLev;
                // RefreshItem redraws every skill row of the guard on display, and the power
                // total, not only the skill that was raised.
                RefreshItem(res);
            }
        });
    }

    public override AldaRix.UIEngine.E_UIWindow_Level UIWindowLevel()
    {
        return AldaRix.UIEngine.E_UIWindow_Level.E_UIWindow_Level_NormalTop;
    }
    /// <summary>
    /// Must run before InitStatic or any click handler, since they all use the controls found here.
    /// If the ZMGuardVO table is missing, setup stops after the buttons are wired and the window
    /// stays unfilled.
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        m_BtnClose = GetTMButton(n_BtnClose);
        m_BtnDetailShow = GetTMButton(n_BtnDetailShow);
        m_TitleLb = GetLabel(n_TitleLb);
        m_Level = GetLabel(n_Level);
        m_Name = GetLabel(n_Name);
        m_Lock = GetLabel(n_Lock);
        m_HelpLb = GetLabel(n_HelpLb);
        m_RightTipsLabel = GetLabel(n_RightTipsLabel);
        m_SkillAttr = GetGameObject(n_SkillAttr);
        m_RightSkillItem = GetGameObject(n_RightSkillItem);
        m_RightlPanel = GetGameObject(n_RightlPanel);
        m_LeftlPanel = GetGameObject(n_LeftlPanel);
        m_ModalPart = GetGameObject(n_ModalPart);
        m_BtnLeft = GetGameObject(n_BtnLeft);
        m_BtnRight = GetGameObject(n_BtnRight);
        m_HelpPanel = GetGameObject(n_HelpPanel);
        m_HelpCollider = GetGameObject(n_HelpCollider);
        m_AttributeGrid = GetGrid(n_AttributeGrid);
        m_RightSkillGrid = GetGrid(n_RightSkillGrid);

        m_BtnClose.MouseLeftButtonUp = OnBtnCloseClick;
        m_BtnDetailShow.MouseLeftButtonUp = OnBtnDetailShowClick;
        // Clicking the help collider hides the help panel that OnBtnDetailShowClick shows.
        UIEventListener.Get(m_HelpCollider).onClick = (e) => { m_HelpPanel.SetActive(false); };
        grey = TMUITool.HexToColorEx(UIConst.Color_UInt_Grey);

        voList = ConfigVO<ZMGuardVO>.Instance.GetData();
        if (voList == null)
        {
            return;
        }
        // The right-arrow limit follows the table size: with four entries the right arrow hides at
        // id 4.
        shengShouLevelMax = voList.Count;

        InitStatic();

        m_HelpLb.text = Global.GetLang(Localization.Get("STR_FIGHTTEAMSKILL_HINT"));
        string tipsText = Global.GetLang(Localization.Get("STR_FIGHTTEAMSKILL_TIPS"));
        if (tipsText != null && !string.IsNullOrEmpty(tipsText))
        {
            m_RightTipsLabel.gameObject.SetActive(true);
            m_RightTipsLabel.text = tipsText;
        }
        else 
        {
            m_RightTipsLabel.gameObject.SetActive(false);
        }
    }
    public override void Open()
    {
        // Reopening a window that is already open runs Close first, which destroys the old model
        // and clears voList before the UI is loaded again.
        if (isOpen())
        {
            Close();
        }

        // The window is marked full-screen before base.Open runs; after that the layout is loaded
        // from its path and OpenForm is called, in that order.
        m_bIsFullScreenUI = true;
        base.Open();
        LoadUIByPath(UIConst.UI_FightTeamSkillDetailUI_PATH);

        OpenForm();
    }
    public override void Close()
    {
        // The model children are destroyed and the reference dropped. After this, InitStatic skips
        // model loading and LoadComplete drops a model that arrives later.
        if (m_ModalPart != null)
        {
            NGUITools.DestroyGameObjectChild(m_ModalPart);
            m_ModalPart = null;
        }

        // A FightTeamSkillUILogic window that is still open is redrawn with InitStatic(false).
        FightTeamSkillUILogic uilogic = GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_FightTeamSkillUI) as FightTeamSkillUILogic;
        if (uilogic != null && uilogic.isOpen())
        {
            uilogic.InitStatic(false);
        }
        // With animator cleared, Update stops cycling animations. voList must be loaded again by
        // OnUILoadFinish before InitStatic can run.
        voList = null;
        actionList = null;
        animator = null;
        

        base.Close();
    }
    public override void SetParam(object param)
    {
        base.SetParam(param);
        if (param != null)
        {
            // A non-null param must be a boxed int, or the cast throws. A null param keeps the
            // previous id, which starts at 1.
            shengshouID = (int)param;
        }
    }

    #endregion

    #region Function-功能函数

    /// <summary>
    /// Redraws the whole window for shengshouID: name, model request, lock label, attributes, skill
    /// rows, power total and arrows. The arrow handlers it installs run it again, so each arrow
    /// click requests a new model instance.
    /// </summary>
    private void InitStatic()
    {
        int shenshouMineValue = 0;

        ZMGuardVO vo = null;
        // An id that is missing from voList falls back to entry 1.
        if (voList.ContainsKey(shengshouID))
        {
            vo = voList[shengshouID];
        }
        else
        {
            vo = voList[1];
        }
        if (vo != null)
        {
            if (m_Name != null)
            {
                m_Name.text = vo.Name;
            }
            // A null m_ModalPart means Close has run, so no model is requested.
            if (m_ModalPart != null)
            {
                modelPos = vo.GetVectorValue(vo.ModelPos);
                modelRotate = vo.GetVectorValue(vo.ModelRotate);
                modelScale = vo.GetScaleValue();

                string bundleId = MuAssetManager.GetBundleID("UIModel", vo.ModelId);
                // The instance comes back through LoadComplete, which uses the modelPos,
                // modelRotate and modelScale values set just above.
                MuAssetManager.Instance.BeginInstantiate(bundleId, LoadComplete
                    , CacheType.CacheAutoRelease, CacheType.CacheAutoRelease, CacheType.NotCache);
            }
            if (Global.Data != null && Global.Data.roleData != null)
            {
                m_Lock.text = string.Format(Localization.Get("STR_ZHANMENGJIJIESUO341"), vo.OpenLv);
                // The lock label is shown while the role's ZhanMengLevel is below the guard's
                // OpenLv, and also when there is no role data.
                if (Global.Data.roleData.ZhanMengLevel < vo.OpenLv)
                {
                    m_Lock.gameObject.SetActive(true);
                }
                else
                {
                    m_Lock.gameObject.SetActive(false);
                }
            }
            else
            {
                m_Lock.gameObject.SetActive(true);
            }
            System.Collections.Generic.Dictionary<int, float> property = vo.GetProperty();

            // Attributes are greyed while the guard is still level-locked. With no property map or
            // no role data, the attribute grid keeps whatever it showed before.
            if (property != null && Global.Data != null && Global.Data.roleData != null)
            {
                InitAttribute(property, Global.Data.roleData.ZhanMengLevel < vo.OpenLv);
            }
            //技能
            if (vo.SkillId != null)
            {
                // SkillId is a comma-separated list, so "105,106" yields two rows; each entry is
                // converted with Global.SafeConvertToInt32.
                string[] skillList = vo.SkillId.Split(',');
                int count = m_RightSkillGrid.transform.childCount;
                bool isLevelLock = Global.Data != null && Global.Data.roleData != null && Global.Data.roleData.ZhanMengLevel < vo.OpenLv;
                int i = 0;
                if (skillList != null && skillList.Length > 0)
                {
                    // Every existing row is hidden first, so rows left over from a guard with more
                    // skills stay hidden. Rows are then reused by index, and new ones are cloned
                    // from m_RightSkillItem once the existing children run out.
                    for (i = 0; i < count; i++)
                    {
                        m_RightSkillGrid.transform.GetChild(i).gameObject.SetActive(false);
                    }
                    for (i = 0; i < skillList.Length; i++)
                    {
                        int key = Global.SafeConvertToInt32(skillList[i]);
                        GameObject skillRow = null;
                        if (i < count)
                        {
                            skillRow = m_RightSkillGrid.transform.GetChild(i).gameObject;
                        }
                        else
                        {
                            skillRow = NGUITools.AddChild(m_RightSkillGrid.gameObject, m_RightSkillItem);
                        }
                        if (skillRow != null)
                        {
                            skillRow.SetActive(true);
                            // Naming the row by its skill id is what lets RefreshItem find it
                            // later with FindChild.
                            skillRow.name = key.ToString();

                            if (Global.Data != null && Global.Data.roleData != null)
                            {
                                InitSkillItem(skillRow, key, false, isLevelLock);
                            }
                        }
                        // Only unlocked guards add skill power. Each skill contributes the ZhanLi
                        // of its entry at the current learned level, or at level 1 if it is
                        // unlearned.
                        if (isLevelLock == false)
                        {
                            int level = 1;
                            if (Global.Data != null && Global.Data.roleData != null
                                && Global.Data.roleData.LearnBangHuiSkill != null
                                && Global.Data.roleData.LearnBangHuiSkill.ContainsKey(key))
                            {
                                level = Global.Data.roleData.LearnBangHuiSkill[key];
                            }

                            // Upgrade entries are keyed by level times 1000 plus the last three
                            // digits of the skill id: skill 105 at level 3 gives 3105.
                            int skillUpID = level * 1000 + key % 1000;

                            ZMSkillUpVO skillUpVo = ConfigVO<ZMSkillUpVO>.Instance.GetData(skillUpID);

                            if (skillUpVo != null)
                            {
                                shenshouMineValue += skillUpVo.ZhanLi;
                            }
                        }
                    }
                }
            }
            if (m_Level != null)
            {
                // The shown power is the guard's base ZhanDouLi plus the summed skill ZhanLi.
                m_Level.text = (vo.ZhanDouLi + shenshouMineValue).ToString();
            }
        }

        //切换按钮
        bool hasLeft = shengshouID != shengShouLevelMin;
        bool hasRight = shengshouID != shengShouLevelMax;

        // Each arrow handler is replaced on every run. It steps shengshouID by one and reruns
        // InitStatic; an arrow at a limit is hidden and its handler removed.
        if (hasLeft)
        {
            m_BtnLeft.SetActive(true);
            UIEventListener.Get(m_BtnLeft).onClick = (e) =>
                {
                    shengshouID--;
                    InitStatic();
                };
        }
        else
        {
            m_BtnLeft.SetActive(false);
            UIEventListener.Get(m_BtnLeft).onClick = null;
        }
        if (hasRight)
        {
            m_BtnRight.SetActive(true);
            UIEventListener.Get(m_BtnRight).onClick = (e) =>
                {
                    shengshouID++;
                    InitStatic();
                };
        }
        else
        {
            m_BtnRight.SetActive(false);
            UIEventListener.Get(m_BtnRight).onClick = null;
        }
    }

    //初始化生兽属性
    private void InitAttribute(System.Collections.Generic.Dictionary<int, float> property, bool isLock)
    {
        // Hides all existing attribute rows, then fills one row per property entry in dictionary
        // order, reusing rows by index and cloning m_SkillAttr for the rest.
        int i = 0;
        int count = m_AttributeGrid.transform.childCount;
        for (i = 0; i < count; i++)
        {
            m_AttributeGrid.transform.GetChild(i).gameObject.SetActive(false);
        }
        i = 0;
        foreach(KeyValuePair<int,float> p in property)
        {
            int key = p.Key;
            float value = p.Value;
            GameObject attrItem = null;
            if (i < count)
            {
                attrItem = m_AttributeGrid.transform.GetChild(i).gameObject;
            }
            else
            {
                attrItem = NGUITools.AddChild(m_AttributeGrid.gameObject, m_SkillAttr);
            }
            if (attrItem != null)
            {
                attrItem.SetActive(true);
                InitAttributeItem(attrItem, key, value, isLock);
            }
            i++;
        }

        // The grid is repositioned and its parent's scroll view reset. The grid's parent must
        // carry a UIScrollView, or GetComponent returns null and the call throws.
        m_AttributeGrid.repositionNow = true;
        m_AttributeGrid.transform.parent.GetComponent<UIScrollView>().ResetPosition();
    }

    //初始化生兽属性条目
    private void InitAttributeItem(GameObject obj,int key,float value, bool isLock)
    {
        // Shows the attribute name and value, greyed when locked. The next-level label is always
        // hidden here.
        UISprite addSprite = GetSprite("SkillAttrNextSprite", obj);
        UILabel valueLabel = GetLabel("SkillAttrValueLabel", obj);
        UILabel attrLabel = GetLabel("SkillAttrLabel", obj);
        UILabel addLabel = GetLabel("SkillAttrNextLabel", obj);
        addLabel.gameObject.SetActive(false);

        if (attrLabel != null)
        {
            attrLabel.text = RoleTipVO.GetNameByID(key, true);
            attrLabel.color = isLock ? grey : TMUITool.HexToColorEx(UIConst.NewUI_UINT_Normal); ;
        }
        if (valueLabel != null)
        {
            // Integer attributes print the raw value; the others are fractions shown as a percent,
            // so a value of 0.25 prints as 25%.
            valueLabel.text = (RoleTipVO.IsInt(key) ?
                                               value.ToString()
                                               : string.Format("{0}%", value * 100));
            valueLabel.color = isLock ? grey : Color.white;
        }
    }

    #region 生兽模型

    private void LoadComplete(GameObject go)
    {
        // A failed load passes null and changes nothing.
        if (go == null)
        {
            return;
        }
        if (m_ModalPart == null)
        {
            GameObject.Destroy(go);
            return;
        }
        Modal3DShow modal3d = m_ModalPart.GetComponent<Modal3DShow>();

        if (modal3d == null)
        {
            modal3d = m_ModalPart.AddComponent<Modal3DShow>();
        }

        // Earlier model children are destroyed first, so stepping between guards leaves only the
        // newest model under m_ModalPart.
        NGUITools.DestroyGameObjectChild(m_ModalPart);

        // The instance is added under the scene root and then reparented to m_ModalPart, where the
        // transform from the guard entry is applied as local values.
        U3DUtils.AddChild(UISceneManager.Instance.SceneRoot, go,false,false);
        go.transform.parent = m_ModalPart.transform;
        go.transform.localPosition = modelPos;
        go.transform.localEulerAngles = modelRotate;
        go.transform.localScale = modelScale;

        // The instance becomes the Modal3DShow target only when that component already has a child
        // list that does not yet hold it.
        if (modal3d.ChildGameObjectList != null && !modal3d.ChildGameObjectList.Contains(go))
        {
            modal3d.ChildGameObjectList.Add(go);
            modal3d._Target = go;
        }

        U3DUtils.ReplaceLayerInChildren(go, LayerMask.NameToLayer("MUUI"), null);

        go.SetActive(true);

        // Animation starts only for models that have an Animator. index is not reset, so the cycle
        // resumes where the previous model left off.
        animator = go.GetComponent<Animator>();

        if (animator != null)
        {
            StartAnimator(animator, GetNextAction());
        }
    }

    private string GetNextAction()
    {
        // Steps index around actionList: from -1 it yields 0 (Relax), then 1, 2 and 3 (Stand),
        // then 0 again. Adding Length keeps the sum non-negative before the modulo.
        index = (index + 1 + actionList.Length) % actionList.Length;
        return actionList[index];
    }

    /// <summary>
    /// For an action among Stand, Run, Walk and Relax, sets that bool true and the other three
    /// false; any other action sets all four false. backTime takes the length of the state layer 0
    /// is in at the call, plus 0.6 seconds for Relax, and keeps its old value when that length is
    /// zero.
    /// </summary>
    private void StartAnimator(Animator animator, string action)
    {
        if (animator == null)
        {
            return;
        }
        isStartAnim = true;
        if (action.Equals("Stand"))
        {
            animator.SetBool(action, true);
            AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo(0);
            if (info.length > 0f)
            {
                backTime = info.length;
            }
        }
        else
        {
            animator.SetBool("Stand", false);
        }
        if (action.Equals("Run"))
        {
            animator.SetBool(action, true);
            AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo(0);
            if (info.length > 0f)
            {
                backTime = info.length;
            }
        }
        else
        {
            animator.SetBool("Run", false);
        }
        if (action.Equals("Walk"))
        {
            animator.SetBool(action, true);
            AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo(0);
            if (info.length > 0f)
            {
                backTime = info.length;
            }
        }
        else
        {
            animator.SetBool("Walk", false);
        }
        if (action.Equals("Relax"))
        {
            animator.SetBool(action, true);
            AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo(0);
            if (info.length > 0f)
            {
                backTime = info.length + 0.6f;
            }
        }
        else
        {
            animator.SetBool("Relax", false);
        }
    }
    #endregion

  

    //初始化技能槽
    private void InitSkillItem(GameObject skillItem, int skillId,bool isFirst = false,bool isLevelLock = true)
    {
        // Fills one skill row from the role's learned level and the upgrade table, and installs
        // its two upgrade handlers. isLevelLock means the guard itself is still locked; the local
        // isLock starts from it but is cleared once the skill has a learned level.
        GameObject hint = GetGameObject("UpHongDian", skillItem);
        TMButton autoBtn = GetTMButton("AutoUP_Button", skillItem);
        TMButton upBtn = GetTMButton("UP_Button", skillItem);

        UISprite costIconSprite = GetSprite("CostIcon", skillItem);
        UISprite lockSprite = GetSprite("SkillLock", skillItem);
        UISprite lineSprite = GetSprite("SkillLine", skillItem);
        UISprite frameSprite = GetSprite("SkillFrame", skillItem);
        UILabel costNumLabel = GetLabel("CostNumLabel", skillItem);
        UILabel skillNameLabel = GetLabel("SkillNameLabel", skillItem);
        UILabel skillLevelLabel = GetLabel("SkillLevelLabel", skillItem);
        UIGrid skillGrid = GetGrid("SkillGrid", skillItem);
        ShowNetImage skillIcon = GetNetImage("SkillIcon", skillItem);
        GameObject allLabel = GetGameObject("LevelAllLabel", skillItem);

        bool isLock = isLevelLock;
        bool canUp = false;     //是否可以升级
        bool isMoney = false;    //钱币是否足够

        if (Global.Data != null && Global.Data.roleData != null)
        {
            // Unlearned skills are treated as level 1 for every lookup below.
            int level = 1;  //当前技能等级
            if (Global.Data.roleData.LearnBangHuiSkill != null && Global.Data.roleData.LearnBangHuiSkill.ContainsKey(skillId))
            {
                level = Global.Data.roleData.LearnBangHuiSkill[skillId];
                isLock = false;
            }
            string moneyStr = string.Empty;

            // Entry for the next level: skill 105 at level 2 gives 3105. A missing entry means the
            // skill is at its top level, so the all-levels label replaces both buttons.
            int nextId = (level + 1) * 1000 + skillId % 1000;

            ZMSkillUpVO nextSkill = ConfigVO<ZMSkillUpVO>.Instance.GetData(nextId);
            if (nextSkill != null) 
            {
                allLabel.SetActive(false);
                upBtn.gameObject.SetActive(true);
                autoBtn.gameObject.SetActive(true);
                // canUp needs the role's Level at or above the next entry's RoleLv; isMoney needs
                // BangGong of at least NeedGongXian.
                if (Global.Data != null && Global.Data.roleData != null && Global.Data.roleData.Level >= nextSkill.RoleLv)
                {
                    canUp = true;
                }
                moneyStr = nextSkill.NeedGongXian.ToString();
                isMoney = Global.Data != null && Global.Data.roleData != null && !(Global.Data.roleData.BangGong < nextSkill.NeedGongXian);
                if (nextSkill.NeedGongXian > 0)
                {
                    costNumLabel.gameObject.SetActive(true);
                    costNumLabel.text = !string.IsNullOrEmpty(moneyStr) ? moneyStr : nextSkill.NeedGongXian.ToString();
                    // The cost text is grey while the guard is locked; otherwise it is white when
                    // affordable and red when not.
                    costNumLabel.color = isLevelLock ? grey : (isMoney ? Color.white : TMUITool.HexToColorEx(UIConst.NewUI_UInt_Red));
                }
                else
                {
                    costNumLabel.gameObject.SetActive(false);
                    autoBtn.isEnabled = false;
                    upBtn.isEnabled = false;

                    autoBtn.Label.gradientTop = grey;
                    autoBtn.Label.gradientBottom = grey;

                    upBtn.Label.gradientTop = grey;
                    upBtn.Label.gradientBottom = grey;
                }
            }
            else
            {
                canUp = false;
                allLabel.SetActive(true);
                upBtn.gameObject.SetActive(false);
                autoBtn.gameObject.SetActive(false);
            }

            ZMSkillVO skillVo = ConfigVO<ZMSkillVO>.Instance.GetData(skillId);
            if (skillVo != null)
            {
                skillNameLabel.text = skillVo.Name;

                skillNameLabel.gradientTop = isLock ? grey : Color.white;
                skillNameLabel.gradientBottom = isLock ? grey : TMUITool.HexToColorEx(15394200);

                if (skillIcon != null && !string.IsNullOrEmpty(skillVo.Iconid))
                {
                    // The icon URL is built from PATH_SKILL_ROOT, and none is set when Iconid is
                    // empty.
                    skillIcon.URL = string.Format(PATH_SKILL_ROOT, skillVo.Iconid);
                }
            }

            lineSprite.gameObject.SetActive(isFirst == false);

            lockSprite.gameObject.SetActive(isLock);     //显示锁
            costIconSprite.GrayScale = isLevelLock;      //显示灰色货币
            autoBtn.isEnabled = isLevelLock ? false : true;
            autoBtn.Label.gradientTop = isLevelLock ? grey : Color.white;
            autoBtn.Label.gradientBottom = isLevelLock ? grey : TMUITool.HexToColorEx(13814436);
            upBtn.isEnabled = isLevelLock ? false : true;
            upBtn.Label.gradientTop = isLevelLock ? grey : Color.white;
            upBtn.Label.gradientBottom = isLevelLock ? grey : TMUITool.HexToColorEx(11056581);
            // Locked rows show the not-unlocked text instead of the level.
            skillLevelLabel.text = isLock ? Localization.Get("STR_WEIJIESUO1109") : string.Format(Localization.Get("STR_JI1986"), level);
            skillLevelLabel.color = isLock ? grey : Color.white;

            // Entry for the current level. Its properties fill the row's SkillGrid, and without it
            // no upgrade handlers are set.
            int id = level * 1000 + skillId % 1000;
            ZMSkillUpVO vo = ConfigVO<ZMSkillUpVO>.Instance.GetData(id);
            if (vo != null)
            {
                int i = 0;
                int count = 0;
                // A row without a SkillGrid returns here, so its upgrade handlers and red-dot hint
                // are left unchanged.
                if (skillGrid == null)
                {
                    return;
                }
                count = skillGrid.transform.childCount;
                for (i = 0; i < count; i++)
                {
                    GameObject attrItem = skillGrid.transform.GetChild(i).gameObject;
                    attrItem.SetActive(false);
                }
                i = 0;
                System.Collections.Generic.Dictionary<int, float> property = vo.GetProperty();
                Dictionary<int, float>.Enumerator ie = property.GetEnumerator();
                while (ie.MoveNext())
                {
                    int key = ie.Current.Key;
                    float value = ie.Current.Value;
                    GameObject attrItem = null;
                    if (i < count)
                    {
                        attrItem = skillGrid.transform.GetChild(i).gameObject;
                    }
                    else
                    {
                        attrItem = NGUITools.AddChild(skillGrid.gameObject, m_SkillAttr);
                    }
                    if (attrItem != null)
                    {
                        attrItem.SetActive(true);
                        attrItem.name = key.ToString();
                        // Passing 0 while the guard is locked suppresses the next-level increase
                        // in InitSkillAttributeItem.
                        int nextLevel = isLevelLock ? 0 : nextId;
                        InitSkillAttributeItem(attrItem, key, value, nextLevel, isLock);
                    }
                    i++;
                }
                ie.Dispose();

                skillGrid.repositionNow = true;
                skillGrid.transform.parent.GetComponent<UIScrollView>().ResetPosition();

                // Both handlers capture level and the local isLock as they were when the row was
                // built. The checks run in order: a missing next entry shows the maxed hint, a
                // role level below RoleLv shows a level hint, and BangGong below NeedGongXian
                // opens the guide window. Only after all three pass is a request sent, with 1 here
                // and 0 from the other button.
                autoBtn.MouseLeftButtonUp = (e) =>
                    {
                        int newId = (level + 1) * 1000 + skillId % 1000;
                        ZMSkillUpVO skillUpVo = ConfigVO<ZMSkillUpVO>.Instance.GetData(newId);
                        if (skillUpVo != null)
                        {
                            if (Global.Data != null && Global.Data.roleData != null && Global.Data.roleData.Level < skillUpVo.RoleLv)
                            {
                                Super.HintMainText(string.Format(Localization.Get("STR_SHENGXIAYIJIZHANMENG342"), Global.SetLevel(skillUpVo.RoleLv, true, true)), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                                return;
                            }

                            if (Global.Data != null && Global.Data.roleData != null && skillUpVo.NeedGongXian > Global.Data.roleData.BangGong)
                            {
                                Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedZhanGong);
                                BaodianUILogic logic = GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_BaodianGuide) as BaodianUILogic;
                                if (logic != null && logic.isOpen() && logic.aTmUIPanel != null)
                                {
                                    logic.aTmUIPanel.transform.localPosition = new Vector3(0, 0, -3001f);
                                }
                                return;
                            }
                        }
                        else
                        {
                            Super.HintMainText(Localization.Get("STR_GONGXIJINENGYIMAN343"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                            return;
                        }
                      
                        // The request goes out only while the captured isLock is false, and
                        // sending sets it, so a row sends at most once until InitSkillItem
                        // rebuilds it with fresh handlers.
                        if (!isLock)
                        {
                            isLock = true;
                            GameInstance.Game.SendFightTeamSkillUp(skillId, 1);
                        }
                    };

                // Same checks as the handler above, but it sends 0 as the second argument.
                upBtn.MouseLeftButtonUp = (e) =>
                    {
                        int newId = (level + 1) * 1000 + skillId % 1000;
                        ZMSkillUpVO skillUpVo = ConfigVO<ZMSkillUpVO>.Instance.GetData(newId);
                        if (skillUpVo != null)
                        {
                            if (Global.Data != null && Global.Data.roleData != null && Global.Data.roleData.Level < skillUpVo.RoleLv)
                            {
                                Super.HintMainText(string.Format(Localization.Get("STR_SHENGXIAYIJIZHANMENG342"), Global.SetLevel(skillUpVo.RoleLv, true, true)), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                                return;
                            }
                            if (Global.Data != null && Global.Data.roleData != null && skillUpVo.NeedGongXian > Global.Data.roleData.BangGong)
                            {
                                Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedZhanGong);
                                BaodianUILogic logic = GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_BaodianGuide) as BaodianUILogic;
                                if (logic != null && logic.isOpen() && logic.aTmUIPanel != null)
                                {
                                    logic.aTmUIPanel.transform.localPosition = new Vector3(0, 0, -3001f);
                                }
                                return;
                            }
                        }
                        else
                        {
                            Super.HintMainText(Localization.Get("STR_GONGXIJINENGYIMAN343"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                            return;
                        }
                        if (!isLock)
                        {
                            isLock = true;
                            GameInstance.Game.SendFightTeamSkillUp(skillId, 0);
                        }
                    };
            }
        }

        // The red dot needs canUp and isMoney with neither lock set. Without role data or a
        // next-level entry, canUp and isMoney stay false, so the dot is hidden.
        hint.SetActive(canUp && isMoney && !isLock && !isLevelLock);
    }

    //初始化技能属性条目
    private void InitSkillAttributeItem(GameObject obj, int key, float value,int id,bool isLock)
    {
        // Like InitAttributeItem, but it also shows how much the attribute grows at the upgrade
        // entry with this id.
        UISprite addSprite = GetSprite("SkillAttrNextSprite", obj);
        UILabel valueLabel = GetLabel("SkillAttrValueLabel", obj);
        UILabel attrLabel = GetLabel("SkillAttrLabel", obj);
        UILabel addLabel = GetLabel("SkillAttrNextLabel", obj);

        if (attrLabel != null)
        {
            attrLabel.text = RoleTipVO.GetNameByID(key, true);
            attrLabel.color = isLock ? grey : TMUITool.HexToColorEx(UIConst.NewUI_UINT_Normal); ;
        }
        if (valueLabel != null)
        {
            valueLabel.text = (RoleTipVO.IsInt(key) ?
                                               value.ToString()
                                               : string.Format("{0}%", value * 100));
            valueLabel.color = isLock ? grey : Color.white;
        }
        addLabel.gameObject.SetActive(false);
        if (!isLock && id > 0)
        {
            ZMSkillUpVO vo = ConfigVO<ZMSkillUpVO>.Instance.GetData(id);
            if (vo != null)
            {
                System.Collections.Generic.Dictionary<int, float> property = vo.GetProperty();
                if (property != null && property.ContainsKey(key))
                {
                    // The increase is the next-level value minus the current one, rounded to four
                    // decimals. For an integer attribute at 100 now and 150 next, 50 is shown;
                    // increases of zero or less stay hidden.
                    float add = property[key] - value;
                    add = Mathf.Round(add * 10000) * 0.0001f;
                    if (add > 0)
                    {
                        addLabel.text = (RoleTipVO.IsInt(key) ?
                                            add.ToString()
                                            : string.Format("{0}%", add * 100));
                        addLabel.gameObject.SetActive(true);
                    }
                }
            }
        }
    }
    #endregion

    #region Public-公有函数

    /// <summary>
    /// 刷新技能条目
    /// </summary>
    /// <param name="res"></param>
    public void RefreshItem(BangHuiSkillUpgradeRes res)
    {
        if (res == null)
        {
            return;
        }
        int skillId = res.RetLev * 1000 + res.SkillID % 1000;

        int shenshouMineValue = 0;

        // Uses the same guard lookup as InitStatic, including the fallback to entry 1.
        ZMGuardVO vo = null;
        if (voList.ContainsKey(shengshouID))
        {
            vo = voList[shengshouID];
        }
        else
        {
            vo = voList[1];
        }
        if (vo != null)
        {
            //技能
            if (vo.SkillId != null)
            {
                string[] skillList = vo.SkillId.Split(',');
                int count = m_RightSkillGrid.transform.childCount;
                int i = 0;
                if (skillList != null && skillList.Length > 0)
                {
                    // Each skill with a current-level upgrade entry adds its ZhanLi, and its row,
                    // found by the name InitStatic gave it, is rebuilt with fresh handlers.
                    for (i = 0; i < skillList.Length; i++)
                    {
                        int key = Global.SafeConvertToInt32(skillList[i]);
                        int level = 1;
                        if (Global.Data.roleData.LearnBangHuiSkill != null && Global.Data.roleData.LearnBangHuiSkill.ContainsKey(key))
                        {
                            level = Global.Data.roleData.LearnBangHuiSkill[key];
                        }

                        int skillUpID = level * 1000 + key % 1000;

                        ZMSkillUpVO skillUpVo = ConfigVO<ZMSkillUpVO>.Instance.GetData(skillUpID);

                        if (skillUpVo != null)
                        {
                            shenshouMineValue += skillUpVo.ZhanLi;

                            Transform trans = m_RightSkillGrid.transform.FindChild(key.ToString());
                            if (trans != null)
                            {
                                InitSkillItem(trans.gameObject, key, false, Global.Data.roleData.ZhanMengLevel < vo.OpenLv);
                            }
                        }
                    }
                }
            }

            if (m_Level != null)
            {
                m_Level.text = (vo.ZhanDouLi + shenshouMineValue).ToString();
            }
        }

        bool isForbidFun183 = Global.IsForbidFun(183, false);//判断战盟升级功能是否被屏蔽
        if (!isForbidFun183)//如果战盟升级功能没有被屏蔽
        {
            // Recomputes the guild-skill red dot from the role's level, ZhanMengLevel, BangGong
            // and learned skills. The result goes to the activity tip and to FightTeamSkillUILogic
            // if that window is open.
            bool isHongDian = ZMGuardVO.IsHongDian(Global.Data.roleData.Level, Global.Data.roleData.ZhanMengLevel,
                Global.Data.roleData.BangGong, Global.Data.roleData.LearnBangHuiSkill);

            ActivityTipManager.SetActivityTipItemActive(ActivityTipTypes.GuildSkill, isHongDian);

            //刷新战盟技能界面的红点显示
            FightTeamSkillUILogic fightSkillUILogic = GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_FightTeamSkillUI) as FightTeamSkillUILogic;
            if (fightSkillUILogic != null && fightSkillUILogic.isOpen())
            {
                fightSkillUILogic.RefreshHongDian();
            }
        }
    }

    #endregion

    #region CallBack-按钮回调

    //关闭按钮事件响应
    private void OnBtnCloseClick(GameObject go)
    {
        // Closing goes through TMUITool.UI with this window's type rather than calling Close
        // directly.
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_FightTeamSkillDetailUI, false);
    }

    //帮助按钮事件响应
    private void OnBtnDetailShowClick(GameObject go)
    {
        m_HelpPanel.SetActive(true);
    }
    #endregion

    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);
        // Switches to the next action each time deltaAnimTimer reaches backTime. The timer
        // restarts at zero, so any overshoot past backTime is dropped.
        if (animator != null && isStartAnim)
        {
            deltaAnimTimer += deltaTime;
            if (deltaAnimTimer >= backTime)
            {
                StartAnimator(animator, GetNextAction());
                deltaAnimTimer = 0;
            }
        }
        if (isLock)
        {
            deltaTotal += deltaTime;
            if (deltaTotal >= 0.3f)
            {
                isLock = false;
                deltaTotal = 0f;
            }
        }
    }
}
