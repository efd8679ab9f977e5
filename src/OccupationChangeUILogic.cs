/*
 * A full-screen window where the player picks a new class from five cards and sends a class change
 * request. When the UI has loaded, it asks the server for store 1015's goods, builds the cards,
 * and reads the required item id and count from config into a goods icon. Clicking a card stores
 * its index in selectOccupation. The confirm button runs a chain of checks and then opens the help
 * panel in confirm mode, whose change button sends the request. A zero result from the server
 * drops the connection and returns to login.
 */
using AldaRix.Common;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using System;
using System.Linq;
using UnityEngine;
using AldaRix.GameEngine;

public class OccupationChangeUILogic : SelroRel
{
    /// <summary>
    /// Child object names used by InitializeComponent and InitOccupation; several are looked up
    /// under the help panel or under a class card rather than the window root.
    /// </summary>
    protected const string n_BtnClose = "BtnClose";
    protected const string n_ButtonConfirm = "ButtonConfirm";
    protected const string n_HelpBtn = "HelpBtn";
    protected const string n_Grid = "Grid";
    protected const string n_HelpPanel = "HelpPanel";
    protected const string n_BtnSure = "BtnSure";
    protected const string n_LabelTitle = "LabelTitle";
    protected const string n_Content = "Content";
    protected const string n_ItemOccupation = "ItemOccupation";
    protected const string n_BackTexture = "BackTexture";
    protected const string n_LiMoLeft = "LiMoLeft";
    protected const string n_FaMoRight = "FaMoRight";
    protected const string n_MoJianOptions = "MoJianOptions";
    protected const string n_OccupationCurrent = "OccupationCurrent";
    protected const string n_IconItem = "IconItem";
    protected const string n_BtnBag = "BtnBag";
    protected const string n_BtnOccupactionChange = "BtnOccupactionChange";
    protected const string n_BtnOccupactionChangeChanel = "BtnOccupactionChangeChanel";
    protected const string n_BtnConfirm = "BtnConfirm";
    protected const string n_HelpLabel = "HelpLabel";
    protected const string n_uesStone = "uesStone";

    //职业变更NPC
    public const int OCCUPATION_CHANGE_NPC = 336;

    protected TMButton m_BtnClose;
    protected TMButton m_ButtonConfirm;
    protected GameObject m_HelpBtn;
    protected UIGrid m_Grid;
    protected GameObject m_HelpPanel;
    protected TMButton m_BtnSure;
    protected UILabel m_LabelTitle;
    protected UILabel m_Content;
    protected GameObject m_ItemOccupation;
    protected UITexture m_BackTexture;
    /// <summary>
    /// Assigned only in InitOccupation, from the fifth card (index 4). Its value later picks 1 or 2
    /// as the second argument of OccupationChange.
    /// </summary>
    protected UIToggle m_LiMoLeft;
    protected UIToggle m_FaMoRight;
    protected GameObject m_MoJianOptions;
    protected GameObject m_IconItem;
    protected TMButton m_BtnBag;
    protected TMButton m_BtnOccupactionChange;
    protected TMButton m_BtnOccupactionChangeChanel;
    protected GameObject m_BtnConfirm;
    protected UILabel m_HelpLabel;
    protected UIToggle m_uesStone;

    /// <summary>
    /// Created only by AddCaiLiaoGoodIcon, which runs only when the config entry has at least two
    /// values; both confirm handlers read its IsNeedEnough.
    /// </summary>
    private GoodsIcon icon;

    private int mNeedGoodsId = 0;

    /// <summary>
    /// Required material count from config; the diamond cost is derived from it in
    /// OnButtonConfirmClick.
    /// </summary>
    private int mNeddGoodsNum = 0;

    /// <summary>
    /// Computed in OnButtonConfirmClick and later shown in the diamond prompt of
    /// OnBtnOccupactionChangeClick, so it holds the value from the last confirm.
    /// </summary>
    private int mNeedZuanShi = 0;

    /// <summary>
    /// -1 means no card chosen; otherwise it is the card index 0 to 4, parsed back from the card's
    /// GameObject name.
    /// </summary>
    private int selectOccupation = -1;//选中职业

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_Change_Occupation;
    }

    /// <summary>
    /// 注册网络通信处理函数: the class changed (result 0) reaches OccupationChangeSuccess; the goods of the class
    /// change's store asked as the window opens (1015) are its list, which the confirm checks and its bag shows.
    /// </summary>
    protected override void RegisterSocketEvent()
    {
        base.RegisterSocketEvent();
        // Each response replaces the whole cached list; the confirm refuses to proceed while this
        // list has any entries.
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_BAG_GET_GOODS, e => Global.Data.occupationChangeBag = DataHelperEx.BytesToObject<System.Collections.Generic.List<Server.Data.GoodsData>>(e.bytesData, 0, e.bytesData.Length));
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_CHANGE_OCC, e =>
        {
            // Only a result of 0 counts as success; any other value is ignored here.
            if (Global.SafeConvertToInt32(e.fields[0]) == 0)
            {
                OccupationChangeSuccess();
            }
        });
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    public override void Open()
    {
        // Closing first when already open means the UI is loaded again from scratch.
        if (this.isOpen())
        {
            this.Close();
        }
        base.Open();
        LoadUIByPath(UIConst.UI_OccupationChange_Path);
        OpenForm();
    }

    /// <summary>
    /// After fetching controls, the help button resets the panel to info mode (confirm hidden, Sure
    /// shown), toggles it, and takes or releases the blur background to match. Sure only hides the
    /// panel; the blur texture is released on the next help toggle or on Close.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        m_BtnClose = GetTMButton(n_BtnClose);
        m_ButtonConfirm = GetTMButton(n_ButtonConfirm);
        m_HelpBtn = GetGameObject(n_HelpBtn);
        m_Grid = GetGrid(n_Grid);
        m_HelpPanel = GetGameObject(n_HelpPanel);
        m_BtnSure = GetTMButton(n_BtnSure, m_HelpPanel); ;
        m_LabelTitle = GetLabel(n_LabelTitle, m_HelpPanel);
        m_Content = GetLabel(n_Content, m_HelpPanel);
        m_ItemOccupation = GetGameObject(n_ItemOccupation);
        m_BackTexture = GetUITexture(n_BackTexture, m_HelpPanel);
        m_IconItem = GetGameObject(n_IconItem);
        m_BtnBag = GetTMButton(n_BtnBag);
        m_BtnOccupactionChange = GetTMButton(n_BtnOccupactionChange, m_HelpPanel);
        m_BtnOccupactionChangeChanel = GetTMButton(n_BtnOccupactionChangeChanel, m_HelpPanel);
        m_BtnConfirm = GetGameObject(n_BtnConfirm, m_HelpPanel);
        m_HelpLabel = GetLabel(n_HelpLabel);
        m_uesStone = GetToggle(n_uesStone);

        m_BtnClose.MouseLeftButtonUp = (g) =>
        {
            this.Close();
        };
        m_ButtonConfirm.MouseLeftButtonUp = OnButtonConfirmClick;
        m_BtnBag.MouseLeftButtonUp = OnBtnBagClick;
        m_BtnOccupactionChange.MouseLeftButtonUp = OnBtnOccupactionChangeClick;
        m_BtnOccupactionChangeChanel.MouseLeftButtonUp = OnBtnOccupactionChangeChanelClick;

        UIEventListener.Get(m_HelpBtn.gameObject).onClick = (g) =>
        {
            this.m_BtnConfirm.SetActive(false);
            this.m_BtnSure.gameObject.SetActive(true);
            this.m_HelpPanel.SetActive(!this.m_HelpPanel.activeSelf);
            if (this.m_HelpPanel.gameObject.activeSelf)
            {
                AddBak();
            }
            else
            {
                CloseBak();
            }
        };

        m_BtnSure.MouseLeftButtonUp = (g) =>
        {
            m_HelpPanel.SetActive(false);
        };
    }

    /// <summary>
    /// Checks run in a fixed order, and the first failing check shows its hint and returns: no
    /// selection, in a team, married, same class, store not empty, still in cooldown, then the
    /// material or diamond check.
    /// </summary>
    private void OnButtonConfirmClick(GameObject go)
    {
        if (selectOccupation == -1)
        {
            Super.HintMainText(Localization.Get("STR_WEIXUANZEZHUANZHIDE405"));
            return;
        }
        if (TeamUIManager.HasTeam)
        {
            Super.HintMainText(Localization.Get("STR_ZUDUIZHUANGTAIXIAWU406"));
            return;
        }
        if (MarrySystemUIManager.mMarriageData != null)
        {
            if (MarrySystemUIManager.mMarriageData.byMarrytype > 0)
            {
                Super.HintMainText(Localization.Get("STR_YIHUNJIAOSEBUKE407"));
                return;
            }
        }

        if (selectOccupation == Global.Data.roleData.Occupation)
        {
            Super.HintMainText(Localization.Get("STR_BUNENGXUANZEDANGQIAN408"));
            return;
        }

        if (Global.Data != null && Global.Data.occupationChangeBag != null && Global.Data.occupationChangeBag.Count > 0)
        {
            Super.HintMainText(Localization.Get("STR_BIANGENGZHIYEQIANQING239"));
            return;
        }
        // The last change time is compared in ticks; 0 means no previous change, so the cooldown
        // is skipped.
        if (Global.Data.roleData.ZhuanOccpationLastTime != 0)
        {
            long startTime = Global.GetCorrectDateTime().Ticks - Global.Data.roleData.ZhuanOccpationLastTime;
            if (startTime > 0)
            {
                int AllTime = ConfigSystemParam.ChangeOccupationLimitTime();

                // The limit is in minutes, and elapsed ticks divided by 10^7 give seconds. For
                // example, a limit of 1440 and 3600 s elapsed leave 82800 s, which
                // ProcessTimeLabel shows as 23 hours 0 minutes. A negative remainder gives null,
                // which means the cooldown is over.
                long time = AllTime * 60 - startTime / 10000000;
                string str = ProcessTimeLabel((int)time);
                if (str != null)
                {
                    Super.HintMainText(string.Format(Localization.Get("STR_ZAICIBIANGENGZHIYE409"), str));
                    return;
                }
            }
        }
        // With enough material, the help panel is switched to confirm mode: BtnConfirm is shown
        // and Sure is hidden.
        if (icon.IsNeedEnough)
        {
            m_BtnConfirm.SetActive(true);
            this.m_BtnSure.gameObject.SetActive(false);
            this.m_HelpPanel.SetActive(true);
            AddBak();
        }
        else
        {  //钻石替代
            // Without the diamond toggle, the guide window for the missing item is shown instead.
            if (!m_uesStone.value)
            {
                Super.ShowGuideWindow(icon.GoodsId);
            }
            else
            {
                GoodVO vo = ConfigVO<GoodVO>.Instance.GetData(icon.GoodsId);
                int totalNum = GoodsManager.GetTotalGoodsCountByID(icon.GoodsId);
                // The cost covers only the shortfall. For example, needing 5 while owning 2 at a
                // price of 20 gives (5-2)*20 = 60.
                mNeedZuanShi = (mNeddGoodsNum - totalNum) * vo.ZuanShiPrice;
                // The comparison is strict, so holding exactly 60 diamonds in that example is not
                // enough and leads to the top-up guide.
                if (Global.Data.roleData.UserMoney > mNeedZuanShi)
                {
                    m_BtnConfirm.SetActive(true);
                    this.m_BtnSure.gameObject.SetActive(false);
                    this.m_HelpPanel.SetActive(true);
                    AddBak();
                }
                else
                {
                    Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedYuanBao);
                }
            }

        }
    }

    /// <summary>
    /// When startTime is left at -1, AllTime is already the remaining seconds. Otherwise startTime
    /// and the local time are both divided by 1000, and the elapsed time is subtracted from
    /// AllTime. A result of 0 still returns a label, "0" seconds.
    /// </summary>
    protected string ProcessTimeLabel(int AllTime, long startTime = -1)
    {
        int time = 0;
        long nowSecond = Global.GetCorrectLocalTime() / 1000;
        if (startTime < 0)
        {
            time = (int)(AllTime);
        }
        else
        {
            startTime /= 1000;
            time = AllTime - (int)(nowSecond - startTime);
        }

        if (time < 0)
        {
            return null;
        }

        // Only two units are shown, and seconds are dropped when days or hours are present. For
        // example, 90061 s gives 1 day 1 hour 1 minute.
        int timeD = time / 86400;
        int timeH = (time % 86400) / 3600;
        int timeM = (time % 3600) / 60;
        int timeS = time % 60;
        if (timeD > 0)
        {
            return timeD + Localization.Get("STR_TIAN506") + timeH + Localization.Get("STR_XIAOSHI1935") + timeM + Localization.Get("STR_FEN1936");
        }
        else if (timeH > 0)
        {
            return timeH + Localization.Get("STR_XIAOSHI1935") + timeM + Localization.Get("STR_FEN1936");
        }
        else if (timeM > 0)
        {
            return timeM + Localization.Get("STR_FEN1936") + timeS + Localization.Get("STR_MIAO1937");
        }
        else
        {
            return timeS + Localization.Get("STR_MIAO1937");
        }
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        // The store index is set before the request, and the reply fills occupationChangeBag
        // through the observer registered in RegisterSocketEvent.
        BeiBaoLogic.CurIndex = 1015;
        GameInstance.Game.SendRequestCangKuData(BeiBaoLogic.CurIndex);

        InitOccupation();

        string[] OccupatinChangeExpend = ConfigSystemParam.GetOccupatinChangeExpend();
        // The config needs at least an id and a count; otherwise no goods icon is created.
        if (OccupatinChangeExpend != null && OccupatinChangeExpend.Length >= 2)
        {
            mNeedGoodsId = int.Parse(OccupatinChangeExpend[0]);
            mNeddGoodsNum = int.Parse(OccupatinChangeExpend[1]);
            AddCaiLiaoGoodIcon(mNeedGoodsId, mNeddGoodsNum);
        }

        // Leading spaces indent the first line of the help text.
        m_HelpLabel.text = "          " + Localization.Get("STR_OCCUPATION_CHANGE_DESC");
        m_LabelTitle.text = Global.GetOccupationChangeGongGao(0);
        m_Content.text = Global.GetOccupationChangeGongGao(1);

    }

    private void InitOccupation()
    {
        // Five cards are cloned from the ItemOccupation template. Each is named with its index so
        // the click handler can recover it with int.Parse.
        for (int i = 0; i < 5; i++)
        {
            GameObject go = NGUITools.AddChild(m_Grid.gameObject, m_ItemOccupation);
            go.name = i.ToString();
            go.SetActive(true);

            UISprite sp = GetSprite("OccupationctionIcon", go);
            sp.spriteName = GetIconName(i);

            UILabel labelName = GetLabel("OccupationName", go);
            UILabel labelDesc = GetLabel("OccupationDes", go);

            string[] NameAndDesc = GetOccupactionNameAndDesc(i);
            labelName.text = NameAndDesc[0];
            labelDesc.text = NameAndDesc[1];

            uint[] colors = GetOccupactionColor(i);
            labelName.gradientTop = TMUITool.HexToColorEx(colors[0]);
            labelName.gradientBottom = TMUITool.HexToColorEx(colors[1]);

            // Only card 4 has the extra left/right sub-choice.
            if (i == 4)
            {
                m_LiMoLeft = GetToggle(n_LiMoLeft, go);
                m_FaMoRight = GetToggle(n_FaMoRight, go);
                m_MoJianOptions = GetGameObject(n_MoJianOptions, go);
                m_MoJianOptions.SetActive(true);

                // A player already in class 4 cannot switch sub-choice, because both colliders are
                // disabled. The current choice is preselected: MjsOccupat 0 selects left, anything
                // else selects right. Other players default to left.
                if (Global.Data.roleData.Occupation == 4)
                {
                    m_LiMoLeft.GetComponent<BoxCollider>().enabled = false;
                    m_FaMoRight.GetComponent<BoxCollider>().enabled = false;

                    if (Global.Data.roleData.MjsOccupat == 0)
                    {
                        m_LiMoLeft.value = true;
                    }
                    else
                    {
                        m_FaMoRight.value = true;
                    }
                }
                else
                {
                    m_LiMoLeft.value = true;
                }


            }

            // The current class card is marked and its collider disabled, and it gets no click
            // handler.
            if (Global.Data.roleData.Occupation == i)//当前职业
            {
                GameObject goCurrent = GetGameObject(n_OccupationCurrent, go);
                goCurrent.SetActive(true);
                go.gameObject.GetComponent<BoxCollider>().enabled = false;
            }
            else//选择职业
            {
                UIEventListener.Get(go.gameObject).onClick = (gos) =>
                    {
                        selectOccupation = int.Parse(gos.name);
                    };
            }

        }
        // Reposition lays out the cards after all of them are added to the grid.
        m_Grid.Reposition();
    }

    /// <summary>
    /// The icon is parented under IconItem and knows the required count. Clicking it opens the
    /// guide window for the icon's goods id.
    /// </summary>
    private GoodsIcon AddCaiLiaoGoodIcon(int goodsID, int iNeedNub)
    {
        icon = GetGoodsIcon(null);
        icon.GoodsId = goodsID;
        icon.SetPartent(m_IconItem.transform);
        icon.OnMouseButtonUp = (s) =>
        {
            Super.ShowGuideWindow(icon.goodsData.GoodsID);
        };
        icon.NeedGoodsCount = iNeedNub;
        return icon;
    }

    private string GetIconName(int index)
    {
        // These three tables share the card index order 0 to 4. Unknown indices get empty values
        // here, and GetOccupactionColor falls back to index 0's colours.
        switch (index)
        {
            case 0:
                return "ZhuanZhi_JianShi";
            case 1:
                return "ZhuanZhi_MoFaShi";
            case 2:
                return "ZhuanZhi_GongJianShou";
            case 3:
                return "ZhuanZhi_ShengDaoShi";
            case 4:
                return "ZhuanZhi_MoJianShi";
            default:
                return string.Empty;
        }
    }

    private string[] GetOccupactionNameAndDesc(int index)
    {
        switch (index)
        {
            case 0:
                return new string[] { Localization.Get("STR_JIANSHI1547"), Localization.Get("STR_OCCUPATION_CHANGE_JIANSHI_DESC") };
            case 1:
                return new string[] { Localization.Get("STR_RoleManager_RoleMoFaShi"), Localization.Get("STR_OCCUPATION_CHANGE_MOFASHI_DESC") };
            case 2:
                return new string[] { Localization.Get("STR_RoleManager_RoleGongJianShou"), Localization.Get("STR_OCCUPATION_CHANGE_GONGJIANSHOU_DESC") };
            case 3:
                return new string[] { Localization.Get("STR_RoleManager_RoleShengDaoShi"), Localization.Get("STR_OCCUPATION_CHANGE_SHENGDAOSHI_DESC") };
            case 4:
                return new string[] { Localization.Get("STR_MOJIANSHI434"), Localization.Get("STR_OCCUPATION_CHANGE_MOJIANSHI_DESC") };
            default:
                return new string[] { string.Empty, string.Empty };
        }
    }

    private uint[] GetOccupactionColor(int index)
    {
        // Each pair gives the top and bottom gradient colours of the class name label, converted
        // by HexToColorEx.
        switch (index)
        {
            case 0:
                return new uint[] { 0xffffd5, 0xffb931 };
            case 1:
                return new uint[] { 0xe1f4ff, 0x868cf8 };
            case 2:
                return new uint[] { 0xf6ffe7, 0x7eee73 };
            case 3:
                return new uint[] { 0xebfffe, 0x74daf8 };
            case 4:
                return new uint[] { 0xffebf1, 0xff69a5 };
            default:
                return new uint[] { 0xffffd5, 0xffb931 };
        }
    }

    public void OccupationChangeSuccess()
    {
        // The socket is closed and reconnection is turned off while the message box is up. Its
        // callback turns reconnection back on just before ReturnLogin.
        PlayZone.GetInstance().CloseSocket();
        ReconnectionUI.isNeedReconnection = false;
        PlayZone.GetInstance().ClearUITimer();
        TMUITool.MessageBoxStyle1Copy(Localization.Get("STR_GONGXINIZHIYEBIAN410"), (e) =>
        {
            this.Close();
            ReconnectionUI.isNeedReconnection = true;
            PlayZone.GetInstance().ReturnLogin();
        }, false);
    }

    public override void Close()
    {
        // The blur texture is released before the base class closes the window.
        CloseBak();
        base.Close();
    }

    public void AddBak()
    {
        // Releasing any existing texture first means repeated AddBak calls hold at most one blur
        // texture.
        CloseBak();
        m_BackTexture.mainTexture = UIManage.GetInstance().GetBlurUIBackground();
    }

    public void CloseBak()
    {
        // Both checks use Unity's object-to-bool conversion, so destroyed objects are also
        // skipped.
        if (m_BackTexture && m_BackTexture.mainTexture)
        {
            UIManage.GetInstance().ReleaseBlurSceneBackground(m_BackTexture.mainTexture as RenderTexture, true);
            m_BackTexture.mainTexture = null;
        }
    }

    private void OnBtnBagClick(GameObject go)
    {
        // This window is closed and the store window opened. If the top bar is open, its close
        // callback reopens this window.
        Close();
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_OccupationChangeBOX, true, true, true, true);
        PublicTopUILogic logic = GameUIFrameLogic.GetInstance().m_iPublicTopUILogic;
        if (logic != null && logic.isOpen())
        {
            logic.OnTopCloseOver = new Action(() =>
            {
                TMUITool.UI(E_UIWindows_Type.E_UIWindows_Change_Occupation, true, true, true, true);
            });
        }
    }

    private void OnBtnOccupactionChangeClick(GameObject go)
    {
        if (icon.IsNeedEnough)
        {
            // The second argument is 1 when the left toggle is on, otherwise 2.
            GameInstance.Game.OccupationChange(selectOccupation, m_LiMoLeft.value ? 1 : 2);
        }
        else
        {
            //提示钻石替代
            TMUITool.MessageBoxCanSelect(Localization.Get("STR_SHIFOUHUAFEIZUANSHI411"), (g) =>
            {
                // The player is asked to accept spending mNeedZuanShi diamonds. Accepting sends
                // the same request as the enough-material path.
                GameInstance.Game.OccupationChange(selectOccupation, m_LiMoLeft.value ? 1 : 2);
            },
                                         null,
                                         MsgBoxUILogic.MsgBoxBtnType.All,
                                         40,
                                         mNeedZuanShi);
        }
    }

    private void OnBtnOccupactionChangeChanelClick(GameObject go)
    {
        // Cancel only hides the panel; the blur stays until the next help toggle or Close.
        m_HelpPanel.SetActive(false);
    }

}
