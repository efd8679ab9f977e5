/*
 * Runs the meditation reward window. It reads a pair of per-minute costs from the MingXiangLingQu
 * system parameter, shows the experience earned over Global.Data.XiuXingSecs at 1×, 2× and 4×,
 * lists the award goods from Global.Data.xiuXingAwardList, and sends a claim for the chosen rate.
 * After the UI loads, LoadStaticInfo must run before RefreshAwardState, because the rates it sets
 * are multiplied into UseGold and UseZuanShi there. The three toggles set curIndex and swap the
 * cost panel through RefreshCostType. OnClickGet then checks experience, VIP level and balance for
 * that index before calling RequestXiuXingGetAwardCmd.
 */
using UnityEngine;
using System.Collections.Generic;
using AldaRix.UIEngine;
using AldaRix.GameEngine;
using AldaRix.GameFramework;
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine.Logic;
using Server.Data;
using System;

/// <summary>
/// 冥想界面
/// </summary>
public class XiuXingLogic : SelroRel
{


    /// <summary>
    /// Names of child objects in the loaded window. GetComponent looks each one up with
    /// GetTMButton, GetLabel, GetToggle, GetGrid, GetGameObject or GetSprite.
    /// </summary>
    private const string About      = "About";

    private const string GetAward   = "GetAward";

    private const string CloseStr   = "Close";       //关闭

    private const string Time       = "Time";

    private const string expCount0  = "expCount0";

    private const string expCount1  = "expCount1";

    private const string expCount2  = "expCount2";

    private const string CoinCount  = "CoinCount";

    private const string VIP0       = "VIP0";

    private const string VIP2       = "VIP2";

    private const string VIP5       = "VIP5";

    private const string Grid       = "Grid";

    private const string CoinPart = "CoinPart";

    private const string Tip = "Tip";

    private const string title = "title";

    private const string context = "context";

    private const string CloseTip = "CloseTip";

    private const string CoinBack = "CoinBack";


    /// <summary>
    /// 属性
    /// </summary>
    private TMButton m_About = null;        

    private TMButton m_GetAward = null;       

    private TMButton m_Close = null;       

    private UILabel m_Time = null;      

    private UILabel m_expCount0 = null;      

    private UILabel m_expCount1 = null;    

    private UILabel m_expCount2 = null;      

    private UILabel m_CoinCount = null;   

    private UIToggle m_VIP0 = null;    

    private UIToggle m_VIP2 = null;      

    private UIToggle m_VIP5 = null;     

    private UIGrid m_Grid = null;
    
    private GameObject m_costObj = null;

    private GameObject m_aboutTip = null;

    private UILabel tipTitle = null;

    private UILabel tipContent = null;

    private TMButton m_closeTip = null;

    private UISprite m_coinBack = null;

    /// <summary>
    /// Holds the icons created by AddAwardGoods, so that RemoveGoodIcon can find one by goods id
    /// and destroy it.
    /// </summary>
    private List<GoodIcon> iconList = new List<GoodIcon>();

    /// <summary>
    /// Set in RefreshAwardState as whole minutes times the per-minute experience. OnClickGet
    /// refuses to claim while it is 0 or less.
    /// </summary>
    private long Exprence = 0; //冥想经验

    /// <summary>
    /// UseGold and UseZuanShi are whole-minute totals, rounded up in RefreshAwardState. OnClickGet
    /// compares UseGold with the player's balance when curIndex is 1, and UseZuanShi when it is 2.
    /// </summary>
    private long UseGold = 0; //需要使用冥想币

    private long UseZuanShi = 0; // 需要钻石

    /// <summary>
    /// Set to 0, 1 or 2 by OnClickVIP and reset to 0 by RefreshStaticInfo. OnClickGet uses it to
    /// pick which checks to run and sends it with the claim request.
    /// </summary>
    private int curIndex = 0; //1-2，2-5

    /// <summary>
    /// Filled from the first two comma-separated entries of MingXiangLingQu. Both rates stay 0 if
    /// the parameter is empty or has only one entry.
    /// </summary>
    private double UseGoldPerMinite = 0f; // 每分钟所需金币
    
    private double UseZuanShiPerMinite = 0f; // 冥想使用钻石

    public XiuXingLogic()
    {

    }

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_MinXiangUI;
    } // end public override E_UIWindows_Type UIWinowsType()


    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_MsgBox;
    } // end public override E_UIWindow_Level UIWindowLevel()

    public override void Open()
    {
    }



    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);

        GetComponent();
    }

    /// <summary>
    /// LoadStaticInfo comes first so the per-minute rates are known when RefreshAwardState computes
    /// the costs. RefreshStaticInfo resets the selection to the single rate before the totals are
    /// drawn.
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        LoadStaticInfo();
        RefreshStaticInfo();
        RefreshMingXiangInfo();
        RefreshAwardState();
    }

    public override void Close()
    {
        Reset();
        base.Close();
    }


    private void RequetTimeInfo()
    {
        AldaRix.GameEngine.Network.GameInstance.Game.RequestXiuXingInfoCmd();
    }


    /// <summary>
    /// 加载静态数据
    /// </summary>
    private void LoadStaticInfo()
    {
        // For example, a value of "0.5,2" gives 0.5 per minute for the type-1 cost and 2 per
        // minute for the type-2 cost.
        string value = ConfigSystemParam.GetSystemParamByName("MingXiangLingQu", true);
        if (string.IsNullOrEmpty(value))
        {
            return;
        }

        string[] values = value.Split(',');
        double[] nums = new double[values.Length];

        for (int i = 0; i < values.Length; i++)
        {
            // double.Parse throws FormatException on any entry that is not a number, which stops
            // the load before either rate is set.
            double parsedValue = double.Parse(values[i]);
            nums[i] = parsedValue;
        }

        if (nums != null && nums.Length >= 2)
        {
            UseGoldPerMinite = nums[0];
            UseZuanShiPerMinite = nums[1];
        }
    }

    /// <summary>
    /// 获取组件
    /// </summary>
    private void GetComponent()
    {
        m_About = GetTMButton(About);
        
        m_GetAward = GetTMButton(GetAward);

        m_Close = GetTMButton(CloseStr);

        m_Time = GetLabel(Time);

        m_expCount0 = GetLabel(expCount0);

        m_expCount1 = GetLabel(expCount1);

        m_expCount2 = GetLabel(expCount2);

        m_CoinCount = GetLabel(CoinCount);

        m_VIP0 = GetToggle(VIP0);

        m_VIP2 = GetToggle(VIP2);

        m_VIP5 = GetToggle(VIP5);

        m_Grid = GetGrid(Grid);

        m_costObj = GetGameObject(CoinPart);

        // The About, Close and claim buttons, and all three rate toggles, are wired here. This
        // runs once, while the components are fetched.
        m_About.MouseLeftButtonUp = new ButtonUpEventHandler(OnClickAbout);

        m_Close.MouseLeftButtonUp = new ButtonUpEventHandler(OnClickClose);

        m_GetAward.MouseLeftButtonUp = new ButtonUpEventHandler(OnClickGet);

        UIEventListener.Get(m_VIP0.gameObject).onClick = OnClickVIP;

        UIEventListener.Get(m_VIP2.gameObject).onClick = OnClickVIP;

        UIEventListener.Get(m_VIP5.gameObject).onClick = OnClickVIP;

        m_aboutTip = GetGameObject(Tip);

        tipTitle = GetLabel(title);

        tipContent = GetLabel(context);

        m_closeTip = GetTMButton(CloseTip);

        // The tip's close button reuses the About toggle. Because that button is only visible
        // while the tip is shown, clicking it hides the tip.
        m_closeTip.MouseLeftButtonUp = new ButtonUpEventHandler(OnClickAbout);

        m_coinBack = GetSprite(CoinBack);

        // The tip starts hidden, so the first About click shows it.
        m_aboutTip.SetActive(false);
        
    }

    /// <summary>
    /// 切换冥想倍数
    /// </summary>
    private void OnClickVIP(GameObject go)
    {
        // The clicked object's name is compared with the child names. A click on any other object
        // leaves curIndex and the cost panel unchanged.
        if (go.name.Equals(VIP0))
        {
            //冥想一倍
            curIndex = 0;
            RefreshCostType(0);
        }
        else if (go.name.Equals(VIP2))
        {
            curIndex = 1;
            RefreshCostType(1);
        }
        else if (go.name.Equals(VIP5))
        {
            curIndex = 2;
            RefreshCostType(2);
        }
    }

    /// <summary>
    /// 重置  
    /// </summary>
    private void Reset()
    {

    }

    /// <summary>
    /// 点击关于
    /// </summary>
    private void OnClickAbout(GameObject go)
    {
        m_aboutTip.SetActive(!m_aboutTip.activeSelf);
    }

    /// <summary>
    /// 点击关闭
    /// </summary>
    private void OnClickClose(GameObject go)
    {
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_MinXiangUI, false, false, true, true);
    }
    
    /// <summary>
    /// 点击领取
    /// </summary>
    private void OnClickGet(GameObject go)
    {
        // Nothing can be claimed when no whole minute of experience has accrued.
        if (Exprence <= 0)
        {
            Super.HintMainText(Localization.Get("STR_MEIYOUKELINGQUDE6981"),0, MainHintLogic.HintIconType.Goods);
            return;
        }

        if (curIndex == 1) //二倍冥想
        {
            // The VIP threshold is parsed again on each click, and long.Parse throws if the
            // parameter is not numeric. The VIP check runs before the balance check, so a player
            // below the level sees the unlock message even if they could pay.
            long vIPLevel = long.Parse(ConfigSystemParam.GetSystemParamByName("VIPMingXiang2Times", true));

            // The type-1 cost is checked against the sum of Money1 and YinLiang.
            long gold = Global.Data.roleData.Money1 + Global.Data.roleData.YinLiang;

            if (Global.Data.roleData.VIPLevel < vIPLevel)
            {
                string str = string.Format(Localization.Get("STR_XUYAOJIKEJIESUO6982"), vIPLevel);
                TMUITool.MessageBox(str, ChongZhiHandler, null, string.Empty, string.Empty, true);
                return;
            }

            if (UseGold > gold)
            {
                Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedJinbi, null, string.Empty, string.Empty);
                return;
            }
        }
        else if (curIndex == 2) //四倍冥想
        {
            long vIPLevel = long.Parse(ConfigSystemParam.GetSystemParamByName("VIPMingXiang4Times", true));

            // The type-2 cost is checked against UserMoney alone.
            long gold = Global.Data.roleData.UserMoney;

            if (Global.Data.roleData.VIPLevel < vIPLevel)
            {
                string str = string.Format(Localization.Get("STR_XUYAOJIKEJIESUO6982"), vIPLevel);
                TMUITool.MessageBox(str, ChongZhiHandler, null, string.Empty, string.Empty, true);
                return;
            }

            if (UseZuanShi > gold)
            {
                Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedYuanBao, null, string.Empty, string.Empty);
                return;
            }
        }

        // Index 0 has no level or balance check and goes straight to the request.
        AldaRix.GameEngine.Network.GameInstance.Game.RequestXiuXingGetAwardCmd(curIndex);
    }

    private void ChongZhiHandler(GameObject go)
    {
        // This acts only when Global.g_bIsYaoQingCeShi is set; otherwise confirming the unlock
        // message does nothing more.
        if (Global.g_bIsYaoQingCeShi)
        {
            Super.ShowMessageBoxEx(Super.MainWindowRoot, 0, Localization.Get("STR_NOTICE"), Localization.Get("STR_GAIGONGNENGZANWEIKAI2472"));
        }
    }

    private void RefreshCostType(int type = 0)
    {
        // The panel is activated first and hidden again in the else branch. Any value other than 1
        // or 2, including the default 0, leaves it hidden.
        m_costObj.SetActive(true);

        if (type == 1)
        {
            //二倍冥想
            m_coinBack.spriteName = "Bangjin";

            m_CoinCount.text = UseGold + string.Empty;
        }
        else if (type == 2)
        {
            //四倍冥想
            m_coinBack.spriteName = "zuanshi";

            m_CoinCount.text = UseZuanShi + string.Empty;
        }
        else
        {
            m_costObj.SetActive(false);
        }

        // MakePixelPerfect resizes the sprite to the native size of the sprite just assigned. It
        // also runs when the panel is hidden.
        m_coinBack.MakePixelPerfect();

    }

    private void RefreshStaticInfo()
    {
        // Matches the single-rate toggle state that RefreshCostType(0) draws.
        curIndex = 0;

        RefreshCostType(0);

        tipTitle.text = Localization.Get("STR_XIUXINGSHUOMING6983");

        tipContent.text = Localization.Get("STR_MEIXIUXINGFENZHONGKE6984");

    }

    
    /// <summary>
    /// 添加奖励物品信息
    /// </summary>
    /// <param name="list"></param>
    private void AddAwardGoods(List<GoodsData> list)
    {
        for (int i = 0; i < list.Count; i++)
        {
            GoodIcon icon = TMUITool.NEW<GoodIcon>(string.Empty);

            // UIDragScrollView lets a drag that starts on the icon scroll the enclosing scroll
            // view.
            icon.gameObject.AddComponent<UIDragScrollView>();

            // If the goods id has no config entry, the icon gets an image named after the id and
            // no click tip.
            GoodVO vo = ConfigVO<GoodVO>.Instance.GetData(list[i].GoodsID);

            if (vo != null)
            {
                icon.goodsData = list[i];

                // icon is declared inside the loop, so each closure shows the tip for its own
                // icon.
                icon.OnMouseButtonUp = (s) =>
                {
                    TMTools.ShowTip(icon, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, icon.goodsData);
                };
            }
            else
            {
                icon.GoodImageName = list[i].GoodsID.ToString();
            }

            // Each icon goes into the grid's i-th child slot, reset to zero position and unit
            // scale. The grid therefore needs at least as many child slots as there are award
            // goods.
            icon.transform.parent = m_Grid.GetChild(i);

            icon.transform.localPosition = Vector3.zero;

            icon.transform.localScale = Vector3.one;

            iconList.Add(icon);
        }
    }

    /// <summary>
    /// 刷新冥想信息
    /// </summary>
    public void RefreshMingXiangInfo()
    {
        // A null or empty award list adds no icons.
        List<GoodsData> reList = Global.Data.xiuXingAwardList;
        if (reList != null && reList.Count > 0)
        {
            AddAwardGoods(reList);
        }
    }


    /// <summary>
    /// 移除物品
    /// </summary>
    public void RemoveGoodIcon(int goodId)
    {
        // Negative ids are ignored.
        if (goodId < 0)
        {
            return;
        }

        for (int i = 0; i < iconList.Count; i++)
        {
            if (iconList[i].GoodsId == goodId)
            {
                DestroyImmediate(iconList[i].gameObject);
                // Only the first icon with that goods id is removed. The break also keeps the loop
                // from running over the list it has just changed.
                iconList.Remove(iconList[i]);
                break;
            }
        }
    }

    /// <summary>
    /// 刷新
    /// </summary>
    public void RefreshAwardState()
    {
        // A negative XiuXingSecs leaves secs at 0 and keeps the previous Exprence.
        int noOffline = Global.Data.XiuXingSecs;

        int secs = 0;

        if (noOffline >= 0)
        {
            secs = noOffline;

            int level;

            long c = Global.GetMingXiangExpr(out level);
 
            // Integer division drops partial minutes. For example, 3725 s gives 62 minutes; with a
            // rate of 10 that is 620, and the labels below show 620, 1240 and 2480.
            Exprence = (noOffline / 60) * c;

        }

        m_expCount0.text = Exprence + string.Empty;

        m_expCount1.text = Exprence * 2 + string.Empty;

        m_expCount2.text = Exprence * 4 + string.Empty;


        // For 3725 s, h is 1 and m is (int)(62.08 % 60) = 2.
        int h = (int)(secs / 3600f);

        long m = (int)((secs / 60f) % 60);

        // Values under 10 get a leading zero, so the example shows "01" and "02". Hours of 100 or
        // more show all their digits.
        string minuteStr = (m / 10) > 0 ? string.Empty + m : "0" + m;

        string hourStr = (h / 10) > 0 ? string.Empty + h : "0" + h;

        // Whole minutes times the rate, rounded up. For example, 62 minutes at 0.5 gives 31.
        UseGold = Mathf.CeilToInt((secs / 60) * (float)UseGoldPerMinite);

        UseZuanShi = Mathf.CeilToInt((secs / 60) * (float)UseZuanShiPerMinite);

        m_Time.text = hourStr + Localization.Get("STR_XIAOSHI1935") + minuteStr + Localization.Get("STR_FENZHONG2943");

        // The claim button is shown only when at least one second is recorded.
        m_GetAward.gameObject.SetActive((secs > 0 ? true : false));

        // This hides the cost panel. The costs just computed are shown when a rate toggle calls
        // RefreshCostType again.
        RefreshCostType(0);

    }
}
