/*
 * Drives the full-screen god-head window, where the player refines personality values with gold or
 * diamonds, advances the stage and picks a main personality. After the prefab loads, the window
 * binds its widgets and maps six personality slots and eight outline points by key. It then reads
 * the GodHeadManager singleton to draw attribute rows, cost labels and two polygons: the
 * current-stage maximum and the current values. Buttons send requests through the manager's CMD_
 * methods, and the public success methods re-read manager state and redraw. Automatic diamond
 * refining runs from Update on a timer, gated by bLockUpgradeBtn. Close clears the handlers and
 * caches and disposes the manager.
 */
using System;
using AldaRix.Common;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using UnityEngine;

public partial class GodHeadUILogic : SelroRel
{
    /// <summary>
    /// Maps a property type id to its attribute row under m_AttributeGrid. RefreshSecondlPropertyUI
    /// fills it. SaveSuccessful and RefiningSuccessful index it directly with types parsed from
    /// RoleProperty, so every such type needs a row before those run.
    /// </summary>
    private AldaRix.Common.DictionaryView<int, GameObject> PropertyObjDic = new AldaRix.Common.DictionaryView<int, GameObject>();
    /// <summary>
    /// Keys 1 to 6 are set once in InitUIComponents. Callers index this map directly by
    /// DivinityVO.ID, so personality IDs must fall in that range.
    /// </summary>
    private AldaRix.Common.DictionaryView<int, PersonalityUIData> PersonalityObjDic = new AldaRix.Common.DictionaryView<int, PersonalityUIData>();
    //洗练、进阶
    private TrendChatUtil OutBorderCompontent;
    /// <summary>
    /// OutBorderCompontent receives the polygon of the stage-maximum points and
    /// InsideBorderCompontent the polygon of the current-value points.
    /// InsideBorderCompontent.BaseValue is also the smallest nonzero fill ratio used when placing
    /// current points.
    /// </summary>
    private TrendChatUtil InsideBorderCompontent;
    private TrendChatUtil BgCompontent;
    /// <summary>
    /// Keys are personality IDs for the divinity points plus 7 and 8, filled by GetLeftPointUI from
    /// the m_MaxPoints children.
    /// </summary>
    private AldaRix.Common.DictionaryView<int, Transform> MaxPointDic = new AldaRix.Common.DictionaryView<int, Transform>();                             //每阶上限值UI
    private AldaRix.Common.DictionaryView<int, Transform> CurrentStageMaxPointDic = new AldaRix.Common.DictionaryView<int, Transform>();               //当前阶上限值UI
    private AldaRix.Common.DictionaryView<int, Transform> CurrentStagePointDic = new AldaRix.Common.DictionaryView<int, Transform>();                  //当前阶实际UI
    private AldaRix.Common.DictionaryView<int, PictureUIData> CurrentStageMaxPerObjDic = new AldaRix.Common.DictionaryView<int, PictureUIData>();     //当前阶属性点对象缓存
    private AldaRix.Common.DictionaryView<int, PictureUIData> CurrentStagePerObjDic = new AldaRix.Common.DictionaryView<int, PictureUIData>();        //当前阶属性点对象缓存
    /// <summary>
    /// Vector3 is a struct, so these are snapshots taken once at init. RefreshLeftPointUI resets
    /// and scales points from them, so repeated refreshes never compound earlier moves.
    /// </summary>
    private AldaRix.Common.DictionaryView<int, Vector3> Original_CurrentStageMaxPointDic = new AldaRix.Common.DictionaryView<int, Vector3>();       //当前阶上限值UI坐标
    private AldaRix.Common.DictionaryView<int, Vector3> Original_CurrentStagePointDic = new AldaRix.Common.DictionaryView<int, Vector3>();          //当前阶实际坐标
    /// <summary>
    /// The refine request kind that is passed to CMD_SHENGE_REFINING_UpMsg. EMassDiamond marks the
    /// automatic diamond loop; stopping, switching tabs and closing set it back to None.
    /// </summary>
    private EGodHeadUpgradeType EUpgradeType = EGodHeadUpgradeType.None;
    /// <summary>
    /// Seconds between automatic refine attempts while the loop runs and no request is locked.
    /// </summary>
    private float fAutomaticIntervalTime = 0.3f;
    /// <summary>
    /// Set mostly through SetAutomaticBtnState, which also updates the button light and label.
    /// </summary>
    private bool BAutomaticUpgrade = false;
    /// <summary>
    /// True while a refine request is outstanding or while the advance tab is drawn. Update does
    /// not advance the timer while it is set, so the automatic loop never has more than one request
    /// pending.
    /// </summary>
    private bool bLockUpgradeBtn = false;
    /// <summary>
    /// Accumulates frame time toward fAutomaticIntervalTime and keeps the overshoot after each
    /// attempt.
    /// </summary>
    private float fIntervalTimer = 0f;
    /// <summary>
    /// In the automatic diamond loop, the cost confirmation is shown once; confirming clears this
    /// flag, and SetAutomaticBtnState(false) sets it back to true.
    /// </summary>
    private bool WhetherShowMessageBox = true;

    //进阶成功动画效果
    private Animation AdvanceSuccessAni;
    private int PlayAniId = 0;

    //阶数进阶效果
    private AldaRix.Common.DictionaryView<int, GradeUpData> GradeUpDatas = new AldaRix.Common.DictionaryView<int, GradeUpData>();

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    public override AldaRix.UIEngine.E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_GodHeadUI;
    }

    /// <summary>
    /// Reopening an open window closes it first so handlers and caches are cleared. The UI is then
    /// loaded by path, and OnUILoadFinish performs the binding and first draw.
    /// </summary>
    public override void Open()
    {
        m_bIsFullScreenUI = true;
        #region Method1
        if (isOpen())
        {
            Close();
        }
        base.Open();
        #endregion

        #region Method2
        // Loading is asynchronous from this method's view: widget fields stay unbound until
        // OnUILoadFinish runs InitUIComponents.
        LoadUIByPath(UIConst.UI_GodHead_Path);
        OpenForm();
        #endregion
    }

    /// <summary>
    /// RefreshUI and SetJinglianUI register toggle handlers with EventDelegate.Add, so the onChange
    /// lists are cleared here to drop them. Each cache map is cleared and set to null, automatic
    /// refining is stopped, and both success effects are hidden before base.Close and the manager's
    /// Dispose.
    /// </summary>
    public override void Close()
    {
        // Unity's object truth test skips toggles that were never bound or were already destroyed.
        if (m_IsSelectGoldToggle)
        {
            m_IsSelectGoldToggle.onChange.Clear();
        }
        if (m_IsSelectDiamonToggle)
        {
            m_IsSelectDiamonToggle.onChange.Clear();
        }
        if (m_JingLian_Toggle)
        {
            m_JingLian_Toggle.onChange.Clear();
        }
        if (m_JinJie_Toggle)
        {
            m_JinJie_Toggle.onChange.Clear();
        }

        if (PropertyObjDic != null)
        {
            PropertyObjDic.Clear();
            PropertyObjDic = null;
        }
        if (PersonalityObjDic != null)
        {
            PersonalityObjDic.Clear();
            PersonalityObjDic = null;
        }
        if (MaxPointDic != null)
        {
            MaxPointDic.Clear();
            MaxPointDic = null;
        }
        if (CurrentStageMaxPointDic != null)
        {
            CurrentStageMaxPointDic.Clear();
            CurrentStageMaxPointDic = null;
        }
        if (CurrentStagePointDic != null)
        {
            CurrentStagePointDic.Clear();
            CurrentStagePointDic = null;
        }
        if (CurrentStageMaxPerObjDic != null)
        {
            CurrentStageMaxPerObjDic.Clear();
            CurrentStageMaxPerObjDic = null;
        }
        if (CurrentStagePerObjDic != null)
        {
            CurrentStagePerObjDic.Clear();
            CurrentStagePerObjDic = null;
        }
        if (Original_CurrentStageMaxPointDic != null)
        {
            Original_CurrentStageMaxPointDic.Clear();
            Original_CurrentStageMaxPointDic = null;
        }
        if (Original_CurrentStagePointDic != null)
        {
            Original_CurrentStagePointDic.Clear();
            Original_CurrentStagePointDic = null;
        }
        if (GradeUpDatas != null)
        {
            GradeUpDatas.Clear();
            GradeUpDatas = null;
        }
        // Lock and type are reset before SetAutomaticBtnState(false), which also turns the light
        // off and re-enables the diamond confirmation box.
        bLockUpgradeBtn = false;
        EUpgradeType = EGodHeadUpgradeType.None;
        SetAutomaticBtnState(false);
        if (m_RefingSucceedEffect)
        {
            NGUITools.SetActive(m_RefingSucceedEffect, false);
        }
        if (m_AdvanceSucceed_effect)
        {
            NGUITools.SetActive(m_AdvanceSucceed_effect, false);
        }
        base.Close();
        // The manager is disposed only after the base window has closed.
        GodHeadManager.Instance.Dispose();
    }

    /// <summary>
    /// Schedules automatic refining. With 0.1 s frames the timer reaches 0.3 on the third frame and
    /// one attempt is made. Subtracting the interval keeps the overshoot: 0.35 leaves 0.05. While
    /// bLockUpgradeBtn is set the timer is frozen, so the next attempt waits for the lock to clear
    /// and then a further full interval.
    /// </summary>
    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);
        if (!bLockUpgradeBtn)
        {
            if (BAutomaticUpgrade)
            {
                fIntervalTimer += deltaTime;
                if (fIntervalTimer >= fAutomaticIntervalTime)
                {
                    fIntervalTimer -= fAutomaticIntervalTime;
                    if (bLockUpgradeBtn)
                    {
                        bLockUpgradeBtn = false;
                    }
                    if (BAutomaticUpgrade)
                    {
                        // The lock is taken before the request goes out so the following frames
                        // cannot send another one. RefiningSuccessful or a failure path in
                        // UpgradeGodHead releases it.
                        bLockUpgradeBtn = true;
                        UpgradeGodHead();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Widgets must be bound before RefreshUI reads them, hence this order.
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        InitUIComponents();
        RefreshUI();
    }

    #region 通知UI刷新
    /// <summary>
    /// Runs after unsaved results are stored. For each personality key in RefiningProps it redraws
    /// the slot without the arrow. It then resets every attribute row named in that personality's
    /// RoleProperty to show no delta. RoleProperty holds pairs such as "3,0.05;7,120", which split
    /// into ["3,0.05","7,120"] and then into a type and a value, so rows 3 and 7 are refreshed with
    /// delta 0.
    /// </summary>
    public void SaveSuccessful()
    {
        var enumerator = GodHeadManager.Instance.GodHeadData.RefiningProps.GetEnumerator();
        while (enumerator.MoveNext())
        {
            int nPersonalityID = 0;
            // The key is turned into an int through its text. If the parse fails, the ID stays 0,
            // which is not a slot key, so that entry is skipped.
            int.TryParse((enumerator.Current.Key.ToString()), out nPersonalityID);
            if (PersonalityObjDic.ContainsKey(nPersonalityID))
            {
                //UI不显示+号
                DivinityVO divinityData = GodHeadManager.Instance.DivinityVODic[nPersonalityID];
                SetPersonalityUIData(divinityData, PersonalityObjDic[nPersonalityID], false);
                string[] contacst_3 = divinityData.RoleProperty.Split(";".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                for (int t = 0; t < contacst_3.Length; t++)
                {
                    var contacst_4 = contacst_3[t].Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                    // Any entry that does not split into exactly two fields only logs a localized
                    // error, and its row is left as it was.
                    if (contacst_4.Length != 2)
                        UtilityFunctions.ShowErrorLog(Localization.Get("STR_BIAOZHONGSHUXINGPEIZHI391"));
                    else
                    {
                        int PropertyType = 0;
                        float PropertyValue = 0f;
                        int.TryParse(contacst_4[0], out PropertyType);
                        float.TryParse(contacst_4[1], out PropertyValue);
                        RefreshModifyProperty(PropertyObjDic[PropertyType], PropertyType, 0, false);
                    }
                }
            }
        }
        enumerator.Dispose();

        //保存成功
        if (m_IsSelectGoldToggle.value)
        {
            // After a save, gold mode keeps a disabled save button in place. Diamond mode swaps it
            // for the automatic refine button, since these two buttons share one spot.
            NGUITools.SetActive(m_SaveResult_Btn.gameObject, true);
            m_SaveResult_Btn.isEnabled = false;
            NGUITools.SetActive(m_AutomaticUpgrade_Btn.gameObject, false);
        }
        else if (m_IsSelectDiamonToggle.value)
        {
            NGUITools.SetActive(m_SaveResult_Btn.gameObject, false);
            NGUITools.SetActive(m_AutomaticUpgrade_Btn.gameObject, true);
        }
        SetPersonalityCount();
        RefreshLeftPicture();
        // Both flags are false, so the current-value labels are redrawn without deltas and their
        // update effects are hidden.
        RefreshCurrentStagePropertyUI(false, false);
        // Decides whether the bottom area shows the keep-upgrading hint or the refine controls.
        JudgeWhetherAllReachLimit();
    }

    /// <summary>
    /// 设为主神格成功
    /// </summary>
    public void SetMainPersonalitySuccess()
    {
        // Every slot is redrawn with its arrow off. The intro popup, which holds the set-main
        // button, is then closed.
        HideAllPersonalityEffect();
        var enumerator = GodHeadManager.Instance.DivinityVODic.GetEnumerator();
        while (enumerator.MoveNext())
        {
            // The slot map is indexed directly by each divinity ID, so every ID in DivinityVODic
            // must be one of the six slot keys.
            SetPersonalityUIData(enumerator.Current.Value, PersonalityObjDic[enumerator.Current.Value.ID], false);
        }
        enumerator.Dispose();
        NGUITools.SetActive(m_IntroduceObj, false);
    }

    /// <summary>
    /// Only slots whose MainEffect has already been cached by SetPersonalityUIData are touched. For
    /// those, the selection sprite is hidden.
    /// </summary>
    private void HideAllPersonalityEffect()
    {
        var enumerator = PersonalityObjDic.GetEnumerator();
        while (enumerator.MoveNext())
        {
            var item = enumerator.Current;
            if (item.Value.MainEffect != null)
            {
                NGUITools.SetActive(enumerator.Current.Value.SelectSpr.gameObject, false);
            }
        }
        enumerator.Dispose();
    }

    /// <summary>
    /// 一键神格成功
    /// </summary>
    public void RefiningSuccessful(int nType)
    {
        // When a mass-diamond result arrives after the loop has already been stopped (the flag is
        // off and the type is None), the pending unsaved values are dropped before drawing. This
        // keeps deltas from the stopped loop off the screen.
        if (!BAutomaticUpgrade && nType == (int)EGodHeadUpgradeType.EMassDiamond && EUpgradeType == EGodHeadUpgradeType.None)
        {
            GodHeadManager.Instance.SecondNotSaveProList.Clear();
            GodHeadManager.Instance.GodHeadData.RefiningNoSaveProps.Clear();
        }
        // Releasing the lock here lets Update schedule the next automatic attempt.
        bLockUpgradeBtn = false;
        SetPersonalityCount();
        var enumerator = GodHeadManager.Instance.GodHeadData.RefiningProps.GetEnumerator();
        while (enumerator.MoveNext())
        {
            int nPersonalityID = 0;
            int.TryParse((enumerator.Current.Key.ToString()), out nPersonalityID);
            if (PersonalityObjDic.ContainsKey(nPersonalityID))
            {
                DivinityVO divinityData = GodHeadManager.Instance.DivinityVODic[nPersonalityID];
                // The slot arrow appears only when this personality has an unsaved value and that
                // value is nonzero.
                bool hasUnsavedRefine = GodHeadManager.Instance.GodHeadData.RefiningNoSaveProps.ContainsKey(divinityData.ID) && GodHeadManager.Instance.GodHeadData.RefiningNoSaveProps[divinityData.ID] != 0 ? true : false;
                SetPersonalityUIData(divinityData, PersonalityObjDic[nPersonalityID], hasUnsavedRefine);
                string[] contacst_3 = divinityData.RoleProperty.Split(";".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                for (int t = 0; t < contacst_3.Length; t++)
                {
                    var contacst_4 = contacst_3[t].Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                    if (contacst_4.Length != 2)
                        UtilityFunctions.ShowErrorLog(Localization.Get("STR_BIAOZHONGSHUXINGPEIZHI391"));
                    else
                    {
                        int PropertyType = 0;
                        float PropertyValue = 0f;
                        int.TryParse(contacst_4[0], out PropertyType);
                        float.TryParse(contacst_4[1], out PropertyValue);
                        // When the personality has unsaved values, each of its rows shows the
                        // SecondNotSaveProList BattleForce for that type as a delta with an arrow,
                        // so that list must hold the type. Otherwise the row shows delta 0 with no
                        // arrow.
                        if (GodHeadManager.Instance.GodHeadData.RefiningNoSaveProps.ContainsKey(enumerator.Current.Key))
                        {
                            RefreshModifyProperty(PropertyObjDic[PropertyType], PropertyType, GodHeadManager.Instance.SecondNotSaveProList[PropertyType].BattleForce, true);
                        }
                        else
                        {
                            RefreshModifyProperty(PropertyObjDic[PropertyType], PropertyType, 0, false);
                        }

                    }
                }
            }
        }
        enumerator.Dispose();

        // The enabled save button replaces the auto button in gold mode always. In diamond mode it
        // does so only when the loop is not running and unsaved values exist, so during the loop
        // the auto button stays visible to stop it.
        if (m_IsSelectGoldToggle.value || (!BAutomaticUpgrade && m_IsSelectDiamonToggle.value && GodHeadManager.Instance.GodHeadData.RefiningNoSaveProps.Count > 0))
        {
            NGUITools.SetActive(m_SaveResult_Btn.gameObject, true);
            m_SaveResult_Btn.isEnabled = true;
            NGUITools.SetActive(m_AutomaticUpgrade_Btn.gameObject, false);
        }
        RefreshLeftPicture();
        // bShow is true and bDetection defaults to false, so the point labels show the unsaved
        // delta after a space.
        RefreshCurrentStagePropertyUI(true);

        RefreshCostLingLi();
        // When a mass-diamond result leaves every value at its limit, the loop stops and the
        // unsaved values are dropped. The window is then redrawn by a nested call with None. That
        // call cannot recurse, because both EMassDiamond checks fail for it. Finally the limit
        // check switches the bottom area to the hint.
        if (nType == (int)EGodHeadUpgradeType.EMassDiamond)
        {
            if (GodHeadManager.Instance.GodHeadData.WhetherAllReachLimit)
            {
                SetAutomaticBtnState(false);                            
                bLockUpgradeBtn = false;
                EUpgradeType = EGodHeadUpgradeType.None;

                GodHeadManager.Instance.SecondNotSaveProList.Clear();
                GodHeadManager.Instance.GodHeadData.RefiningNoSaveProps.Clear();
                RefiningSuccessful((int)EGodHeadUpgradeType.None);
                JudgeWhetherAllReachLimit();
            }
        }
        // The effect is switched off and then on so it restarts for each result, even when it is
        // still active from the previous one.
        if (m_RefingSucceedEffect)
        {
            NGUITools.SetActive(m_RefingSucceedEffect, false);
            NGUITools.SetActive(m_RefingSucceedEffect, true);
        }
    }

    /// <summary>
    /// 进阶成功
    /// </summary>
    public void SetAdvanceSuccessful()
    {
        // The effect is switched off and on again so a second advance replays it.
        if (m_AdvanceSucceed_effect)
        {
            NGUITools.SetActive(m_AdvanceSucceed_effect, false);
            NGUITools.SetActive(m_AdvanceSucceed_effect, true);
        }
        if (AdvanceSuccessAni)
        {
            AdvanceSuccessAni.enabled = true;
            AdvanceSuccessAni.Play();
        }
        // The relabel runs 0.5 s later, after the effect and animation have started. The delegate
        // reads the level and manager data when it fires, not when it is scheduled.
        UIHelper.DelayInvoke(0.5f, (sender, e) =>
        {
            m_GodHeadName_Lbl.text = string.Format(TMUITool.GetStringByLocalization("STR_GodHead_Name"), GodHeadManager.Instance.GodHeadData.RefiningVo.Name, Global.Data.roleData.GodHeadLevel.ToString());
            m_FullLevel_Lbl.text = string.Format(Localization.Get("STR_JIE2314"), Global.Data.roleData.GodHeadLevel.ToString());
            SetShengJieUI();
            SetPersonalityCount();
            // Rows are redrawn without deltas, and the stage-maximum labels are redrawn as well,
            // because the stage limits change with the level.
            RefreshSecondlPropertyUI(false);
            RefreshMaxStagePropertyUI();
            RefreshCurrentStagePropertyUI(false, false);
            RefreshLeftPicture();
            RefreshCostLingLi();
        }
            );
    }
    #endregion

    #region 通用

    //初始化UI
    private void InitUIComponents()
    {
        // Each widget field is resolved from its node name in the loaded prefab. Later methods use
        // these fields without null checks, so this must finish before RefreshUI.
        m_AutomaticUpgrade_Btn = GetTMButton(n_AutomaticUpgrade_Btn);
        m_ManuallyUpgrade_Btn = GetTMButton(n_ManuallyUpgrade_Btn);
        m_UpStage_Btn = GetTMButton(n_UpStage_Btn);
        m_Help_Btn = GetTMButton(n_Help_Btn);
        m_CloseHelp_Btn = GetTMButton(n_CloseHelp_Btn);
        m_PerState_Btn = GetTMButton(n_PerState_Btn);
        m_SaveResult_Btn = GetTMButton(n_SaveResult_Btn);
        m_SpiritCostIcon_Spr = GetSprite(n_SpiritCostIcon_Spr);
        m_PerIconBg_Spr = GetSprite(n_PerIconBg_Spr);
        m_PerIcon_Spr = GetSprite(n_PerIcon_Spr);
        m_FightingValue_Lbl = GetLabel(n_FightingValue_Lbl);
        m_CurrentLevel_Lbl = GetLabel(n_CurrentLevel_Lbl);
        m_NextLevel_Lbl = GetLabel(n_NextLevel_Lbl);
        m_FullLevel_Lbl = GetLabel(n_FullLevel_Lbl);
        m_SpiritCost_Lbl = GetLabel(n_SpiritCost_Lbl);
        m_GoldCost_Lbl = GetLabel(n_GoldCost_Lbl);
        m_DiamondCost_Lbl = GetLabel(n_DiamondCost_Lbl);
        m_AutomaticUpgrade_Lbl = GetLabel(n_AutomaticUpgrade_Lbl);
        m_ManuallyUpgrade_Lbl = GetLabel(n_ManuallyUpgrade_Lbl);
        m_TitleDescription_Lbl = GetLabel(n_TitleDescription_Lbl);
        m_UpStage_Lbl = GetLabel(n_UpStage_Lbl);
        m_GodHeadCount_Lbl = GetLabel(n_GodHeadCount_Lbl);
        m_HelpDes_Lbl = GetLabel(n_HelpDes_Lbl);
        m_GodHeadName_Lbl = GetLabel(n_GodHeadName_Lbl);
        m_CurCondition_Lbl = GetLabel(n_CurCondition_Lbl);
        m_NextCondition_Lbl = GetLabel(n_NextCondition_Lbl);
        m_PerName_Lbl = GetLabel(n_PerName_Lbl);
        m_PerDesc_Lbl = GetLabel(n_PerDesc_Lbl);
        m_OpenCondition_Lbl = GetLabel(n_OpenCondition_Lbl);
        m_CurrentState_Lbl = GetLabel(n_CurrentState_Lbl);
        m_CurOpenCondition_Lbl = GetLabel(n_CurOpenCondition_Lbl);
        m_IsSelectGoldToggle = GetToggle(n_IsSelectGoldToggle);
        m_IsSelectDiamonToggle = GetToggle(n_IsSelectDiamonToggle);
        m_JingLian_Toggle = GetToggle(n_JingLian_Toggle);
        m_JinJie_Toggle = GetToggle(n_JinJie_Toggle);
        m_AttributeItem = GetGameObject(n_AttributeItem);
        m_AttributeGrid = GetGameObject(n_AttributeGrid);
        m_FullLevelObj = GetGameObject(n_FullLevelObj);
        m_UnFullLevelObj = GetGameObject(n_UnFullLevelObj);
        m_UIObj = GetGameObject(n_UIObj);
        m_Upgrade_Spr = GetGameObject(n_Upgrade_Spr);
        m_Bg_Spr = GetGameObject(n_Bg_Spr);
        m_DetailObj = GetGameObject(n_DetailObj);
        m_AutoUpgradeLight_Spr = GetGameObject(n_AutoUpgradeLight_Spr);
        m_UpGradeObj = GetGameObject(n_UpGradeObj);
        m_UpStageObj = GetGameObject(n_UpStageObj);
        m_PersonalityOne = GetGameObject(n_PersonalityOne);
        m_PersonalityTwo = GetGameObject(n_PersonalityTwo);
        m_PersonalityThree = GetGameObject(n_PersonalityThree);
        m_PersonalityFour = GetGameObject(n_PersonalityFour);
        m_PersonalityFive = GetGameObject(n_PersonalityFive);
        m_PersonalitySix = GetGameObject(n_PersonalitySix);
        m_HelpPanel = GetGameObject(n_HelpPanel);
        m_IntroduceObj = GetGameObject(n_IntroduceObj);
        m_IntroduceListener_Spr = GetGameObject(n_IntroduceListener_Spr);
        // The bottom hint label lives on m_FullLevelObj. SetShengJieUI and
        // JudgeWhetherAllReachLimit write the full-stage, condition and keep-upgrading texts into
        // it.
        m_FullLevelButtom_Lbl = m_FullLevelObj.GetComponent<UILabel>();
        m_RedPoint = GetGameObject(n_RedPoint);
        m_OutBorderObj = GetGameObject(n_OutBorderObj);
        m_InBorderObj = GetGameObject(n_InBorderObj);
        m_MaxPoints = GetGameObject(n_MaxPoints);
        m_CurrentStageMaxPoints = GetGameObject(n_CurrentStageMaxPoints);
        m_CurrentStagePoints = GetGameObject(n_CurrentStagePoints);
        m_Bg_Tex = GetGameObject(n_Bg_Tex);
        m_RefingSucceedEffect = GetGameObject(n_RefingSucceedEffect);
        m_AdvanceSucceed_effect = GetGameObject(n_AdvanceSucceed_effect);
        m_LeftUI = GetGameObject(n_LeftUI);

        // Click handlers are assigned rather than added, so each binding replaces the previous
        // one.
        m_AutomaticUpgrade_Btn.MouseLeftButtonUp = (OnAutomaticUpgrade_BtnClick);
        m_ManuallyUpgrade_Btn.MouseLeftButtonUp = (OnManuallyUpgrade_BtnClick);
        m_UpStage_Btn.MouseLeftButtonUp = (OnUpStage_BtnClick);
        m_Help_Btn.MouseLeftButtonUp = (OnHelp_BtnClick);
        m_CloseHelp_Btn.MouseLeftButtonUp = (OnCloseHelp_BtnClick);
        m_SaveResult_Btn.MouseLeftButtonUp = (OnSaveResult_BtnClick);

        //神格UI界面
        PersonalityObjDic.Add(1, new PersonalityUIData(m_PersonalityOne));
        // Slot keys match the personality IDs used by the lookups in the refresh methods.
        PersonalityObjDic.Add(2, new PersonalityUIData(m_PersonalityTwo));
        PersonalityObjDic.Add(3, new PersonalityUIData(m_PersonalityThree));
        PersonalityObjDic.Add(4, new PersonalityUIData(m_PersonalityFour));
        PersonalityObjDic.Add(5, new PersonalityUIData(m_PersonalityFive));
        PersonalityObjDic.Add(6, new PersonalityUIData(m_PersonalitySix));

        //洗练、进阶
        GetLeftPointUI(MaxPointDic, m_MaxPoints.transform);
        // Three Transform maps are built from three separate point parents: full maximum,
        // current-stage maximum and current value.
        GetLeftPointUI(CurrentStageMaxPointDic, m_CurrentStageMaxPoints.transform);
        GetLeftPointUI(CurrentStagePointDic, m_CurrentStagePoints.transform);
        // Both original-position maps are read from the m_MaxPoints children. Current-stage and
        // current-value points are therefore reset to, or scaled from, the full-maximum layout.
        GetLeftPointUI(Original_CurrentStageMaxPointDic, m_MaxPoints.transform);
        GetLeftPointUI(Original_CurrentStagePointDic, m_MaxPoints.transform);
        OutBorderCompontent = m_OutBorderObj.GetComponent<TrendChatUtil>();
        InsideBorderCompontent = m_InBorderObj.GetComponent<TrendChatUtil>();
        BgCompontent = m_Bg_Tex.GetComponent<TrendChatUtil>();

        m_ManuallyUpgrade_Lbl.text =TMUITool.GetStringByLocalization("STR_GodHead_JingLian");
        m_AutomaticUpgrade_Lbl.text = TMUITool.GetStringByLocalization("STR_GodHead_AutomaticJingLian");

        //主神进阶成功动画
        if (m_LeftUI != null)
        {
            // The animation stays disabled until SetAdvanceSuccessful enables and plays it.
            AdvanceSuccessAni = m_LeftUI.GetComponent<Animation>();
            AdvanceSuccessAni.enabled = false;
        }
    }

    /// <summary>
    /// Forces the refine tab and resets control states first, then recomputes the manager's stage
    /// data. Only then are the labels, rows, costs and outlines drawn. The toggle handlers are
    /// registered after the initial toggle values have been set, so that first assignment does not
    /// run them.
    /// </summary>
    private void RefreshUI()
    {
        InitComponentsState();

        //更新当前进阶属性
        GodHeadManager.Instance.GetMaxStageRefiningDic();

        m_HelpDes_Lbl.text = TMUITool.GetStringByLocalization("STR_GodHead_HelpDes");

        m_FullLevel_Lbl.text = string.Format(Localization.Get("STR_JIE2314"), Global.Data.roleData.GodHeadLevel.ToString());

        m_GodHeadName_Lbl.text = string.Format(TMUITool.GetStringByLocalization("STR_GodHead_Name"), GodHeadManager.Instance.GodHeadData.RefiningVo.Name, Global.Data.roleData.GodHeadLevel.ToString());

        SetPersonalityCount();

        //属性
        RefreshSecondlPropertyUI();

        //刷新灵力消耗
        RefreshCostLingLi();

        //洗练、进阶
        RefreshLeftPicture();

        // The title shows the advance-cost text when every value has reached its limit, and the
        // refine-cost text otherwise.
        m_TitleDescription_Lbl.text = GodHeadManager.Instance.GodHeadData.WhetherAllReachLimit == true ? TMUITool.GetStringByLocalization("STR_ShenGeJueXing_JinJieXiaoHao") : TMUITool.GetStringByLocalization("STR_GodHead_UpgradeCostDes");
        SetJinglianUI();
        EventDelegate.Add(m_JingLian_Toggle.onChange, () =>
        {
            // Both handlers respond only when their toggle turns on. Turning the other tab off
            // does nothing.
            if (!m_JingLian_Toggle.value) return;
            SetJinglianUI();
            RefreshSecondlPropertyUI(true);     //洗练点不刷新
            RefreshCostLingLi();
        });
        EventDelegate.Add(m_JinJie_Toggle.onChange, () =>
        {
            if (!m_JinJie_Toggle.value) return;
            SetAutomaticBtnState(false);
            // Switching to advance while the automatic diamond loop is running first has the
            // manager save the current results. The automatic state is then stopped.
            if (EUpgradeType == EGodHeadUpgradeType.EMassDiamond)
            {
                GodHeadManager.Instance.SaveSuccess();
            }
            SetShengJieUI();
            RefreshSecondlPropertyUI(false);    //进阶红色显示数值要隐藏，下方的属性差值也要隐藏
            RefreshCostLingLi();
            EUpgradeType = EGodHeadUpgradeType.None;
        });

        //神格UI界面
        RefresPersonalityUI();

        //洗练、进阶
        RefreshMaxStagePropertyUI();
        // With bDetection true, deltas are shown whenever unsaved values exist, without regard to
        // bShow.
        RefreshCurrentStagePropertyUI(false, true);

        // The red point's visibility comes from the manager. SetRedPoint then records today's
        // visit only when the point is visible.
        NGUITools.SetActive(m_RedPoint, GodHeadManager.Instance.DetectionRedPoint());

        SetRedPoint();

    }

    /// <summary>
    /// Rewrites the personality count and the fighting value. The fighting force is truncated by
    /// the int cast, so 1234.9 displays as 1234.
    /// </summary>
    private void SetPersonalityCount()
    {
        //已有神格数量
        m_GodHeadCount_Lbl.text = string.Format(TMUITool.GetStringByLocalization("STR_GodHead_TotalNumber"), GodHeadManager.Instance.GodHeadData.PersonalityCount.ToString());
        //战力
        m_FightingValue_Lbl.text = ((int)(GodHeadManager.Instance.GodHeadData.FightingForce)).ToString();
    }

    /// <summary>
    /// Shows the LingLi cost of the active tab: RefiningVo for refining, or the AdvancedVODic entry
    /// for the current level when advancing. When the player has less, the number is wrapped in a
    /// colour tag, so 80 owned against a cost of 100 gives "[F94F4FFF]100[-]". The label is empty
    /// if neither toggle is on or no advance entry exists.
    /// </summary>
    private void RefreshCostLingLi()
    {
        string strCost = string.Empty;
        if (m_JingLian_Toggle.value)
        {
            strCost = GodHeadManager.Instance.GodHeadData.RefiningVo.LingLi.ToString();
            if (GodHeadManager.Instance.GodHeadData.RefiningVo != null && Global.Data.roleData.LingLi < GodHeadManager.Instance.GodHeadData.RefiningVo.LingLi)
            {
                strCost = string.Format("[F94F4FFF]{0}[-]", strCost);
            }
        }
        else if (m_JinJie_Toggle.value)
        {
            if (GodHeadManager.Instance.AdvancedVODic.ContainsKey(Global.Data.roleData.GodHeadLevel))
            {
                var enumerator = GodHeadManager.Instance.AdvancedVODic[Global.Data.roleData.GodHeadLevel];
                if (enumerator != null)
                {
                    strCost = enumerator.LingLi.ToString();
                    if (Global.Data.roleData.LingLi < enumerator.LingLi)
                    {
                        strCost = string.Format("[F94F4FFF]{0}[-]", strCost);
                    }
                }
            }
        }
        m_SpiritCost_Lbl.text = strCost;
    }

    /// <summary>
    /// 刷新左侧神甲轮廓
    /// </summary>
    private void RefreshLeftPicture()
    {
        // Points are moved first. Their new local positions are then read into arrays, and the
        // polygon vertex order follows each map's enumeration order.
        RefreshLeftPointUI();
        Vector3[] vAllPos = RefreshLeftPos(CurrentStageMaxPointDic);
        OutBorderCompontent.SetChatData(vAllPos);
        vAllPos = RefreshLeftPos(CurrentStagePointDic);
        InsideBorderCompontent.SetChatData(vAllPos);
    }
    #endregion

    #region UI界面初始时控件状态
    /// <summary>
    /// Sets the baseline for a fresh open. The help, intro and upgrade pieces are hidden, and the
    /// save button is shown but enabled only when unsaved values exist. Tapping the intro backdrop
    /// closes the popup, and the refine tab is selected.
    /// </summary>
    private void InitComponentsState()
    {
        NGUITools.SetActive(m_HelpPanel, false);
        NGUITools.SetActive(m_Upgrade_Spr, false);
        NGUITools.SetActive(m_FullLevel_Lbl.gameObject, true);
        NGUITools.SetActive(m_IntroduceObj, false);
        NGUITools.SetActive(m_AutomaticUpgrade_Btn.gameObject, false);
        NGUITools.SetActive(m_SaveResult_Btn.gameObject, true);
        if (GodHeadManager.Instance.GodHeadData.RefiningNoSaveProps.Count > 0)
        {
            m_SaveResult_Btn.isEnabled = true;
        }
        else
        {
            m_SaveResult_Btn.isEnabled = false;
        }

        UIEventListener vIntroduceListener = m_IntroduceListener_Spr.GetComponent<UIEventListener>();
        // The intro backdrop handler is assigned, so it replaces the previous one on each refresh.
        vIntroduceListener.onClick = (_obj) =>
        {
            NGUITools.SetActive(m_IntroduceObj, false);
        };
        m_JingLian_Toggle.value = true;
        m_JinJie_Toggle.value = false;
    }
    #endregion

    #region 神格进阶
    //神格进阶
    private void SetShengJieUI()
    {
        // Lays out the advance tab. Defaults are set first, and then the full-stage or condition
        // branch below overrides the bottom area.
        NGUITools.SetActive(m_FullLevelObj, true);
        NGUITools.SetActive(m_UnFullLevelObj, false);
        NGUITools.SetActive(m_Upgrade_Spr, true);
        NGUITools.SetActive(m_FullLevel_Lbl.gameObject, false);
        NGUITools.SetActive(m_UpGradeObj, false);
        NGUITools.SetActive(m_UpStageObj, false);
        m_UpStage_Lbl.text = TMUITool.GetStringByLocalization("STR_ShenGeJueXing_JinJie");

        //进阶当前阶级
        m_CurrentLevel_Lbl.text = string.Format(Localization.Get("STR_JIE2314"), Global.Data.roleData.GodHeadLevel.ToString());
        //进阶下一阶级
        m_NextLevel_Lbl.text = string.Format(Localization.Get("STR_JIE2314"), (Global.Data.roleData.GodHeadLevel + 1).ToString());

        // At full stage the bottom label reports maximum stage, and the advance controls stay
        // hidden.
        if (GodHeadManager.Instance.GodHeadData.WhetherFullStage)
        {
            //已升至满阶
            m_FullLevelButtom_Lbl.text = TMUITool.GetStringByLocalization("STR_ShenGeJueXing_YiShengZhiManJi");
            NGUITools.SetActive(m_FullLevelObj, true);
            NGUITools.SetActive(m_UnFullLevelObj, false);
            NGUITools.SetActive(m_Upgrade_Spr, false);
            NGUITools.SetActive(m_FullLevel_Lbl.gameObject, true);
        }
        else
        {
            // A null entry returns early and leaves the default layout set at the top of this
            // method.
            var enumerator = GodHeadManager.Instance.AdvancedVODic[Global.Data.roleData.GodHeadLevel];
            if (enumerator == null)
                return;
            // Advancing needs the personalities to reach DivinityLimit. The hint below shows
            // this as count/limit.
            if (GodHeadManager.Instance.GodHeadData.PersonalityCount >= enumerator.DivinityLimit)
            {
                //显示进阶到下一阶按钮
                NGUITools.SetActive(m_FullLevelObj, false);
                // The unfinished container and the advance button become visible only when the
                // limit is met.
                NGUITools.SetActive(m_UnFullLevelObj, true);
                NGUITools.SetActive(m_UpStageObj, true);
            }
            else
            {
                //未达到进阶条件
                m_FullLevelButtom_Lbl.text = string.Format(TMUITool.GetStringByLocalization("STR_GodHead_ReachCondition"), string.Format("{0}/{1}", GodHeadManager.Instance.GodHeadData.PersonalityCount.ToString(), enumerator.DivinityLimit.ToString()));
                NGUITools.SetActive(m_FullLevelObj, true);
                NGUITools.SetActive(m_UnFullLevelObj, false);
            }
        }
    }

    /// <summary>
    /// In the refine tab, once every value has reached its limit, the bottom shows the
    /// keep-upgrading hint in place of the refine controls.
    /// </summary>
    private void JudgeWhetherAllReachLimit()
    {
        if (GodHeadManager.Instance.GodHeadData.WhetherAllReachLimit)
        {
            m_FullLevelButtom_Lbl.text = TMUITool.GetStringByLocalization("STR_GodHead_KeepUpGrading");
            NGUITools.SetActive(m_FullLevelObj, true);
            NGUITools.SetActive(m_UnFullLevelObj, false);
        }
        else
        {
            NGUITools.SetActive(m_FullLevelObj, false);
            NGUITools.SetActive(m_UnFullLevelObj, true);
        }
    }

    #endregion

    #region 神格淬炼
    private void SetJinglianUI()
    {
        // Lays out the refine tab. Cost labels are coloured when the player has too little: Money1
        // is checked against JinBi and UserMoney against ZuanShi. Gold is selected and currency
        // toggle handlers are added. The limit check runs last and may replace the controls shown
        // here.
        bLockUpgradeBtn = false;
        NGUITools.SetActive(m_FullLevelObj, false);
        NGUITools.SetActive(m_UnFullLevelObj, true);
        NGUITools.SetActive(m_SaveResult_Btn.gameObject, true);
        if (GodHeadManager.Instance.GodHeadData.RefiningNoSaveProps.Count > 0)
        {
            m_SaveResult_Btn.isEnabled = true;
        }
        else
        {
            m_SaveResult_Btn.isEnabled = false;
        }

        NGUITools.SetActive(m_AutomaticUpgrade_Btn.gameObject, false);
        NGUITools.SetActive(m_UpGradeObj, true);
        NGUITools.SetActive(m_UpStageObj, false);
        NGUITools.SetActive(m_Upgrade_Spr, false);
        NGUITools.SetActive(m_FullLevel_Lbl.gameObject, true);
        if (Global.Data.roleData.Money1 < GodHeadManager.Instance.GodHeadData.RefiningVo.JinBi)
        {
            m_GoldCost_Lbl.text = string.Format("[F94F4FFF]{0}[-]", GodHeadManager.Instance.GodHeadData.RefiningVo.JinBi);
        }
        else
        {
            m_GoldCost_Lbl.text = (GodHeadManager.Instance.GodHeadData.RefiningVo.JinBi).ToString();
        }
        if (Global.Data.roleData.UserMoney < GodHeadManager.Instance.GodHeadData.RefiningVo.ZuanShi)
        {
            m_DiamondCost_Lbl.text = string.Format("[F94F4FFF]{0}[-]", GodHeadManager.Instance.GodHeadData.RefiningVo.ZuanShi);
        }
        else
        {
            m_DiamondCost_Lbl.text = (GodHeadManager.Instance.GodHeadData.RefiningVo.ZuanShi).ToString();
        }
        // Gold is selected before the handlers below are added, so this assignment does not run
        // them.
        m_IsSelectGoldToggle.value = true;
        m_IsSelectDiamonToggle.value = false;
        EventDelegate.Add(m_IsSelectGoldToggle.onChange, () =>
        {
            // Choosing gold stops a running automatic loop, which drops unsaved values and
            // redraws. The enabled state of the save button then follows whether unsaved values
            // remain.
            if (!m_IsSelectGoldToggle.value) return;
            if (BAutomaticUpgrade)
            {
                StopAutomicUpgrade();
            }
            NGUITools.SetActive(m_SaveResult_Btn.gameObject, true);
            if (GodHeadManager.Instance.GodHeadData.RefiningNoSaveProps.Count > 0)
            {
                m_SaveResult_Btn.isEnabled = true;
            }
            else
            {
                m_SaveResult_Btn.isEnabled = false;
            }
            NGUITools.SetActive(m_AutomaticUpgrade_Btn.gameObject, false);
        });
        EventDelegate.Add(m_IsSelectDiamonToggle.onChange, () =>
        {
            if (!m_IsSelectDiamonToggle.value) return;
            // The save and auto buttons share one spot. With unsaved results the save button is
            // shown enabled; otherwise the automatic refine button is shown.
            BAutomaticUpgrade = false;
            if (GodHeadManager.Instance.GodHeadData.RefiningNoSaveProps.Count > 0)
            {
                NGUITools.SetActive(m_SaveResult_Btn.gameObject, true);
                NGUITools.SetActive(m_AutomaticUpgrade_Btn.gameObject, false);
                m_SaveResult_Btn.isEnabled = true;
            }
            else
            {
                NGUITools.SetActive(m_SaveResult_Btn.gameObject, false);
                NGUITools.SetActive(m_AutomaticUpgrade_Btn.gameObject, true);
            }

        });

        // Runs last so that, when everything has reached its limit, the hint replaces the controls
        // set above.
        JudgeWhetherAllReachLimit();
    }

    /// <summary>
    /// 刷新属性下方属性差值
    /// </summary>
    private void RefreshSecondlPropertyUI(bool bShow = false)
    {
        // Rows are reused by position and extra rows are made from the template. With 5 entries
        // and 3 existing children, children 0 to 2 are reused and two are added. Each row is
        // renamed to its property id and recorded in PropertyObjDic.
        var enumerator = GodHeadManager.Instance.SecondRefiningProList.GetEnumerator();
        int i = 0;
        while (enumerator.MoveNext())
        {
            GodHeadPropertyData curRefiningData = enumerator.Current.Value;
            GameObject vFindObj = null;
            if (m_AttributeGrid.transform.childCount > i)
            {
                vFindObj = m_AttributeGrid.transform.GetChild(i).gameObject;
            }
            else
            {
                vFindObj = NGUITools.AddChild(m_AttributeGrid, m_AttributeItem);
            }
            if (vFindObj)
            {
                vFindObj.name = curRefiningData.PropertyId.ToString();
            }
            // With bShow false every row draws delta 0 with no arrow. Otherwise only rows with an
            // unsaved value show that value.
            if (!bShow)
            {
                RefreshModifyProperty(vFindObj, curRefiningData.PropertyId, 0, false, i);
            }
            else
            {
                if (GodHeadManager.Instance.SecondNotSaveProList.ContainsKey(curRefiningData.PropertyId))
                {
                    //进阶是红色显示
                    RefreshModifyProperty(vFindObj, curRefiningData.PropertyId, GodHeadManager.Instance.SecondNotSaveProList[curRefiningData.PropertyId].BattleForce, true, i);
                }
                else
                {
                    RefreshModifyProperty(vFindObj, curRefiningData.PropertyId, 0, false, i);
                }
            }

            if (!PropertyObjDic.ContainsKey(curRefiningData.PropertyId))
            {
                // Rows are recorded by property type so the success callbacks can find them
                // without searching the grid.
                PropertyObjDic.Add(curRefiningData.PropertyId, vFindObj);
            }
            else
            {
                PropertyObjDic[curRefiningData.PropertyId] = vFindObj;
            }
            i++;

            //更新数据后刷新下显示
            m_AttributeGrid.GetComponent<UIGrid>().repositionNow = true;
        }
        enumerator.Dispose();
    }

    #region 洗练和进阶
    #region 数据获取
    /// <summary>
    /// 获取神格轮廓点
    /// </summary>
    /// <param name="vContainer">返回包含每阶key为1~7的子神格点，Key为8的是头盔，Key为9的是神盾</param>
    /// <param name="vParentPointsTran">神格轮廓点父结点</param>
    private void GetLeftPointUI(AldaRix.Common.DictionaryView<int, Transform> vContainer, Transform vParentPointsTran)
    {
        // Each child's name is cut after its first underscore, and the number word maps to a key,
        // so "Point_Three" becomes 3. A name without an underscore is used whole, because IndexOf
        // returns -1 and the cut starts at 0. A suffix that is not recognised maps to key 0.
        AldaRix.Common.DictionaryView<int, Transform> vPointDic = new AldaRix.Common.DictionaryView<int, Transform>();
        // A missing or childless parent leaves the container unchanged.
        if (vParentPointsTran == null || vParentPointsTran.childCount == 0) return;
        for (int i = 0; i < vParentPointsTran.childCount; i++)
        {
            Transform vPointResult = vParentPointsTran.GetChild(i);
            string strName = vPointResult.name.Substring(vPointResult.name.IndexOf("_") + 1);
            int nKeyValue = 0;
            switch (strName)
            {
                case "One":
                    nKeyValue = 1;
                    break;
                case "Two":
                    nKeyValue = 2;
                    break;
                case "Three":
                    nKeyValue = 3;
                    break;
                case "Four":
                    nKeyValue = 4;
                    break;
                case "Five":
                    nKeyValue = 5;
                    break;
                case "Six":
                    nKeyValue = 6;
                    break;
                case "Seven":
                    nKeyValue = 7;
                    break;
                case "Eight":
                    nKeyValue = 8;
                    break;
            }
            vPointDic.Add(nKeyValue, vPointResult);
        }
        // Divinities take points 1, 2, 3 and so on in enumeration order, keyed by their IDs. The
        // nth personality therefore always uses the nth point, whatever its ID. Six divinities
        // give keys 1 to 6 here.
        var enumerator = GodHeadManager.Instance.DivinityVODic.GetEnumerator();
        //这里主要根据当前所以神格有序排序
        int nIndex = 1;
        while (enumerator.MoveNext())
        {
            if (vContainer.ContainsKey(enumerator.Current.Key))
            {
                // Replacing existing keys rather than adding them lets the same container be
                // filled again.
                vContainer[enumerator.Current.Key] = vPointDic[nIndex];
            }
            else
            {
                vContainer.Add(enumerator.Current.Key, vPointDic[nIndex]);
            }
            nIndex++;
        }
        // Keys 7 and 8 are copied straight across from points 7 and 8, so these two vertices
        // always finish the outline.
        int nHelmet = 7;
        int nCestShield = 8;
        if (vContainer.ContainsKey(nHelmet))
        {
            vContainer[nHelmet] = vPointDic[nHelmet];
        }
        else
        {
            vContainer.Add(nHelmet, vPointDic[nHelmet]);
        }
        if (vContainer.ContainsKey(nCestShield))
        {
            vContainer[nCestShield] = vPointDic[nCestShield];
        }
        else
        {
            vContainer.Add(nCestShield, vPointDic[nCestShield]);
        }
        enumerator.Dispose();
    }

    /// <summary>
    /// 获取神格轮廓点 当前进阶
    /// </summary>
    /// <param name="vContainer">返回包含每阶key为1~7的子神格点，Key为8的是头盔，Key为9的是神盾</param>
    /// <param name="vParentPointsTran">神格轮廓点父结点</param>
    private void GetLeftPointUI(AldaRix.Common.DictionaryView<int, Vector3> vContainer, Transform vParentPointsTran)
    {
        // Same key mapping as the Transform version, but it stores each child's local position, so
        // the result does not follow later moves of the points.
        AldaRix.Common.DictionaryView<int, Vector3> vPointDic = new AldaRix.Common.DictionaryView<int, Vector3>();
        if (vParentPointsTran == null || vParentPointsTran.childCount == 0) return;
        for (int i = 0; i < vParentPointsTran.childCount; i++)
        {
            Transform vPointResult = vParentPointsTran.GetChild(i);
            string strName = vPointResult.name.Substring(vPointResult.name.IndexOf("_") + 1);
            int nKeyValue = 0;
            switch (strName)
            {
                case "One":
                    nKeyValue = 1;
                    break;
                case "Two":
                    nKeyValue = 2;
                    break;
                case "Three":
                    nKeyValue = 3;
                    break;
                case "Four":
                    nKeyValue = 4;
                    break;
                case "Five":
                    nKeyValue = 5;
                    break;
                case "Six":
                    nKeyValue = 6;
                    break;
                case "Seven":
                    nKeyValue = 7;
                    break;
                case "Eight":
                    nKeyValue = 8;
                    break;
            }
            vPointDic.Add(nKeyValue, vPointResult.localPosition);
        }
        var enumerator = GodHeadManager.Instance.DivinityVODic.GetEnumerator();
        //这里主要根据当前所以神格有序排序
        int nIndex = 1;
        while (enumerator.MoveNext())
        {
            if (vContainer.ContainsKey(enumerator.Current.Key))
            {
                vContainer[enumerator.Current.Key] = vPointDic[nIndex];
            }
            else
            {
                vContainer.Add(enumerator.Current.Key, vPointDic[nIndex]);
            }
            nIndex++;
        }
        int nHelmet = 7;
        int nCestShield = 8;
        if (vContainer.ContainsKey(nHelmet))
        {
            vContainer[nHelmet] = vPointDic[nHelmet];
        }
        else
        {
            vContainer.Add(nHelmet, vPointDic[nHelmet]);
        }
        if (vContainer.ContainsKey(nCestShield))
        {
            vContainer[nCestShield] = vPointDic[nCestShield];
        }
        else
        {
            vContainer.Add(nCestShield, vPointDic[nCestShield]);
        }
        enumerator.Dispose();
    }
    #endregion

    #region 更新UI显示
    /// <summary>
    /// 刷新神格轮廓
    /// </summary>
    private void RefreshLeftPointUI()
    {
        // Resets each stage-maximum point to its saved position and replaces its cache entry with
        // a new PictureUIData. That drops cached label references, which are looked up again on
        // the next label refresh.
        var enumerator = CurrentStageMaxPointDic.GetEnumerator();
        while (enumerator.MoveNext())
        {
            var item = enumerator.Current;
            Transform vPoint = item.Value;
            vPoint.localPosition = Original_CurrentStageMaxPointDic[enumerator.Current.Key];
            if (CurrentStageMaxPerObjDic.ContainsKey(enumerator.Current.Key))
            {
                CurrentStageMaxPerObjDic[enumerator.Current.Key] = new PictureUIData();
            }
            else
            {
                CurrentStageMaxPerObjDic.Add(enumerator.Current.Key, new PictureUIData());
            }
        }
        enumerator.Dispose();

        // Current points are scaled by the ratio of the current refining value to the stage limit.
        enumerator = CurrentStagePointDic.GetEnumerator();
        float nPercentage = 0f;
        while (enumerator.MoveNext())
        {
            var item = enumerator.Current;
            Transform vPoint = item.Value;
            if (GodHeadManager.Instance.GodHeadData.RefiningProps.ContainsKey(enumerator.Current.Key))
            {
                if (GodHeadManager.Instance.CurrentStageRefiningDic.ContainsKey(enumerator.Current.Key))
                {
                    // The int value divided by the float limit gives a float ratio: 30 out of 120
                    // gives 0.25. A nonzero ratio below BaseValue is raised to it, so with a
                    // BaseValue of 0.3 that point is drawn at 0.3. A zero ratio becomes 0.01,
                    // which keeps the vertex just off the centre.
                    nPercentage = GodHeadManager.Instance.GodHeadData.RefiningProps[enumerator.Current.Key] / GodHeadManager.Instance.CurrentStageRefiningDic[enumerator.Current.Key].PropertyValue;
                    if (nPercentage < InsideBorderCompontent.BaseValue)
                    {
                        if (nPercentage != 0)
                        {
                            nPercentage = InsideBorderCompontent.BaseValue;
                        }
                        else
                        {
                            nPercentage = 0.01f;
                        }
                    }
                }
            }
            // Scaling the local position moves the point along the line from the parent's origin.
            // A ratio of 1 puts it on the saved maximum position.
            vPoint.localPosition = Original_CurrentStagePointDic[enumerator.Current.Key] * nPercentage;
            if (CurrentStagePerObjDic.ContainsKey(enumerator.Current.Key))
            {
                CurrentStagePerObjDic[enumerator.Current.Key] = new PictureUIData();
            }
            else
            {
                CurrentStagePerObjDic.Add(enumerator.Current.Key, new PictureUIData());
            }
        }
        enumerator.Dispose();
    }

    /// <summary>
    /// 刷新当前等级属性UI
    /// </summary>
    /// <param name="bShow">显示差值</param>
    /// <param name="bDetection">检测显示、+神格基础字符串</param>
    private void RefreshCurrentStagePropertyUI(bool bShow, bool bDetection = false)
    {
        // For each current point, the value label and update effect are looked up once and then
        // cached, and the effect is hidden. The text is the refining value, or empty when it is 0.
        // It is wrapped in a highlight tag when it equals the main personality's value, which
        // includes the main itself. An unsaved delta is then appended according to the two flags.
        var enumerator = CurrentStagePerObjDic.GetEnumerator();
        while (enumerator.MoveNext())
        {
            PictureUIData vData = enumerator.Current.Value;
            vData.BaseValueLbl = vData.BaseValueLbl ?? CurrentStagePointDic[enumerator.Current.Key].Find("BaseValue_Lbl").GetComponent<UILabel>();
            vData.UpdateEffectObj = vData.UpdateEffectObj ?? CurrentStagePointDic[enumerator.Current.Key].Find("ShenGe_point_Effect").gameObject;
            NGUITools.SetActive(vData.UpdateEffectObj, false);
            if (!GodHeadManager.Instance.GodHeadData.RefiningProps.ContainsKey(enumerator.Current.Key))
            {
                vData.BaseValueLbl.text = "0";
                return;
            }
            int vCurrentValue = GodHeadManager.Instance.GodHeadData.RefiningProps[enumerator.Current.Key];
            string strResult = vCurrentValue != 0 ? vCurrentValue.ToString() : string.Empty;
            if (GodHeadManager.Instance.GodHeadData.MainPersonalityId > 0)
            {
                if (GodHeadManager.Instance.GodHeadData.RefiningProps[enumerator.Current.Key] == GodHeadManager.Instance.GodHeadData.RefiningProps[GodHeadManager.Instance.GodHeadData.MainPersonalityId])
                {
                    strResult = "[FFF338]" + strResult + "[-]";
                }
            }

            // With bDetection false, deltas are shown only when bShow is set, with a space before
            // them. With bDetection true they are shown whenever present, with no space. For a
            // value of 40, a delta of -3 gives "40 [F94F4FFF]-3[-]" and +5 gives "40
            // [7AE47AFF]+5[-]". The minus sign comes from the number itself, while positives get a
            // written "+".
            if (!bDetection)
            {
                if (bShow)
                {
                    if (GodHeadManager.Instance.GodHeadData.RefiningNoSaveProps.ContainsKey(enumerator.Current.Key))
                    {
                        NGUITools.SetActive(vData.UpdateEffectObj, true);
                        int vAddValue = GodHeadManager.Instance.GodHeadData.RefiningNoSaveProps[enumerator.Current.Key];
                        if (vAddValue != 0)
                        {
                            strResult = string.Format("{0}{1}{2}{3}{4}", strResult, " ", vAddValue <= 0 ? "[F94F4FFF]" : "[7AE47AFF]+", vAddValue, "[-]");
                        }
                        else
                        {
                            // A stored delta of 0 still appends a zero marker and shows the update
                            // effect, because the key exists in the unsaved values.
                            strResult = string.Format("{0}{1}", strResult, "[7AE47AFF] 0[-]");
                        }
                    }
                }
                else
                {
                    NGUITools.SetActive(vData.UpdateEffectObj, false);
                }
            }
            else
            {
                if (GodHeadManager.Instance.GodHeadData.RefiningNoSaveProps.ContainsKey(enumerator.Current.Key))
                {
                    NGUITools.SetActive(vData.UpdateEffectObj, true);
                    int vAddValue = GodHeadManager.Instance.GodHeadData.RefiningNoSaveProps[enumerator.Current.Key];
                    if (vAddValue != 0)
                    {
                        strResult = string.Format("{0}{1}{2}{3}", strResult, vAddValue <= 0 ? "[F94F4FFF]" : "[7AE47AFF]+", vAddValue, "[-]");
                    }
                    else
                    {
                        strResult = string.Format("{0}{1}", strResult, "[7AE47AFF] 0[-]");
                    }
                }
                else
                {
                    NGUITools.SetActive(vData.UpdateEffectObj, false);
                }
            }
            vData.BaseValueLbl.text = strResult;
        }
        enumerator.Dispose();
    }

    /// <summary>
    /// 刷新上限UI
    /// </summary>
    private void RefreshMaxStagePropertyUI()
    {
        // Shows each stage-maximum point's limit from CurrentStageRefiningDic. It iterates the
        // cache that RefreshLeftPointUI rebuilds, so the outline must be refreshed before this
        // runs.
        var enumerator = CurrentStageMaxPerObjDic.GetEnumerator();
        while (enumerator.MoveNext())
        {
            PictureUIData vData = enumerator.Current.Value;
            vData.BaseValueLbl = vData.BaseValueLbl ?? CurrentStageMaxPointDic[enumerator.Current.Key].Find("BaseValue_Lbl").GetComponent<UILabel>();
            if (GodHeadManager.Instance.CurrentStageRefiningDic.ContainsKey(enumerator.Current.Key))
            {
                vData.BaseValueLbl.text = GodHeadManager.Instance.CurrentStageRefiningDic[enumerator.Current.Key].PropertyValue.ToString();
            }
            else
            {
                vData.BaseValueLbl.text = "555";
            }
        }
        enumerator.Dispose();
    }

    /// <summary>
    /// 刷新轮廓点坐标
    /// </summary>
    /// <param name="vAllPosDic"></param>
    /// <returns></returns>
    private Vector3[] RefreshLeftPos(AldaRix.Common.DictionaryView<int, Transform> vAllPosDic)
    {
        // The array size equals the map count, and vertices are taken in enumeration order, which
        // sets the order of the polygon edges.
        Vector3[] vAllPos = new Vector3[vAllPosDic.Count];
        var enumerator = vAllPosDic.GetEnumerator();
        int i = 0;
        while (enumerator.MoveNext())
        {
            vAllPos[i] = enumerator.Current.Value.localPosition;
            i++;
        }
        enumerator.Dispose();
        return vAllPos;
    }


    /// <summary>
    /// Binds the row's child widgets into shared m_ fields, which therefore point at the last row
    /// refreshed. It sets the alternating background, the arrow and the name and current value from
    /// SecondRefiningProList. It then records a GradeUpData for the advance summary and fills the
    /// right-hand text for the active tab. If bShowUpdateValue is set, it also writes the delta and
    /// arrow sprite.
    /// </summary>
    private void RefreshModifyProperty(GameObject vPropertyItemObj, int nCurProId, double nPropValue, bool bShowUpdateValue, int nLineNumber = -1)
    {
        m_jiantou = GetSprite(n_jiantou, vPropertyItemObj);
        m_txtbak = GetSprite(n_txtbak, vPropertyItemObj);
        m_AttributeName = GetLabel(n_AttributeName, vPropertyItemObj);
        m_AttributeLabel = GetLabel(n_AttributeLabel, vPropertyItemObj);
        m_AttributeAddLabel = GetLabel(n_AttributeAddLabel, vPropertyItemObj);
        m_UpdateNum_Lbl = GetLabel(n_UpdateNum_Lbl, vPropertyItemObj);
        m_UpgradeIcon_Spr = GetSprite(n_UpgradeIcon_Spr, vPropertyItemObj);
        // The default -1 leaves the background untouched. Row 3 gives a remainder of 1 and shows
        // it, while row 2 hides it.
        if (nLineNumber >= 0)
        {
            if (nLineNumber % 2 > 0)
            {
                UtilityFunctions.SetObjActiveState(m_txtbak.gameObject, true);
            }
            else
            {
                UtilityFunctions.SetObjActiveState(m_txtbak.gameObject, false);
            }
        }
        if (m_JinJie_Toggle.value)
        {
            NGUITools.SetActive(m_jiantou.gameObject, false);
        }
        if (m_JingLian_Toggle.value)
        {
            NGUITools.SetActive(m_jiantou.gameObject, bShowUpdateValue);
        }
        NGUITools.SetActive(m_UpgradeIcon_Spr.gameObject, false);
        var enumerator = ConfigVO<RoleTipVO>.Instance.GetData(nCurProId);
        if (enumerator != null)
        {
            m_AttributeName.text = enumerator.Name;
            // SecondRefiningProList is indexed directly, so nCurProId must be one of its keys.
            m_AttributeLabel.text = GodHeadManager.Instance.SecondRefiningProList[nCurProId].BattleForce.ToString();

            // Records the value before advancing. The after value stays empty unless the advance
            // tab fills it below.
            GradeUpData vData = new GradeUpData(nCurProId, (m_AttributeLabel.text), string.Empty, enumerator.Name);
            if (GradeUpDatas.ContainsKey(nCurProId))
            {
                GradeUpDatas[nCurProId] = vData;
            }
            else
            {
                GradeUpDatas.Add(nCurProId, vData);
            }

            if (m_JingLian_Toggle.value)
            {
                NGUITools.SetActive(m_AttributeAddLabel.gameObject, true);
                NGUITools.SetActive(m_UpgradeIcon_Spr.gameObject, false);//先隐藏箭头了
                // With BattleForce 80 and a limit of 100, the limit text shows 100. At 100 or
                // above, the text says the limit has been reached.
                if (GodHeadManager.Instance.SecondRefiningProList[nCurProId].BattleForce >= GodHeadManager.Instance.SecondRefiningProList[nCurProId].PropertyValue)
                {
                    m_AttributeAddLabel.text = TMUITool.GetStringByLocalization("STR_GodHead_HasUpperLimit");
                }
                else
                    m_AttributeAddLabel.text = string.Format(TMUITool.GetStringByLocalization("STR_GodHead_UpperLimitDes"), GodHeadManager.Instance.SecondRefiningProList[nCurProId].PropertyValue);
            }
            else if (m_JinJie_Toggle.value)
            {
                // Drawing any row on the advance tab stops automatic refining and sets the lock,
                // so Update does nothing there. SetJinglianUI clears the lock when refining is
                // selected again.
                SetAutomaticBtnState(false);
                bLockUpgradeBtn = true;
                NGUITools.SetActive(m_UpgradeIcon_Spr.gameObject, !GodHeadManager.Instance.GodHeadData.WhetherFullStage);
                NGUITools.SetActive(m_AttributeAddLabel.gameObject, !GodHeadManager.Instance.GodHeadData.WhetherFullStage);
                if (!GodHeadManager.Instance.GodHeadData.WhetherFullStage)
                {
                    if (GradeUpDatas.ContainsKey(nCurProId))
                    {
                        // The after value is the current value plus the advance increment, so 80
                        // plus 15 is stored as "95". ShowAdvanceSuccessEffect displays it.
                        GradeUpDatas[nCurProId].AffterVal = ((GodHeadManager.Instance.SecondRefiningProList[nCurProId].BattleForce + GodHeadManager.Instance.SecondAdvanceProList[nCurProId].PropertyValue)).ToString();
                    }
                    //进阶
                    m_AttributeAddLabel.text = string.Format("[7AE47AFF]{0}[-]", GodHeadManager.Instance.SecondAdvanceProList[nCurProId].PropertyValue.ToString());
                }
            }
        }

        if (bShowUpdateValue)
        {
            // A zero or positive delta uses one colour tag and a negative delta the other. The
            // arrow is "up" for 12, "down" for -4, and an empty sprite name for 0.
            m_UpdateNum_Lbl.text = nPropValue >= 0 ? string.Format("[7AE47AFF]{0}[-]", nPropValue) : string.Format("[F94F4FFF]{0}[-]", nPropValue);
            if (nPropValue != 0)
            {
                m_jiantou.spriteName = nPropValue > 0 ? "up" : "down";
            }
            else
            {
                m_jiantou.spriteName = string.Empty;
            }
        }
    }

    #endregion
    #endregion
    #endregion

    #region 神格属性升级
    /// <summary>
    /// 神格升级
    /// </summary>
    private void UpgradeGodHead()
    {
        // Checks LingLi first and then the currency of the selected toggle, and only sends
        // CMD_SHENGE_REFINING_UpMsg with the current EUpgradeType when the funds suffice. The
        // shortage paths shown here stop automatic refining.
        int nCostGold = GodHeadManager.Instance.GodHeadData.RefiningVo.JinBi;
        int nCostDiamond = GodHeadManager.Instance.GodHeadData.RefiningVo.ZuanShi;
        //-消耗灵力提示
        int nCostLingLi = GodHeadManager.Instance.GodHeadData.RefiningVo.LingLi;
        // When LingLi is short, a guide window opens. During the automatic diamond loop, pending
        // unsaved values are also dropped and the view is redrawn without deltas through
        // RefiningSuccessful(None).
        if (Global.Data.roleData.LingLi < nCostLingLi)
        {
            Super.ShowGuideWindow(UIHelper.GetGoodIDByCurrencyType(MoneyTypes.GodHeadLingLi));
            if (BAutomaticUpgrade && EUpgradeType == EGodHeadUpgradeType.EMassDiamond)
            {
                GodHeadManager.Instance.SecondNotSaveProList.Clear();
                GodHeadManager.Instance.GodHeadData.RefiningNoSaveProps.Clear();
                RefiningSuccessful((int)EGodHeadUpgradeType.None);
            }
            SetAutomaticBtnState(false);
            bLockUpgradeBtn = false;
            EUpgradeType = EGodHeadUpgradeType.None;
            return;
        }

        //消耗金币不足提示
        if (m_IsSelectGoldToggle.value)
        {
            // A gold shortage stops automatic refining and releases the lock, but keeps
            // EUpgradeType.
            if (Global.Data.roleData.Money1 < nCostGold)
            {
                Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedJinbi);
                //停止自动洗练
                SetAutomaticBtnState(false);
                bLockUpgradeBtn = false;
                return;
            }
            GodHeadManager.Instance.CMD_SHENGE_REFINING_UpMsg(EUpgradeType);
        }
        //消耗钻石不足提示
        else if (m_IsSelectDiamonToggle.value)
        {
            // If the AutoGodHead setting is on and the box has not been suppressed, diamond
            // refining asks for confirmation first. The balance is checked inside the confirm
            // callback, so the request goes out only after the player accepts. Cancelling releases
            // the lock, resets the type and stops the loop.
            if (Global.Data.AutoGodHead && WhetherShowMessageBox)
            {
                TMUITool.MessageBoxCanSelect(TMUITool.GetStringByLocalization("STR_GodHead_CostDiamond"), (_obj) =>
                {
                    if (Global.Data.roleData.UserMoney < nCostDiamond)
                    {
                        Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedYuanBao);
                        //停止自动洗练
                        SetAutomaticBtnState(false);
                        bLockUpgradeBtn = false;
                        EUpgradeType = EGodHeadUpgradeType.None;
                    }
                    else
                    {
                        GodHeadManager.Instance.CMD_SHENGE_REFINING_UpMsg(EUpgradeType);
                    }
                    // In the automatic loop, a single confirmation covers the rest of the run: the
                    // box stays suppressed until SetAutomaticBtnState(false) re-enables it.
                    if (EUpgradeType == EGodHeadUpgradeType.EMassDiamond)
                        WhetherShowMessageBox = false;
                },
                (_obj) =>
                {
                    bLockUpgradeBtn = false;
                    EUpgradeType = EGodHeadUpgradeType.None;
                    SetAutomaticBtnState(false);
                }, MsgBoxUILogic.MsgBoxBtnType.IsGodHead, 40, nCostDiamond, string.Empty, string.Empty, -1, -1, -1);
            }
            else
            {
                if (Global.Data.roleData.UserMoney < nCostDiamond)
                {
                    Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedYuanBao);
                    return;
                }
                GodHeadManager.Instance.CMD_SHENGE_REFINING_UpMsg(EUpgradeType);
            }
        }
    }

    /// <summary>
    /// 神格进阶
    /// </summary>
    private void UpStageGodHead()
    {
    }

    /// <summary>
    /// 保存属性
    /// </summary>
    private void SaveProperty()
    {
        // Only sends the save request; nothing on screen changes here.
        GodHeadManager.Instance.CMD_SHENGE_REFINING_SAVE_UpMsg();
    }
    #endregion

    #region 神格
    /// <summary>
    /// 设置神格界面
    /// </summary>
    private void RefresPersonalityUI()
    {
        // Draws each divinity that has a slot. Its arrow shows only when an unsaved value exists
        // for it and that value is nonzero.
        var enumerator = GodHeadManager.Instance.DivinityVODic.GetEnumerator();
        while (enumerator.MoveNext())
        {
            DivinityVO divinityData = enumerator.Current.Value;
            if (PersonalityObjDic.ContainsKey(divinityData.ID))
            {
                bool hasUnsavedRefine = GodHeadManager.Instance.GodHeadData.RefiningNoSaveProps.ContainsKey(divinityData.ID) && GodHeadManager.Instance.GodHeadData.RefiningNoSaveProps[divinityData.ID] != 0 ? true : false;
                SetPersonalityUIData(divinityData, PersonalityObjDic[divinityData.ID], hasUnsavedRefine);
            }
        }
        enumerator.Dispose();
    }

    /// <summary>
    /// 设置神格界面
    /// </summary>
    /// <param name="vVo">神格数据</param>
    /// <param name="vUIData">UI数据</param>
    /// <param name="bShowArrorSpr">是否显示箭头</param>
    private void SetPersonalityUIData(DivinityVO vVo, PersonalityUIData vUIData, bool bShowArrorSpr = true)
    {
        // Child widgets are looked up once per slot data object and reused on later calls.
        vUIData.SelectSpr = vUIData.SelectSpr ?? GetSprite("PersonalitySelect_Spr", vUIData.PersonalityObj);
        vUIData.IconSpr = vUIData.IconSpr ?? GetSprite("Icon_Spr", vUIData.PersonalityObj);
        vUIData.UpdateIconSpr = vUIData.UpdateIconSpr ?? GetSprite("PersonalityUpgradeIcon_Spr", vUIData.PersonalityObj);
        vUIData.NameLbl = vUIData.NameLbl ?? GetLabel("Name_Lbl", vUIData.PersonalityObj);
        vUIData.PropertyValueLbl = vUIData.PropertyValueLbl ?? GetLabel("PropertyValue_Lbl", vUIData.PersonalityObj);
        GameObject vBG = GetGameObject(n_Bg_Spr, vUIData.PersonalityObj);
        vUIData.PersonalityListener = vUIData.PersonalityListener ?? vBG.GetComponent<UIEventListener>();
        vUIData.MainEffect = vUIData.MainEffect ?? GetGameObject("ShenGe_xuanze", vUIData.PersonalityObj);
        GodHeadPropertyData vPropertyData = GodHeadManager.Instance.GetDivinityPropertyById(vVo.ID);
        // The arrow is switched off and then set to the requested state, so a true value
        // reactivates it.
        NGUITools.SetActive(vUIData.UpdateIconSpr.gameObject, false);
        NGUITools.SetActive(vUIData.UpdateIconSpr.gameObject, bShowArrorSpr);
        NGUITools.SetActive(vUIData.MainEffect, false);
        NGUITools.SetActive(vUIData.SelectSpr.gameObject, false);
        vUIData.IconSpr.spriteName = vVo.Icon;
        string strFlag = string.Empty;
        //未激活神格变灰
        vUIData.IconSpr.color = Color.gray;
        // Icons start grey. They turn white for the main personality, or when this personality's
        // refining value equals the main's.
        if (vPropertyData != null)
        {
            if (bShowArrorSpr)
            {
                // The unsaved value is read by ID without a key check. Every caller in this class
                // passes true only after confirming the key exists and the value is nonzero. A
                // negative value gives the down arrow and one name colour, and any other value
                // gives up.
                vUIData.UpdateIconSpr.spriteName = GodHeadManager.Instance.GodHeadData.RefiningNoSaveProps[vVo.ID] < 0 ? "down" : "up";
                strFlag = GodHeadManager.Instance.GodHeadData.RefiningNoSaveProps[vVo.ID] < 0 ? "[F94F4FFF]" : "[7AE47AFF]";
            }
            RoleTipVO vRoleTipData = ConfigVO<RoleTipVO>.Instance.GetData(vPropertyData.PropertyId);
            if (vRoleTipData != null)
            {
                // The name is followed by the current god-head level as converted by
                // Global.GetLaDingNum.
                vUIData.NameLbl.text = string.Format("{0}{1}", vVo.Name, Global.GetLaDingNum(Global.Data.roleData.GodHeadLevel));
                if (!string.IsNullOrEmpty(strFlag))
                {
                    vUIData.NameLbl.text = string.Format("{0}{1}[-]", strFlag, vUIData.NameLbl.text);
                }
                //这里Config表属性值为0~1就显示百分比
                float vPropertyValue = vPropertyData.PropertyValue > 0 &&vPropertyData.PropertyValue < 1 ? vPropertyData.PropertyValue * 100 : vPropertyData.PropertyValue;

                // The main personality gets a white icon and a tagged property name, while the
                // others get a single grey tag. The value scaling above turns 0.05 into 5, shown
                // as "+5%", while 12 stays 12. Exactly 0 and exactly 1 are not scaled.
                if (GodHeadManager.Instance.GodHeadData.MainPersonalityId == vVo.ID)
                {
                    vUIData.IconSpr.color = Color.white;
                    vUIData.PropertyValueLbl.text = string.Format("[9ACEFF]{0}[-] +{1}%", vRoleTipData.Name, vPropertyValue.ToString());
                }
                else
                {
                    vUIData.PropertyValueLbl.text = string.Format("[8E8E8F]{0} +{1}%[-]", vRoleTipData.Name, vPropertyValue.ToString());
                }

                // Clicking opens the intro popup. The main personality shows the main status text.
                // Another personality with a refining value below the main's, or any personality
                // when the main has no refining value, shows the inactive text. One with an equal
                // or higher value shows the set-main button. A personality without a refining
                // value shows neither.
                vUIData.PersonalityListener.onClick = (_obj) =>
                {
                    NGUITools.SetActive(m_IntroduceObj, true);
                    m_PerName_Lbl.text = vVo.Name;
                    m_PerDesc_Lbl.text = vVo.Description;
                    m_PerIcon_Spr.spriteName = vVo.Icon;
                    NGUITools.SetActive(m_CurrentState_Lbl.gameObject, false);
                    NGUITools.SetActive(m_PerState_Btn.gameObject, false);
                    if (GodHeadManager.Instance.GodHeadData.MainPersonalityId == vVo.ID)
                    {
                        NGUITools.SetActive(m_CurrentState_Lbl.gameObject, true);
                        m_CurrentState_Lbl.text = Localization.Get("STR_ZHUSHENGE124");
                    }
                    else
                    {
                        if (GodHeadManager.Instance.GodHeadData.RefiningProps.ContainsKey(vVo.ID))
                        {
                            if (GodHeadManager.Instance.GodHeadData.RefiningProps.ContainsKey(GodHeadManager.Instance.GodHeadData.MainPersonalityId))
                            {
                                if (GodHeadManager.Instance.GodHeadData.RefiningProps[vVo.ID] < GodHeadManager.Instance.GodHeadData.RefiningProps[GodHeadManager.Instance.GodHeadData.MainPersonalityId])
                                {
                                    NGUITools.SetActive(m_CurrentState_Lbl.gameObject, true);
                                    m_CurrentState_Lbl.text = Localization.Get("STR_WEIJIHUO12");
                                }
                                else
                                {
                                    NGUITools.SetActive(m_PerState_Btn.gameObject, true);
                                }
                            }
                            else
                            {
                                NGUITools.SetActive(m_CurrentState_Lbl.gameObject, true);
                                m_CurrentState_Lbl.text = Localization.Get("STR_WEIJIHUO12");
                            }
                        }
                    }
                    string strOpenLevel = string.Format(TMUITool.GetStringByLocalization("STR_GodHead_OpenCondition"), Global.Data.roleData.GodHeadLevel.ToString());
                    m_CurOpenCondition_Lbl.text = string.Format("{0}{1}[-]", "[7AE47A]", strOpenLevel);

                    // The current-level bonus is shown beside the current level. A next-level line
                    // appears only when RefiningVODic has an entry for level + 1; otherwise the
                    // none text is shown.
                    GodHeadPropertyData vCurPersonalityPropertyData = GodHeadManager.Instance.GetDivinityPropertyById(vVo.ID, Global.Data.roleData.GodHeadLevel);
                    float vPerValue = vCurPersonalityPropertyData.PropertyValue > 0 && vCurPersonalityPropertyData.PropertyValue < 1 ? vCurPersonalityPropertyData.PropertyValue * 100 : vCurPersonalityPropertyData.PropertyValue;
                    m_CurCondition_Lbl.text = string.Format("{0} +{1}%", vRoleTipData.Name, vPerValue.ToString());

                    int nNextStageValue = Global.Data.roleData.GodHeadLevel + 1;
                    if (GodHeadManager.Instance.RefiningVODic.ContainsKey(nNextStageValue))
                    {
                        string strNextOpenLevel = string.Format(TMUITool.GetStringByLocalization("STR_GodHead_OpenCondition"), nNextStageValue.ToString());
                        m_OpenCondition_Lbl.text = string.Format("{0}{1}[-]", "[F94F4F]", strNextOpenLevel);
                        GodHeadPropertyData vNextPersonalityPropertyData = GodHeadManager.Instance.GetDivinityPropertyById(vVo.ID, nNextStageValue);
                        float vNextValue = vNextPersonalityPropertyData.PropertyValue > 0 && vNextPersonalityPropertyData.PropertyValue < 1 ? vNextPersonalityPropertyData.PropertyValue * 100 : vNextPersonalityPropertyData.PropertyValue;
                        m_NextCondition_Lbl.text = string.Format("{0} +{1}%", vRoleTipData.Name, vNextValue.ToString());
                    }
                    else
                    {
                        m_OpenCondition_Lbl.text = string.Empty;
                        m_NextCondition_Lbl.text = TMUITool.GetStringByLocalization("STR_Common_None");
                    }
                    // The set-main button is reassigned on each popup open, so it always targets
                    // the personality that was clicked last.
                    m_PerState_Btn.MouseLeftButtonUp = (_obj1) =>
                    {
                        GodHeadManager.Instance.CMD_SHENGE_SET_MAIN_UpMsg(vVo.ID);
                    };
                };
            }
            // When a main personality exists, both refining values are read by ID. A value equal
            // to the main's whitens the icon, but only the main itself shows the selection sprite.
            if (GodHeadManager.Instance.GodHeadData.MainPersonalityId > 0 && GodHeadManager.Instance.GodHeadData.RefiningProps[vVo.ID] == GodHeadManager.Instance.GodHeadData.RefiningProps[GodHeadManager.Instance.GodHeadData.MainPersonalityId])
            {
                vUIData.IconSpr.color = Color.white;
                if (GodHeadManager.Instance.GodHeadData.MainPersonalityId == vVo.ID)
                {
                    NGUITools.SetActive(vUIData.SelectSpr.gameObject, true);
                }
                else
                {
                    NGUITools.SetActive(vUIData.SelectSpr.gameObject, false);
                }
            }
            else
            {
                NGUITools.SetActive(vUIData.SelectSpr.gameObject, false);
            }
        }
    }

    #endregion

    /// <summary>
    /// 升阶成功显示成功效果界面数据
    /// </summary>
    public void ShowAdvanceSuccessEffect()
    {
        // Opens the grade-up window and builds its rows. Key 1 is the stage change, so level 3
        // gives "3" and "4" each followed by the localized stage suffix. The GradeUpDatas entries
        // follow from key 2 in enumeration order, so three recorded properties become keys 2, 3
        // and 4.
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_GrapeUpSuccess, true);
        GradeUpSuccessLogic vGodHeadUpSuccessLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_GrapeUpSuccess) as GradeUpSuccessLogic;
        int vIndex = 2;
        AldaRix.Common.DictionaryView<int, GradeUpData> vUpdateData = new AldaRix.Common.DictionaryView<int, GradeUpData>();
        vUpdateData.Add(1, new GradeUpData(0, Global.Data.roleData.GodHeadLevel.ToString() + Localization.Get("STR_JIE5086"), (Global.Data.roleData.GodHeadLevel + 1).ToString() + Localization.Get("STR_JIE5086")));
        var enumerator = GradeUpDatas.GetEnumerator();
        while (enumerator.MoveNext())
        {
            vUpdateData.Add(vIndex, enumerator.Current.Value);
            vIndex++;
        }
        enumerator.Dispose();
        if (vGodHeadUpSuccessLogic != null)
        {
            vGodHeadUpSuccessLogic.ShowData(string.Empty, vUpdateData, 0);
        }
    }
    private void SetRedPoint()
    {
        // Keeps one daily flag per role in PlayerPrefs, keyed by role ID and the corrected date's
        // year, month and day. On the first visible open of a new day, the key stored under the
        // role's last-key entry is deleted, today's flag is set to 1, and today's key is
        // remembered. This leaves at most one daily key per role.
        if (m_RedPoint.activeSelf)
        {
            DateTime dt = Global.GetCorrectDateTime();
            string vKey = string.Format("{0}:GodHead_{1}_{2}_{3}", Global.Data.roleData.RoleID, dt.Year, dt.Month, dt.Day);
            bool bOpenState = PlayerPrefs.GetInt(vKey, 0) == 1 ? true : false;
            if (!bOpenState)
            {
                string lastKey = string.Format("{0}:GoHeadLastKey", Global.Data.roleData.RoleID);
                string name = PlayerPrefs.GetString(lastKey, string.Empty);

                if (!string.IsNullOrEmpty(name))
                {
                    PlayerPrefs.DeleteKey(name);
                }

                PlayerPrefs.SetInt(vKey, 1);
                PlayerPrefs.Save();

                PlayerPrefs.SetString(lastKey, vKey);
                PlayerPrefs.Save();
            }
        }
    }
    private void OnAutomaticUpgrade_BtnClick(GameObject go)
    {
        // The loop starts only when it is not already running and diamond is selected. The first
        // attempt comes from Update once the interval has passed. Any other press stops the loop.
        if (!BAutomaticUpgrade && m_IsSelectDiamonToggle.value)
        {
            SetAutomaticBtnState(true);
            EUpgradeType = EGodHeadUpgradeType.EMassDiamond;
        }
        else
        {
            StopAutomicUpgrade();
        }
    }

    private void StopAutomicUpgrade()
    {
        // Turning the flag off also releases the lock and re-enables the confirmation box. Unsaved
        // values are dropped and redrawn without deltas, and the type is reset after that redraw.
        SetAutomaticBtnState(false);
        GodHeadManager.Instance.SecondNotSaveProList.Clear();
        GodHeadManager.Instance.GodHeadData.RefiningNoSaveProps.Clear();
        RefiningSuccessful((int)EGodHeadUpgradeType.None);
        EUpgradeType = EGodHeadUpgradeType.None;
    }

    private void OnManuallyUpgrade_BtnClick(GameObject go)
    {
        // Ignored while the automatic diamond loop is running. Otherwise any running automatic
        // state is stopped, the lock is taken and the type is set from the selected currency, and
        // then one attempt is made.
        if (BAutomaticUpgrade && EUpgradeType == EGodHeadUpgradeType.EMassDiamond) return;
        SetAutomaticBtnState(false);
        bLockUpgradeBtn = true;
        if (m_IsSelectGoldToggle.value)
        {
            EUpgradeType = EGodHeadUpgradeType.EGold;
            NGUITools.SetActive(m_SaveResult_Btn.gameObject, true);
            if (GodHeadManager.Instance.GodHeadData.RefiningNoSaveProps.Count > 0)
            {
                m_SaveResult_Btn.isEnabled = true;
            }
            else
            {
                m_SaveResult_Btn.isEnabled = false;
            }
            NGUITools.SetActive(m_AutomaticUpgrade_Btn.gameObject, false);
        }
        else if (m_IsSelectDiamonToggle.value)
        {
            EUpgradeType = EGodHeadUpgradeType.EDiamond;
        }
        UpgradeGodHead();
    }

    private void OnSaveResult_BtnClick(GameObject go)
    {
        SaveProperty();
    }
    private void OnUpStage_BtnClick(GameObject go)
    {
        // Sends the advance request. SetAdvanceSuccessful and ShowAdvanceSuccessEffect are the
        // redraw methods for an advance.
        GodHeadManager.Instance.CMD_SHENGE_ADVANCE_UpMsg();
    }
    private void OnHelp_BtnClick(GameObject go)
    {
        NGUITools.SetActive(m_HelpPanel, true);
    }
    private void OnCloseHelp_BtnClick(GameObject go)
    {
        NGUITools.SetActive(m_HelpPanel, false);
    }

    private void SetAutomaticBtnState(bool bAutomatic)
    {
        // The flag is set even before the widgets are bound. The early return then skips the
        // light, the label, the lock release and the confirmation reset.
        BAutomaticUpgrade = bAutomatic;
        if (m_AutoUpgradeLight_Spr == null || m_AutomaticUpgrade_Lbl == null) return;
        if (!BAutomaticUpgrade)
        {
            // Stopping releases the lock and re-enables the diamond confirmation for the next run.
            bLockUpgradeBtn = false;
            NGUITools.SetActive(m_AutoUpgradeLight_Spr, false);
            m_AutomaticUpgrade_Lbl.text = TMUITool.GetStringByLocalization("STR_GodHead_AutomaticJingLian");
            WhetherShowMessageBox = true;
        }
        else
        {
            NGUITools.SetActive(m_AutoUpgradeLight_Spr, true);
            m_AutomaticUpgrade_Lbl.text = TMUITool.GetStringByLocalization("STR_GodHead_StopAutomaticJingLian");
        }
    }
}
