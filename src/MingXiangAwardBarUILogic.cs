/*
 * Shows a meditation reward panel. SetAwardInfo adds two second counts, converts whole minutes
 * into experience and gold using the per-minute rates from GetMingXiangExpr, and writes them to
 * the labels. The panel is loaded by Open, wired up in InitializeComponent, and given a
 * background-queued effect once loading finishes. Claiming with under a minute stored shows a
 * hint; otherwise the panel closes and opens the E_UIWindows_LiXianShouYi window.
 */
using UnityEngine;
using AldaRix.UIEngine;
using AldaRix;
using System;
using GameEngine = AldaRix.GameEngine;

/// <summary>
/// 冥想领取界面
///</summary>
public class MingXiangAwardBarUILogic : SelroRel
{
    /// <summary>
    /// Assigned in OnUILoadFinish and reset to null in Close.
    /// </summary>
    public static MingXiangAwardBarUILogic Instance;

    ///////////////////////////////////////////////////////////
    // UI组件

    protected TMButton m_BtnLingQu; // 领取
    protected UILabel m_Time; // 领取时间
    protected UILabel m_Jinbi; //金币
    protected UILabel m_exp; //经验
    protected GameObject m_CloseWidget; // 关闭按钮

    //UI组件的名称
    protected const string n_BtnLingQu = "BtnLingQu";
    protected const string n_Time = "Time";
    protected const string n_Jinbi = "Jinbi";
    protected const string n_exp = "exp";
    protected const string n_CloseWidget = "CloseWidget";

    public const int MaxMingXiangHour = 72;
    public const int ConstMaxMingXiang = 72 * 3600;
    public const string EffectPath = "UITeXiao/Prefabs_new/ShenYou/ShenYou_effect";
    int xingHunPerMin;
    long Seconeds;//剩余秒数
    long Exprence;
    long jinBi;

    public override void Open()
    {
        // An already open panel goes through Close first, which also sends the meditate command
        // with 0, before loading again.
        if(isOpen())
        {
            Close();
        }
        base.Open();

        LoadUIByPath(UIConst.UI_MINGXIANG_BAR_PATH);

        OpenForm();
         
    }

    /// <summary>
    /// The close widget queues a MingXiangAwards hint once Seconeds / 3600 / 4 is above zero: 14399
    /// seconds gives 3 / 4 = 0 and no hint, while 14400 gives 4 / 4 = 1.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);

        //读取组件
        m_BtnLingQu = GetTMButton(n_BtnLingQu);
        m_Time = GetLabel(n_Time);
        m_Jinbi = GetLabel(n_Jinbi);
        m_exp = GetLabel(n_exp);
        m_CloseWidget = GetGameObject(n_CloseWidget);


        m_BtnLingQu.MouseLeftButtonUp = OnBtnLingQuClick;

        //关闭按钮事件
        UIEventListener.Get(m_CloseWidget).onClick = delegate(GameObject obj)
        {
            long hour = Seconeds / 3600 / 4;
            if (hour > 0)
            {
                HintQueueUILogic hql = GameEngine.GameUIFrameLogic.GetInstance().m_HintQueueUILogic;
                if (hql != null)
                {
                    hql.AddNewHint(HintQueueUILogic.HintTypes.MingXiangAwards);
                }
            }
            this.Close();
        };
    }

    private void OnBtnLingQuClick(GameObject go)
    {
        // Below 60 seconds there is no whole minute, so SetAwardInfo would have produced zero
        // rewards.
        if(Seconeds < 60)
        {
            AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_DANGQIANMINGXIANGSHIJIAN6549"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
            return;
        }



        Close();
        TMUITool.UI(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_LiXianShouYi, true, false);
    }


    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_MingXiangAwardBar;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_MainUIClose;
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        Instance = this;
        UnityEngine.Object effectObj = Resources.Load(EffectPath);
        if(null != effectObj)
        {
            GameObject effect = GameObject.Instantiate(effectObj) as GameObject;
            GameEngine.Logic.U3DUtils.AddChild(aTmUIPanel.gameObject, effect);
            Renderer[] rens = effect.GetComponentsInChildren<Renderer>();
            if(rens != null)
            {
                for(int i = 0; i < rens.Length; ++i)
                {
                    TMUIRendererWidget wd = rens[i].gameObject.AddComponent<TMUIRendererWidget>();
                    wd.queue = TMUIRendererQueue.Background;
                }
            }
        }

        // The panel stays hidden while a UI scene or the preview model is showing.
        if (UISceneManager.Instance.IsUISceneShow() || GameEngine.GameUIFrameLogic.GetInstance().m_iGongNengYuGaoUILogic != null && GameEngine.GameUIFrameLogic.GetInstance().m_iGongNengYuGaoUILogic.isShowModel())
        {
            bSetVisible = false;
        }

         WindowDepth = 1099;
        MainUILogic mul = GameEngine.GameUIFrameLogic.GetInstance().m_MainUILogic;
        if (mul != null && mul.isOpen())
        {
            mul.SetGFMListPart(false);
        }


    }


    public void SetAwardInfo(long secs1, long secs2 )
    {
        // When both counts are negative, the stored totals are kept and only redisplayed.
        if (secs1 >= 0 || secs2 >= 0)
        {
            Seconeds = secs1 + secs2;
            long r = GameEngine.Logic.Global.GetMingXiangExpr(out xingHunPerMin);
            // Each count is truncated to minutes separately: with secs1 = 150, secs2 = 90 and r =
            // 10, this gives 2 * 10 + 1 * 10 = 30, not the 40 that the 240 combined seconds would
            // give.
            Exprence =  secs1 / 60 * r;
            Exprence += secs2 / 60 * r;

            jinBi = secs1 / 60 * xingHunPerMin;
            jinBi += secs2 / 60 * xingHunPerMin;
        }

        string timeText = UIHelper.FormatSecsShort(Seconeds, Localization.Get("STR_FENZHONG6550"));
        // 72 * 3600 is 259200 seconds, the same as ConstMaxMingXiang.
        if (Seconeds >= 72 * 3600)
        {
            timeText = string.Format(Localization.Get("STR_XIAOSHIFENZHONGMIAOYI6551"), MaxMingXiangHour);
        }

        m_Time.text = timeText;
        m_exp.text = Exprence.ToString();
        m_Jinbi.text = jinBi.ToString();
    }

    public override void Close()
    {
        Instance = null;
        // Every close, including the one inside Open, sends this command with 0.
        GameEngine.Network.GameInstance.Game.SpriteStartMeditateCmd(0);
        base.Close();
    }
    /// <summary>
    /// Closes the E_UIWindows_MinXiangUI window, which is a different window type from this panel.
    /// </summary>
    public static void CloseMingXiang()
    {
        SelroRel minXL = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_MinXiangUI);
        if(minXL != null && minXL.isOpen())
        {
            minXL.Close();
        }
    }

}
