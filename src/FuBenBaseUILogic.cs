/*
 * Runs a full-screen window for picking FuBenVO entries. The static FuBenList gathers Simple
 * JuQingFuBen configs sorted by TabID, InitFuBenList puts one rotating item per entry on m_Circle,
 * and ProcessClickItem fixes baseFuBenID and fills the detail panel through InitFubenInfo. The
 * three Level tabs set curFuBenID to baseFuBenID plus 0, 1 or 2, and team mode sets it to plus 3;
 * the enter, team, auto-match and sweep handlers all read that field at click time. Static checks
 * compare config limits with Global role data and work without an open window. OnUILoadFinish sets
 * Instance and Close clears it, so UpdateFubenTimes only touches a window that is open.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using AldaRix.UIEngine;
using Server.Data;
using AldaRix.Common;
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine;



/// <summary>
/// Subclasses can retarget the window by overriding GetPrefabPath, GetFubenList, InitFuBenList,
/// ProcessClickItem and InitFubenInfo. The string constants below are child names looked up in the
/// loaded prefab.
/// </summary>
public class FuBenBaseUILogic : SelroRel
{
    #region Component define

    /// <summary>
    /// Head and Lock are also looked up inside each Level container, and Head is joined with a tab
    /// number at lookup time, so Head + 1 gives "Head1".
    /// </summary>
    protected const string Lock = "Lock";
    protected const string Head = "Head";
    protected const string LevelName = "LevelName";

    protected const string CloseBtn = "CloseBtn";
    protected const string TeamEnter = "TeamEnter";
    protected const string AutoSelect = "AutoSelect";
    protected const string SingleEnter = "SingleEnter";

    protected const string SingleBtn = "SingleBtn";
    protected const string TeamBtn = "TeamBtn";

    protected const string levelValue = "levelValue";
    protected const string fightValue = "fightValue";
    protected const string conditionValue = "conditionValue";
    protected const string RotateList = "RotateList";
    protected const string Circle = "Circle";
    protected const string FubenItem = "FubenItem";
    protected const string DragBackGround = "DragBackGround";
    protected const string Level1 = "Level1";
    protected const string Level2 = "Level2";
    protected const string Level3 = "Level3";
    protected const string FubenItemInfo = "FubenItemInfo";
    protected const string TitlePanel = "TitlePanel";
    protected const string Sprite = "Sprite";
    protected const string BtnPanel = "BtnPanel";
    protected const string FuBenJieMianXuanWo_effect = "FuBenJieMianXuanWo_effect";
    protected const string AwardList = "AwardList";
    protected const string AwardScrowView = "AwardScrowView";
    protected const string n_SingleEnterGroup = "SingleEnterGroup";
    protected const string n_TeamEnterGroup = "TeamEnterGroup";
    protected const string n_SweepOnceBtn = "SweepOnceBtn";
    protected const string n_SweepAllBtn = "SweepAllBtn";
    protected const string n_joinValue = "joinValue";
    protected const string n_costValue = "costValue";
    protected const string n_FuBenEnetr = "FubenEnter";
    protected const string n_SweepFuben = "SweepEnter";
    /// <summary>
    /// This uses the same child name as the Sprite constant. m_ActiveBtn is the TMButton found
    /// under that name, and its handler is attached only when one is found.
    /// </summary>
    protected const string n_ActiveBtn = "Sprite";
    #endregion Component define
    /// <summary>
    /// OnUILoadFinish assigns this and Close sets it back to null, so static code such as
    /// UpdateFubenTimes can test it for null to know whether a window is open.
    /// </summary>
    public static FuBenBaseUILogic _Instance = null;
    public static FuBenBaseUILogic Instance
    {
        get
        {
            return _Instance;
        }
        set
        {
            _Instance = value;
        }
    }

    public delegate void OnUpdateFuBenInfo();

    protected TMButton m_CloseBtn=null;
    protected TMButton m_TeamEnter = null;
    protected TMButton m_AutoSelect = null;
    protected TMButton m_SingleEnter = null;
    protected UISprite m_SingleBtn = null;
    protected UISprite m_TeamBtn = null;

    protected UILabel m_levelValue = null;
    protected UILabel m_fightValue = null;
    protected UILabel m_conditionValue = null;

    protected UILabel m_joinValue = null;
    protected UILabel m_costValue = null;
    protected GameObject m_RotateList = null;
    protected GameObject m_Circle = null;
    protected GameObject m_FubenItem = null;
    protected GameObject m_DragBackGround = null;
    protected GameObject m_Level1 = null;
    protected GameObject m_Level2 = null;
    protected GameObject m_Level3 = null;
    protected GameObject m_FubenItemInfo = null;
    protected GameObject m_TitlePanel = null;
    protected GameObject m_Sprite = null;
    protected GameObject m_BtnPanel = null;
    protected GameObject m_FuBenJieMianXuanWo_effect = null;
    protected UITable m_AwardList = null;
    protected UIScrollView m_AwardScrowView = null;
    protected GameObject m_SingleEnterGroup = null;
    protected GameObject m_TeamEnterGroup = null;
    protected TMButton m_SweepOnceBtn = null;
    protected TMButton m_SweepAllBtn = null;
    protected GameObject m_FuBenEnetr = null;
    protected TMButton m_ActiveBtn = null;
    protected TMButton m_SweepFuben = null;
    /// <summary>
    /// InitializeComponent caches this, while InitFuBenList and SetItemPosition fetch the
    /// RotateList component again.
    /// </summary>
    public RotateList RotateListInstance;

    private static ListView<FuBenVO> _FuBenList;
    public static ListView<FuBenVO> FuBenList
    {
        get
        {
            // The list is built on first access and then cached in a static field, so configs
            // loaded later are not picked up.
            if (null == _FuBenList)
            {
                _FuBenList = new ListView<FuBenVO>();
                DictionaryView<int, FuBenVO>.Enumerator cfgesorItr = ConfigVO<FuBenVO>.Instance.GetData().GetEnumerator();

                while (cfgesorItr.MoveNext())
                {
                    // An entry is kept only when its DifficultyType is Simple and its FuBenUse is
                    // JuQingFuBen. The harder difficulties are reached by ID offsets from these
                    // entries instead.
                    if (cfgesorItr.Current.Value.DifficultyType == (int)FubenDifficultyTypes.Simple
                        && cfgesorItr.Current.Value.FuBenUse == (int)FuBenUseTypes.JuQingFuBen)
                    {
                        _FuBenList.Add(cfgesorItr.Current.Value);
                    }
                }
                // The sort is ascending by TabID. For example, TabIDs 7 and 3 compare as 7 - 3 =
                // 4, so 3 comes first.
                _FuBenList.Sort((FuBenVO a, FuBenVO b) => { return a.TabID - b.TabID; });
            }

            return _FuBenList;
        }
    }
    /// <summary>
    /// Close sets this to null together with Instance.
    /// </summary>
    public OnUpdateFuBenInfo onUpdateFuBenInfo = null;
    //快速扫荡钻石消耗
    private int[] zuanshiNumber = null;

    /// <summary>
    /// Holds one wrapper GameObject per shown entry, in list order. The first child of each wrapper
    /// carries the FuBenItem component, and UpdateItemListAngle and UpdateFubenTimes reach it
    /// through GetChild(0).
    /// </summary>
    public ListView<GameObject> itemList = null;

    /// <summary>
    /// Holds the ring rotation in whole degrees. UpdateItemListAngle wraps it so that angles above
    /// 180 become negative; for example, 300 is stored as -60.
    /// </summary>
    public int LastAngle = 0;

    public bool IsOpenDlg = false;
    /// <summary>
    /// Holds the goods ID that a sweep uses up, parsed from FubenSweppGoods by InitInfo. It stays
    /// -1 when that parameter is empty or does not have the two-part form, and RefreshFubenInfo
    /// then leaves the cost line untouched.
    /// </summary>
    private int saoDangId = -1;
    /// <summary>
    /// Holds how many of that goods one sweep run needs; it stays 1 unless the config sets it.
    /// </summary>
    private int saoDangPerCount = 1;
    /// <summary>
    /// The item whose detail panel is open. ProcessClickItem collapses the previous item before
    /// replacing it, so only one item stays open at a time.
    /// </summary>
    public FuBenItem curItem = null;
    /// <summary>
    /// The ID of the clicked item. Tabs use baseFuBenID + 1 and + 2, and team mode uses + 3, so
    /// configs for one entry are expected at consecutive IDs.
    /// </summary>
    private int baseFuBenID;
    /// <summary>
    /// The ID behind the selected tab. The sweep, enter, team and auto-match handlers all read it
    /// when clicked.
    /// </summary>
    protected int curFuBenID;
    /// <summary>
    /// Holds one locked flag per Level tab, written by InitFubenState. Its length of 3 sets how
    /// many tabs that loop visits.
    /// </summary>
    private bool[] closeArr = new bool[3];

    /// <summary>
    /// Created on the first InitFubenInfo call and reused after that, with only its goods data
    /// swapped.
    /// </summary>
    private GoodsIcon saoDangIcon = null;

    /// <summary>
    /// Both limits must pass, and -1 means no limit. MinLevel must not exceed the role level, and
    /// TaskID must not exceed CompletedMainTaskID. Example: with MinLevel 30, TaskID -1 and level
    /// 35 the result is true; at level 25 it returns false before the task is checked.
    /// </summary>
    public static bool CheckGeRenBossOpen(FuBenVO fubenVo)
    {
        bool canOpen=true;
        //等级判断
        if (fubenVo.MinLevel != -1)
        {
            canOpen = fubenVo.MinLevel<=Global.Data.roleData.Level;
        }
        if (!canOpen)
        {
            return false;
        }

        //开启任务判断
        if (fubenVo.TaskID != -1)
        {
            canOpen = fubenVo.TaskID <= Global.Data.roleData.CompletedMainTaskID;
        }
        return canOpen;
    }

    /// <summary>
    /// 检查主主界面副本图标是否显示红点提示，用于外部调用
    /// </summary>
    public static bool CheckMainUIFuBenTiShi()
    {
        // Returns true at the first entry that passes CheckGeRenBossOpen but has no FuBenData yet.
        // It returns false when every open entry already has data or when no entry is open.
        for (int i = 0; i < FuBenList.Count; i++)
        {
            //首先这个副本得是开启的
            if (CheckGeRenBossOpen(FuBenList[i]))
            {
                FuBenVO tmpVo = FuBenList[i];
                FuBenData fbData = Global.GetFuBenData(tmpVo.ID); 
                //是否从来没打过这个副本
                if (fbData == null)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Sets the full-screen flag and closes an instance that is already open, which clears Instance
    /// and the callback. It then loads the prefab from GetPrefabPath and opens the form.
    /// </summary>
    public override void Open()
    {
        m_bIsFullScreenUI = true;
        if (isOpen())
        {
            Close();
        }
        base.Open();
        LoadUIByPath(GetPrefabPath());
        OpenForm();
    }

    /// <summary>
    /// A subclass can override this to load another prefab that uses the same child names.
    /// </summary>
    protected virtual string GetPrefabPath()
    {
        return UIConst.UI_NEW_FUBEN_BASE_PATH;
    }

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_BaseFuBenUIlogic;
    }

    /// <summary>
    /// Binds every named child to its field. The close handler sets IsOnClose and closes through
    /// the public UI. If the left panel is open and has a close delegate, it resets that panel's
    /// delay and calls the delegate; it then closes this window and reports the hide to TMUITool. A
    /// background click collapses any open item and turns dragging back on. The active button opens
    /// its window unless FuLiTabVO 415 exists with a Switch of 0 or less, or function 64 is
    /// forbidden. Renderers under m_Sprite draw behind its widget, the effect renderer draws in
    /// front, and RotateListInstance is cached.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);
        m_CloseBtn = GetTMButton(CloseBtn);
        m_TeamEnter = GetTMButton(TeamEnter);
        m_AutoSelect = GetTMButton(AutoSelect);
        m_SingleEnter = GetTMButton(SingleEnter);
        m_SingleBtn = GetSprite(SingleBtn);
        m_TeamBtn = GetSprite(TeamBtn);
        m_levelValue = GetLabel(levelValue);
        m_fightValue = GetLabel(fightValue);
        m_costValue = GetLabel(n_costValue);
        m_joinValue = GetLabel(n_joinValue);
        m_conditionValue = GetLabel(conditionValue);
        m_RotateList = GetGameObject(RotateList);
        m_Circle = GetGameObject(Circle);
        m_FubenItem = GetGameObject(FubenItem);
        m_DragBackGround = GetGameObject(DragBackGround);
        m_Level1 = GetGameObject(Level1);
        m_Level2 = GetGameObject(Level2);
        m_Level3 = GetGameObject(Level3);
        m_FubenItemInfo = GetGameObject(FubenItemInfo);
        m_TitlePanel = GetGameObject(TitlePanel);
        m_Sprite = GetGameObject(Sprite);
        m_BtnPanel = GetGameObject(BtnPanel);
        m_FuBenJieMianXuanWo_effect = GetGameObject(FuBenJieMianXuanWo_effect);
        m_AwardList = GetTable(AwardList);
        m_AwardScrowView = GetUIScrollView(AwardScrowView);
        m_SingleEnterGroup = GetGameObject(n_SingleEnterGroup);
        m_TeamEnterGroup = GetGameObject(n_TeamEnterGroup);
        m_SweepOnceBtn = GetTMButton(n_SweepOnceBtn);
        m_SweepAllBtn = GetTMButton(n_SweepAllBtn);
        m_FuBenEnetr = GetGameObject(n_FuBenEnetr);
        m_ActiveBtn = GetTMButton(n_ActiveBtn);
        m_SweepFuben = GetTMButton(n_SweepFuben);

        m_CloseBtn.AudioName = UIAudioName.CloseWin;
        m_CloseBtn.MouseLeftButtonUp = (ButtonUpEventHandler)delegate(GameObject e)
        {
            IsOnClose = true;
            CloseByPublicUI(null);
            if (GameUIFrameLogic.GetInstance().m_iPublicNewLeftUILogic!=null && GameUIFrameLogic.GetInstance().m_iPublicNewLeftUILogic.bIsOpen
                && GameUIFrameLogic.GetInstance().m_iPublicNewLeftUILogic.CloseByPublicUIDelegate != null)
            {
                GameUIFrameLogic.GetInstance().m_iPublicNewLeftUILogic.ResetDelay();
                GameUIFrameLogic.GetInstance().m_iPublicNewLeftUILogic.CloseByPublicUIDelegate(E_UIWindows_Type.E_UIWindows_PublicUI);
            }
            Close();
                          
            TMUITool.UI(this.UIWinowsType(), false, false, true, true);
            return;
        };

        UIEventListener.Get(m_DragBackGround).onClick = (UIEventListener.VoidDelegate)delegate(GameObject obj)
        {
            if (null != curItem)
            {
                CloseFuBenItem();
            }
            m_DragBackGround.GetComponent<DragComponent>().enabled = true;
        };
        if (m_ActiveBtn!=null)
        {
            m_ActiveBtn.MouseLeftButtonUp = (ButtonUpEventHandler)delegate(GameObject e)
            {
                FuLiTabVO cfg = ConfigVO<FuLiTabVO>.Instance.GetData(415);
                if (cfg != null && cfg.Switch <= 0)
                {
                    Super.HintMainText(Localization.Get("STR_GONGNENGSHANGWEIKAIQI3444"));
                    return;
                }

                //权限判断
                if (Global.IsForbidFun(64, false))
                {
                    Super.HintMainText(Localization.Get("STR_GONGNENGSHANGWEIKAIQI3444"));
                    return;
                }

                TMUITool.UI(E_UIWindows_Type.E_UIWindow_FuLiPartYueKa, true, true, true, true);
                return;
            };
        }

        Renderer[] spriteArr = m_Sprite.GetComponentsInChildren<Renderer>();
        UIWidget back = m_Sprite.GetComponent<UIWidget>();
        for (int i = 0; i < spriteArr.Length; i++)
        {
            TMUIRendererWidget tmpWidget = spriteArr[i].transform.gameObject.AddComponent<TMUIRendererWidget>();
            tmpWidget.queue = TMUIRendererQueue.BehindWidget;
            tmpWidget.backWidget = back;
        }

        TMUIRendererWidget frontWdiget = m_FuBenJieMianXuanWo_effect.GetComponentInChildren<TMUIRendererWidget>();
        if (null!=frontWdiget)
        {
            frontWdiget.queue = TMUIRendererQueue.InFrontOfWidget;
        }

        RotateListInstance = m_RotateList.GetComponent<RotateList>();
    }
    /// <summary>
    /// Publishes Instance, then parses the sweep cost config before any handler can use saoDangId
    /// or zuanshiNumber. It then wires the buttons, builds the item ring and plays the title
    /// animation.
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        Instance = this;

        InitInfo();

        // These lambdas pass curFuBenID as it is at click time, so they follow whichever tab is
        // selected.
        m_SweepOnceBtn.MouseLeftButtonUp = (ButtonUpEventHandler)delegate(GameObject s)
        {
            SweepHandler(curFuBenID, SweepType.Once);
        };
        m_SweepAllBtn.MouseLeftButtonUp = (ButtonUpEventHandler)delegate(GameObject s)
        {
            SweepHandler(curFuBenID, SweepType.All);
        };

        m_SingleEnter.MouseLeftButtonUp = (ButtonUpEventHandler)delegate(GameObject s)
        {
            SelroRel tmp = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_FuLiPartYueKa);
            if (null!=tmp)
            {
                if (!tmp.isOpen())
                {
                    tmp.Close();
                }
            }
            EnterGame();
        };

        m_TeamEnter.MouseLeftButtonUp = (ButtonUpEventHandler)delegate(GameObject s)
        {
            TeamEnterGame();
        };

        m_AutoSelect.MouseLeftButtonUp = (ButtonUpEventHandler)delegate(GameObject s)
        {
            AutoSelectEnter();
        };

        // Both tab sprites start hidden. Clicking one swaps the two sprite names to mark it as
        // chosen, then switches the panel between team mode and single mode.
        m_TeamBtn.gameObject.SetActive(false);
        UIEventListener.Get(m_TeamBtn.gameObject).onClick = (UIEventListener.VoidDelegate)delegate(GameObject obj)
        {
            TMTools.PlaySoundAudio(42);

            m_TeamBtn.spriteName = "2JiYeQian_01";
            m_SingleBtn.spriteName = "2JiYeQian_02";
            ProcessTeamState();
        };

        m_SingleBtn.gameObject.SetActive(false);
        UIEventListener.Get(m_SingleBtn.gameObject).onClick = (UIEventListener.VoidDelegate)delegate(GameObject obj)
        {
            TMTools.PlaySoundAudio(42);
            m_TeamBtn.spriteName = "2JiYeQian_02";
            m_SingleBtn.spriteName = "2JiYeQian_01";
            ProcessSingleState();
        };
        // Fills itemList and sets the ring's starting index.
        InitFuBenList();

        m_TitlePanel.GetComponent<Animation>().Play("FuBenJiaZai");

        RalroTia.RalroTiaManager.Instance.PlaySound("INTERFACE_Window_OpenInstance", 1f, 0f, false);

        // When the left public panel is open, its WindowDepth is set to 5000.
        if (GameUIFrameLogic.GetInstance().m_iPublicNewLeftUILogic != null && GameUIFrameLogic.GetInstance().m_iPublicNewLeftUILogic.isOpen())
        {
            GameUIFrameLogic.GetInstance().m_iPublicNewLeftUILogic.WindowDepth = 5000;
        }
    }

    /// <summary>
    /// 产品修改消耗物品扫荡初始化
    /// </summary>
    private void InitInfo()
    {
        // FubenSwepp is read as a comma-separated int array, and SweepHandler uses only element 0,
        // as the price of each missing goods.
        zuanshiNumber = ConfigSystemParam.GetSystemParamIntArrayByName("FubenSwepp", ',');
        string saoDangCfg = ConfigSystemParam.GetSystemParamByName("FubenSweppGoods", true);
        if (!string.IsNullOrEmpty(saoDangCfg))
        {
            // FubenSweppGoods is expected as id,count segments separated by '|'. Only the first
            // segment is read, and it must split into exactly two comma parts or the defaults
            // stay. Any non-numeric part makes int.Parse throw.
            string[] cfgArr = saoDangCfg.Split('|');
            if (cfgArr != null && cfgArr.Length > 0)
            {
                string goodsCfg = cfgArr[0];
                if (!string.IsNullOrEmpty(goodsCfg))
                {
                    string[] goodsArr = goodsCfg.Split(',');
                    if (goodsArr != null && goodsArr.Length == 2)
                    {
                        saoDangId = int.Parse(goodsArr[0]);
                        saoDangPerCount = int.Parse(goodsArr[1]);
                    }
                }
            }
        }
    }
   

    /// <summary>
    /// Clears Instance and the callback before base.Close, so UpdateFubenTimes stops refreshing
    /// this window.
    /// </summary>
    public override void Close()
    {
        Instance = null;

        onUpdateFuBenInfo = null;
        base.Close();
    }

    /// <summary>
    /// A subclass can return another list here to fill the ring. The static checks and
    /// SetItemPosition still read FuBenList.
    /// </summary>
    protected virtual ListView<FuBenVO> GetFubenList()
    {
        return FuBenList;
    }
    #region 初始化副本列表

    /// <summary>
    /// Creates one wrapper per Simple entry under m_Circle, named by ID, with a clone of
    /// m_FubenItem inside, then chooses the starting index for the ring.
    /// </summary>
    protected virtual void InitFuBenList()
    {
        ListView<FuBenVO> tmpFuBenList = GetFubenList();
        ListView<FuBenVO>.Enumerator cfgesorItr = tmpFuBenList.GetEnumerator();

        itemList = new ListView<GameObject>();
        // Acts as an empty template, so each wrapper that NGUITools.AddChild creates starts bare.
        GameObject itemTmp = new GameObject();
        int count = 0;
        int currentIndex = 0;
        int lastBossId = 0;
        while (cfgesorItr.MoveNext())
        {
            if (cfgesorItr.Current.DifficultyType == (int)FubenDifficultyTypes.Simple)
            {
                // Falls back to the first entry, so the lookup after the loop has an ID even when
                // the role has no FuBenData at all.
                if (count == 0)
                {
                    lastBossId = cfgesorItr.Current.ID;
                }
                // Later entries that have data overwrite earlier ones, so the loop ends on the
                // last entry played. Example: if entries 0 and 2 of five have data, currentIndex
                // ends at 2.
                if (Global.GetFuBenData(cfgesorItr.Current.ID) != null)
                {
                    currentIndex = count;
                    lastBossId = cfgesorItr.Current.ID;
                }
                count++;
                GameObject _itemObj = NGUITools.AddChild(m_Circle, itemTmp);
                _itemObj.name = cfgesorItr.Current.ID.ToString();
                itemList.Add(_itemObj);
                GameObject _item = NGUITools.AddChild(_itemObj, m_FubenItem);
                FuBenItem itemBase = _item.GetComponent<FuBenItem>();
                if (null != itemBase)
                {
                    // count has already been incremented, so the drag widgets are named
                    // 1_DragWidget, 2_DragWidget and so on, in list order.
                    itemBase.m_DragWidget.name = count + "_DragWidget";
                    itemBase.depth = m_FubenItem.GetComponent<UIPanel>().depth;
                }
                _item.SetActive(true);
                _item.GetComponent<FuBenItem>().UpdateFubenInfo();
            }
        }

        FuBenVO fubenVo = ConfigVO<FuBenVO>.Instance.GetData(lastBossId);
        FuBenData fbData = Global.GetFuBenData(fubenVo.ID);
        // Moves one entry forward once the last played entry reaches data Level 3. Example: at
        // currentIndex 2 of five, entry 3 is tested with IsFubenOpen, and the ring starts at 3 if
        // it is open or stays at 2 if not.
        if (null != fbData && fbData.Level >= 3)
        {
            if (currentIndex + 1 < tmpFuBenList.Count)
            {
                fubenVo = tmpFuBenList[currentIndex + 1];
                if (fubenVo != null)
                {
                    lastBossId = fubenVo.ID;
                    if (IsFubenOpen(lastBossId))
                    {
                        currentIndex = currentIndex + 1;
                    }
                }
            }
        }
        RotateList rotateList = m_RotateList.GetComponent<RotateList>();
        rotateList.SetItemPosition(itemList, currentIndex);
    }

    /// <summary>
    /// Looks up fubenID in FuBenList and turns the ring to that index. An ID that is not found
    /// leaves the ring as it is.
    /// </summary>
    public void SetItemPosition(int fubenID)
    {
        bool isFind = false;
        int i = 0;
        for (i = 0; i < FuBenList.Count; i++)
        {
            if (FuBenList[i].ID == fubenID)
            {
                isFind = true;
                break;
            }
        }
        if (isFind)
        {
            RotateList rotateList = m_RotateList.GetComponent<RotateList>();
            rotateList.SetItemPosition(itemList, i);
        }
    }

    public void SetItemListVisible()
    {
        for (int i = 0; i < itemList.Count; i++)
        {
            itemList[i].SetActive(true);
        }
    }

    /// <summary>
    /// Turns each wrapper the opposite way by the ring angle, so it cancels the ring's z rotation,
    /// then has each FuBenItem refresh its state. Example: a ring at 300 degrees becomes -60,
    /// LastAngle is set to -60, and each wrapper gets z = 60.
    /// </summary>
    public void UpdateItemListAngle()
    {
        Vector3 circleAngles = m_Circle.transform.localEulerAngles;
        if (circleAngles.z > 180)
        {
            circleAngles.z -= 360;
        }
        LastAngle = Mathf.RoundToInt(circleAngles.z);

        if (itemList != null)
        {
            ListView<GameObject>.Enumerator itemItr = itemList.GetEnumerator();
            circleAngles = Vector3.zero - circleAngles;
            while (itemItr.MoveNext())
            {
                itemItr.Current.transform.localEulerAngles = circleAngles;
                itemItr.Current.transform.GetChild(0).GetComponent<FuBenItem>().HandleItemState();
            }
        }       
    }

    #endregion 初始化副本列表
   /// <summary>
   /// Once sends one run. All sends every entry that is left, computed as EnterNumber minus the
   /// entries already used.
   /// </summary>
   public enum SweepType
    {
        Once,
        All
    }
    /// <summary>
    ///  扫荡
    /// </summary>
    /// <param name="fubenID"></param>
    public void SweepHandler(int fubenID , SweepType type)
   {
       // The guards run in this order: the forbid flag, the cross-server map check, the config
       // lookup, the cleared and open checks, and then the remaining entries.
       if (Global.IsForbidFun((int)ForbidFunID.FuBenTongYong, true))
       {
           return;
       }

       if (Global.isKuaFuMap())
       {
           Super.HintMainText(Localization.Get("STR_CHUYUSHENYUANSHIJIE2626"));
           return;
       }

       FuBenVO fubenVO = FuBenVO.GetFuBenVOById(fubenID);
       if (fubenVO == null)
       {
           MUDebug.LogError("找不到的fuben id=" + fubenID);
           return;
       }
       bool isComplete = true;
       FuBenData tmpFubenData = Global.GetFuBenData((int)fubenID);
       if (tmpFubenData == null)
       {
           isComplete = false;
       }
       // A sweep is refused when there is no FuBenData, or when IsFubenOpen or
       // IsGeRenBossFubenOpen fails. Configs with TabID 100 or 101 skip this refusal.
       if (!isComplete || !IsFubenOpen(fubenVO.ID) || !IsGeRenBossFubenOpen(fubenID))
        {
            if (fubenVO.TabID != 100 && fubenVO.TabID != 101)
            {
                Super.HintMainText(Localization.Get("STR_WEITONGGUANGAIFUBEN4090"));
                return;
            }          
        }


       // Example: EnterNumber 3 with 1 used leaves restTime 2, so Once sweeps 1 run and All sweeps
       // 2.
       int restTime = (int)fubenVO.EnterNumber - GetEnterTime(fubenVO.ID);
       //还剩的次数小于等于0说明没次数了
       if (restTime <= 0)
       {
           Super.HintMainText(Localization.Get("STR_JINRICISHUYIYONG5443"));
           return;
       }
       int sweepTimes = 0;
       switch(type)
       {
           case SweepType.Once:
               sweepTimes = 1;
               break;
           case SweepType.All:
               sweepTimes = restTime;
               break;
       }
       // When the VIPSweep feature is open and not forbidden, and role param index 28 is positive,
       // the request goes straight to the server with no goods cost and no confirmation.
       if (GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.VIPSweep, false, false) && !Global.IsForbidFun((int)ForbidFunID.VIPSweep, false) 
          && Global.Data.roleData.RoleCommonUseIntPamams[28] > 0)
       {
           GameInstance.Game.SpriteSaoDangFuBen(fubenVO.MapCode, fubenID, 0, sweepTimes);
       }
       else
       {
           GoodVO swGood = ConfigVO<GoodVO>.Instance.GetData(saoDangId);
           if(swGood == null)
           {
               MUDebug.LogError("goods.xml中不存在的物品ID=" + saoDangId);
               return;
           }

           // remainCount is the goods owned minus sweepTimes * saoDangPerCount. Example: owning 5
           // with 2 runs at 2 each leaves 1, so the confirm box shows a cost of 4 goods.
           int totallCount = GoodsManager.GetTotalGoodsCountByID(saoDangId);
           int remainCount = totallCount - sweepTimes*saoDangPerCount;
           if (remainCount >= 0)
           {
               //弹框确认消耗
               TMUITool.MessageBox(string.Format(Localization.Get("STR_SHIFOUXIAOHAO5444"), swGood.Title, sweepTimes * saoDangPerCount), (sender) =>
                                       {
                                           GameInstance.Game.SpriteSaoDangFuBen(fubenVO.MapCode, fubenID, 0, sweepTimes);
                                       });
           }
           else
           {
               // Any shortfall is priced at zuanshiNumber[0] per missing goods. Example: owning 1
               // against a need of 4 gives remainCount -3, so cost is 3 times that price.
               int cost = Mathf.Abs(remainCount) * zuanshiNumber[0];
               string tempString = Global.GetLang(string.Format(Localization.Get("STR_NINDANGQIANBUZUSHI5445"), swGood.Title, UIHelper.getBindYuanBaoName()));
               //弹框确认消耗
               TMUITool.MessageBoxCanSelect(tempString,
                                           (key) =>
                                           {
                                               // needMoney is the part of cost that Gold does not
                                               // cover. When it is positive, a second box offers to
                                               // pay it from UserMoney. If UserMoney is also short,
                                               // the guide window opens, and its callback closes
                                               // this window.
                                               int needMoney = cost - Global.Data.roleData.Gold;
                                               if (needMoney > 0)
                                               {
                                                   string info = Global.GetLang(string.Format(Localization.Get("STR_NINDANGQIANBUZUSHI5446"), UIHelper.getBindYuanBaoName()));
                                                   TMUITool.MessageBoxCanSelect(info, (s) =>
                                                                                      {
                                                                                          if (Global.Data.roleData.UserMoney < needMoney)
                                                                                          {
                                                                                              Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedYuanBao, (object tmp, DPSelectedItemEventArgs e) =>
                                                                                              {
                                                                                                  Close();
                                                                                                  CloseByPublicUI(null);
                                                                                              }, string.Empty, string.Empty);
                                                                                          }
                                                                                          else
                                                                                          {
                                                                                              GameInstance.Game.SpriteSaoDangFuBen(fubenVO.MapCode, fubenID, 0, sweepTimes);
                                                                                          }
                                                                                      }, null, MsgBoxUILogic.MsgBoxBtnType.IsSweep, 40, needMoney);
                                               }
                                               else
                                               {
                                                   GameInstance.Game.SpriteSaoDangFuBen(fubenVO.MapCode, fubenID, 0, sweepTimes);
                                               }
                                           }, null, MsgBoxUILogic.MsgBoxBtnType.IsSweep, 50, cost);
           }
       }
   }


    /// <summary>
    /// 单人匹配索敌
    /// </summary>
    public void EnterGame()
    {
        #region 客户端判断发送消息给GS

        // The checks stop at the first failure and show a hint. The order is the forbid flag, the
        // cross-server map, the minimum level, entries used against EnterNumber, and then
        // IsGeRenBossFubenOpen, whose hint starts with the config's Describe text.
        if (Global.IsForbidFun((int)ForbidFunID.FuBenTongYong, true))
        {
            return;
        }

        //是否跨服
        if (Global.isKuaFuMap())
        {
            Super.HintMainText(Localization.Get("STR_CHUYUSHENYUANSHIJIE2626"));
            return;
        }
        
        FuBenVO fubenVO = ConfigVO<FuBenVO>.Instance.GetData(curFuBenID);
        if (fubenVO.MinLevel > Global.Data.roleData.Level)
        {
            Super.HintMainText(Localization.Get("STR_NINDEDENGJIBUZU5447"));
            return;
        }
        if (fubenVO.EnterNumber <= GetEnterTime(fubenVO.ID))
        {
            Super.HintMainText(Localization.Get("STR_JINRICISHUYIYONG5448"));
            return;
        }
        if (!IsGeRenBossFubenOpen(curFuBenID))
        {
            Super.HintMainText(fubenVO.Describe + Localization.Get("STR_HOUKAIQI5449"));
            return;
        }

        GameInstance.Game.SpriteEnterFuBen(fubenVO.ID, true);
        #endregion
    }
    /// <summary>
    /// 检查自己是否已经在队伍里
    /// </summary>
    /// <returns></returns>
    private bool CheckIsInOtherTeam()
    {
        // Returns true exactly when CurrentCopyTeamData is not null.
        bool bRetOutPut = true;
        if (null != Global.Data.CurrentCopyTeamData)//copyteam：null才是没组队
        {
            bRetOutPut = true;
        }
        else
        {
            bRetOutPut = false;
        }

        return bRetOutPut;
    }

    /// <summary>
    /// 组队匹配索敌
    /// </summary>
    private void TeamEnterGame()
    {
        //是否跨服
        if (Global.isKuaFuMap())
        {
            Super.HintMainText(Localization.Get("STR_CHUYUSHENYUANSHIJIE2626"));
            return;
        }

        // Unlike EnterGame, this method has no forbid check and tests the entry count before the
        // level.
        FuBenVO fubenVO = ConfigVO<FuBenVO>.Instance.GetData(curFuBenID);
        if (fubenVO.EnterNumber <= GetEnterTime(fubenVO.ID))
        {
            Super.HintMainText(Localization.Get("STR_JINRICISHUYIYONG5448"));
            return;
        }
        if (fubenVO.MinLevel > Global.Data.roleData.Level)
        {
            Super.HintMainText(Localization.Get("STR_DENGJIBUZUWUFA5450"));
            return;
        }

        // Outside a Normal scene class, team entry is blocked unless the system param
        // normalmapteamlimit equals 1.
        if (Global.GetMapSceneUIClass(-1) !=SceneUIClasses.Normal
            && ConfigSystemParam.GetSystemParamIntByName("normalmapteamlimit") != 1)
        {
            Super.HintMainText(Localization.Get("STR_FEIYEWAIDITUBU280"));
            return;
        }

        TeamUIManager.TeamEnterHandlerByFubenID(fubenVO.ID);
    }
    /// <summary>
    /// Runs the same cross-server, entry-count and level checks as TeamEnterGame, without the scene
    /// check, then passes the ID to TeamUIManager's auto-match.
    /// </summary>
    private void AutoSelectEnter()
    {
        #region 匹配前做客户端判断

        //是否跨服
        if (Global.isKuaFuMap())
        {
            Super.HintMainText(Localization.Get("STR_CHUYUSHENYUANSHIJIE2626"));
            return;
        }

        FuBenVO fubenVO = ConfigVO<FuBenVO>.Instance.GetData(curFuBenID);
        if (fubenVO.EnterNumber <= GetEnterTime(fubenVO.ID))
        {
            Super.HintMainText(Localization.Get("STR_JINRICISHUYIYONG5448"));
            return;
        }
        if (fubenVO.MinLevel > Global.Data.roleData.Level)
        {
            Super.HintMainText(Localization.Get("STR_DENGJIBUZUWUFA5450"));
            return;
        }

        #endregion

        TeamUIManager.AutoMatchHandlerByFuBenID(fubenVO.ID);
    }

    /// <summary>
    /// 点击副本Item
    /// </summary>
    /// <param name="go"></param>
    public virtual void ProcessClickItem(FuBenItem go)
    {
        // Dragging stays off while the detail panel is open. CloseFuBenItem and the background
        // click turn it back on.
        m_DragBackGround.GetComponent<DragComponent>().enabled = false;

        if (null != curItem && curItem.OpenItem)
        {
            curItem.CloseItem();
        }
        curItem = go;
        // The panel always opens on tab 0 in single mode: curFuBenID equals baseFuBenID and
        // InitFubenState recomputes the locks for all three tabs.
        baseFuBenID = curItem.FuBenID;
        curFuBenID = baseFuBenID;
        m_FubenItemInfo.gameObject.SetActive(true);
        m_TeamBtn.spriteName = "2JiYeQian_02";
        m_SingleBtn.spriteName = "2JiYeQian_01";
        InitFubenState();
        // Runs as a coroutine that yields once before it sets the toggle.
        StartCoroutine(SetToggleState(), "FuBenBaseUILogic.SetToggleState", false);
        InitFubenInfo(0);
        SetLevelState(true);
        m_TeamEnterGroup.SetActive(false);
        m_SingleEnterGroup.SetActive(true); 
    }

    /// <summary>
    /// After one yield, clears the toggle group of Head1 inside Level1 and turns Head1 on. It stops
    /// quietly if Level1 is not found.
    /// </summary>
    private IEnumerator SetToggleState()
    {
        yield return 1;
        GameObject tmp = GetGameObject(string.Format("Level{0}", 1), aTmUIPanel.gameObject);
        if (null == tmp)
        {
            yield break;
        }
        UIToggle toggle = GetSprite(Head + 1, tmp).GetComponent<UIToggle>();
        UIToggle.ClearAllState(toggle.group);
        toggle.value = true;
        yield break;
    }

    /// <summary>
    /// 关闭fubenItem
    /// </summary>
    public void CloseFuBenItem()
    {
        // Hides the panel, collapses the open item if there is one, turns dragging back on and
        // hides both tab sprites. It also works when curItem is null.
        m_FubenItemInfo.gameObject.SetActive(false);
        if (null != curItem)
        {
            curItem.CloseItem();
        }
        m_DragBackGround.GetComponent<DragComponent>().enabled = true;
        m_SingleBtn.gameObject.SetActive(false);
        m_TeamBtn.gameObject.SetActive(false);
    }

    /// <summary>
    /// 切换到组队状态
    /// </summary>
    public void ProcessTeamState()
    {
        // Team mode always shows index 3, which is baseFuBenID + 3. It hides the Level tabs and
        // refreshes the auto-match label for that ID.
        InitFubenInfo(3);
        m_SingleEnterGroup.SetActive(false);
        m_TeamEnterGroup.SetActive(true);
        SetLevelState(false);
        RefreshMatchState();
    }
    /// <summary>
    /// 切换到单人状态
    /// </summary>
    public void ProcessSingleState()
    {
        // Goes back to tab 0 and sets the Head1 toggle directly, without clearing its group as
        // SetToggleState does.
        SetLevelState(true);
        GameObject lv = GetGameObject(string.Format("Level{0}", 1), aTmUIPanel.gameObject);
        GetSprite(Head + 1, lv).GetComponent<UIToggle>().value = true;

        InitFubenInfo(0);
        m_SingleEnterGroup.SetActive(true);
        m_TeamEnterGroup.SetActive(false);
    }

    /// <summary>
    /// 初始化fubenitem左侧按钮状态
    /// </summary>
    private void InitFubenState()
    {  
        // Tab 0 is locked when its TaskID exceeds CompletedMainTaskID or when the role level is
        // below MinLevel. Tabs 1 and 2 look up curFuBenID + i and are locked when that ID has no
        // FuBenData, when its data Level + 1 is below its DifficultyType, or when the task rule
        // fails.
        for (int i = 0; i < closeArr.Length; i++)
        {
            GameObject com = GetGameObject(string.Format("Level{0}", i + 1), aTmUIPanel.gameObject);
            bool boo = false;
            if (i == 0)
            {
                FuBenVO fubenVO = ConfigVO<FuBenVO>.Instance.GetData(curFuBenID);
                boo = fubenVO.TaskID > Global.Data.roleData.CompletedMainTaskID || Global.Data.roleData.Level < fubenVO.MinLevel;
                UISprite sp = GetSprite(Head + 1, com);
                if (null != sp)
                {
                    TMButton tmpBtn = sp.GetComponent<TMButton>();
                    if (null != tmpBtn)
                    {
                        tmpBtn.isEnabled = !boo;
                        // Assigning with = replaces the previous handler, so calling this again
                        // does not stack clicks.
                        tmpBtn.MouseLeftButtonUp = (ButtonUpEventHandler)delegate(GameObject obj)
                        {
                            TMTools.PlaySoundAudio(42);
                            InitFubenInfo(0);
                        };
                    }
                }
            }
            else
            {
                FuBenVO fubenVO = ConfigVO<FuBenVO>.Instance.GetData(curFuBenID + i);
                if (fubenVO == null)
                {
                    // A missing config skips that tab completely, so its Lock sprite and its
                    // closeArr entry keep their earlier values.
                    continue;
                }
                FuBenData fbData = Global.GetFuBenData((int)fubenVO.ID);
                // Example: a config with DifficultyType 2 and data Level 0 gives 0 + 1 < 2, so the
                // tab is locked; data Level 1 unlocks it.
                boo = fbData == null
                    || fbData.Level + 1 < fubenVO.DifficultyType
                    || fubenVO.TaskID > Global.Data.roleData.CompletedMainTaskID;
                if (i == 1)
                {
                    UISprite sp = GetSprite(Head + 2, com);
                    if (null != sp)
                    {
                        TMButton tmpBtn = sp.GetComponent<TMButton>();
                        if (null != tmpBtn)
                        {
                            tmpBtn.isEnabled = !boo;
                            tmpBtn.MouseLeftButtonUp = (ButtonUpEventHandler)delegate(GameObject obj)
                            {
                                TMTools.PlaySoundAudio(42);
                                InitFubenInfo(1);
                            };
                        }
                    }
                }
                else
                {
                    UISprite sp = GetSprite(Head + 3, com);
                    if (null != sp)
                    {
                        TMButton tmpBtn = sp.GetComponent<TMButton>();
                        if (null != tmpBtn)
                        {
                            tmpBtn.isEnabled = !boo;
                            tmpBtn.MouseLeftButtonUp = (ButtonUpEventHandler)delegate(GameObject obj)
                            {
                                TMTools.PlaySoundAudio(42);
                                InitFubenInfo(2);
                            };
                        }
                    }
                }
            }
           
            // The Lock sprite is shown exactly when the tab is locked, and closeArr keeps the same
            // flag.
            GetSprite(Lock, com).gameObject.SetActive(boo);
            closeArr[i] = boo;
        }
    }

    /// <summary>
    /// A lighter refresh called by UpdateFubenTimes. It rewrites only the entry counter and the
    /// cost text for curFuBenID, and leaves the icon and rewards as they are.
    /// </summary>
    public void RefreshFubenInfo()
    {
        FuBenVO fubenVO = ConfigVO<FuBenVO>.Instance.GetData(curFuBenID);
        if (fubenVO == null)
        {
            return;
        }
        // The text is a color tag, the used count, '/', the limit and '[-]'. Example: 2 of 3 used
        // shows in white and 3 of 3 in red.
        m_joinValue.text = string.Format("{0}{1}/{2}[-]",
           GetEnterTime(fubenVO.ID) < fubenVO.EnterNumber ? UIConst.NewUI_Str_White : UIConst.NewUI_Str_Red, GetEnterTime(fubenVO.ID), fubenVO.EnterNumber);

       // The cost text has three cases. When role param index 28 is not positive, it shows the
       // goods need, using one key when short and another when enough, plus a note, and shows the
       // active button. When the VIPSweep feature is open and allowed, a feature note replaces the
       // cost. Otherwise it shows only the goods need.
       if (saoDangId >= 0)
       {
           int totalCount = GoodsManager.GetTotalGoodsCountByID(saoDangId);
           //权限判断
           if (Global.Data.roleData.RoleCommonUseIntPamams[28] <= 0)
           {
               m_costValue.text = totalCount < saoDangPerCount
                                      ? (Localization.Get("STR_SAODANGQUAN5452") + saoDangPerCount + "[-]")
                                      : (Localization.Get("STR_SAODANGQUAN5451") + saoDangPerCount);
               m_costValue.text = m_costValue.text + "[cea76b](" + Localization.Get("STR_SHIYONGZUNGUIFULI324") + ")[-]";
               m_ActiveBtn.gameObject.SetActive(true);
           }
           else if (GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.VIPSweep, false, false) && !Global.IsForbidFun((int)ForbidFunID.VIPSweep, false))
           {
               m_ActiveBtn.gameObject.SetActive(false);
               m_costValue.text = "[cea76b]" + Localization.Get("STR_ZUNGUIFULITEQUAN325") + "[-]";
           }
           else
           {
               m_costValue.text = totalCount < saoDangPerCount
                                      ? (Localization.Get("STR_SAODANGQUAN5452") + saoDangPerCount + "[-]")
                                      : (Localization.Get("STR_SAODANGQUAN5451") + saoDangPerCount);
               m_ActiveBtn.gameObject.SetActive(false);
           }
       }
    }

    /// <summary>
    /// 初始化fubenItem信息
    /// </summary>
    protected virtual void InitFubenInfo(int idx)
    {
        // Indexes 0 to 2 come from the Level tabs and 3 from team mode. Every field below is
        // rebuilt from that config.
        curFuBenID = baseFuBenID + idx;
        FuBenVO fubenVO = ConfigVO<FuBenVO>.Instance.GetData(curFuBenID);
        // The team and auto-match buttons are enabled only for Nightmare configs that also pass
        // IsTeamOpen.
        if (fubenVO.DifficultyType == (int)FubenDifficultyTypes.Nightmare && IsTeamOpen(curFuBenID))
        {
            m_TeamEnter.isEnabled = true;
            m_AutoSelect.isEnabled = true;
        }
        else
        {
            m_TeamEnter.isEnabled = false;
            m_AutoSelect.isEnabled = false;
        }
        m_conditionValue.text = fubenVO.Describe;
        m_conditionValue.color = IsGeRenBossFubenOpen(curFuBenID) ? TMUITool.HexToColorEx(UIConst.NewUI_UInt_White) : TMUITool.HexToColorEx(UIConst.NewUI_UInt_Red);
        // The combat value shows white when CombatForce reaches ZhanLi, and red otherwise.
        m_fightValue.text = string.Format("{0}{1}[-]", 
            fubenVO.ZhanLi <= Global.Data.CurrentPropData.CombatForce ?UIConst.NewUI_Str_White:UIConst.NewUI_Str_Red, fubenVO.ZhanLi);
        m_joinValue.text = string.Format("{0}{1}/{2}[-]",
            GetEnterTime(fubenVO.ID) < fubenVO.EnterNumber ? UIConst.NewUI_Str_White : UIConst.NewUI_Str_Red, GetEnterTime(fubenVO.ID), fubenVO.EnterNumber);
        int totalCount = GoodsManager.GetTotalGoodsCountByID(saoDangId);
        // The label and the icon get fixed positions on every call, with the icon at x 57 just
        // left of the label at x 74.
        m_costValue.transform.localPosition = new Vector3(74, 0, 0);
        
        GoodsData costGoods = new GoodsData();
        costGoods.GoodsID = saoDangId;
        costGoods.GCount = saoDangPerCount;

        // The icon and its tip handler are created only once. The handler reads
        // saoDangIcon.goodsData at click time, so it shows the goods set by the latest call.
        if(saoDangIcon == null)
        {
            saoDangIcon = GetGoodsIcon(costGoods);
            saoDangIcon.SetPartent(m_costValue.transform.parent);
            saoDangIcon.NeedGoodsCount = costGoods.GCount;
            saoDangIcon.transform.localPosition = new Vector3(57, 0, 0);
            saoDangIcon.transform.localScale = new Vector3(0.3f, 0.3f, 0);
            saoDangIcon.BackgroundSprite.gameObject.SetActive(true);
            saoDangIcon.GoodsNum.gameObject.SetActive(false);
            saoDangIcon.OnMouseButtonUp = (s) =>
            {
                TMTools.ShowTip(saoDangIcon, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, saoDangIcon.goodsData, true, null);
            };
        }
        else
        {
            saoDangIcon.goodsData = costGoods;
            saoDangIcon.NeedGoodsCount = costGoods.GCount;
            saoDangIcon.GoodsNum.gameObject.SetActive(false);
        }

        //权限判断
        if (Global.Data.roleData.RoleCommonUseIntPamams[28] <= 0)
        {
            m_costValue.text = totalCount < saoDangPerCount
                                   ? (Localization.Get("STR_SAODANGQUAN5452") + saoDangPerCount + "[-]")
                                   : (Localization.Get("STR_SAODANGQUAN5451") + saoDangPerCount);
            m_costValue.text = m_costValue.text + "[cea76b](" + Localization.Get("STR_SHIYONGZUNGUIFULI324") + ")[-]";
            m_ActiveBtn.gameObject.SetActive(true);
            saoDangIcon.gameObject.SetActive(true);
        }
        else if (GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.VIPSweep, false, false) && !Global.IsForbidFun((int)ForbidFunID.VIPSweep, false))
        {
            m_costValue.text = "[cea76b]" + Localization.Get("STR_ZUNGUIFULITEQUAN325") + "[-]";
            m_ActiveBtn.gameObject.SetActive(false);
            saoDangIcon.gameObject.SetActive(false);
        }
        else
        {
            m_ActiveBtn.gameObject.SetActive(false);
            saoDangIcon.gameObject.SetActive(true);
            m_costValue.text = totalCount < saoDangPerCount
                                   ? (Localization.Get("STR_SAODANGQUAN5452") + saoDangPerCount + "[-]")
                                   : (Localization.Get("STR_SAODANGQUAN5451") + saoDangPerCount);
        }
        

        FuBenVO tmp = fubenVO;
        if (null != tmp)
        {
            m_levelValue.text = string.Format("{0}{1}[-]", 
                tmp.MinLevel <= Global.Data.roleData.Level ? UIConst.NewUI_Str_White : UIConst.NewUI_Str_Red, tmp.MinLevel);
        }

        //奖励信息展示
        string[] awardArr = fubenVO.RewardGoods.Split('|');
        // RewardGoods is a list of goods IDs separated by '|', so three IDs give three icons. The
        // table is cleared first so that rewards from the previous selection do not remain. An
        // empty or non-numeric part makes int.Parse throw.
        m_AwardList.Clear();
        for (int i = 0; i < awardArr.Length; i++)
        {
            GoodsData awardGoods = new GoodsData();
            GoodsIcon icon = GetGoodsIcon(null);
            awardGoods.GoodsID = int.Parse(awardArr[i]);
            icon.goodsData = awardGoods;
            icon.SetIconParent(m_AwardList.transform);
            icon.TipType = 1;
             // icon is declared inside the loop, so each lambda captures its own icon and the tip
             // shows the goods that was clicked.
             icon.OnMouseButtonUp =(s)=>
            {
                     TMTools.ShowTip(icon, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, icon.goodsData, true, null);
            };
 
        }
        // Lays out the new icons, then moves the scroll view back to its start.
        m_AwardList.Reposition();
        m_AwardScrowView.ResetPosition();
    }
    /// <summary>
    /// 设置fubenitem左侧按钮状态
    /// </summary>
    /// <param name="flag"></param>
    private void SetLevelState(bool flag)
    {
        // Shows or hides all three Level tab containers together.
        m_Level1.SetActive(flag);
        m_Level2.SetActive(flag);
        m_Level3.SetActive(flag);
    }

    /// <summary>
    /// Returns the used entry count from FuBenData, or 0 when the role has no data for that ID.
    /// </summary>
    public static int GetEnterTime(int fubenID)
    {
        FuBenData fdata = Global.GetFuBenData(fubenID);
        if (null == fdata)
        {
            return 0;
        }
        return fdata.EnterNum; 
    }

    /// <summary>
    /// 个人Boss副本是否开启
    /// </summary>
    /// <param name="fubenID"></param>
    /// <returns></returns>
    public static bool IsGeRenBossFubenOpen(int fubenID)
    {
        // A Simple config only needs the main task. Other configs also need level at least
        // MinLevel, plus FuBenData for that same ID whose Level + 1 reaches DifficultyType.
        // Example: a DifficultyType 3 config opens once that data has Level 2.
        bool isOpen = false;
        FuBenVO fubenVO = ConfigVO<FuBenVO>.Instance.GetData(fubenID);
        if (fubenVO.DifficultyType == (int)FubenDifficultyTypes.Simple)
        {
            return Global.Data.roleData.CompletedMainTaskID >= fubenVO.TaskID;
        }
        if (fubenVO.MinLevel > Global.Data.roleData.Level
            || fubenVO.TaskID > Global.Data.roleData.CompletedMainTaskID)
        {
            return false;
        }
        FuBenData fbData = Global.GetFuBenData(fubenVO.ID);
        isOpen = fbData != null
            && fbData.Level + 1 >= fubenVO.DifficultyType
            && !(fubenVO.TaskID > Global.Data.roleData.CompletedMainTaskID);
        return isOpen;
    }
    /// <summary>
    /// 副本是否开启
    /// </summary>
    /// <param name="fubenId"></param>
    /// <returns></returns>
    public static bool IsFubenOpen(int fubenId)
    {
        // An unknown ID counts as closed, and the role level must lie within MinLevel to MaxLevel
        // inclusive. When UpCopyID is positive, the prerequisite needs FuBenData whose Level
        // reaches its FuBenLevel; for example, FuBenLevel 2 needs Level 2 or more.
        FuBenVO fubenVo = ConfigVO<FuBenVO>.Instance.GetData(fubenId);
        if (fubenVo == null)
        {
            return false;
        }
        if (fubenVo.MinLevel > Global.Data.roleData.Level || Global.Data.roleData.Level > fubenVo.MaxLevel)
        {
            return false;
        }
        if (fubenVo.UpCopyID > 0)
        {
            FuBenVO upFuBenVo = ConfigVO<FuBenVO>.Instance.GetData(fubenVo.UpCopyID);
            if (upFuBenVo == null)
            {
                return false;
            }
            FuBenData upFuBenData = Global.GetFuBenData(upFuBenVo.ID);
            if (upFuBenData == null)
            {
                return false;
            }
            return upFuBenData.Level >= upFuBenVo.FuBenLevel;
        }
        return true;
    }
    /// <summary>
    /// 组队Boss是否开启
    /// </summary>
    /// <param name="fuBenID"></param>
    /// <returns></returns>
    public static bool IsTeamOpen(int fuBenID)
    {
        // Needs IsGeRenBossFubenOpen to pass, plus FuBenData for the same ID with Level 3 or
        // higher.
        if (!IsGeRenBossFubenOpen(fuBenID))
        {
            return false;
        }
        FuBenVO fubenVO = ConfigVO<FuBenVO>.Instance.GetData(fuBenID);
        FuBenData fuBenObj = Global.GetFuBenData(fubenVO.ID);
        if (null != fuBenObj && fuBenObj.Level >= 3)
        {
            return true;
        }

        return false;
    }
    /// <summary>
    /// 刷新匹配状态
    /// </summary>
    public void RefreshMatchState()
    {
        // Shows the cancel label only while TeamUIManager is Matching for the target type of
        // curFuBenID. It shows the auto-match label when that target is not current or is
        // NotMatch. Any other state leaves the text as it is.
        int type = TeamUIManager.GetTargetTypeByFuBenID(curFuBenID);
        if (type == TeamUIManager.CurTeamTarget)
        {
            switch (TeamUIManager.MatchState)
            {
                case TeamUIManager.NewTeamAutoMatchState.NotMatch:
                    {
                        m_AutoSelect.Text = Localization.Get("STR_ZIDONGPIPEI34");
                    }
                    break;
                case TeamUIManager.NewTeamAutoMatchState.Matching:
                    {
                        m_AutoSelect.Text = Localization.Get("STR_QUXIAOPIPEI1006");
                    }
                    break;
            }
        }
        else
        {
            m_AutoSelect.Text = Localization.Get("STR_ZIDONGPIPEI34");
        }
    }

    /// <summary>
    /// Reacts to new FuBenData by finding its config through TimesID. It returns early for a null
    /// argument, an unknown TimesID, a FuBenUse other than the three listed, or when no window is
    /// open.
    /// </summary>
    public static void UpdateFubenTimes(FuBenData fubenData)
    {
        if (fubenData == null)
        {
            return;
        }
        FuBenVO fubenVO = FuBenVO.GetFubenVOByTimeID(fubenData.TimesID);
        if (null == fubenVO)
        {
            return;
        }

        switch ((FuBenUseTypes)fubenVO.FuBenUse)
        {
            case FuBenUseTypes.JuQingFuBen: break;
            case FuBenUseTypes.JingYanFuBen: break;
            case FuBenUseTypes.JinBiFuBen: break;
            default:
                return;
        }

        if (Instance != null && Instance.itemList != null)
        {
            for (int i = 0; i < Instance.itemList.Count; i++)
            {
                FuBenItem com = Instance.itemList[i].transform.GetChild(0).GetComponent<FuBenItem>();
                if (null != com)
                {
                    FuBenVO vo = ConfigVO<FuBenVO>.Instance.GetData(com.FuBenID);
                    // Only the first item in list order whose config shares this TimesID is
                    // refreshed, together with the panel counters for curFuBenID, and then the
                    // loop stops.
                    if (vo != null && vo.TimesID == fubenData.TimesID)
                    {
                        com.UpdateFubenInfo();
                        Instance.RefreshFubenInfo();
                        break;
                    }
                }
            }
        }
    }
}
