/*
 * Builds and drives a vertical column of tab buttons for a reward panel, where selecting a tab
 * closes the previous sub-window and opens the one linked to the tab. InitializeComponent sets
 * things up in a fixed order: it fills the lock map, lets the subclass list its tab types, adds
 * open activity tabs of the same group, removes locked tabs, and then creates one button per
 * remaining type. BtnType and BtnDic are parallel lists: position i in one matches position i in
 * the other. Red-dot tips are registered per tab. When enabled, Update re-checks activity state
 * each second and briefly ignores repeat clicks. Close undoes all of this before the window's
 * close tween runs.
 */
using System.Collections.Generic;
using Server.Data;
using AldaRix.Common;
using UnityEngine;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.UIEngine;
using AldaRix.GameFramework.Logic;

public abstract class FuLiBaseLogic : SelroRel
{
    protected const string n_FuLiTypeItem = "FuLiTypeItem";
    protected const string n_PnlBtn = "PnlBtn";
    protected const string n_Tap = "Tap";
    protected const string n_AutoTween = "AutoTween";
    protected const string n_FuLiTypeButton = "FuLiTypeButton";
    protected const string n_FuliTypeLabel = "FuliTypeLabel";
    protected const string n_BakDefault = "BakDefault";
    protected const string n_Bak = "Bak";
    protected const string n_HuoDongTipIcon = "HuoDongTipIcon";
    protected const string n_effect_FuLi = "effect_FuLi";
    protected const string n_FuLi_AnNiu_effect = "FuLi_AnNiu_effect";
    protected const string n_Recommond = "Recommond";
    protected const string n_LockIcon = "LockIcon";


    /// <summary>
    /// Tab button objects, matched by position to m_btnType. Kept across rebuilds so InitBtnState
    /// reuses existing buttons before adding new ones.
    /// </summary>
    protected List<GameObject> m_btnDic;
    /// <summary>
    /// Tab type ids, in display order. Subclass types come first, then activity tab ids sorted by
    /// their configured Index.
    /// </summary>
    protected List<int> m_btnType;
    protected List<int> m_btnRecommond;
    /// <summary>
    /// Filled by InitBtnActivityType and later compared against live activity data in
    /// ActivityTabUpdate.
    /// </summary>
    protected List<int> activityTabType;  // 活动数据，在此分页方式下动态生成的按钮
    /// <summary>
    /// Maps a tab type id to the control id passed to Global.IsForbidFun. A tab whose control is
    /// forbidden is dropped in UseIDIP.
    /// </summary>
    protected Dictionary<int, int> idipControl;
    /// <summary>
    /// Called before tabIndex is set. It must fill BtnType with the subclass's fixed tabs.
    /// </summary>
    public abstract void InitBtnType();

    /// <summary>
    /// Maps each tab type id to its button. Duplicate types keep the last button assigned in
    /// InitBtnState.
    /// </summary>
    public DictionaryView<int, GameObject> CacheBtnDic = new DictionaryView<int, GameObject>();

    protected GameObject m_FuLiTypeItem;
    protected UIScrollView m_PnlBtn;
    protected GameObject m_Tap;
    protected GameObject m_AutoTween;

    /// <summary>
    /// The button that is currently highlighted. Clicking it again does nothing, because of the
    /// check in InitObj.
    /// </summary>
    protected GameObject currentItem;

    /// <summary>
    /// Static, so a value set through DefaultEnum before opening carries over to the next
    /// OnUILoadFinish. That call then resets it to 0.
    /// </summary>
    protected static int defaultEnum = 0;

    /// <summary>
    /// Starting local position of the button column. ClickButtonByIndex offsets the column from
    /// this point to bring the target tab into view.
    /// </summary>
    protected Vector3 scrollPos;
    protected FuLiTabVO.TYPE_FULITAB tabIndex;

    /// <summary>
    /// Lazily created, so callers never get null before Close. Close sets the backing field to
    /// null, and the next read creates a fresh empty list.
    /// </summary>
    public List<GameObject> BtnDic
    {
        get
        {
            if (m_btnDic == null)
            {
                m_btnDic = new List<GameObject>();
            }
            return m_btnDic;
        }
    }

    public static int DefaultEnum
    {
        set { defaultEnum = value; }
    }

    public List<int> BtnType
    {
        get
        {
            if (m_btnType == null)
            {
                m_btnType = new List<int>();
            }
            return m_btnType;
        }
    }

    public List<int> BtnRecommand
    {
        get
        {
            if (m_btnRecommond == null)
            {
                m_btnRecommond = new List<int>();
            }
            return m_btnRecommond;
        }
    }

    public Dictionary<int, int> IdipControl
    {
        get
        {
            if (idipControl == null)
            {
                idipControl = new Dictionary<int, int>();
            }
            return idipControl;
        }
    }

    protected E_UIWindows_Type curUIType;

    public override void Open()
    {
        // Any nonzero value of the system parameter turns on the once-per-second activity check
        // and the short click lock in Update.
        isUpdateShow = ConfigSystemParam.GetSystemParamIntNumByName("ActivityTabUpdate") == 0 ? false : true;
        base.Open();
    }

    public abstract FuLiTabVO.TYPE_FULITAB ActivityGroup();

    public abstract string GetUINameByIndex(int index);

    /// <summary>
    /// Collects ids of activity tabs whose Group equals tabIndex and that are currently open. It
    /// skips any ActID already present and keeps the list ordered by Index through Insert. It then
    /// appends them after the subclass tabs in BtnType. tabIndex must already be set when this
    /// runs.
    /// </summary>
    public virtual void InitBtnActivityType()
    {
        activityTabType = new List<int>();
        if (ActivityTabData.m_ActivityTab != null)
        {
            var itor = ActivityTabData.m_ActivityTab.GetEnumerator();
            int group = (int)tabIndex;
            while (itor.MoveNext())
            {
                short id = (short)((KeyValuePair<int, MActivityTabItem>)(itor.Current)).Key;
                MActivityTabItem data = ((KeyValuePair<int, MActivityTabItem>)(itor.Current)).Value;
                if (data == null) continue;


                if (data.Group == group && ActivityTabData.IsOpen(data))
                {
                    int uiID = data.UIID;

                    // The duplicate check uses ActID, so several tab entries sharing one activity
                    // produce a single button.
                    if (!activityTabType.Contains(data.ActID))
                    {
                        Insert(activityTabType, data.ActID, data.Index);
                    }
                }
            }
        }

        if (activityTabType != null && activityTabType.Count > 0)
        {
            for (int i = 0; i < activityTabType.Count; i++)
            {
                BtnType.Add(activityTabType[i]);
            }
        }

    }

    /// <summary>
    /// Inserts data before the first existing entry whose looked-up Index is not lower than cIndex.
    /// Entries with no tab data are stepped over. If nothing qualifies, data goes to the end.
    /// Example: entries with Index 1, 3, 5 and cIndex 4 give count 2, so the new id lands before
    /// the Index-5 entry.
    /// </summary>
    protected void Insert(List<int> list, int data, int cIndex)
    {
        if (list != null)
        {
            if (list.Count == 0)
            {
                list.Add(data);
            }
            else
            {
                // Defaults to the end of the list, so an id with the highest Index is appended.
                int count = list.Count;
                for (int j = 0; j < list.Count; j++)
                {
                    MActivityTabItem tmp =
                        ActivityTabData.GetDataByID(list[j]);

                    if (tmp != null)
                    {
                        if (tmp.Index < cIndex)
                        {
                            continue;
                        }
                        count = j;
                        break;
                    }
                }

                list.Insert(count, data);
            }
        }
    }


    /// <summary>
    /// Order matters here. The lock map must exist before UseIDIP runs. tabIndex must come from
    /// ActivityGroup before InitBtnActivityType filters by group. Locked types must be removed
    /// before InitBtnState creates buttons, so positions in BtnType and BtnDic stay aligned.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);

        if (!bSuccess)
        {
            Close();
            return;
        }
        m_FuLiTypeItem = GetGameObject(n_FuLiTypeItem);
        m_PnlBtn = GetUIScrollView(n_PnlBtn);
        m_Tap = GetGameObject(n_Tap);
        m_AutoTween = GetGameObject(n_AutoTween);
        scrollPos = m_Tap.transform.localPosition;

        RegistIDIPLock();
        InitBtnType();
        tabIndex = ActivityGroup();
        InitBtnActivityType();

        UseIDIP();
        InitBtnState();
    }


    /// <summary>
    /// Rebuilds the type-to-control map on every initialization. Clear runs first because
    /// Dictionary.Add throws on a key that already exists. Several types may share one control id.
    /// </summary>
    private void RegistIDIPLock()
    {
        IdipControl.Clear();
        IdipControl.Add(418, 10070);
        IdipControl.Add(420, 10072);
        IdipControl.Add(421, 10073);
        IdipControl.Add(419, 10074);
        IdipControl.Add(293, 11001);
        IdipControl.Add(294, 11002);
        IdipControl.Add(295, 11003);
        IdipControl.Add(296, 11004);
        IdipControl.Add(297, 11005);
        IdipControl.Add(270, 12001);
        IdipControl.Add(333, 6010);

        IdipControl.Add(577, 6017);
        IdipControl.Add(574, 6017);
        IdipControl.Add(575, 6017);
        IdipControl.Add(576, 6017);
        IdipControl.Add(578, 6017);
        IdipControl.Add(579, 6017);

        IdipControl.Add(394, 12003);
        IdipControl.Add(409, 12002);
        IdipControl.Add(272, 12004);
        IdipControl.Add(288, 12005);
        IdipControl.Add(369, 12006);
        IdipControl.Add(289, 12007);
        IdipControl.Add(415, 64);
        IdipControl.Add(271, 12008);
        IdipControl.Add(273, 12009);
        IdipControl.Add(274, 12010);
        IdipControl.Add(276, 12011);
        IdipControl.Add(275, 80);
        IdipControl.Add(502, 6013);
        IdipControl.Add(451, 6016);
    }

    /// <summary>
    /// Walks backwards so RemoveAt does not shift entries that have not been checked yet. Only
    /// types that have a FuLiTabVO config row and an entry in IdipControl can be removed. Activity
    /// tab ids without a config row always stay.
    /// </summary>
    private void UseIDIP()
    {
        for (int i = BtnType.Count - 1; i >= 0; i--)
        {
            int index = BtnType[i];
            FuLiTabVO vo = ConfigVO<FuLiTabVO>.Instance.GetData(index);
            if (vo != null)
            {
                if (IdipControl.ContainsKey(index))
                {
                    int controlId = IdipControl[index];
                    bool isForbid = Global.IsForbidFun(controlId, false);
                    if (isForbid)
                    {
                        BtnType.RemoveAt(i);
                    }
                }
            }
        }
    }


    /// <summary>
    /// The first loop reuses or creates a button for each type. It places the button at x -140, 140
    /// units below the previous one, fills it in, and hides it. The second loop sets up each
    /// button's slide-in and fade tweens and shows it.
    /// </summary>
    private void InitBtnState()
    {
        int count = BtnDic.Count;


        for (int i = 0; i < BtnType.Count; i++)
        {
            GameObject tabButton = null;
            if (count > i)
            {
                tabButton = BtnDic[i];
            }
            else
            {
                tabButton = NGUITools.AddChild(m_Tap.gameObject, m_FuLiTypeItem);
                BtnDic.Add(tabButton);
            }

            if (CacheBtnDic.ContainsKey(BtnType[i]))
            {
                CacheBtnDic[BtnType[i]] = tabButton;
            }
            else
            {
                CacheBtnDic.Add(BtnType[i], tabButton);
            }
            // Places the button at its tween start position so it does not flash at the final spot
            // before the slide starts.
            tabButton.transform.localPosition = new Vector3(-140, -140 * i, 0);
            InitObj(i, tabButton);
            tabButton.SetActive(false);
        }

        float perY = 140;
        for (int i = 0; i < BtnDic.Count; i++)
        {
            GameObject go = BtnDic[i];

            if (i > BtnType.Count)
            {
                go.gameObject.SetActive(false);
            }
            else
            {
                TweenPosition tweenPosition = go.GetComponent<TweenPosition>();
                if (tweenPosition)
                {
                    float curY = perY * i;
                    // Simplifies to 0.18 + 0.08 × i seconds, so each button starts its slide a
                    // little after the one above it. Button 0 waits 0.18 s and button 2 waits 0.34
                    // s.
                    tweenPosition.delay = 0.2f + i * 0.1f - (i * 0.02f + 0.02f);
                    tweenPosition.from = new Vector3(-140, -curY, 0);
                    // Slides horizontally from x -140 to x 0, keeping the row's y value of -140 ×
                    // i.
                    tweenPosition.to = new Vector3(0, -curY, 0);
                    tweenPosition.ResetToBeginning();
                    tweenPosition.PlayForward();
                }
                TweenAlpha tweenAlpha = go.GetComponent<TweenAlpha>();
                if (tweenAlpha)
                {
                    tweenAlpha.ResetToBeginning();
                    tweenAlpha.PlayForward();
                }
                go.SetActive(true);
            }

        }



    }

    /// <summary>
    /// Window types and tab type ids are the same numbers, so the enum value is passed through
    /// unchanged.
    /// </summary>
    public void ClickButtonByIndex(E_UIWindows_Type type)
    {
        ClickButtonByIndex((int)type);
    }

    /// <summary>
    /// type uiid 
    /// </summary>
    /// <param name="index"></param>
    public void ClickButtonByIndex(int index)
    {
        // An unknown type falls back to 0. That selects the first button through the index <= 0
        // check below.
        if (BtnType == null || !BtnType.Contains(index))
        {
            index = 0;
        }

        GameObject pressObj = null;
       

        int targetIndex = 0;
        // The loop does not stop at the first hit, so if a type appears more than once, the last
        // matching button wins.
        for (int i = 0; i < BtnDic.Count; i++)
        {
            if (index <= 0 && i == 0)
            {
                pressObj = BtnDic[i];
                targetIndex = i;
             
            }
            if (BtnType[i] == index)
            {
                pressObj = BtnDic[i];
                targetIndex = i;
              
            }
        }
        if (pressObj != null)
        {
            TMButton tmbutton = GetTMButton(n_FuLiTypeButton, pressObj);
            // Invokes the button's click handler directly, so a programmatic selection goes
            // through the same path as a real tap, including the click lock and the check against
            // currentItem.
            tmbutton.MouseLeftButtonUp(tmbutton.gameObject);
        }

        // Scrolls the column up by 140 per row. Example: targetIndex 3 moves m_Tap 420 units above
        // scrollPos. The first button leaves the position unchanged.
        if (targetIndex > 0)
        {
            float y = 140 * targetIndex;
            m_Tap.transform.localPosition = new Vector3(scrollPos.x, scrollPos.y + y, scrollPos.z);
        }

    }

    /// <summary>
    /// Wires one button to its position index. The click closure captures index and obj, so it
    /// always refers to this slot even after other buttons change.
    /// </summary>
    private void InitObj(int index, GameObject obj)
    {
        TMButton tmButton = GetTMButton(n_FuLiTypeButton, obj);
        UILabel label = GetLabel(n_FuliTypeLabel, obj);
        UISprite bak = GetSprite(n_BakDefault, obj);
        UISprite bakOrign = GetSprite(n_Bak, obj);
        GameObject goRecommond = GetGameObject(n_Recommond, obj);
        GameObject goTip = GetGameObject(n_HuoDongTipIcon, obj);
        GameObject eff = GetGameObject(n_effect_FuLi, obj);
        GameObject eff_last = GetGameObject(n_FuLi_AnNiu_effect, obj);
        tmButton.MouseLeftButtonUp = (GameObject e) =>
        {

            if (currentItem != null && currentItem.Equals(obj))
            {
                return;
            }
            OnClickButton(index);
        };

        // The extra button effect is shown only on the first button.
        eff_last.SetActive(index == 0);

        if (BtnType.Count > index)
        {
            int type = BtnType[index];
            string name = GetUINameByIndex(type);
            label.text = name;
            // Labels longer than 4 characters get width 72, and all others get width 60.
            label.width = name.Length > 4 ? 72 : 60;
            if (goRecommond != null && BtnRecommand.Contains(type))
            {
                goRecommond.SetActive(true);
            }
        }

    }

    /// <summary>
    /// While true, clicks are ignored. It is set from isUpdateShow on every accepted click and
    /// cleared by Update.
    /// </summary>
    bool isBtnUnLock;
    protected virtual bool CanClickBtn(int index)
    {
        if (isBtnUnLock)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Highlights the button first and only then opens its panel. A type of 0 is highlighted but
    /// opens nothing.
    /// </summary>
    public virtual void OnClickButton(int index)
    {
        if (!CanClickBtn(index))
        {
            return;
        }
        isBtnUnLock = isUpdateShow;

        if (BtnDic.Count > index)
        {
            SetItemSelect(BtnDic[index]);
        }
        if (BtnType.Count > index)
        {
            int type = BtnType[index];
            if (type == 0)
            {
                return;
            }
            OpenPanel(type);
        }
    }

    /// <summary>
    /// Resets every button to unselected, hides its tip icon, then registers fresh tip handlers. It
    /// then selects the requested default tab and resets the default so the next open starts at the
    /// first tab.
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        foreach (GameObject item in BtnDic)
        {
            if (item != null)
            {
                this.SetItemSelect(item, false);
                GameObject goTip = GetGameObject(n_HuoDongTipIcon, item.gameObject);
                NGUITools.SetActive(goTip, false);
            }
        }
        RegistActivityTip();
        ClickButtonByIndex(defaultEnum);
        defaultEnum = 0;
    }

    /// <summary>
    /// Closes the previous sub-window without its tween before opening the next. If the type has a
    /// FuLiTabVO row, or the group is BINFEN, the type itself is opened as a window. Otherwise the
    /// type is treated as an activity tab id, and that tab's UIID is opened with the tab data
    /// passed along.
    /// </summary>
    public virtual void OpenPanel(int type)
    {
        CloseCurUI(false);

        FuLiTabVO vo = ConfigVO<FuLiTabVO>.Instance.GetData(type);

        if (vo != null || tabIndex == FuLiTabVO.TYPE_FULITAB.BINFEN)
        {
            curUIType = (E_UIWindows_Type)type;
            TMUITool.UI((E_UIWindows_Type)type, true, false, true, true);
        }
        else
        {
            MActivityTabItem data = ActivityTabData.GetDataByID(type);
            if (data != null)
            {
                curUIType = (E_UIWindows_Type)data.UIID;
                TMUITool.UI((E_UIWindows_Type)data.UIID, true, false, true, true, data);

            }
        }

    }

    /// <summary>
    /// ClearActivityTip must run before m_btnType is cleared, because it reads BtnType to find
    /// which tip handlers to remove. The sub-window is closed with its tween. base.Close waits
    /// until m_AutoTween's close tween finishes, or runs at once if there is none.
    /// </summary>
    public override void Close()
    {
        CacheBtnDic.Clear();

        ClearActivityTip();

        CloseCurUI(true);

        if (m_btnDic != null)
        {
            for (int i = 0; i < m_btnDic.Count; i++)
            {
                if (m_btnDic[i] != null)
                {
                    m_btnDic[i] = null;
                }
            }
            m_btnDic.Clear();

        }

        if (m_btnRecommond != null)
        {
            m_btnRecommond.Clear();
            m_btnRecommond = null;
        }
        if (idipControl != null)
        {
            idipControl.Clear();
            idipControl = null;
        }
        if (activityTabType != null)
        {
            activityTabType.Clear();
            activityTabType = null;
        }
        if (m_btnType != null)
            m_btnType.Clear();
        currentItem = null;
        m_btnDic = null;
        m_btnType = null;

        // The lists are already cleared here, so anything that reads them during the delay gets
        // empty lists.
        DelayClose(m_AutoTween, () =>
        {
            base.Close();
        });
    }

    /// <summary>
    /// With isPlay set, the sub-window's Animator is disabled so it does not fight the close tween,
    /// and the window is closed once that tween ends. Without isPlay, it closes immediately.
    /// </summary>
    protected void CloseCurUI(bool isPlay)
    {
        if (curUIType != E_UIWindows_Type.E_UI_NONE)
        {
            SelroRel ui = GameUIFrameLogic.GetInstance().GetUIInstanceByType(this.curUIType);
            if (ui != null && ui.aTmUIPanel != null)
            {
                if (isPlay)
                {

                    Animator anim = ui.aTmUIPanel.gameObject.GetComponent<Animator>();
                    if (anim != null)
                    {
                        anim.enabled = false;
                    }

                    DelayClose(ui.aTmUIPanel.gameObject, () =>
                    {
                        ui.Close();
                    });
                }
                else
                {
                    ui.Close();
                }
            }
        }
    }



    /// <summary>
    /// Runs closeAction after the object's close tween when one is enabled and reports a positive
    /// length. Otherwise closeAction runs synchronously, including when go is null.
    /// </summary>
    private void DelayClose(GameObject go, System.Action closeAction)
    {
        float time = 0;
        if (go != null)
        {
            AutomaticResetTweenToBeginning tween = go.GetComponent<AutomaticResetTweenToBeginning>();

            if (null != tween && tween.IsOpenTween)
            {
                time = tween.PlayCloseTween();
            }
        }

        if (time > 0)
        {
            UIHelper.DelayInvoke(time,
                (s, e) =>
                {
                    closeAction();
                });
        }
        else
        {
            closeAction();
        }
    }

    #region 按钮

    /// <summary>
    /// Selected shows the Bak sprite and the effect, with a white gradient bottom and no shadow.
    /// Unselected shows BakDefault, a fixed gradient color and a shadow.
    /// </summary>
    private void SetItemSelect(GameObject go, bool isSelect)
    {
        UISprite bak = GetSprite(n_BakDefault, go);
        UISprite backOrign = GetSprite(n_Bak, go);
        GameObject eff = GetGameObject(n_effect_FuLi, go);
        UILabel l_Lable = GetLabel(n_FuliTypeLabel, go);

        bak.gameObject.SetActive(!isSelect);
        backOrign.gameObject.SetActive(isSelect);
        eff.SetActive(isSelect);

        l_Lable.gradientBottom = !isSelect ? TMUITool.HexToColorEx(0xA8B5C5u) : TMUITool.HexToColorEx((uint)UIConst.NewUI_UInt_White);

        l_Lable.effectStyle = !isSelect ? UILabel.Effect.Shadow : UILabel.Effect.None;
    }

    /// <summary>
    /// Unhighlights the previous button before highlighting the new one, so at most one button
    /// looks selected at a time.
    /// </summary>
    private void SetItemSelect(GameObject go)
    {
        if (currentItem != null)
        {
            SetItemSelect(currentItem, false);
        }
        currentItem = go;
        SetItemSelect(currentItem, true);
    }


    #endregion


    #region 活动提示红点
    //注册的活动类型
    public virtual void RegistActivityTip()
    {
        // Registers one handler per tab position. Each handler finds BtnDic[index] when it fires,
        // so it depends on BtnDic still matching BtnType at that time.
        for (int i = 0; i < BtnType.Count; i++)
        {
            this.SetItemTip(i);
        }
    }
    //清空
    public virtual void ClearActivityTip()
    {
        // Clears by registering a null handler for the same tip ids that SetItemTip used.
        for (int i = 0; i < BtnType.Count; i++)
        {
            this.ClearItemTip(i);
        }
    }

    //注册的活动类型
    public void SetItemTip(int index)
    {
        // A few type ids map to named tip types. Others get a tip index from FuLiTabVO, and when
        // that lookup returns 0 or less, the tab's RedPoint from activity data is used.
        int ui = BtnType[index];
        if (ui == 579)
        {
            ActivityTipManager.RegActivityTipItem(ActivityTipTypes.BinFenTeQuanBoss, (s, e) =>
            {
                GameObject subBtn1 = GetGameObject(n_HuoDongTipIcon, BtnDic[index].gameObject);
                NGUITools.SetActive(subBtn1, e.IsActive);
            });
        }
        else if (ui == 577)
        {
            ActivityTipManager.RegActivityTipItem(ActivityTipTypes.BinFenActiveActivity, (s, e) =>
            {
                GameObject subBtn1 = GetGameObject(n_HuoDongTipIcon, BtnDic[index].gameObject);
                NGUITools.SetActive(subBtn1, e.IsActive);

            });
        }
        else if (ui == 578)
        {
            ActivityTipManager.RegActivityTipItem(ActivityTipTypes.BinFenActiveShop, (s, e) =>
            {
                GameObject subBtn1 = GetGameObject(n_HuoDongTipIcon, BtnDic[index].gameObject);
                NGUITools.SetActive(subBtn1, e.IsActive);
            });
        }
        else if (ui == 576)
        {
            ActivityTipManager.RegActivityTipItem(ActivityTipTypes.BinFenLingQuJiangLi, (s, e) =>
            {
                GameObject subBtn1 = GetGameObject(n_HuoDongTipIcon, BtnDic[index].gameObject);
                NGUITools.SetActive(subBtn1, e.IsActive);
            });
        }
        else if (ui == 766)
        {
            ActivityTipManager.RegActivityTipItem(ActivityTipTypes.MoJianZhiFeng, (s, e) =>
            {
                GameObject subBtn1 = GetGameObject(n_HuoDongTipIcon, BtnDic[index].gameObject);
                bool isActive = false;
                // This tip shows only when the tip is active, role data is loaded, and the role
                // level reaches the MoBaiOpen system parameter.
                if (e.IsActive && Global.Data.roleData != null && Global.Data.roleData.Level >= ConfigSystemParam.GetSystemParamIntByName("MoBaiOpen"))
                {
                    isActive = true;
                } 
                subBtn1.SetActive(isActive);
            });
        }
        else
        {
            int activityTipIndex = 0;
            activityTipIndex = FuLiTabVO.GetAvtivityTipIndex(ui);
            if (activityTipIndex > 0)
            {
                ActivityTipManager.RegActivityTipItem(activityTipIndex, (s, e) =>
                {
                    GameObject subBtn1 = GetGameObject(n_HuoDongTipIcon, BtnDic[index].gameObject);
                    NGUITools.SetActive(subBtn1, e.IsActive);

                });
            }
            else
            {
                this.RefreshActivityTip(index, (s, e) =>
                {
                    GameObject subBtn1 = GetGameObject(n_HuoDongTipIcon, BtnDic[index].gameObject);
                    NGUITools.SetActive(subBtn1, e.IsActive);
                });
            }
        }
    }
    //清空活动提示
    public void ClearItemTip(int index)
    {
        // Must choose the same tip id that SetItemTip registered for this index. Otherwise the old
        // handler stays attached.
        int ui = BtnType[index];

        if (ui == 579)
        {
            ActivityTipManager.RegActivityTipItem(ActivityTipTypes.BinFenTeQuanBoss, null);
        }
        else if (ui == 577)
        {
            ActivityTipManager.RegActivityTipItem(ActivityTipTypes.BinFenActiveActivity, null);
        }
        else if (ui == 578)
        {
            ActivityTipManager.RegActivityTipItem(ActivityTipTypes.BinFenActiveShop, null);
        }
        else if (ui == 576)
        {
            ActivityTipManager.RegActivityTipItem(ActivityTipTypes.BinFenLingQuJiangLi, null);
        }
        else if (ui == 766)
        {
            ActivityTipManager.RegActivityTipItem(ActivityTipTypes.MoJianZhiFeng, null);
        }
        else
        {
            int activityTipIndex = 0;
            activityTipIndex = FuLiTabVO.GetAvtivityTipIndex(ui);
            if (activityTipIndex > 0)
            {
                ActivityTipManager.RegActivityTipItem(activityTipIndex, null);
            }
            else
            {
                RefreshActivityTip(index, null);
            }
        }

    }
    //刷新单个注册的活动tip
    private void RefreshActivityTip(int index, ActivityTipEventHandler handle)
    {
        int id = BtnType[index];
        int redPoint = 0;

        MActivityTabItem data = ActivityTabData.GetDataByID(id);
        if (data != null)
        {
            redPoint = data.RedPoint;
            ActivityTipManager.RegActivityTipItem(redPoint, handle);
        }
    }

    #endregion


    #region 默认高亮
    /// <summary>
    /// Highlights a button by position without opening its panel.
    /// </summary>
    private void SetDefaultSelect(int index)
    {
        if (BtnDic.Count > index)
        {
            this.SetItemSelect(BtnDic[index].gameObject);
        }
    }
    #endregion

    #region 监听活动状态
    private bool isUpdateShow = false;
    /// <summary>
    /// Seconds accumulated since the last activity check. Update keeps the remainder above 1 s, so
    /// uneven frame times do not build up drift.
    /// </summary>
    private float deltaTotalTime = 0;

    /// <summary>
    /// Scans tabs of this group and records each one whose open state disagrees with its presence
    /// in activityTabType. A shown tab that is now closed is recorded as false, and a hidden tab
    /// that is now open is recorded as true. Only false entries lead to their red point being
    /// switched off. The two UI ids 793 and 794 use LimitCallBack instead of IsOpen.
    /// </summary>
    private void ActivityTabUpdate()
    {
        if (activityTabType != null)
        {
            Dictionary<int, bool> cache = new Dictionary<int, bool>();
            if (ActivityTabData.m_ActivityTab != null)
            {
                var itor = ActivityTabData.m_ActivityTab.GetEnumerator();

                int group = (int)tabIndex;
                while (itor.MoveNext())
                {
                    short id = (short)((KeyValuePair<int, MActivityTabItem>)(itor.Current)).Key;
                    MActivityTabItem data = ((KeyValuePair<int, MActivityTabItem>)(itor.Current)).Value;

                    if (data == null) continue;
                    if (data.Group != group) continue;

                    bool isOpen = ActivityTabData.IsOpen(data);

                    if (activityTabType.Contains(id))
                    {
                        if (data.UIID == 793 || data.UIID == 794)
                        {
                            // LimitCallBack
                            if (!LimitCallBack(data.UIID, isOpen))
                            {
                                if (!cache.ContainsKey(id))
                                {
                                    cache.Add(id, false);
                                }
                            }
                        }
                        else
                        {
                            if (!isOpen)
                            {
                                if (!cache.ContainsKey(id))
                                {
                                    cache.Add(id, false);
                                }

                            }
                        }

                    }
                    else
                    {
                        if (data.UIID == 793 || data.UIID == 794)
                        {
                            if (LimitCallBack(data.UIID, isOpen))
                            {
                                if (!cache.ContainsKey(id))
                                {
                                    cache.Add(id, true);
                                }
                            }
                        }
                        else
                        {
                            if (isOpen)
                            {
                                if (!cache.ContainsKey(id))
                                {
                                    cache.Add(id, true);
                                }
                            }

                        }
                    }
                }
                if (cache.Count > 0)
                {
                    var citor = cache.GetEnumerator();
                    while (citor.MoveNext())
                    {
                        int id = citor.Current.Key;
                        bool check = citor.Current.Value;
                        if (!check)
                        {
                            // The indexer throws if the id is missing. The ids here come from the
                            // same dictionary enumerated above.
                            MActivityTabItem tabData = ActivityTabData.m_ActivityTab[id];
                            if (tabData != null)
                            {
                                ActivityTipManager.SetActivityTipItemActive(tabData.RedPoint, false);
                            }
                        }
                    }
                    citor.Dispose();
                }

                if (cache != null)
                {
                    cache.Clear();
                    cache = null;
                }
            }
        }
    }

    /// <summary>
    /// Returns the given open flag for roles that are not flagged as call-back roles. For call-back
    /// roles, the shop and gift windows are open only when the corrected current time lies within
    /// their start and end ticks, inclusive. If either time is zero or less, or the uiid matches
    /// neither window, it falls back to open.
    /// </summary>
    private bool LimitCallBack(int uiid, bool open)
    {
        bool isOpen = true;
        if (!Global.Data.isCallBackRole)
        {
            isOpen = open;
        }
        else
        {
            System.DateTime now = Global.GetCorrectDateTime();
            long startTime = 0;
            long endTime = 0;
            if (uiid == (int)E_UIWindows_Type.E_FULI_CallBackShop)
            {
                startTime = CallBackShopData.StartTime;
                endTime = CallBackShopData.EndTime;
            }
            else if (uiid == (int)E_UIWindows_Type.E_FULI_CallBackGift)
            {
                startTime = CallBackGuideData.StartTime;
                endTime = CallBackGuideData.EndTime;
            }
            if (startTime > 0 && endTime > 0)
            {
                // The stored values are read as DateTime ticks, not as Unix seconds.
                System.DateTime sT = new System.DateTime(startTime);
                System.DateTime eT = new System.DateTime(endTime);
                if (now >= sT && now <= eT)
                {

                }
                else
                {
                    isOpen = false;
                }
            }
            else
            {
                isOpen = open;
            }
        }
        return isOpen;

    }

    /// <summary>
    /// Does nothing extra unless isUpdateShow is set. The click lock clears once the shared counter
    /// passes 0.5 s. The counter is not reset by a click, so the lock can clear sooner than 0.5 s
    /// after the click. Every full second, one second is subtracted and the activity state is
    /// re-checked.
    /// </summary>
    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);

        if (isUpdateShow)
        {
            deltaTotalTime += deltaTime;
            if (isBtnUnLock && deltaTotalTime > 0.5f)
            {
                isBtnUnLock = false;
            }
            if (deltaTotalTime > 1f)
            {
                deltaTotalTime -= 1;
                ActivityTabUpdate();
            }
        }
    }

    #endregion
}

/// <summary>
/// 每日签到数据
/// </summary>
public class FuLiPartEveryDayItemData
{
    /// <summary>
    /// Config id used by GetStaticData when it is called without an argument.
    /// </summary>
    public int ID;
    public int index;
    float dele;
    public DailySignItemState mState;
    public DailySignItemState MyState
    {
        get
        {
            return mState;
        }
        set
        {
            mState = value;
        }
    }
    /// <summary>
    /// With the default of -1, returns the config row for the stored ID. Any other value replaces
    /// ID first. Example: GetStaticData(5) sets ID to 5, and a later GetStaticData() also reads row
    /// 5.
    /// </summary>
    public FuLiMeiRiVO GetStaticData(int id = -1)
    {
        if (id == -1)
            id = ID;
        else
            ID = id;
        return ConfigVO<FuLiMeiRiVO>.Instance.GetData(id);
    }
}
/// <summary>
/// 每日签到累积领取数据
/// </summary>
public class FuLiPartEveryDayTotalItemData
{
    public int ID;
    public int index;
    public DailySignItemState mState;
    /// <summary>
    /// Same rule as the daily item: -1 reads the stored ID, and any other id overwrites it before
    /// the FuLiMeiRiTotalVO lookup.
    /// </summary>
    public FuLiMeiRiTotalVO GetStaticData(int id = -1)
    {
        if (id == -1)
            id = ID;
        else
            ID = id;
        return ConfigVO<FuLiMeiRiTotalVO>.Instance.GetData(id);
    }
}
