/*
 * Runs a donation window with three donation tiers and three gifts tied to daily fund thresholds.
 * InitializeComponent reads the config through GetXmlData, wires the buttons, then sends the
 * role's query request. The query reply, NotifyJuanXianDataFromServer, stores the state in
 * curJuanXianData and redraws the progress bar, gift icons and donation counter. The donate
 * buttons and ShowAward rely on that stored reply and on the isCountEnough flag it sets, so
 * donating is allowed and no gift can be claimed until the first reply arrives. Donation and claim
 * replies only show hints, and after a donation they switch the top bar's cost type; they leave
 * curJuanXianData unchanged.
 */
#region


using System.Collections.Generic;
using AldaRix.Common;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using Server.Data;
using RalroTia;
using UnityEngine;

#endregion


/// <summary>
/// Each window keeps its own controls and config maps, but _MaxDonateCount and
/// VIPZhanMengDonationTimesDict are static and shared by every instance.
/// </summary>
public class FightTeamDonateLogic : SelroRel
{
    /// <summary>
    /// 注册网络通信处理函数: the donation info and the answers to donating and taking its gift reach the
    /// window while it is open.
    /// </summary>
    protected override void RegisterSocketEvent()
    {
        // The base registration runs first, then each observer routes one server command to its
        // Notify method.
        base.RegisterSocketEvent();
        // The query reply is deserialized from the whole byte buffer, unlike the other two
        // replies, which carry text fields.
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_BANGHUI_QUERY_JUAN_XIAN, e => NotifyJuanXianDataFromServer(DataHelperEx.BytesToObject<BangHuiQueryJuanXianData>(e.bytesData, 0, e.bytesData.Length)));
        // fields[0] is the result code (0 or above counts as success) and fields[1] is the
        // donation tier that was requested.
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_BANGHUI_JUAN_XIAN_REQUEST, e => NotifyJuanXianResultFromServer(Global.SafeConvertToInt32(e.fields[0]), Global.SafeConvertToInt32(e.fields[1])));
        // fields[0] is the claim result code and fields[1] is the gift ID.
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_BANGHUI_GET_JUAN_XIAN_AWARD, e => NotifyGetGiftResultFromServer(Global.SafeConvertToInt32(e.fields[0]), Global.SafeConvertToInt32(e.fields[1])));
    }

    /// <summary>
    /// Object names looked up in the loaded UI by InitializeComponent; they must match the names of
    /// the UI objects.
    /// </summary>
    protected const string n_Btn_JuanXian_1 = "Btn_JuanXian_1";
    protected const string n_Btn_JuanXian_2 = "Btn_JuanXian_2";
    protected const string n_Btn_JuanXian_3 = "Btn_JuanXian_3";
    protected const string n_LingQu = "LingQu";
    protected const string n_Spr_Gift_1 = "Spr_Gift_1";
    protected const string n_Spr_Gift_2 = "Spr_Gift_2";
    protected const string n_Spr_Gift_3 = "Spr_Gift_3";
    protected const string n_YiLingQu_1 = "YiLingQu_1";
    protected const string n_YiLingQu_2 = "YiLingQu_2";
    protected const string n_YiLingQu_3 = "YiLingQu_3";
    protected const string n_CloseBak = "CloseBak";

    protected const string n_Lbl_JuanXian_1 = "Lbl_JuanXian_1";
    protected const string n_Lbl_JuanXian_2 = "Lbl_JuanXian_2";
    protected const string n_Lbl_JuanXian_3 = "Lbl_JuanXian_3";
    protected const string n_Lbl_Gift_Count_3 = "Lbl_Gift_Count_3";
    protected const string n_Lbl_JuanXian_Count = "Lbl_JuanXian_Count";

    protected const string n_Lbl_JuanXian_Money_1 = "Lbl_JuanXian_Money_1";
    protected const string n_Lbl_JuanXian_Money_2 = "Lbl_JuanXian_Money_2";
    protected const string n_Lbl_JuanXian_Money_3 = "Lbl_JuanXian_Money_3";
    protected const string n_Lbl_JuanXian_ZhanGong_1 = "Lbl_JuanXian_ZhanGong_1";
    protected const string n_Lbl_JuanXian_ZhanGong_2 = "Lbl_JuanXian_ZhanGong_2";
    protected const string n_Lbl_JuanXian_ZhanGong_3 = "Lbl_JuanXian_ZhanGong_3";
    protected const string n_Lbl_Gift_Count_1 = "Lbl_Gift_Count_1";
    protected const string n_Lbl_Gift_Count_2 = "Lbl_Gift_Count_2";
    /// <summary>
    /// AwardPanel is the popup that lists a gift's items; clicking CloseBak hides it.
    /// </summary>
    protected const string n_AwardPanel = "AwardPanel";
    /// <summary>
    /// MoneyPt carries the TMSlider used as the daily progress bar.
    /// </summary>
    protected const string n_MoneyPt = "MoneyPt";
    /// <summary>
    /// The three JuanXianTiShi objects are hint markers switched on and off by the GuildCanDonate
    /// activity tip.
    /// </summary>
    protected const string n_JuanXianTiShi1 = "JuanXianTiShi1";
    protected const string n_JuanXianTiShi2 = "JuanXianTiShi2";
    protected const string n_JuanXianTiShi3 = "JuanXianTiShi3";
    protected const string n_AwardGrid = "AwardGrid";
    /// <summary>
    /// CanNot appears in the award popup in place of the claim button when a gift's threshold is
    /// not reached.
    /// </summary>
    private const string n_CanNot = "CanNot";

    #region 控件定义

    /// <summary>
    /// Filled once in InitializeComponent; each field pairs with the name constant that has the
    /// same suffix.
    /// </summary>
    protected TMButton m_Btn_JuanXian_1;
    protected TMButton m_Btn_JuanXian_2;
    protected TMButton m_Btn_JuanXian_3;
    protected TMButton m_LingQu;
    protected UISprite m_Spr_Gift_1;
    protected UISprite m_Spr_Gift_2;
    protected UISprite m_Spr_Gift_3;
    protected UISprite m_YiLingQu_1;
    protected UISprite m_YiLingQu_2;
    protected UISprite m_YiLingQu_3;
    protected UISprite m_CloseBak;

    /// <summary>
    /// These labels show each tier's price, and the button handlers parse the text back as the
    /// price, so it must stay a plain integer.
    /// </summary>
    protected UILabel m_Lbl_JuanXian_1;
    protected UILabel m_Lbl_JuanXian_2;
    protected UILabel m_Lbl_JuanXian_3;
    protected UILabel m_Lbl_Gift_Count_3;
    protected UILabel m_Lbl_JuanXian_Count;

    /// <summary>
    /// The Money and ZhanGong labels show their reward text on child 0, not on the label itself.
    /// </summary>
    protected UILabel m_Lbl_JuanXian_Money_1;
    protected UILabel m_Lbl_JuanXian_Money_2;
    protected UILabel m_Lbl_JuanXian_Money_3;
    protected UILabel m_Lbl_JuanXian_ZhanGong_1;
    protected UILabel m_Lbl_JuanXian_ZhanGong_2;
    protected UILabel m_Lbl_JuanXian_ZhanGong_3;
    protected UILabel m_Lbl_Gift_Count_1;
    protected UILabel m_Lbl_Gift_Count_2;
    protected GameObject m_AwardPanel;
    protected GameObject m_MoneyPt;
    protected GameObject m_JuanXianTiShi1;
    protected GameObject m_JuanXianTiShi2;
    protected GameObject m_JuanXianTiShi3;
    protected UITable m_AwardGrid;
    private GameObject m_CanNot;

    #endregion

    //可捐献的数据
    /// <summary>
    /// ID== JuanXianDataXmlProvider的ID
    /// </summary>
    private DictionaryView<int, ZhanMengJuanXianXmlData> XmlDataDic;

    //霸天奖励数据 key  value 需要的积分
    private Dictionary<int, int> GiftZiJinXmlData;

    //霸天升级数据
    private Dictionary<int, int> ZhanMengUpXmlData;

    /// <summary>
    /// Today's donation total from the last query reply; it stays 0 until a reply arrives.
    /// </summary>
    private int CurrentZiJinCount = 0;
    /// <summary>
    /// Gift colliders in gift order (index 0 is gift 1); disabling one stops clicks on a gift that
    /// has been claimed.
    /// </summary>
    private BoxCollider[] m_Box_Gift;
    /// <summary>
    /// The slider value is always clamped into 0..1 before it is set in the final step.
    /// </summary>
    private TMSlider donatePt;
    /// <summary>
    /// Daily fund cap, replaced by the ZiJinDaily parameter in GetXmlData; the donation hint uses
    /// it to decide whether the cap is reached.
    /// </summary>
    private int MaxZiJinCount = 1;

    /// <summary>
    /// Cleared once today's donation count reaches MaxDonateCount; it starts true, so the buttons
    /// accept donations before the first reply.
    /// </summary>
    private bool isCountEnough = true;

    /// <summary>
    /// Base daily donation count from ZhanMengJuanXianTimes, where -1 means not read yet; it is
    /// static, and GetXmlData rereads it on each initialization.
    /// </summary>
    private static int _MaxDonateCount = -1;

    /// <summary>
    /// Daily donation limit: the base count plus the VIP bonus for the role's current VIP level,
    /// when that level is listed. Example: a base of 5 and an entry "3,2" give a VIP 3 role a limit
    /// of 7, while a role at an unlisted level gets 5.
    /// </summary>
    private int MaxDonateCount
    {
        get
        {
            // The VIP table is parsed once per process from VIPZhanMengDonationTimes, with entries
            // split by '|' and each read as "level,bonus"; a repeated level overwrites the earlier
            // entry, and int.Parse throws on a malformed number.
            if (VIPZhanMengDonationTimesDict == null)
            {
                VIPZhanMengDonationTimesDict = new Dictionary<int, int>();
                string[] items = ConfigSystemParam.GetStringArray("VIPZhanMengDonationTimes", '|');
                foreach (var strItem in items)
                {
                    string[] entry = strItem.Split(',');
                    VIPZhanMengDonationTimesDict[int.Parse(entry[0])] = int.Parse(entry[1]);
                }
            }
            if (_MaxDonateCount == -1)
            {
                _MaxDonateCount =
                    Global.SafeConvertToInt32(ConfigSystemParam.GetSystemParamByName("ZhanMengJuanXianTimes", true));
            }
            // The VIP level is read on every call, so the limit follows VIP changes without
            // parsing the table again.
            if (VIPZhanMengDonationTimesDict.ContainsKey(Global.Data.roleData.VIPLevel))
            {
                return _MaxDonateCount + VIPZhanMengDonationTimesDict[Global.Data.roleData.VIPLevel];
            }
            return _MaxDonateCount;
        }
    }
    /// <summary>
    /// Shared VIP bonus map, null until MaxDonateCount is first read.
    /// </summary>
    private static Dictionary<int, int> VIPZhanMengDonationTimesDict;

    #region 生命周期

    //构造函数
    public FightTeamDonateLogic()
    {
    }

    //Gets the UI windows type
    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_FightTeamDonate;
    }

    //Gets the UI windows level
    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    public override void Open()
    {
        m_bIsFullScreenUI = true;
        // If the window is already open, it is closed first, before the base open and the UI load.
        if (isOpen()) Close();

        base.Open();

        LoadUIByPath(UIConst.UI_FightTeamDonate_PATH);
        OpenForm();
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
    }

    public override void Close()
    {
        // Registers a null handler in place of the callback set by NotifyJuanXianDataFromServer,
        // which touches this window's hint markers.
        ActivityTipManager.RegActivityTipItem(ActivityTipTypes.GuildCanDonate, (ActivityTipEventHandler)null);
        base.Close();
    }

    /// <summary>
    /// A failed load closes the window. Otherwise the method binds controls, fills labels through
    /// GetXmlData and wires the buttons. Each donate handler refuses once isCountEnough is false.
    /// If the balance is short, it opens a guide window whose callback closes this window and the
    /// public UI. When isJuanXianUpLevel is true, it shows the fund cap notice first. Tier 1 checks
    /// Money1 plus YinLiang, tier 2 checks Gold and tier 3 checks UserMoney; tiers 2 and 3 also ask
    /// for confirmation. The data query is sent last.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        #region 自动添加代码

        if (!bSuccess)
        {
            Close();
            return;
        }

        m_Btn_JuanXian_1 = GetTMButton(n_Btn_JuanXian_1);
        m_Btn_JuanXian_2 = GetTMButton(n_Btn_JuanXian_2);
        m_Btn_JuanXian_3 = GetTMButton(n_Btn_JuanXian_3);
        m_LingQu = GetTMButton(n_LingQu);
        m_Spr_Gift_1 = GetSprite(n_Spr_Gift_1);
        m_Spr_Gift_2 = GetSprite(n_Spr_Gift_2);
        m_Spr_Gift_3 = GetSprite(n_Spr_Gift_3);
        m_YiLingQu_1 = GetSprite(n_YiLingQu_1);
        m_YiLingQu_2 = GetSprite(n_YiLingQu_2);
        m_YiLingQu_3 = GetSprite(n_YiLingQu_3);
        m_CloseBak = GetSprite(n_CloseBak);

        m_Lbl_JuanXian_1 = GetLabel(n_Lbl_JuanXian_1);
        m_Lbl_JuanXian_2 = GetLabel(n_Lbl_JuanXian_2);
        m_Lbl_JuanXian_3 = GetLabel(n_Lbl_JuanXian_3);
        m_Lbl_Gift_Count_3 = GetLabel(n_Lbl_Gift_Count_3);
        m_Lbl_JuanXian_Count = GetLabel(n_Lbl_JuanXian_Count);

        m_Lbl_JuanXian_Money_1 = GetLabel(n_Lbl_JuanXian_Money_1);
        m_Lbl_JuanXian_Money_2 = GetLabel(n_Lbl_JuanXian_Money_2);
        m_Lbl_JuanXian_Money_3 = GetLabel(n_Lbl_JuanXian_Money_3);
        m_Lbl_JuanXian_ZhanGong_1 = GetLabel(n_Lbl_JuanXian_ZhanGong_1);
        m_Lbl_JuanXian_ZhanGong_2 = GetLabel(n_Lbl_JuanXian_ZhanGong_2);
        m_Lbl_JuanXian_ZhanGong_3 = GetLabel(n_Lbl_JuanXian_ZhanGong_3);
        m_Lbl_Gift_Count_1 = GetLabel(n_Lbl_Gift_Count_1);
        m_Lbl_Gift_Count_2 = GetLabel(n_Lbl_Gift_Count_2);
        m_AwardPanel = GetGameObject(n_AwardPanel);
        m_MoneyPt = GetGameObject(n_MoneyPt);
        m_JuanXianTiShi1 = GetGameObject(n_JuanXianTiShi1);
        m_JuanXianTiShi2 = GetGameObject(n_JuanXianTiShi2);
        m_JuanXianTiShi3 = GetGameObject(n_JuanXianTiShi3);
        m_AwardGrid = GetTable(n_AwardGrid);
        m_CanNot = GetGameObject(n_CanNot);
        #endregion

        m_Box_Gift = new BoxCollider[3];
        m_Box_Gift[0] = m_Spr_Gift_1.GetComponent<BoxCollider>();
        m_Box_Gift[1] = m_Spr_Gift_2.GetComponent<BoxCollider>();
        m_Box_Gift[2] = m_Spr_Gift_3.GetComponent<BoxCollider>();

        donatePt = m_MoneyPt.GetComponent<TMSlider>();

        GetXmlData();
        m_Btn_JuanXian_1.MouseLeftButtonUp =
            delegate(GameObject s)
            {
                var currentMoney = int.Parse(m_Lbl_JuanXian_1.text);
                if (!isCountEnough)
                {
                    Super.HintMainText(Localization.Get("STR_YIDAJUANXIANCISHU5774"), 0, MainHintLogic.HintIconType.Goods);
                    return;
                }
                if (Global.Data.roleData.Money1 + Global.Data.roleData.YinLiang < currentMoney)
                {
                    Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedJinbi,
                                            delegate(object w, DPSelectedItemEventArgs e)
                                            {
                                                Close();
                                                CloseByPublicUI();
                                            });
                    return;
                }
                if (isJuanXianUpLevel(1))
                {
                    TMUITool.MessageBox(Localization.Get("STR_ZHANMENGJIJINDADAO5775"),
                    delegate(GameObject sv)
                    {
                        RequestJuanXianCmd(1);
                    });
                }
                else
                {
                    RequestJuanXianCmd(1);
                }
            };
        
        m_Btn_JuanXian_2.MouseLeftButtonUp =
            delegate(GameObject s)
            {
                var currentMoney = int.Parse(m_Lbl_JuanXian_2.text);
                if (!isCountEnough)
                {
                    Super.HintMainText(Localization.Get("STR_YIDAJUANXIANCISHU5774"), 0, MainHintLogic.HintIconType.Goods);
                    return;
                }
                if (Global.Data.roleData.Gold < currentMoney)
                {
                    Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedBindZuanShi,
                                       delegate(object w, DPSelectedItemEventArgs e)
                                       {
                                           Close();
                                           CloseByPublicUI();
                                       });
                    return;
                }
                if (isJuanXianUpLevel(2))
                {
                    TMUITool.MessageBox(Localization.Get("STR_ZHANMENGJIJINDADAO5775"),
                                        delegate(GameObject sv)
                                        {
                                            string msg = Global.GetLang(string.Format(Localization.Get("STR_SHIFOUJUANXIAN5776"), UIHelper.getBindYuanBaoName()));
                                            TMUITool.MessageBoxCanSelect(msg,
                                                delegate(GameObject g)
                                                {
                                                    RequestJuanXianCmd(2);
                                                },
                                                null, MsgBoxUILogic.MsgBoxBtnType.IsDonate, 50, currentMoney);
                                        });
                }
                else
                {
                    string msg = Global.GetLang(string.Format(Localization.Get("STR_SHIFOUJUANXIAN5776"), UIHelper.getBindYuanBaoName()));
                    TMUITool.MessageBoxCanSelect(msg,
                                                    delegate(GameObject g)
                                                    {
                                                        RequestJuanXianCmd(2);
                                                    },
                                                    null, MsgBoxUILogic.MsgBoxBtnType.IsDonate, 50, currentMoney);
                }
            };

        m_Btn_JuanXian_3.MouseLeftButtonUp =
            delegate(GameObject s)
            {
                if (!isCountEnough)
                {
                    Super.HintMainText(Localization.Get("STR_YIDAJUANXIANCISHU5774"), 0, MainHintLogic.HintIconType.Goods);
                    return;
                }
                var currentMoney = int.Parse(m_Lbl_JuanXian_3.text);
                if (Global.Data.roleData.UserMoney < currentMoney)
                {
                    Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedYuanBao,
                                           delegate(object w, DPSelectedItemEventArgs e)
                                           {
                                               Close();
                                               CloseByPublicUI();
                                           });
                    return;
                }
                if (isJuanXianUpLevel(3))
                {
                    TMUITool.MessageBox(Localization.Get("STR_ZHANMENGJIJINDADAO5775"),
                                        delegate(GameObject sv)
                                        {
                                            TMUITool.MessageBoxCanSelect(Localization.Get("STR_SHIFOUJUANXIANZUANSHI5777"),
                                                delegate(GameObject g)
                                                {
                                                    RequestJuanXianCmd(3);
                                                },
                                                null, MsgBoxUILogic.MsgBoxBtnType.IsDonate, 40, currentMoney);
                                        });
                }
                else
                {
                    TMUITool.MessageBoxCanSelect(Localization.Get("STR_SHIFOUJUANXIANZUANSHI5777"),
                                                    delegate(GameObject g)
                                                    {
                                                        RequestJuanXianCmd(3);
                                                    },
                                                    null, MsgBoxUILogic.MsgBoxBtnType.IsDonate, 40, currentMoney);
                }
            };

        UIEventListener.Get(m_Spr_Gift_1.gameObject).onClick = delegate(GameObject s)
                                                                           {
                                                                               ShowAward(1);
                                                                           };
        UIEventListener.Get(m_Spr_Gift_2.gameObject).onClick = delegate(GameObject s)
        {
            ShowAward(2);
        };

        UIEventListener.Get(m_Spr_Gift_3.gameObject).onClick = delegate(GameObject s)
        {
            ShowAward(3);
        };

        RequestJuanXianDataCmd();

        UIEventListener.Get(m_CloseBak.gameObject).onClick = delegate(GameObject obj)
                                                                 {
                                                                     m_AwardPanel.gameObject.SetActive(false);
                                                                 };
    }

    /// <summary>
    /// Fills the award grid from gift idx's ZhanMengZiJinVO row. It then claims the gift at once,
    /// or shows the popup with the claim button hidden and CanNot visible. Claiming needs a stored
    /// reply whose today total has reached the gift's threshold, so before the first reply the
    /// popup always shows the gift as not claimable. When the claim is sent, this method does not
    /// open the popup.
    /// </summary>
    private void ShowAward(int idx)
    {
        ZhanMengZiJinVO data = ConfigVO<ZhanMengZiJinVO>.Instance.GetData(idx);
        // A missing config row leaves the grid and the popup untouched.
        if (data == null) return;
        m_AwardGrid.Clear();
        // GoodsID lists items as "goodsId,count" joined by '|'; for example, "101,2|102,1" gives
        // two icons: goods 101 with count 2 and goods 102 with count 1.
        string[] items = data.GoodsID.Split('|');
        if (items != null)
        {
            for (int i = 0; i < items.Length; i++)
            {
                GoodsIcon icon = GetGoodsIcon();

                GoodsData goodsData = new GoodsData();
                string[] entry = items[i].Split(',');
                // An entry without a comma still gets an icon with default GoodsData, and a failed
                // TryParse leaves that value at 0.
                if (entry != null && entry.Length > 1)
                {
                    int.TryParse(entry[1], out goodsData.GCount);
                    int.TryParse(entry[0], out goodsData.GoodsID);
                }
                icon.goodsData = goodsData;
                icon.SetPartent(m_AwardGrid.transform);

            }
        }
        m_AwardGrid.Reposition();
        var bCanGet = curJuanXianData != null && curJuanXianData.BangHuiTodayTotalJuanXian >= GiftZiJinXmlData[idx];
        if (bCanGet)
        {
            RequestGetGiftCmd(idx);
        }
        else
        {
            m_AwardPanel.gameObject.SetActive(true);
            // The claim button's handler is cleared and the button is hidden, so the popup only
            // shows information.
            m_LingQu.MouseLeftButtonUp = null;
            m_LingQu.gameObject.SetActive(false);
            m_CanNot.SetActive(true);
        }
    }

    //配置数据整理
    //捐献数据
    private void GetXmlData()
    {
        // The three maps are rebuilt on every call; an early return on a missing table leaves the
        // later maps empty and their labels unset.
        XmlDataDic = new DictionaryView<int, ZhanMengJuanXianXmlData>();
        GiftZiJinXmlData = new Dictionary<int, int>();
        ZhanMengUpXmlData = new Dictionary<int, int>();
        ListView<ZhanMengJuanXianVO> Data = ZhanMengJuanXianVO.GetAllData();
        if (Data == null) return;
        for (int i = 0; i < Data.Count; i++)
        {
            var data = new ZhanMengJuanXianXmlData();
            int id = Data[i].ID;
            data.Count = Data[i].Times;
            data.ZiJin = Data[i].ZhanMengZiJin;
            data.ZhanGong = Data[i].ZhanGong;
            data.BangJin = Data[i].NeedBangJin;
            data.BangZuan = Data[i].NeedBangZuan;
            XmlDataDic.Add(id, data);

            // Buttons are filled by row position, not by ID: row 0 prices tier 1 in BangJin, and
            // rows 1 and 2 price tiers 2 and 3 in BangZuan. XmlDataDic is keyed by ID, and
            // isJuanXianUpLevel looks it up with the tier number.
            if (i == 0)
            {
                m_Lbl_JuanXian_1.text = data.BangJin.ToString();
                m_Lbl_JuanXian_Money_1.transform.GetChild(0).GetComponent<UILabel>().text = "+" + data.ZiJin;
                m_Lbl_JuanXian_ZhanGong_1.transform.GetChild(0).GetComponent<UILabel>().text = "+" + data.ZhanGong;
            }
            else if (i == 1)
            {
                m_Lbl_JuanXian_2.text = data.BangZuan.ToString();
                m_Lbl_JuanXian_Money_2.transform.GetChild(0).GetComponent<UILabel>().text = "+" + data.ZiJin;
                m_Lbl_JuanXian_ZhanGong_2.transform.GetChild(0).GetComponent<UILabel>().text = "+" + data.ZhanGong;
            }
            else if (i == 2)
            {
                m_Lbl_JuanXian_3.text = data.BangZuan.ToString();
                m_Lbl_JuanXian_Money_3.transform.GetChild(0).GetComponent<UILabel>().text = "+" + data.ZiJin;
                m_Lbl_JuanXian_ZhanGong_3.transform.GetChild(0).GetComponent<UILabel>().text = "+" + data.ZhanGong;
            }
        }
        ListView<ZhanMengZiJinVO> DataGift = ZhanMengZiJinVO.GetAllData();
        if (DataGift == null) return;
        // The static base count is reread here and overrides any earlier cached value; the counter
        // shows 0 against the VIP-adjusted limit until the server reply replaces it.
        _MaxDonateCount =
            Global.SafeConvertToInt32(ConfigSystemParam.GetSystemParamByName("ZhanMengJuanXianTimes", true));
        m_Lbl_JuanXian_Count.transform.GetChild(0).GetComponent<UILabel>().text =
         string.Format(Global.GetLang("{0}/{1}"), 0, MaxDonateCount);
        MaxZiJinCount = Global.SafeConvertToInt32(ConfigSystemParam.GetSystemParamByName("ZiJinDaily", true));
        float per = MaxZiJinCount * 1.0f;
        for (int i = 0; i < DataGift.Count; i++)
        {
            int id = DataGift[i].ID;
            int value = DataGift[i].NeedZiJin;
            // Thresholds are keyed by gift ID; Add throws on a duplicate ID, and only IDs 1 to 3
            // have labels.
            GiftZiJinXmlData.Add(id, value);
            if (id == 1)
                m_Lbl_Gift_Count_1.text = value + "";
            if (id == 2)
                m_Lbl_Gift_Count_2.text = value + "";
            if (id == 3)
                m_Lbl_Gift_Count_3.text = value + "";
        }
        ListView<BangHuiShenJiVO> upDataGif = BangHuiShenJiVO.GetAllData();
        if (upDataGif == null) return;
        for (int i = 0; i < upDataGif.Count; i++)
        {
            // ShengJiZiJin is read as a string and goes through int.Parse, unlike the integer
            // columns above.
            ZhanMengUpXmlData.Add(upDataGif[i].ID, int.Parse(upDataGif[i].ShengJiZiJin));
        }
    }

    /// <summary>
    /// Returns false before the first reply. Otherwise it returns true when BangHuiTotalMoney has
    /// reached JiJinShangXian in the ZhanMengJiBieVO row for BangHuiLvl, and each donate handler
    /// then shows the fund cap notice before going on.
    /// </summary>
    private bool isJuanXianUpLevel(int id)
    {
        if (curJuanXianData == null) return false;
        int CurrentValue = CurrentZiJinCount + XmlDataDic[id].ZiJin;
        ZhanMengJiBieVO data = ConfigVO<ZhanMengJiBieVO>.Instance.GetData(curJuanXianData.BangHuiLvl);
        if (curJuanXianData.BangHuiTotalMoney >= data.JiJinShangXian)
        {
            return true;
        }
        return false;
    }

    #endregion

    #region 服务器消息

    /// <summary>
    /// Last query reply; null until one arrives, and only NotifyJuanXianDataFromServer replaces it.
    /// </summary>
    private Server.Data.BangHuiQueryJuanXianData curJuanXianData;

    /// <summary>
    /// Stores the reply, then redraws the progress bar, the three gift icons and the donation
    /// counter, and finally updates the GuildCanDonate tip. A null reply is ignored and the
    /// previous state is kept.
    /// </summary>
    public void NotifyJuanXianDataFromServer(BangHuiQueryJuanXianData data)
    {
        if (data == null) return;
        curJuanXianData = data;
        CurrentZiJinCount = data.BangHuiTodayTotalJuanXian;
        //查找进度百分比
        donatePt.value = data.BangHuiTodayTotalJuanXian * 1f / MaxZiJinCount;
        int index = 0;
        int lastNum = 0;
        //剩余值
        float syNum = 0;
        bool isSuccess = false;
        float pecent = 0;
        // The bar is split into equal segments, one per threshold in the map's enumeration order,
        // and fills linearly inside the segment the total falls in. Example: with thresholds 100,
        // 300 and 600 and a total of 200, the first entry is passed; then syNum 100 over cr 200
        // gives fk 0.5, so the bar value is 1/3 + 0.5/3 = 0.5.
        foreach (var item in GiftZiJinXmlData)
        {
            //当前的值
            int currenNum = item.Value;
            syNum = (data.BangHuiTodayTotalJuanXian - lastNum);
            int cr = currenNum - lastNum;
            float fk = syNum / cr;
            if (data.BangHuiTodayTotalJuanXian < currenNum)
            {
                pecent = (index/(float)GiftZiJinXmlData.Count)+ fk/(float)GiftZiJinXmlData.Count;
                
                isSuccess = true;
                break;
            }
            index++;
            lastNum = currenNum;
        }
        // A total at or above every threshold fills the bar, and the result is then clamped to
        // 0..1.
        if (!isSuccess)
        {
            pecent = 1;
        }
        if (pecent < 0)
        {
            pecent = 0;
        }
        else if(pecent>1)
        {
            pecent = 1;
        }
        donatePt.value = pecent;

        // All three gifts are first reset to the claimable look with colliders enabled; the checks
        // below then mark each gift as locked or claimed.
        m_Spr_Gift_1.spriteName = "JiangLI3_DailingQu";
        m_Spr_Gift_2.spriteName = "JiangLI2_DailingQu";
        m_Spr_Gift_3.spriteName = "JiangLI1_DailingQu";
        m_Box_Gift[0].enabled = true;
        m_Box_Gift[1].enabled = true;
        m_Box_Gift[2].enabled = true;
        m_Lbl_Gift_Count_3.color = TMUITool.HexToColorEx(0x00FFFFFF);
        m_Lbl_Gift_Count_2.color = TMUITool.HexToColorEx(0x00FFFFFF);
        m_Lbl_Gift_Count_1.color = TMUITool.HexToColorEx(0x00FFFFFF);
        // Child 0 of each gift sprite is shown only when the gift is reached but not claimed.
        // Below the threshold, the gift gets the locked sprite. If GetJuanXianAwardList contains
        // it, YiLingQu shows and the collider is disabled.
        var tmp = m_Spr_Gift_3.transform.GetChild(0).gameObject;
        if (data.BangHuiTodayTotalJuanXian < GiftZiJinXmlData[3])
        {
            m_Spr_Gift_3.spriteName = "JiangLI3_WeiJieSuo";
            tmp.SetActive(false);
            m_Box_Gift[2].enabled = true;
            m_Lbl_Gift_Count_3.color = TMUITool.HexToColorEx(0x00FFFFFF);
        }
        else if (data.GetJuanXianAwardList != null &&
                 data.GetJuanXianAwardList.Contains(3))
        {
            tmp.SetActive(false);
            m_YiLingQu_3.gameObject.SetActive(true);
            m_Box_Gift[2].enabled = false;
        }
        else
        {
            tmp.SetActive(true);
        }

        tmp = m_Spr_Gift_2.transform.GetChild(0).gameObject;
        if (data.BangHuiTodayTotalJuanXian < GiftZiJinXmlData[2])
        {
            m_Spr_Gift_2.spriteName = "JiangLI2_WeiJieSuo";
            m_Box_Gift[1].enabled = true;
            m_Lbl_Gift_Count_2.color = TMUITool.HexToColorEx(0x00FFFFFF);
            tmp.SetActive(false);
        }
        else if (data.GetJuanXianAwardList != null &&
                 data.GetJuanXianAwardList.Contains(2))
        {
            tmp.SetActive(false);
            m_YiLingQu_2.gameObject.SetActive(true);
            m_Box_Gift[1].enabled = false;
        }
        else
        {
            tmp.gameObject.SetActive(true);
        }

        tmp = m_Spr_Gift_1.transform.GetChild(0).gameObject;
        if (data.BangHuiTodayTotalJuanXian < GiftZiJinXmlData[1])
        {
            m_Spr_Gift_1.spriteName = "JiangLI1_WeiJieSuo";
            m_Box_Gift[0].enabled = true;
            m_Lbl_Gift_Count_1.color = TMUITool.HexToColorEx(0x00FFFFFF);
            tmp.SetActive(false);
        }
        else if (data.GetJuanXianAwardList != null &&
                 data.GetJuanXianAwardList.Contains(1))
        {
            tmp.SetActive(false);
            m_YiLingQu_1.gameObject.SetActive(true);
            m_Box_Gift[0].enabled = false;
        }
        else
        {
            tmp.gameObject.SetActive(true);
        }
        /*计算可以捐献的次数*/
        int jxCount = 0;
        // Today's count is the sum of JuanXianDict's values, capped at the limit. For example,
        // values 2 and 1 with a limit of 5 show "3/5" and keep donating allowed.
        if (data.JuanXianDict != null)
        {
            foreach (var v in data.JuanXianDict.Values)
            {
                jxCount += v;
            }
        }
        jxCount = jxCount <= MaxDonateCount ? jxCount : MaxDonateCount;
        m_Lbl_JuanXian_Count.transform.GetChild(0).GetComponent<UILabel>().text =
            string.Format(Global.GetLang("{0}/{1}"), jxCount, MaxDonateCount);

        // isCountEnough gates the donate buttons and also drives the GuildCanDonate tip.
        isCountEnough = MaxDonateCount > jxCount;
        // The registered callback copies the tip's IsActive onto all three hint markers.
        ActivityTipManager.RegActivityTipItem(ActivityTipTypes.GuildCanDonate,
          delegate(int s, ActivityTipItem e)
          {
              m_JuanXianTiShi1.SetActive(e.IsActive);
              m_JuanXianTiShi2.SetActive(e.IsActive);
              m_JuanXianTiShi3.SetActive(e.IsActive);
          });
        ActivityTipManager.SetActivityTipItemActive(ActivityTipTypes.GuildCanDonate, isCountEnough);
    }

    /// <summary>
    /// Handles the donation reply: a code of 0 or above shows the tier's reward text, and a
    /// negative code goes to ShowTips. curJuanXianData is not refreshed here, so the counter and
    /// bar change only with the next query reply.
    /// </summary>
    public void NotifyJuanXianResultFromServer(int retCode, int juanxianId)
    {
        if (retCode >= 0)
        {
            int jxCount = 0;
            if (curJuanXianData.JuanXianDict != null)
            {
                foreach (var v in curJuanXianData.JuanXianDict.Keys)
                {
                    jxCount += v;
                }
            }
            // isFull uses the total from the last stored reply; when the daily cap is reached, the
            // hint text is empty.
            bool isFull = curJuanXianData.BangHuiTodayTotalJuanXian >= MaxZiJinCount;
            if (juanxianId == 1)
            {
                // The hint joins the money label's own text with its child 0 text, which is the
                // '+' fund amount set in GetXmlData.
                Super.HintMainText(isFull ? "" : m_Lbl_JuanXian_Money_1.text + m_Lbl_JuanXian_Money_1.transform.GetChild(0).GetComponent<UILabel>().text, 0, MainHintLogic.HintIconType.Goods);
            }
            else if (juanxianId == 2)
            {
                if (juanxianId == 2)
                    Super.HintMainText(isFull ? "" : m_Lbl_JuanXian_Money_2.text + m_Lbl_JuanXian_Money_2.transform.GetChild(0).GetComponent<UILabel>().text, 0, MainHintLogic.HintIconType.Goods);
            }
            else if (juanxianId == 3)
            {
                Super.HintMainText(isFull ? "" : m_Lbl_JuanXian_Money_3.text + m_Lbl_JuanXian_Money_3.transform.GetChild(0).GetComponent<UILabel>().text, 0, MainHintLogic.HintIconType.Goods);
            }
            // The top bar's cost type is switched to ZhanGong only when the public top UI exists.
            if (GameUIFrameLogic.GetInstance().m_iPublicTopUILogic != null)
            {
                GameUIFrameLogic.GetInstance().m_iPublicTopUILogic.CostType = CostType.ZhanGong;
            }
        }
        else
        {
            ShowTips(retCode);
        }
    }

    /// <summary>
    /// Handles the claim reply: positive codes show nothing, -16 shows the no-remaining-times hint,
    /// and 0 or any other negative code goes to ShowTips.
    /// </summary>
    public void NotifyGetGiftResultFromServer(int retCode, int hongbaoId)
    {
        if (retCode > 0)
        {
        }
        else if(retCode==-16)
        {
            Super.HintMainText(Localization.Get("STR_WUSHENGYUCISHU2989"), 0, MainHintLogic.HintIconType.Goods);
        }
        else
        {
            ShowTips(retCode);
        }
    }

    #endregion

    #region

    /// <summary>
    /// Code 0 shows the claim success text, and any other code shows the BangHuiErrorCodes message;
    /// the donation reply passes only negative codes here.
    /// </summary>
    private void ShowTips(int code)
    {
        if (code == 0)
        {
            Super.HintMainText(Localization.Get("STR_CHENGGONGLINGQUJUANXIAN5778"), 0, MainHintLogic.HintIconType.Goods);
        }
        else
        {
            Super.HintMainText(BangHuiErrorCodes.GetErrorMsg(code), 0, MainHintLogic.HintIconType.Goods); 
        }
    }
    #endregion

    #region 请求服务器

    /// <summary>
    /// Sends the role ID as the only field, and does nothing when not in game or when there is no
    /// network object.
    /// </summary>
    public void RequestJuanXianDataCmd()
    {
        if (!Global.Data.PlayGame)
        {
            return;
        }
        if (GameUIFrameLogic.GetInstance().Net == null)
        {
            return;
        }
        string sRoleID = GameUIFrameLogic.GetInstance().Net.GetCurrentSession().RoleID.ToString();
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_BANGHUI_QUERY_JUAN_XIAN, sRoleID);
    }

    public void RequestJuanXianCmd(int id)
    {
        if (!Global.Data.PlayGame)
        {
            return;
        }
        if (GameUIFrameLogic.GetInstance().Net == null)
        {
            return;
        }
        // The donate sound plays before the request is sent, whatever the server later answers.
        RalroTiaManager.Instance.PlaySound("HUD_Alliance_Donate", 1f, 0, false);
        // The request carries the role ID and the tier joined by ':'.
        string myMsg = TMTools.GetStringWithSplitStr(":", GameUIFrameLogic.GetInstance().Net.GetCurrentSession().RoleID.ToString(), id);
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_BANGHUI_JUAN_XIAN_REQUEST, myMsg);
    }

    public void RequestGetGiftCmd(int awardId)
    {
        if (!Global.Data.PlayGame)
        {
            return;
        }
        if (GameUIFrameLogic.GetInstance().Net == null)
        {
            return;
        }
        // Uses the same ':' format as the donation request, with the gift ID in place of the tier.
        string myMsg = TMTools.GetStringWithSplitStr(":", GameUIFrameLogic.GetInstance().Net.GetCurrentSession().RoleID.ToString(), awardId);

        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_BANGHUI_GET_JUAN_XIAN_AWARD, myMsg);
    }

    #endregion

    /// <summary>
    /// Copy of one ZhanMengJuanXianVO row: Count comes from Times, ZiJin is the fund reward shown
    /// with a '+', and BangJin and BangZuan are the prices used by tier 1 and by tiers 2 and 3.
    /// </summary>
    public class ZhanMengJuanXianXmlData
    {
        public int Count;
        public int ZiJin;
        public int ZhanGong;
        public int BangJin;
        public int BangZuan;
    }
}
