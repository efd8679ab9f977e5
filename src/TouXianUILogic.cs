/*
 * Drives the window for the role's ZhuanZhi level. It shows the current and next tier side by side
 * from ZhuanZhiVO data for the role's occupation, or a single max panel once the top tier is
 * reached. Open loads the prefab, InitializeComponent binds widgets and runs InitData, and
 * RefreshUI rebuilds every label from Global.Data.roleData. The ZhuanZhi button checks level, item
 * and gold locally before sending CMD_SPR_ZHUANZHI, and a success reply writes the new level into
 * roleData and refreshes. Static helpers repeat these checks for hints outside the window and
 * build image paths and color tags from config.
 */
using System.Collections.Generic;
using UnityEngine;
using Server.Data;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.Logic;
using AldaRix.UIEngine;
using AldaRix.GameFramework.Logic;

public class TouXianUILogic : SelroRel
{
    /// <summary>
    /// 注册网络通信处理函数: the answer to the class change (ret:rank, 0 done) gives the role its rank and the window
    /// shows it.
    /// </summary>
    protected override void RegisterSocketEvent()
    {
        base.RegisterSocketEvent();
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_ZHUANZHI, e =>
        {
            if (Global.SafeConvertToInt32(e.fields[0]) == 0)
            {
                // The level is written into roleData before RefreshUI because RefreshUI reads
                // ZhuanZhiLv from there to pick the current and next tiers.
                Global.Data.roleData.ZhuanZhiLv = Global.SafeConvertToInt32(e.fields[1]);
                RefreshUI();
            }
        });
    }

    /// <summary>
    /// Lazy cache for IsMaxZhuanZhi, with -1 meaning not yet read. It is filled from the role's
    /// occupation on the first read and then kept for the rest of the process.
    /// </summary>
    private static int MAX_ZHUANZHI_LV = -1;
    /// <summary>
    /// NGUI-style [rrggbb] color prefixes, five in all.
    /// </summary>
    public static string[] ZHUANZHI_NAME_COLOR = new string[] { "[98ff93]", "[83ccff]", "[cdb1f8]", "[fff777]", "[ffc359]" };

    /// <summary>
    /// Each n_ constant must match a child object name in the loaded prefab, since
    /// InitializeComponent looks the widgets up by these strings.
    /// </summary>
    protected const string n_ZhuanZhiBtn = "ZhuanZhiBtn";
    protected const string n_TiShengBtn = "TiShengBtn";
    protected const string n_LvSpLeft = "LvSpLeft";
    protected const string n_LvSpRight = "LvSpRight";
    protected const string n_LvSpMax = "LvSpMax";
    protected const string n_CostSp = "CostSp";
    protected const string n_LvLbLeft = "LvLbLeft";
    protected const string n_TouXianNameLbLeft = "TouXianNameLbLeft";
    protected const string n_LvLbRight = "LvLbRight";
    protected const string n_TouXianNameLbRight = "TouXianNameLbRight";
    protected const string n_LvLbMax = "LvLbMax";
    protected const string n_TouXianNameLbMax = "TouXianNameLbMax";
    protected const string n_NeedLvLb = "NeedLvLb";
    protected const string n_GoodNameLb = "GoodNameLb";
    protected const string n_CountLb = "CountLb";
    protected const string n_CostLb = "CostLb";
    protected const string n_ModalPanel = "ModalPanel";
    protected const string n_AttriGridLeft = "AttriGridLeft";
    protected const string n_NoAttriObjLeft = "NoAttriObjLeft";
    protected const string n_NotMaxObj = "NotMaxObj";
    protected const string n_AttriGridRight = "AttriGridRight";
    protected const string n_NoAttriObjRight = "NoAttriObjRight";
    protected const string n_MaxObj = "MaxObj";
    protected const string n_AttriGridMax = "AttriGridMax";
    protected const string n_NeedGoodObj = "NeedGoodObj";
    protected const string n_TMSlider = "TMSlider";
    protected const string n_Name_Label = "Name_Label";
    protected const string n_ZhuanZhiImg = "ZhuanZhiImg";
    protected const string n_ZhuanZhiTable = "ZhuanZhiTable";
    protected const string n_AttriNameLb = "AttriNameLb";
    protected const string n_AttriValLb = "AttriValLb";
    protected const string n_bg = "bg";

    protected TMButton m_ZhuanZhiBtn;
    protected TMButton m_TiShengBtn;
    protected ShowNetImage m_LvSpLeft;
    protected ShowNetImage m_LvSpRight;
    protected ShowNetImage m_LvSpMax;
    protected UISprite m_CostSp;
    protected UILabel m_LvLbLeft;
    protected UILabel m_TouXianNameLbLeft;
    protected UILabel m_LvLbRight;
    protected UILabel m_TouXianNameLbRight;
    protected UILabel m_LvLbMax;
    protected UILabel m_TouXianNameLbMax;
    protected UILabel m_NeedLvLb;
    protected UILabel m_GoodNameLb;
    protected UILabel m_CountLb;
    protected UILabel m_CostLb;
    protected GameObject m_ModalPanel;
    protected GameObject m_AttriGridLeft;
    protected GameObject m_NoAttriObjLeft;
    protected GameObject m_NotMaxObj;
    protected GameObject m_AttriGridRight;
    protected GameObject m_NoAttriObjRight;
    protected GameObject m_MaxObj;
    protected GameObject m_AttriGridMax;
    protected GameObject m_NeedGoodObj;
    protected UISlider m_TMSlider;
    protected UILabel m_Name_Label;
    protected ShowNetImage m_ZhuanZhiImg;
    protected UITable m_ZhuanZhiTable;

    /// <summary>
    /// Instance copy of the top level for the role's occupation, set in InitData. RefreshUI
    /// compares the current level against it to choose the max layout.
    /// </summary>
    private int m_MaxZhuanZhiLv;
    private Modal3DShow m_RoleModal;
    private GoodsIcon m_GoodIcon;
    /// <summary>
    /// Config of the current level. It can be null when no row exists for that occupation and
    /// level.
    /// </summary>
    private ZhuanZhiVO m_CurVo;
    /// <summary>
    /// Config of the next level. It stays null in the max layout or when no next row exists, and
    /// the ZhuanZhi button refuses to send while it is null.
    /// </summary>
    private ZhuanZhiVO m_NextVo;
    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_TouXian;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    /// <summary>
    /// Marks the window full screen and closes an already open instance first, so every Open binds
    /// and refreshes from scratch.
    /// </summary>
    public override void Open()
    {
        m_bIsFullScreenUI = true;

        if (isOpen())
        {
            Close();
        }

        base.Open();

        LoadUIByPath(UIConst.UI_TOUXIAN_PATH);

        OpenForm();
    }

    /// <summary>
    /// Coroutines running on the panel are stopped before the base close tears the window down.
    /// </summary>
    public override void Close()
    {
        if (aTmUIPanel != null)
        {
            aTmUIPanel.StopAllCoroutines();
        }
        base.Close();
    }

    /// <summary>
    /// On a failed load the window closes at once. Otherwise the widgets are fetched by name, the
    /// two buttons and the help panel's open and close clicks are wired, and the Modal3DShow is
    /// taken from ModalPanel. InitData runs last because LoadModal needs m_RoleModal.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        if (!bSuccess)
        {
            Close();
            return;
        }

        m_ZhuanZhiBtn = GetTMButton(n_ZhuanZhiBtn);
        m_TiShengBtn = GetTMButton(n_TiShengBtn);
        m_LvSpLeft = GetNetImage(n_LvSpLeft);
        m_LvSpRight = GetNetImage(n_LvSpRight);
        m_LvSpMax = GetNetImage(n_LvSpMax);
        m_CostSp = GetSprite(n_CostSp);
        m_LvLbLeft = GetLabel(n_LvLbLeft);
        m_TouXianNameLbLeft = GetLabel(n_TouXianNameLbLeft);
        m_LvLbRight = GetLabel(n_LvLbRight);
        m_TouXianNameLbRight = GetLabel(n_TouXianNameLbRight);
        m_LvLbMax = GetLabel(n_LvLbMax);
        m_TouXianNameLbMax = GetLabel(n_TouXianNameLbMax);
        m_NeedLvLb = GetLabel(n_NeedLvLb);
        m_GoodNameLb = GetLabel(n_GoodNameLb);
        m_CountLb = GetLabel(n_CountLb);
        m_CostLb = GetLabel(n_CostLb);
        m_ModalPanel = GetGameObject(n_ModalPanel);
        m_AttriGridLeft = GetGameObject(n_AttriGridLeft);
        m_NoAttriObjLeft = GetGameObject(n_NoAttriObjLeft);
        m_NotMaxObj = GetGameObject(n_NotMaxObj);
        m_AttriGridRight = GetGameObject(n_AttriGridRight);
        m_NoAttriObjRight = GetGameObject(n_NoAttriObjRight);
        m_MaxObj = GetGameObject(n_MaxObj);
        m_AttriGridMax = GetGameObject(n_AttriGridMax);
        m_NeedGoodObj = GetGameObject(n_NeedGoodObj);
        m_TMSlider = GetSlider(n_TMSlider);
        m_Name_Label = GetLabel(n_Name_Label);
        m_ZhuanZhiImg = GetNetImage(n_ZhuanZhiImg);
        m_ZhuanZhiTable = GetTable(n_ZhuanZhiTable);

        m_ZhuanZhiBtn.MouseLeftButtonUp = OnZhuanZhiBtnClick;
        m_TiShengBtn.MouseLeftButtonUp = OnTiShengBtnClick;

        UIEventListener.Get(GetGameObject("HelpBtn")).onClick = delegate(GameObject e)
        {
            GetGameObject("HelpPanel").SetActive(true);
        };
        UIEventListener.Get(GetGameObject("HelpCollider")).onClick = delegate(GameObject s)
        {
            GetGameObject("HelpPanel").SetActive(false);
        };

        m_RoleModal = m_ModalPanel.GetComponent<Modal3DShow>();

        InitData();
    }

    /// <summary>
    /// Fills every label from the role's current data once loading has finished.
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        RefreshUI();
    }

    private void OnZhuanZhiBtnClick(GameObject go)
    {
        // m_NextVo is null after RefreshUI found no next tier, including the max layout, where
        // this button is hidden.
        if (m_NextVo == null)
        {
            Debug.LogError("致命错误");
            return;
        }
        if (Global.Data.roleData.Level < m_NextVo.NeedLevel)
        {
            Super.HintMainText(Localization.Get("STR_DENGJIBUZUZHUANZHI6946"), 0, MainHintLogic.HintIconType.Goods);
            return;
        }
        // The item check reads the next rank's own requirement. When it needs no item, the check
        // is skipped and only gold gates the request.
        List<GoodsData> needGoods = UIHelper.ParseRewardGoodsList(m_NextVo.NeedGoods);
        if (needGoods != null && needGoods.Count > 0 && GoodsManager.GetTotalGoodsCountByID(needGoods[0].GoodsID) < needGoods[0].GCount)
        {
            // The item ID is cast straight to GuideType, so the guide window opens for that
            // specific item.
            Super.ShowGuideWindow((BaodianUILogic.GuideType)needGoods[0].GoodsID);
            return;
        }
        // Money1 is the gold checked against NeedMoney, matching the gold guide shown on failure.
        if (Global.Data.roleData.Money1 < m_NextVo.NeedMoney)
        {
            Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedJinbi);
            return;
        }

        // The request carries only the RoleID, joined by ":". The reply handler in
        // RegisterSocketEvent reads the new level from field 1 of the answer.
        string sendStr = TMTools.GetStringWithSplitStr(":", new object[] {Global.Data.roleData.RoleID });
        SendMessage(TCPGameServerCmds.CMD_SPR_ZHUANZHI, sendStr);
    }

    /// <summary>
    /// Opens the Promote window, but only when the current map's scene class is Normal. Otherwise
    /// it shows a hint and stops.
    /// </summary>
    private void OnTiShengBtnClick(GameObject go)
    {
        if (Global.GetMapSceneUIClass(-1) != SceneUIClasses.Normal)
        {
            Super.HintMainText(Localization.Get("STR_DANGQIANCHANGJINGBUYUN6944"), 0, MainHintLogic.HintIconType.Goods);
            return;
        }
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_Promote, true);
    }

    private void InitData()
    {
        m_MaxZhuanZhiLv = ZhuanZhiVO.GetMaxZhuanZhiLv(Global.Data.roleData.Occupation);
        LoadModal();
    }

    /// <summary>
    /// The model loads only while the Modal3DShow has no target, so a model that is already loaded
    /// is kept across refreshes.
    /// </summary>
    private void LoadModal()
    {
        if (m_RoleModal._Target == null)
        {
            m_RoleModal.ClearAllChildren();
            UIHelper.ProcessLoadUIRoleModel(m_RoleModal, new Vector3(), new Vector3());
        }
    }

    /// <summary>
    /// Rebuilds the whole window from roleData. Level idx is shown alone in the max layout when idx
    /// reaches m_MaxZhuanZhiLv; otherwise idx appears on the left and idx + 1 on the right, with
    /// the costs and requirements of idx + 1.
    /// </summary>
    public void RefreshUI()
    {
        int idx = Global.Data.roleData.ZhuanZhiLv;
        m_CurVo = ZhuanZhiVO.GetZhuanZhiVO(Global.Data.roleData.Occupation, idx);
        // This is reset first so that the max layout, which never looks up a next tier, leaves it
        // null for the button check.
        m_NextVo = null;
        m_Name_Label.text = Global.FormatRoleName(Global.Data.roleData) + "     " + Global.Data.roleData.UiLevel;
        // The title image can arrive after this call, so the table is laid out again once the
        // download finishes. The repositionNow below covers the layout right away.
        m_ZhuanZhiImg.ImageDownloaded = delegate(object o)
        {
            m_ZhuanZhiTable.repositionNow = true;
        };
            
        m_ZhuanZhiImg.ShowImage(GetZhiYeTitleTextureName(Global.Data.roleData.Occupation, Global.Data.roleData.ZhuanZhiLv));
        
        
        m_ZhuanZhiTable.repositionNow = true;

        if (idx >= m_MaxZhuanZhiLv)
        {
            //满转
            m_NotMaxObj.SetActive(false);
            m_CostSp.gameObject.SetActive(false);
            m_ZhuanZhiBtn.gameObject.SetActive(false);
            m_TiShengBtn.gameObject.SetActive(false);
            m_NeedGoodObj.SetActive(false);

            m_MaxObj.SetActive(true);
            Dictionary<string, string> maxDict = ZhuanZhiVO.GetExtProp(m_CurVo);
            if (maxDict != null)
            {
                int i = 0;
                // Grid children are filled in key order: the first key goes to child 0, the second
                // to child 1, and so on. i advances only after a child is filled.
                foreach (string key in maxDict.Keys)
                {
                    Transform mTransform = m_AttriGridMax.transform.GetChild(i);
                    if (mTransform == null)
                    {
                        continue;
                    }
                    GameObject go = mTransform.gameObject;
                    go.SetActive(true);
                    i++;
                    GetLabel(n_AttriNameLb, go).text = key;
                    GetLabel(n_AttriValLb, go).text = maxDict[key];
                }
            }

            m_LvSpMax.URL = GetZhiYeDiTuName(Global.Data.roleData.Occupation, m_MaxZhuanZhiLv);
            // The label is the tier's color tag, then the level number, then the localized suffix.
            // Level 5 with FontColor "ffc359" gives "[ffc359]5" followed by the suffix.
            m_LvLbMax.text = GetZhuanZhiNameColor(Global.Data.roleData.Occupation, m_MaxZhuanZhiLv) + m_MaxZhuanZhiLv + Localization.Get("STR_ZHUAN2291");
            string color = "[FFFFFF]";
            int lv = 1;
            if (m_CurVo != null)
            {
                m_TouXianNameLbMax.text = m_CurVo.OccuName;
                // The requirement turns red ([F94F4F]) when the role's Level is below NeedLevel,
                // and stays white otherwise.
                color = Global.Data.roleData.Level >= m_CurVo.NeedLevel ? "[FFFFFF]" : "[F94F4F]";
                lv = m_CurVo.NeedLevel;
            }
            else
            {
                m_TouXianNameLbMax.text = string.Empty;
            }

            // Shows "color + UiLevel/needed level". The needed level defaults to 1 when the
            // current config is missing.
            m_NeedLvLb.text = string.Format("{0}{1}/{2}", color, Global.Data.roleData.UiLevel, Global.SetLevel(lv, true, true));
            // At max level the progress slider is always full.
            m_TMSlider.value = 1;
        }
        else
        {
            m_NotMaxObj.SetActive(true);
            m_CostSp.gameObject.SetActive(true);
            m_ZhuanZhiBtn.gameObject.SetActive(true);
            m_TiShengBtn.gameObject.SetActive(true);
            m_NeedGoodObj.SetActive(true);

            m_MaxObj.SetActive(false);

            if (m_CurVo != null)
            {
                // An empty Property string shows the placeholder in place of the left attribute
                // rows.
                if (string.IsNullOrEmpty(m_CurVo.Property))
                {
                    m_NoAttriObjLeft.SetActive(true);
                }
                else
                {
                    m_NoAttriObjLeft.SetActive(false);
                    Dictionary<string, string> curDict = ZhuanZhiVO.GetExtProp(m_CurVo);
                    if (curDict != null)
                    {
                        int i = 0;
                        foreach (string key in curDict.Keys)
                        {
                            Transform mTransform = m_AttriGridLeft.transform.GetChild(i);
                            if (mTransform == null)
                            {
                                continue;
                            }
                            GameObject go = mTransform.gameObject;
                            go.SetActive(true);
                            i++;
                            GetLabel(n_AttriNameLb, go).text = key;
                            GetLabel(n_AttriValLb, go).text = curDict[key];
                        }
                    }
                }

                m_TouXianNameLbLeft.text = m_CurVo.OccuName;
            }

            m_LvSpLeft.URL = GetZhiYeDiTuName(Global.Data.roleData.Occupation, idx);
            m_LvLbLeft.text = GetZhuanZhiNameColor(Global.Data.roleData.Occupation, idx) + idx + Localization.Get("STR_ZHUAN2291");

            int nexIdx = idx + 1;
            m_NoAttriObjRight.SetActive(false);
            // The next tier's config is read here, and m_NextVo is cleared again only by the next
            // RefreshUI.
            m_NextVo = ZhuanZhiVO.GetZhuanZhiVO(Global.Data.roleData.Occupation, nexIdx);
            Dictionary<string, string> nextDict = ZhuanZhiVO.GetExtProp(m_NextVo);
            if (nextDict != null)
            {
                int i = 0;
                foreach (string key in nextDict.Keys)
                {
                    Transform mTransform = m_AttriGridRight.transform.GetChild(i);
                    if (mTransform == null)
                    {
                        continue;
                    }
                    GameObject go = mTransform.gameObject;
                    go.SetActive(true);
                    i++;
                    GetLabel(n_AttriNameLb, go).text = key;
                    // Next-tier values are prefixed with the green tag [7AE47A] to mark them as
                    // gains.
                    GetLabel(n_AttriValLb, go).text = "[7AE47A]" + nextDict[key];
                }
            }
            //加载右边属性
            m_LvSpRight.URL = GetZhiYeDiTuName(Global.Data.roleData.Occupation, nexIdx);
            m_LvLbRight.text = GetZhuanZhiNameColor(Global.Data.roleData.Occupation, nexIdx) + nexIdx + Localization.Get("STR_ZHUAN2291");

            // Without a next config the right-side name, level requirement, cost, item slot and
            // slider keep the values from the last refresh.
            if (m_NextVo != null)
            {
                m_TouXianNameLbRight.text = m_NextVo.OccuName;
                string color = Global.Data.roleData.Level >= m_NextVo.NeedLevel ? "[FFFFFF]" : "[F94F4F]";
                m_NeedLvLb.text = string.Format("{0}{1}/{2}", color, Global.Data.roleData.UiLevel, Global.SetLevel(m_NextVo.NeedLevel, true, true));

                // The cost turns red when Money1 is below NeedMoney. For example, 800 gold against
                // 1000 shows "[F94F4F]1000".
                string moneyColor = Global.Data.roleData.Money1 >= m_NextVo.NeedMoney ? "[FFFFFF]" : "[F94F4F]";
                m_CostLb.text = moneyColor + m_NextVo.NeedMoney.ToString();

                bool hasGoods = SetRewardGoods(m_NextVo.NeedGoods);

                // The slider shows progress toward the next tier's level and is capped at 1. For
                // example, level 45 needing 60 gives 0.75.
                m_TMSlider.value = Mathf.Min((float)Global.Data.roleData.Level / m_NextVo.NeedLevel, 1);
            }
        }
    }

    /// <summary>
    /// Fills the need-item slot from the first entry of goodsStr and returns whether the backpack
    /// holds enough of it. One icon is fetched lazily and reused on later calls. When nothing is
    /// listed, the slot is hidden and the method returns false.
    /// </summary>
    private bool SetRewardGoods(string goodsStr)
    {
        if (m_GoodIcon == null)
        {
            var GoodIcon = GoodIconManager.GetGoodsIcon();
            m_GoodIcon = GoodIcon;
        }
        List<GoodsData> goodsAward = UIHelper.ParseRewardGoodsList(goodsStr);
        if (goodsAward != null && goodsAward.Count > 0)
        {
            m_GoodIcon.goodsData = goodsAward[0];
            m_GoodIcon.SetPartent(m_NeedGoodObj.transform);
            m_GoodIcon.TipType = (int)GoodsIcon.GoodsTipType.ShouJiBag;
            // The click reads goodsData when it happens, so it follows the item set by the latest
            // refresh.
            m_GoodIcon.OnMouseButtonUp = delegate(GameObject s)
            {
                Super.ShowGuideWindow(m_GoodIcon.goodsData.GoodsID);
            };

            GoodVO vo = ConfigVO<GoodVO>.Instance.GetData(goodsAward[0].GoodsID);
            m_GoodNameLb.text = vo.Title;
            m_GoodIcon.NeedGoodsCount = goodsAward[0].GCount;

            int backpackGoodsCount = GoodsManager.GetTotalGoodsCountByID(goodsAward[0].GoodsID);

            bool hasEnought = backpackGoodsCount >= goodsAward[0].GCount;

            string needColor = !hasEnought ? "[ff0000]" : "[00ff00]";
            // Red when short and green when enough. For example, 3 held of 5 needed gives
            // "[ff0000]3/5[-]".
            m_CountLb.text = needColor + backpackGoodsCount + "/" + goodsAward[0].GCount + "[-]";
            return hasEnought;
        }
        m_NeedGoodObj.SetActive(false);
        return false;
    }

    /// <summary>
    /// True once the role's ZhuanZhiLv reaches the cached top level for its occupation.
    /// </summary>
    public static bool IsMaxZhuanZhi
    {
        get
        {
            if (MAX_ZHUANZHI_LV < 0)
            {
                MAX_ZHUANZHI_LV = ZhuanZhiVO.GetMaxZhuanZhiLv(Global.Data.roleData.Occupation);
            }
            return Global.Data.roleData.ZhuanZhiLv >= MAX_ZHUANZHI_LV;
        }
    }

    /// <summary>
    /// Repeats the button's checks in the same order without any UI: not at max, a next config
    /// exists, level is met, the first listed item is held in the needed count, and the gold is
    /// enough.
    /// </summary>
    public static bool CheckCanZhuanZhi()
    {
        if (IsMaxZhuanZhi)
        {
            return false;
        }

        ZhuanZhiVO vo = ZhuanZhiVO.GetZhuanZhiVO(Global.Data.roleData.Occupation, Global.Data.roleData.ZhuanZhiLv + 1);

        if (vo == null)
        {
            return false;
        }

        if (Global.Data.roleData.Level < vo.NeedLevel)
        {
            return false;
        }

        List<GoodsData> goodsAward = UIHelper.ParseRewardGoodsList(vo.NeedGoods);
        if (goodsAward != null && goodsAward.Count > 0)
        {

            if (GoodsManager.GetTotalGoodsCountByID(goodsAward[0].GoodsID) < goodsAward[0].GCount)
            {
                return false;
            }
        }

        if (Global.Data.roleData.Money1 < vo.NeedMoney)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// A looser check that only needs a next tier to exist and its level to be met, ignoring item
    /// and gold.
    /// </summary>
    public static bool CheckCanHintZhuanZhi()
    {
        if (IsMaxZhuanZhi)
        {
            return false;
        }

        ZhuanZhiVO vo = ZhuanZhiVO.GetZhuanZhiVO(Global.Data.roleData.Occupation, Global.Data.roleData.ZhuanZhiLv + 1);

        return vo != null && Global.Data.roleData.Level >= vo.NeedLevel;
    }

    /// <summary>
    /// The role's level enters both CheckCanZhuanZhi and CheckCanHintZhuanZhi, so the hint state
    /// and the red point are both refreshed. The refresh happens only while the hint queue is open.
    /// </summary>
    public static void OnPlayerLevelChange()
    {
        HintQueueUILogic instance = GameUIFrameLogic.GetInstance().m_HintQueueUILogic;
        if (instance != null && instance.isOpen())
        {
            instance.RefreshZhuanZhiHintActive();
            instance.RefreshZhuanZhiRedPoint();
        }
    }

    /// <summary>
    /// Backpack items enter only CheckCanZhuanZhi, so only the red point is refreshed here.
    /// </summary>
    public static void OnBackPackDataChange()
    {
        HintQueueUILogic instance = GameUIFrameLogic.GetInstance().m_HintQueueUILogic;
        if (instance != null && instance.isOpen())
        {
            instance.RefreshZhuanZhiRedPoint();
        }
    }

    /// <summary>
    /// Gold enters only CheckCanZhuanZhi, so only the red point is refreshed here.
    /// </summary>
    public static void OnJinBiChange()
    {
        HintQueueUILogic instance = GameUIFrameLogic.GetInstance().m_HintQueueUILogic;
        if (instance != null && instance.isOpen())
        {
            instance.RefreshZhuanZhiRedPoint();
        }
    }

    /// <summary>
    /// Builds the background image path from the tier's BgIcon, so "bg3" gives
    /// ".../ZhuanZhi/bg3.png". It returns an empty string when no config exists.
    /// </summary>
    public static string GetZhiYeDiTuName(int occupation, int lv)
    {
        ZhuanZhiVO vo = ZhuanZhiVO.GetZhuanZhiVO(occupation, lv);
        if (vo != null)
        {
            return string.Format("NetImages/GameRes/MU2Images/ZhuanZhi/{0}.png", vo.BgIcon);
        }
        return string.Empty;
    }

    /// <summary>
    /// Same pattern as GetZhiYeDiTuName, but using TitleIcon.
    /// </summary>
    public static string GetZhiYeTitleTextureName(int occupation, int lv)
    {
        ZhuanZhiVO vo = ZhuanZhiVO.GetZhuanZhiVO(occupation, lv);
        if (vo != null)
        {
            return string.Format("NetImages/GameRes/MU2Images/ZhuanZhi/{0}.png", vo.TitleIcon);
        }
        return string.Empty;
    }

    /// <summary>
    /// Wraps FontColor as an NGUI tag, so "ffc359" becomes "[ffc359]". Without a config it returns
    /// an empty string, and the text keeps the label's own color.
    /// </summary>
    public static string GetZhuanZhiNameColor(int occupation, int zhuanZhiLv)
    {
        ZhuanZhiVO vo = ZhuanZhiVO.GetZhuanZhiVO(occupation, zhuanZhiLv);
        if (vo != null)
        {
            return string.Format("[{0}]", vo.FontColor);
        }
        return string.Empty;
    }

    /// <summary>
    /// Colored tier name for other windows, built from the color tag followed by the configured
    /// name.
    /// </summary>
    public static string GetZhuanZhiNameWithColor(int occ, int zhuanZhiLv)
    {
        return GetZhuanZhiNameColor(occ, zhuanZhiLv) + ZhuanZhiVO.GetZhuanZhiName(occ, zhuanZhiLv);
    }
}
