/*
 * Drives the older trial hall window, which is marked Obsolete in favour of
 * ActivityWarriorTestUILogic. Opening it requests fresh progress from YongZheShiLianManager and
 * loads the prefab. Once loaded, controls are looked up by name, click handlers are bound, and
 * RefreshUI fills the view from the manager's singleton, which it reads again on every refresh.
 * Buttons send enter and reset requests through the manager, or swap this window for the rank or
 * store windows.
 */
using System;
using UnityEngine;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Common;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.GameCore;
using Server.Data;

[Obsolete("新版活动UI逻辑 ActivityWarriorTestUILogic")]
public class YongZheShiLianUILogic : SelroRel
{
    /// <summary>
    /// Names of child objects in the prefab, looked up in InitializeComponent.
    /// </summary>
    const string n_EnterBtn = "EnterBtn";
    const string n_EnterBtn1 = "EnterBtn1";
    const string n_EnterBtn2 = "EnterBtn2";
    const string n_QuitBtn1 = "QuitBtn1";
    const string n_QuitBtn2 = "QuitBtn2";
    const string n_Btn_CloseHelp = "Btn_CloseHelp";
    const string n_Btn_Help = "Btn_Help";
    const string n_Close_Button = "Close_Button";
    const string n_Btn_Rank = "Btn_Rank";
    const string n_Btn_Shop = "Btn_Shop";
    const string n_Btn_Reset = "Btn_Reset";
    const string n_Btn_Add = "Btn_Add";
    const string n_TitleName = "TitleName";
    const string n_DetailStr = "DetailStr";
    const string n_VIPLb = "VIPLb";
    const string n_BossRefreshLb = "BossRefreshLb";
    const string n_JiangLiLb = "JiangLiLb";
    const string n_EnterBtnLb = "EnterBtnLb";
    const string n_ResourceCountLb = "ResourceCountLb";
    const string n_TipContent1 = "TipContent1";
    const string n_TipLb1 = "TipLb1";
    const string n_ZuanShiCountLb1 = "ZuanShiCountLb1";
    const string n_EnterBtnLb1 = "EnterBtnLb1";
    const string n_QuitBtnLb1 = "QuitBtnLb1";
    const string n_TipContent2 = "TipContent2";
    const string n_TipLb2 = "TipLb2";
    const string n_ZuanShiCountLb2 = "ZuanShiCountLb2";
    const string n_EnterBtnLb2 = "EnterBtnLb2";
    const string n_QuitBtnLb2 = "QuitBtnLb2";
    const string n_Lbl_ActivityLeftTime = "Lbl_ActivityLeftTime";
    const string n_Lbl_ActivityLeftTimeTitle = "Lbl_ActivityLeftTimeTitle";
    const string n_BossNumLb = "BossNumLb";
    const string n_TitleLb2 = "TitleLb2";
    const string n_ResetTimesLb = "ResetTimesLb";
    const string n_Lbl_ActivityHelp = "Lbl_ActivityHelp";
    const string n_Tips1 = "Tips1";
    const string n_Tips2 = "Tips2";
    const string n_BgCollider = "BgCollider";
    const string n_HelpPart = "HelpPart";
    const string n_GoodsList = "GoodsList";
    const string n_BgNetImg = "BgNetImg";

    /// <summary>
    /// Assigned by InitializeComponent after the prefab loads, so they are not set before then.
    /// </summary>
    TMButton m_EnterBtn;
    TMButton m_EnterBtn1;
    TMButton m_EnterBtn2;
    TMButton m_QuitBtn1;
    TMButton m_QuitBtn2;
    TMButton m_Btn_CloseHelp;
    TMButton m_Btn_Help;
    TMButton m_Close_Button;
    TMButton m_Btn_Rank;
    TMButton m_Btn_Shop;
    TMButton m_Btn_Reset;
    TMButton m_Btn_Add;
    UILabel m_TitleName;
    UILabel m_DetailStr;
    UILabel m_VIPLb;
    UILabel m_BossRefreshLb;
    UILabel m_JiangLiLb;
    UILabel m_EnterBtnLb;
    UILabel m_ResourceCountLb;
    UILabel m_TipContent1;
    UILabel m_TipLb1;
    UILabel m_ZuanShiCountLb1;
    UILabel m_EnterBtnLb1;
    UILabel m_QuitBtnLb1;
    UILabel m_TipContent2;
    UILabel m_TipLb2;
    UILabel m_ZuanShiCountLb2;
    UILabel m_EnterBtnLb2;
    UILabel m_QuitBtnLb2;
    UILabel m_Lbl_ActivityLeftTime;
    UILabel m_Lbl_ActivityLeftTimeTitle;
    UILabel m_BossNumLb;
    UILabel m_TitleLb2;
    UILabel m_ResetTimesLb;
    UILabel m_Lbl_ActivityHelp;
    GameObject m_Tips1;
    GameObject m_Tips2;
    GameObject m_BgCollider;
    GameObject m_HelpPart;
    UIGrid m_GoodsList;
    ShowNetImage m_BgNetImg;

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_YongZheShiLian;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalTop;
    }

    public override void Open()
    {
        // Marks the window as full-screen before base.Open runs.
        m_bIsFullScreenUI = true;

        // An already open window is closed first, so the open sequence starts again from the
        // beginning. The info request is sent before the prefab load begins.
        if (isOpen())
        {
            Close();
        }
        base.Open();
        YongZheShiLianManager.RequestServerInfo();
        LoadUIByPath(UIConst.UI_YONGZHESHILIANUI_PATH);
        OpenForm();
    }

    public override void Close()
    {
        if (m_GoodsList != null)
        {
            // Empties the reward grid before the base close.
            m_GoodsList.ClearListBox();
        }
        base.Close();
    }

    /// <summary>
    /// A failed load closes the window and skips the lookups. Otherwise each control is fetched by
    /// its prefab name.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        if (!bSuccess)
        {
            Close();
            return;
        }

        m_EnterBtn = GetTMButton(n_EnterBtn);
        m_EnterBtn1 = GetTMButton(n_EnterBtn1);
        m_EnterBtn2 = GetTMButton(n_EnterBtn2);
        m_QuitBtn1 = GetTMButton(n_QuitBtn1);
        m_QuitBtn2 = GetTMButton(n_QuitBtn2);
        m_Btn_CloseHelp = GetTMButton(n_Btn_CloseHelp);
        m_Btn_Help = GetTMButton(n_Btn_Help);
        m_Close_Button = GetTMButton(n_Close_Button);
        m_Btn_Rank = GetTMButton(n_Btn_Rank);
        m_Btn_Shop = GetTMButton(n_Btn_Shop);
        m_Btn_Reset = GetTMButton(n_Btn_Reset);
        m_Btn_Add = GetTMButton(n_Btn_Add);
        m_TitleName = GetLabel(n_TitleName);
        m_DetailStr = GetLabel(n_DetailStr);
        m_VIPLb = GetLabel(n_VIPLb);
        m_BossRefreshLb = GetLabel(n_BossRefreshLb);
        m_JiangLiLb = GetLabel(n_JiangLiLb);
        m_EnterBtnLb = GetLabel(n_EnterBtnLb);
        m_ResourceCountLb = GetLabel(n_ResourceCountLb);
        m_TipContent1 = GetLabel(n_TipContent1);
        m_TipLb1 = GetLabel(n_TipLb1);
        m_ZuanShiCountLb1 = GetLabel(n_ZuanShiCountLb1);
        m_EnterBtnLb1 = GetLabel(n_EnterBtnLb1);
        m_QuitBtnLb1 = GetLabel(n_QuitBtnLb1);
        m_TipContent2 = GetLabel(n_TipContent2);
        m_TipLb2 = GetLabel(n_TipLb2);
        m_ZuanShiCountLb2 = GetLabel(n_ZuanShiCountLb2);
        m_EnterBtnLb2 = GetLabel(n_EnterBtnLb2);
        m_QuitBtnLb2 = GetLabel(n_QuitBtnLb2);
        m_Lbl_ActivityLeftTime = GetLabel(n_Lbl_ActivityLeftTime);
        m_Lbl_ActivityLeftTimeTitle = GetLabel(n_Lbl_ActivityLeftTimeTitle);
        m_BossNumLb = GetLabel(n_BossNumLb);
        m_TitleLb2 = GetLabel(n_TitleLb2);
        m_ResetTimesLb = GetLabel(n_ResetTimesLb);
        m_Lbl_ActivityHelp = GetLabel(n_Lbl_ActivityHelp);
        m_Tips1 = GetGameObject(n_Tips1);
        m_Tips2 = GetGameObject(n_Tips2);
        m_BgCollider = GetGameObject(n_BgCollider);
        m_HelpPart = GetGameObject(n_HelpPart);
        m_GoodsList = GetGrid(n_GoodsList);
        m_BgNetImg = GetNetImage(n_BgNetImg);
    }

    /// <summary>
    /// Handlers are bound and static text is set before the first RefreshUI.
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        InitCtrl();
        InitTextInPrefabs();
        RefreshUI();
    }

    private void InitCtrl()
    {
        m_EnterBtn.MouseLeftButtonUp = OnEnterBtnClick;
        m_Btn_CloseHelp.MouseLeftButtonUp = OnBtn_CloseHelpClick;
        m_Btn_Help.MouseLeftButtonUp = OnBtn_HelpClick;
        m_Close_Button.MouseLeftButtonUp = OnClose_ButtonClick;
        m_Btn_Rank.MouseLeftButtonUp = OnBtn_RankClick;
        m_Btn_Shop.MouseLeftButtonUp = OnBtn_ShopClick;
        m_Btn_Reset.MouseLeftButtonUp = OnBtn_ResetClick;
        m_Btn_Add.MouseLeftButtonUp = OnBtn_AddClick;
    }

    /// <summary>
    /// Entry is requested only when a leader exists, is not fighting and stands in a safe region.
    /// Each refusal shows its own hint.
    /// </summary>
    private void OnEnterBtnClick(GameObject go)
    {
        LeaderSprite leader = Global.Data.GameScene.Leader;
        if (leader == null)
        {
            return;
        }

        if (leader.IsFighting)
        {
            Super.HintMainText(Localization.Get("STR_CHUYUZHANDOUZHUANGTAI5178"), 0, MainHintLogic.HintIconType.Goods);
            return;
        }

        if (leader.IsInSafeRegion == false)
        {
            Super.HintMainText(Localization.Get("STR_DANGQIANCHANGJINGBUKE5179"), 0, MainHintLogic.HintIconType.Goods);
            return;
        }

        YongZheShiLianManager.RequestEnterFuBen();
    }

    private void OnBtn_RankClick(GameObject go)
    {
        // Opens the rank window, then hides the activity list and this hall.
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_Rank_ShiLian, true, true);

        TMUITool.UI(E_UIWindows_Type.E_UIWindows_BaseActivityUIlogic, false, false);
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_YongZheShiLian, false, false);
        RankShiLianUILogic ui = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_Rank_ShiLian) as RankShiLianUILogic;
        if (ui != null && ui.isOpen())
        {
            // When the rank window closes, both windows come back unless the public top window is
            // open.
            ui.OnClosed = delegate()
            {
                PublicTopUILogic _ui = GameUIFrameLogic.GetInstance().m_iPublicTopUILogic;
                if (_ui == null || _ui.isOpen() == false)
                {
                    TMUITool.UI(E_UIWindows_Type.E_UIWindows_BaseActivityUIlogic, true, false);
                    TMUITool.UI(E_UIWindows_Type.E_UIWindows_YongZheShiLian, true, false);
                }
            };
        }
    }

    private void OnBtn_ShopClick(GameObject go)
    {
        // Opens the trial store together with the base store frame, hiding the activity list and
        // this hall.
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_GameStore_ShiLian, true, true);

        TMUITool.UI(E_UIWindows_Type.E_UIWindows_BaseActivityUIlogic, false, false);
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_YongZheShiLian, false, false);
        TMUITool.UI(E_UIWindows_Type.E_UIWindow_BaseStore, true, false);
    }

    private void OnClose_ButtonClick(GameObject go)
    {
        Close();
    }

    private void OnBtn_CloseHelpClick(GameObject go)
    {
        // Only toggles the help panel; no data is reloaded.
        m_HelpPart.SetActive(false);
    }

    private void OnBtn_HelpClick(GameObject go)
    {
        m_HelpPart.SetActive(true);
    }

    private void OnBtn_ResetClick(GameObject go)
    {
        if (YongZheShiLianManager.Inst.Data != null)
        {
            // Remaining resets are the total from GetTotalResetTimesByVipLv minus the used
            // RefreshNum. With 3 total and 1 used, 2 remain.
            int cur = YongZheShiLianManager.GetTotalResetTimesByVipLv(Global.Data.roleData.VIPLevel) - YongZheShiLianManager.Inst.ResetTimes;
            if (cur > 0)
            {
                // A run that is not dead asks for confirmation first, because a successful reset
                // sets Round back to 0. A dead run resets straight away.
                if (YongZheShiLianManager.Inst.Data.IsDead == 0)
                {
                    TMUITool.MessageBox(Localization.Get("STR_ChongZhi_MUBIAO"), delegate(GameObject e)
                    {
                        YongZheShiLianManager.RequestReset();
                    }, null, string.Empty, string.Empty, true);
                }
                else
                {
                    YongZheShiLianManager.RequestReset();
                }
            }
            else
            {
                Super.HintMainText(Localization.Get("STR_ZHONGZHICISHUYIYONG5180"), 0, MainHintLogic.HintIconType.Goods);
            }
        }
    }

    private void OnBtn_AddClick(GameObject go)
    {

    }

    private void InitTextInPrefabs()
    {
        // Sets the help text once per load.
        m_Lbl_ActivityHelp.text = Localization.Get("STR_ShiLina_ShuoMing");
    }

    //更新UI
    public void RefreshUI()
    {
        //label
        m_VIPLb.text = string.Format(Localization.Get("STR_DIGUAN5181"), YongZheShiLianManager.Inst.CurLevel);

        //button
        bool over = YongZheShiLianManager.Inst.CurLevel >= YongZheShiLianManager.MAX_LEVEL;
        // Level 15 or higher counts as cleared: entry is disabled, the rewards are cleared and the
        // preview is hidden.
        if (over)
        {
            m_EnterBtn.Text = Localization.Get("STR_YITONGGUAN5182");
            m_EnterBtn.isEnabled = false;
            m_GoodsList.Clear();
            // Hides the title label's parent object along with it.
            m_TitleLb2.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            m_EnterBtn.Text = Localization.Get("STR_ACTIVITY_ENTER");
            m_EnterBtn.isEnabled = true;
            m_TitleLb2.transform.parent.gameObject.SetActive(true);
            m_TitleLb2.text = string.Format(Localization.Get("STR_DIGUANJIANGLIYULAN5183"), YongZheShiLianManager.Inst.CurLevel + 1);
            // Previews the next level, so at CurLevel 3 it lists the layer 4 rewards. A missing
            // entry leaves the grid as it was.
            int[] awards = YongZheShiLianManager.Inst.GetRewardItemsByLayer(YongZheShiLianManager.Inst.CurLevel + 1);
            if (awards != null)
            {
                AddAwardGoods(awards);
            }
        }

        //副本次数
        int total = YongZheShiLianManager.GetTotalResetTimesByVipLv(Global.Data.roleData.VIPLevel); //VIP次数 + 系统次数
        // Shown as remaining/total, for example 2/3. The label color changes once nothing remains.
        int cur = total - YongZheShiLianManager.Inst.ResetTimes;
        m_BossNumLb.text = string.Format("{0}/{1}", cur, total);
        m_BossNumLb.color = cur <= 0 ? TMUITool.HexToColorEx(0xffff0000) : TMUITool.HexToColorEx(0xff008000);

        //最高关卡
        m_Lbl_ActivityLeftTime.text = YongZheShiLianManager.Inst.MaxLevel.ToString();

        //购买重置
        m_ResetTimesLb.text = string.Empty;
    }

    //添加奖励列表
    private void AddAwardGoods(int[] list)
    {
        // Rebuilds the grid from scratch, one icon per id in list order.
        m_GoodsList.Clear();
        for (int i = 0; i < list.Length; i++)
        {
            GoodsIcon icon = GoodIconManager.GetGoodsIcon();
            GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(list[i]);
            // Ids with no GoodVO entry still get an icon, but clicking it shows no tip.
            if (goodVO != null)
            {
                icon.GoodsId = list[i];
                icon.OnMouseButtonUp = (GameObject s) =>
                {
                    // Each lambda captures its own icon, because icon is declared inside the loop.
                    TMTools.ShowTip(icon, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, icon.goodsData, true, null, true, true);
                };
            }
            else
            {
                icon.GoodsId = list[i];
            }
            // Icons are parented under the grid in id order.
            m_GoodsList.AddChild(icon.transform);
        }
    }
}
