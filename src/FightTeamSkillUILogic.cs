/*
 * Shows a full-screen window of ZMGuardVO entries, four per page: slot 1–4 on page currentTab maps
 * to config id slot + currentTab * 4. OnUILoadFinish binds the four item objects and the page
 * buttons, then InitStatic fills each slot through InitItem, and SelectItem highlights the
 * remembered slot. InitItem compares the role's ZhanMengLevel with each entry's OpenLv to decide
 * whether it is unlocked, and wires a click that opens the detail window for the same id.
 * RefreshHongDian re-evaluates only the red-dot markers without rebuilding the items. Open and
 * Close share closeVersion so a tween-delayed close cannot close a window that was reopened in the
 * meantime.
 */
using System;

using UnityEngine;

using UnityEngine.SceneManagement;
using UnityEngine.Events;

using ICSharpCode.SharpZipLib.Zip;
using System.Linq.Expressions;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework;
using AldaRix.UIEngine;
using AldaRix.GameFramework.Logic;

public class FightTeamSkillUILogic : SelroRel
{
    /// <summary>
    /// Names of child objects, resolved once in OnUILoadFinish.
    /// </summary>
    protected const string n_LeftItemObj = "LeftItemObj";
    protected const string n_MiddleLeftItemObj = "MiddleLeftItemObj";
    protected const string n_MiddleRightItemObj = "MiddleRightItemObj";
    protected const string n_RightItemObj = "RightItemObj";
    protected const string n_DownLeftTexture = "DownLeftTexture";
    protected const string n_LeftBtn = "LeftBtn";
    protected const string n_RightBtn = "RightBtn";

    /// <summary>
    /// Path prefixes. Images get the entry field plus ".png" appended, while effects are passed to
    /// Resources.Load as prefix plus name with no extension.
    /// </summary>
    private const string PATH_IMAGE_ROOT = "NetImages/GameRes/MU2ImagesNew/FightTeamSkill/";
    private const string PATH_EFFECT_ROOT = "UITeXiao/Prefabs_new/ZhanMengJiNeng/";

    protected GameObject m_LeftItemObj;
    protected GameObject m_MiddleLeftItemObj;
    protected GameObject m_MiddleRightItemObj;
    protected GameObject m_RightItemObj;
    protected GameObject m_DownLeftTexture;
    protected TMButton m_LeftBtn;
    protected TMButton m_RightBtn;

    /// <summary>
    /// Zero-based page index, and each page covers four config ids, so page 2 shows ids 9–12. The
    /// page buttons change it without bounds checks, and InitStatic keeps it in range by hiding the
    /// button at the first and last page.
    /// </summary>
    private int currentTab = 0;
    /// <summary>
    /// Duration returned by the last close tween, used to delay the actual close.
    /// </summary>
    private float delayTime;
    /// <summary>
    /// Recomputed in InitStatic and kept at its previous value while role data is missing. When
    /// false, every slot renders locked, and clicks show a hint instead of opening details.
    /// </summary>
    private bool isFunctionOpen = true;
    /// <summary>
    /// Slot 1–4 on the current page, defaulting to 1. It is reapplied after each UI load, so the
    /// highlight survives reloads.
    /// </summary>
    private int selectIndex = 1;
    /// <summary>
    /// Bumped when Open replaces an open instance, so a close still waiting on its tween is dropped.
    /// </summary>
    private int closeVersion = 0;

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_FightTeamSkillUI;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    private void OnLeftBtnClick(GameObject go)
    {
        // Steps back one page and rebuilds all four slots. The left button is hidden on page 0, so
        // the UI cannot drive the index below zero.
        currentTab--;
        InitStatic();
    }

    private void OnRightBtnClick(GameObject go)
    {
        currentTab++;
        InitStatic();
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        // Hides the guild-skill activity tip once this window has loaded.
        ActivityTipManager.SetActivityTipItemActive(ActivityTipTypes.GuildSkill, false);

        m_LeftItemObj = GetGameObject(n_LeftItemObj);
        m_MiddleLeftItemObj = GetGameObject(n_MiddleLeftItemObj);
        m_MiddleRightItemObj = GetGameObject(n_MiddleRightItemObj);
        m_RightItemObj = GetGameObject(n_RightItemObj);

        m_DownLeftTexture = GetGameObject(n_DownLeftTexture);
        m_LeftBtn = GetTMButton(n_LeftBtn);
        m_RightBtn = GetTMButton(n_RightBtn);

        // Both page buttons are optional, so a prefab without them simply has no paging.
        if (m_LeftBtn != null)
        {
            m_LeftBtn.MouseLeftButtonUp = OnLeftBtnClick;
        }

        if (m_RightBtn != null)
        {
            m_RightBtn.MouseLeftButtonUp = OnRightBtnClick;
        }

        // Slots are populated for the current page before the remembered slot is re-highlighted.
        InitStatic();

        SelectItem(selectIndex);
    }

    /// <summary>
    /// Recomputes the same four ids as InitStatic and only toggles each slot's UpHongDian object.
    /// Slots whose config entry is missing are left as they were. It relies on isFunctionOpen from
    /// the last InitStatic call.
    /// </summary>
    public void RefreshHongDian()
    {
        ZMGuardVO leftvo = ConfigVO<ZMGuardVO>.Instance.GetData(1 + currentTab * 4);
        if (leftvo != null)
        {
            UpdateHongDian(m_LeftItemObj, leftvo);
        }

        ZMGuardVO middleLeftvo = ConfigVO<ZMGuardVO>.Instance.GetData(2 + currentTab * 4);
        if (middleLeftvo != null)
        {
            UpdateHongDian(m_MiddleLeftItemObj, middleLeftvo);
        }

        ZMGuardVO middleRightvo = ConfigVO<ZMGuardVO>.Instance.GetData(3 + currentTab * 4);
        if (middleRightvo != null)
        {
            UpdateHongDian(m_MiddleRightItemObj, middleRightvo);
        }

        ZMGuardVO rightvo = ConfigVO<ZMGuardVO>.Instance.GetData(4 + currentTab * 4);
        if (rightvo != null)
        {
            UpdateHongDian(m_RightItemObj, rightvo);
        }
    }

    /// <summary>
    /// When already open, this class's Close first closes the detail window and schedules a delayed
    /// base close that captures the current version. Incrementing closeVersion makes that pending
    /// callback skip its close, and base.Close runs immediately instead, before the window reopens
    /// and reloads.
    /// </summary>
    public override void Open()
    {
        if (isOpen())
        {
            Close();
            ++closeVersion;
            base.Close();
        }

        m_bIsFullScreenUI = true;

        base.Open();

        LoadUIByPath(UIConst.UI_FightTeamSkillUI_PATH);

        OpenForm();
    }

    public override void Close()
    {
        // The detail window is closed first so it cannot stay open after this window goes away.
        FightTeamSkillDetailUILogic fightTeamSkillDetailUILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_FightTeamSkillDetailUI) as FightTeamSkillDetailUILogic;
        if (fightTeamSkillDetailUILogic != null && fightTeamSkillDetailUILogic.isOpen())
        {
            fightTeamSkillDetailUILogic.Close();
        }

        if (aTmUIPanel.gameObject != null)
        {
            // The captured version lets a late callback detect a reopen. For example, it captures
            // 3, Open bumps the field to 4, and when the callback fires, 3 != 4, so it returns
            // without closing.
            int version = closeVersion;
            DelayClose(aTmUIPanel.gameObject, delegate()
            {
                if (version == closeVersion)
                {
                    base.Close();
                }
            });
        }
    }

    /// <summary>
    /// Runs closeAction after the duration returned by PlayCloseTween, but only if go has an
    /// AutomaticResetTweenToBeginning with IsOpenTween set. In every other case, including a zero
    /// or negative duration, it runs the action immediately.
    /// </summary>
    private void DelayClose(GameObject go, System.Action closeAction)
    {
        if (go != null)
        {
            AutomaticResetTweenToBeginning a = go.GetComponent<AutomaticResetTweenToBeginning>();
            if (null != a && a.IsOpenTween)
            {
                delayTime = a.PlayCloseTween();
                if (delayTime > 0)
                {
                    UIHelper.DelayInvoke(delayTime, (sender, arg) => { closeAction(); });
                }
                else
                {
                    closeAction();
                }
            }
            else
            {
                closeAction();
            }
        }
        else
        {
            closeAction();
        }
    }

    /// <summary>
    /// Looks up child widgets by name under obj. lockObj, labelText, itemName and hongDianObj are
    /// dereferenced directly, so the item prefab must contain them.
    /// </summary>
    private void InitItem(GameObject obj, ZMGuardVO vo)
    {
        UILabel labelText = GetLabel("BossLock", obj);
        UILabel itemName = GetLabel("BossName", obj);
        GameObject selectEffect = GetGameObject("SelectEffect", obj);
        GameObject lockObj = GetGameObject("LockImage", obj);
        ShowNetImage lockImage = GetNetImage("IconImage", obj);
        ShowNetImage backImage = GetNetImage("BackImage", obj);
        ShowNetImage selectImage = GetNetImage("SelectImage", obj);
        GameObject hongDianObj = GetGameObject("UpHongDian", obj);

        // The lock overlay starts hidden and is re-shown below from the computed unlock state.
        lockObj.SetActive(false);

        if (vo != null)
        {
            if (backImage != null && !string.IsNullOrEmpty(vo.BeiJing))
            {
                backImage.URL = string.Format("{0}{1}.png", PATH_IMAGE_ROOT, vo.BeiJing);
            }

            if (selectImage != null && !string.IsNullOrEmpty(vo.WeiXuanZhongTeXiao))
            {
                selectImage.URL = string.Format("{0}{1}.png", PATH_IMAGE_ROOT, vo.WeiXuanZhongTeXiao);
            }

            if (lockImage != null && !string.IsNullOrEmpty(vo.ResourceId))
            {
                lockImage.URL = string.Format("{0}{1}.png", PATH_IMAGE_ROOT, vo.ResourceId);
            }

            // Without role data, isUnlock stays false and the entry is drawn locked.
            bool isUnlock = false;
            if (Global.Data != null && Global.Data.roleData != null)
            {
                // Unlocking needs both the feature open and ZhanMengLevel >= OpenLv. At level 5
                // with OpenLv 6, the slot stays locked, and the label shows the localized text
                // formatted with 6.
                isUnlock = isFunctionOpen && Global.Data.roleData.ZhanMengLevel >= vo.OpenLv;

                bool isHongDian = isFunctionOpen && ZMGuardVO.IsHongDian(Global.Data.roleData.Level, Global.Data.roleData.ZhanMengLevel, Global.Data.roleData.BangGong, Global.Data.roleData.LearnBangHuiSkill, vo);
                hongDianObj.SetActive(isHongDian);
            }

            labelText.text = isUnlock ? string.Empty : string.Format(Localization.Get("STR_ZHANMENGJIJIESUO341"), vo.OpenLv);
            itemName.text = vo.Name;

            // Unlocked entries get a white-to-tint gradient with a different bottom colour for
            // label and name, while locked entries are grey top and bottom.
            labelText.gradientTop = isUnlock ? Color.white : TMUITool.HexToColorEx(UIConst.NewUI_UInt_Grey);
            itemName.gradientTop = isUnlock ? Color.white : TMUITool.HexToColorEx(UIConst.NewUI_UInt_Grey);

            labelText.gradientBottom = isUnlock ? TMUITool.HexToColorEx(0xD2CAA4) : TMUITool.HexToColorEx(UIConst.NewUI_UInt_Grey);
            itemName.gradientBottom = isUnlock ? TMUITool.HexToColorEx(0xA8B5C5) : TMUITool.HexToColorEx(UIConst.NewUI_UInt_Grey);

            if (backImage != null)
            {
                backImage.ToGrayBitmap = !isUnlock;
            }

            lockObj.SetActive(!isUnlock);

            // Existing effect children are removed so that rebuilding on a page flip does not
            // stack effects.
            if (selectEffect != null && selectEffect.transform.childCount > 0)
            {
                NGUITools.DestroyGameObjectChild(selectEffect);
            }

            // Unlocked entries hide IconImage and attach the selection effect, while locked
            // entries show it greyed.
            if (isUnlock)
            {
                if (lockImage != null)
                {
                    lockImage.gameObject.SetActive(false);
                }

                if (selectEffect != null && vo.XuanZhongTeXiao != null)
                {
                    AddSelectEffect(selectEffect, true, vo == null ? string.Empty : vo.XuanZhongTeXiao);
                }
            }
            else
            {
                if (lockImage != null)
                {
                    lockImage.gameObject.SetActive(true);
                    lockImage.ToGrayBitmap = true;
                }
            }
        }
        else
        {
            labelText.text = string.Empty;
            itemName.text = string.Empty;
        }

        // The handler is assigned rather than added, so repeated InitStatic calls keep one handler
        // per slot. It reads currentTab at click time: slot 3 clicked on page 1 opens the detail
        // for id 3 + 1 * 4 = 7.
        UIEventListener.Get(obj).onClick = (e) =>
        {
            if (isFunctionOpen)
            {
                int pos = GetIndexByGameObject(e);
                SelectItem(pos);
                TMUITool.UI(E_UIWindows_Type.E_UIWindows_FightTeamSkillDetailUI, true, false, true, true, pos + currentTab * 4);
            }
            else
            {
                // When the feature is closed, the hint tells a forbidden function apart from a
                // guild level that is too low. In the second case it shows the required level.
                bool forbid = Global.IsForbidFun((int)GongNengIDs.ZhanMengSkill);
                if (forbid)
                {
                    Super.HintMainText(Localization.Get("STR_ZANWEIKAIQIJINGQING344"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                }
                else
                {
                    int unlockLevel = ZhanMengJiBieVO.GetOpenLevel((int)LvType.GuildSkill);
                    Super.HintMainText(string.Format(Localization.Get("STR_ZHANMENGDAODAJIKAI345"), unlockLevel), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                }
            }
        };
    }

    /// <summary>
    /// Repeats the red-dot part of InitItem, leaving text, images and effects untouched.
    /// </summary>
    private void UpdateHongDian(GameObject obj, ZMGuardVO vo)
    {
        GameObject hongDianObj = GetGameObject("UpHongDian", obj);

        if (vo != null && Global.Data != null && Global.Data.roleData != null)
        {
            bool isUnlock = isFunctionOpen && Global.Data.roleData.ZhanMengLevel >= vo.OpenLv;

            bool isHongDian = isFunctionOpen && ZMGuardVO.IsHongDian(Global.Data.roleData.Level, Global.Data.roleData.ZhanMengLevel, Global.Data.roleData.BangGong, Global.Data.roleData.LearnBangHuiSkill, vo);
            hongDianObj.SetActive(isHongDian);
        }
    }

    public void InitStatic(bool isInit = true)
    {
        // Level required for the guild-skill function, compared with the role's ZhanMengLevel
        // together with the forbidden-function flag.
        int openLevel = ZhanMengJiBieVO.GetOpenLevel((int)LvType.GuildSkill);
        if (Global.Data != null && Global.Data.roleData != null)
        {
            bool forbid = Global.IsForbidFun((int)GongNengIDs.ZhanMengSkill);
            isFunctionOpen = !forbid && Global.Data.roleData.ZhanMengLevel >= openLevel;
        }

        ZMGuardVO leftvo = ConfigVO<ZMGuardVO>.Instance.GetData(1 + currentTab * 4);
        if (leftvo != null)
        {
            InitItem(m_LeftItemObj, leftvo);
        }

        ZMGuardVO middleLeftvo = ConfigVO<ZMGuardVO>.Instance.GetData(2 + currentTab * 4);
        if (middleLeftvo != null)
        {
            InitItem(m_MiddleLeftItemObj, middleLeftvo);
        }

        ZMGuardVO middleRightvo = ConfigVO<ZMGuardVO>.Instance.GetData(3 + currentTab * 4);
        if (middleRightvo != null)
        {
            InitItem(m_MiddleRightItemObj, middleRightvo);
        }

        ZMGuardVO rightvo = ConfigVO<ZMGuardVO>.Instance.GetData(4 + currentTab * 4);
        if (rightvo != null)
        {
            InitItem(m_RightItemObj, rightvo);
        }

        // With isInit true (the default, so page flips also replay), the animator's current state
        // restarts from time 0. After that state's length, the animator is disabled and the panel
        // and slot parents are reset to local position zero. If there is no usable animator, the
        // positions reset immediately.
        if (isInit)
        {
            Animator animator = aTmUIPanel.gameObject.GetComponent<Animator>();
            if (animator != null && animator.runtimeAnimatorController != null && animator.runtimeAnimatorController.animationClips != null)
            {
                animator.enabled = true;

                var stateInfo = animator.GetCurrentAnimatorStateInfo(0);
                var aniHash = stateInfo.fullPathHash;
                animator.Play(aniHash, 0, 0);

                var time = stateInfo.length;
                UIHelper.DelayInvoke(time, (sender, arg) =>
                {
                    if (animator != null)
                    {
                        if (animator.enabled)
                        {
                            animator.enabled = false;
                            animator.Stop();
                        }
                    }

                    aTmUIPanel.transform.localPosition = Vector3.zero;
                    m_LeftItemObj.transform.parent.localPosition = Vector3.zero;
                    m_MiddleLeftItemObj.transform.parent.localPosition = Vector3.zero;
                    m_MiddleRightItemObj.transform.parent.localPosition = Vector3.zero;
                    m_RightItemObj.transform.parent.localPosition = Vector3.zero;
                });
            }
            else
            {
                aTmUIPanel.transform.localPosition = Vector3.zero;
                m_LeftItemObj.transform.parent.localPosition = Vector3.zero;
                m_MiddleLeftItemObj.transform.parent.localPosition = Vector3.zero;
                m_MiddleRightItemObj.transform.parent.localPosition = Vector3.zero;
                m_RightItemObj.transform.parent.localPosition = Vector3.zero;
            }
        }

        if (m_LeftBtn != null)
        {
            // The left button hides on page 0 and the right one on the last page, MAXCOUNT / 4 -
            // 1. With MAXCOUNT 12, the pages run 0–2, and the right button hides on page 2.
            m_LeftBtn.gameObject.SetActive(currentTab != 0);
        }

        if (m_RightBtn != null)
        {
            m_RightBtn.gameObject.SetActive(currentTab != ZMGuardVO.MAXCOUNT / 4 - 1);
        }
    }

    /// <summary>
    /// Maps a slot object to 1–4 by reference equality, and returns 0 for any other object.
    /// </summary>
    public int GetIndexByGameObject(GameObject m_ItemObj)
    {
        // This local shadows the selectIndex field, which this method leaves unchanged.
        int selectIndex = 0;
        if (m_ItemObj == m_LeftItemObj)
        {
            selectIndex = 1;
        }
        else if (m_ItemObj == m_MiddleLeftItemObj)
        {
            selectIndex = 2;
        }
        else if (m_ItemObj == m_MiddleRightItemObj)
        {
            selectIndex = 3;
        }
        else if (m_ItemObj == m_RightItemObj)
        {
            selectIndex = 4;
        }

        return selectIndex;
    }

    /// <summary>
    /// Stores pos even when it is out of range. A pos outside 1–4 leaves selectedItem null, so
    /// nothing gets toggled. The config id is pos + currentTab * 4, as for clicks.
    /// </summary>
    public void SelectItem(int pos)
    {
        selectIndex = pos;

        GameObject selectedItem = null;
        ZMGuardVO vo;
        switch (pos)
        {
            case 1:
                selectedItem = m_LeftItemObj;

                break;
            case 2:
                selectedItem = m_MiddleLeftItemObj;

                break;
            case 3:
                selectedItem = m_MiddleRightItemObj;

                break;
            case 4:
                selectedItem = m_RightItemObj;

                break;
        }

        vo = ConfigVO<ZMGuardVO>.Instance.GetData(pos + currentTab * 4);

        if (vo != null && selectedItem != null)
        {
            SelectItem(selectedItem, vo);
        }
    }

    /// <summary>
    /// Turns off whichever UIToggle is current and then turns on the item's own toggle. Items
    /// without a UIToggle are ignored.
    /// </summary>
    public void SelectItem(GameObject m_ItemObj, ZMGuardVO vo)
    {
        if (m_ItemObj == null)
        {
            return;
        }

        UIToggle toggle = m_ItemObj.GetComponent<UIToggle>();
        if (toggle == null)
        {
            return;
        }

        UIToggle uiToggle = UIToggle.current;
        if (uiToggle != null)
        {
            uiToggle.Set(false);
        }

        toggle.Set(true);
    }

    /// <summary>
    /// Clears obj's children and then instantiates the effect prefab under it. It moves the copy to
    /// the MUUI layer and gives every renderer a TMUIRendererWidget queued BehindWidget, reusing
    /// one if present, so the effect draws behind the NGUI widgets.
    /// </summary>
    private void AddSelectEffect(GameObject obj, bool select, string effectName)
    {
        GameObject selectEffect = obj;
        NGUITools.DestroyGameObjectChild(selectEffect);

        if (select && !string.IsNullOrEmpty(effectName))
        {
            GameObject selectEffectPrefab = Resources.Load(string.Format("{0}{1}", PATH_EFFECT_ROOT, effectName)) as GameObject;
            if (selectEffectPrefab != null)
            {
                GameObject selectEffectGO = NGUITools.AddChild(selectEffect, selectEffectPrefab);
                selectEffectPrefab = null;

                if (null != selectEffectGO)
                {
                    U3DUtils.ReplaceLayerInChildren(selectEffectGO, LayerMask.NameToLayer("MUUI"));

                    Renderer[] renders = selectEffectGO.GetComponentsInChildren<Renderer>();
                    for (int i = 0; i < renders.Length; ++i)
                    {
                        var rw = renders[i].gameObject.GetComponent<TMUIRendererWidget>();
                        if (null == rw)
                        {
                            rw = renders[i].gameObject.AddComponent<TMUIRendererWidget>();
                        }

                        rw.queue = TMUIRendererQueue.BehindWidget;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Opens the detail window without an entry id, unlike the item click handler, which passes pos
    /// + currentTab * 4.
    /// </summary>
    private void OnBtnOpenClick(GameObject go)
    {
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_FightTeamSkillDetailUI, true, false, true, true);
    }
}
