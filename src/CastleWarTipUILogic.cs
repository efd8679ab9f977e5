/*
 * Shows a feast tip window whose contents come from a server reply rather than from the open call.
 * Once the layout loads, InitializeComponent binds the controls, sets ActivityType to KF when
 * Global.isKuaFuMap() is true and to SN otherwise, and sends the feast NPC click request. The
 * reply reaches ShowCastleEatTipsUI through the observer, which stores the feast type and
 * remaining seconds and fills the labels from the award tables of that activity. Update counts the
 * seconds down, and the button either joins the feast or walks the leader to its NPC, then closes
 * the window.
 */
using UnityEngine;
using AldaRix.UIEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.Common;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.Utilities;
using AldaRix.Drawing;

public class CastleWarTipUILogic : SelroRel
{
    #region 控件变量
    protected const string n_CastleWarTipClose = "CastleWarTipClose";	
	protected const string n_CastleWarTipBtn = "CastleWarTipBtn";	
	protected const string n_CastleWarTipTimeBack = "CastleWarTipTimeBack";	
	protected const string n_CastleWarTipTimeName = "CastleWarTipTimeName";	
	protected const string n_CastleWarTipTitleLabel = "CastleWarTipTitleLabel";	
	protected const string n_CastleWarTipLevel = "CastleWarTipLevel";	
	protected const string n_HuoBi_Label = "HuoBi_Label";	
	protected const string n_LeftHuoBi_Label = "LeftHuoBi_Label";	
	protected const string n_RightHuoBi_Label = "RightHuoBi_Label";	
	protected const string n_CastleWarTipFin = "CastleWarTipFin";	
	protected const string n_HuoBi = "HuoBi";	
	protected const string n_CastleWarTipIcon = "CastleWarTipIcon";
	#endregion
	#region 控件对象
    protected TMButton m_CastleWarTipClose;
protected TMButton m_CastleWarTipBtn;
protected UILabel m_CastleWarTipTimeBack;
protected UILabel m_CastleWarTipTimeName;
protected UILabel m_CastleWarTipTitleLabel;
protected UILabel m_CastleWarTipLevel;
protected UILabel m_HuoBi_Label;
protected UILabel m_LeftHuoBi_Label;
protected UILabel m_RightHuoBi_Label;
protected GameObject m_CastleWarTipFin;
protected GameObject m_HuoBi;
protected ShowNetImage m_CastleWarTipIcon;
	#endregion

    /// <summary>
    /// Chooses which table family both the display and the button read (KuaFu-prefixed for KF,
    /// plain for SN); it is set before the request goes out, so the reply always finds it set.
    /// </summary>
    private LuoLanActivityTypes ActivityType;
    /// <summary>
    /// Feast type from the latest reply, used as the key into the award tables; it stays 0 until
    /// ShowCastleEatTipsUI first runs.
    /// </summary>
    private int CurrType;
    /// <summary>
    /// Remaining time in whole seconds, counted down by Update.
    /// </summary>
    private long lastTime;

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindow_CastleWarEatTipsUI;
    }

    /// <summary>
    /// 注册网络通信处理函数: the feast at its NPC (type:joinsLeft:msLeft) reaches ShowCastleEatTipsUI.
    /// </summary>
    protected override void RegisterSocketEvent()
    {
        base.RegisterSocketEvent();
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_CLICKYANHUINPC, e => ShowCastleEatTipsUI(Global.SafeConvertToInt32(e.fields[0]), Global.SafeConvertToInt32(e.fields[1]), Global.SafeConvertToInt64(e.fields[2])));
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalTop;
    }

    public override void Open()
    { 
        // An already open window is closed before base.Open and the layout load run again, so
        // every Open starts from a closed state.
        if (isOpen()) Close();
        base.Open();
		LoadUIByPath(UIConst.UI_CastleWarTipUI_PATH);  
		OpenForm();
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
	
    }
	
	
    public override void Close()
    {
    	base.Close();
    }

    /// <summary>
    /// On a failed load the window closes without binding anything; otherwise the click handlers
    /// and ActivityType are set before ClickCastleEatNPC runs, because the reply handler needs
    /// both.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        if (!bSuccess) { Close(); return; }
        m_CastleWarTipClose = GetTMButton(n_CastleWarTipClose);
        m_CastleWarTipBtn = GetTMButton(n_CastleWarTipBtn);
        m_CastleWarTipTimeBack = GetLabel(n_CastleWarTipTimeBack);
        m_CastleWarTipTimeName = GetLabel(n_CastleWarTipTimeName);
        m_CastleWarTipTitleLabel = GetLabel(n_CastleWarTipTitleLabel);
        m_CastleWarTipLevel = GetLabel(n_CastleWarTipLevel);
        m_HuoBi_Label = GetLabel(n_HuoBi_Label);
        m_LeftHuoBi_Label = GetLabel(n_LeftHuoBi_Label);
        m_RightHuoBi_Label = GetLabel(n_RightHuoBi_Label);
        m_CastleWarTipFin = GetGameObject(n_CastleWarTipFin);
        m_HuoBi = GetGameObject(n_HuoBi);
        m_CastleWarTipIcon = GetNetImage(n_CastleWarTipIcon);
              
        m_CastleWarTipClose.MouseLeftButtonUp = OnCastleWarTipCloseClick;
        m_CastleWarTipBtn.MouseLeftButtonUp = OnCastleWarTipBtnClick;

        ActivityType = Global.isKuaFuMap() ? LuoLanActivityTypes.KF : LuoLanActivityTypes.SN;
        GameInstance.Game.ClickCastleEatNPC(ActivityType);
    }

    private void OnCastleWarTipCloseClick(GameObject go)
    {
        Close();
    }

    /// <summary>
    /// Mirrors the label choice in ShowCastleEatTipsUI: join when near the feast point, otherwise
    /// walk to the NPC; the window closes in every case.
    /// </summary>
    private void OnCastleWarTipBtnClick(GameObject go)
    {
        if (ActivityType == LuoLanActivityTypes.KF)
        {
            DictionaryView<int, KuaFuGleeFeastAwardVO> data = ConfigVO<KuaFuGleeFeastAwardVO>.Instance.GetData();
            if (data != null && data.Count > 0)
            {
                // The leader counts as present only on the configured map and within radius 400 of
                // the row's X and Y; the test is repeated at click time because the leader may
                // have moved since the label was set.
                if (Global.Data.roleData.MapCode == data[CurrType].MapCode && MovingUtils.InCircle(new Point(Global.Data.GameScene.Leader.Coordinate.X, Global.Data.GameScene.Leader.Coordinate.Y), new Point(data[CurrType].X, data[CurrType].Y), 400))
                {
                    GameInstance.Game.JoinYanHui(ActivityType);
                }
                else
                {
                    Point pos = ConfigMap.GetNPCPointByID(data[CurrType].MapCode, data[CurrType].NPCID);

                    Global.Data.TargetNpcID = data[CurrType].NPCID;
                    // The walk stops two cells from the host NPC (NPC 60900: 30 more), whose
                    // dialogue TargetNpcID opens; the third argument is the grid offset.
                    int addNum = (data[CurrType].NPCID == 60900 ? 30 : 0);
                    // The third argument is 32 for NPC 60900 and 2 for any other NPC.
                    Global.Data.GameScene.AutoFindRoad(data[CurrType].MapCode, pos, 2 + addNum, ExtActionTypes.EXTACTION_NPCDLG);
                }
            }
        }
        else
        {
            // Same steps as the KF branch on the SN table, so a change to one branch needs the
            // same change in the other.
            DictionaryView<int, GleeFeastAwardVO> data = ConfigVO<GleeFeastAwardVO>.Instance.GetData();
            if (data != null && data.Count > 0)
            {
                if (Global.Data.roleData.MapCode == data[CurrType].MapCode && MovingUtils.InCircle(new Point(Global.Data.GameScene.Leader.Coordinate.X, Global.Data.GameScene.Leader.Coordinate.Y), new Point(data[CurrType].X, data[CurrType].Y), 400))
                {
                    GameInstance.Game.JoinYanHui(ActivityType);
                }
                else
                {
                    Point pos = ConfigMap.GetNPCPointByID(data[CurrType].MapCode, data[CurrType].NPCID);

                    Global.Data.TargetNpcID = data[CurrType].NPCID;
                    int addNum = (data[CurrType].NPCID == 60900 ? 30 : 0);
                    Global.Data.GameScene.AutoFindRoad(data[CurrType].MapCode, pos, 2 + addNum, ExtActionTypes.EXTACTION_NPCDLG);
                }
            }
        }
        // Also reached when the table is null or empty, in which case the click only closes the
        // window.
        Close();
    }

    /// <summary>
    /// Fills the window for feast type type; lastNum is the remaining joins, shown in the join
    /// label, and _lastTime is in milliseconds.
    /// </summary>
    public void ShowCastleEatTipsUI(int type, int lastNum, long _lastTime)
    {
        CurrType = type;
        // Integer division truncates, so 90500 ms becomes 90 seconds.
        lastTime = _lastTime / 1000;

        // Nothing here re-enables the button or hides the finished marker, so once the joins reach
        // zero they stay that way for this window instance.
        if (lastNum <= 0)
        {
            m_CastleWarTipFin.gameObject.SetActive(true);
            m_CastleWarTipBtn.gameObject.SetActive(false);
        }

        // Types 1 to 3 each set their own title, with the gradient on only for 2 and 3; any other
        // type leaves the title as it was.
        if (type == 1)
        {
            m_CastleWarTipTitleLabel.text = Localization.Get("STR_PUTONGYANHUI189");
            m_CastleWarTipTitleLabel.applyGradient = false;
        }
        else if (type == 2)
        {
            m_CastleWarTipTitleLabel.text = Localization.Get("STR_FENGSHENGYANHUI191");
            m_CastleWarTipTitleLabel.applyGradient = true;
        }
        else if (type == 3)
        {
            m_CastleWarTipTitleLabel.text = Localization.Get("STR_HAOHUAYANHUI192");
            m_CastleWarTipTitleLabel.applyGradient = true;
        }
        
        // The KF and SN branches differ only in the tables they read.
        if (ActivityType == LuoLanActivityTypes.SN)
        {
            DictionaryView<int, GleeFeastAwardVO> feastAwards = ConfigVO<GleeFeastAwardVO>.Instance.GetData();
            if (feastAwards != null && feastAwards.Count > 0)
            {
                m_CastleWarTipLevel.text = feastAwards[type].SumNum.ToString() + Localization.Get("STR_RENCI5018");
                m_RightHuoBi_Label.text = feastAwards[type].ZhanGongAward.ToString();
                m_HuoBi_Label.text = feastAwards[type].BindJinBi.ToString();
                m_CastleWarTipIcon.URL = "NetImages/GameRes/MU2ImagesNew/CastleWarUI/"+ feastAwards[type].Picture;

                if (Global.Data.roleData.MapCode == feastAwards[CurrType].MapCode && MovingUtils.InCircle(new Point(Global.Data.GameScene.Leader.Coordinate.X, Global.Data.GameScene.Leader.Coordinate.Y), new Point(feastAwards[CurrType].X, feastAwards[CurrType].Y), 400))
                {
                    // The closing parenthesis is appended after the count, so lastNum 3 gives the
                    // localized prefix followed by "3)".
                    m_CastleWarTipBtn.Text = Localization.Get("STR_CANJIA5022") + lastNum + ")";
                }
                else
                {
                    m_CastleWarTipBtn.Text = Localization.Get("STR_QIANWANG78");
                }
            }

            // The first row of this type whose inclusive minlvl to maxlvl range holds the role
            // level sets the exp label; for example, at level 120 with ranges 1 to 99 and 100 to
            // 199 the second row wins. With no match the label keeps its previous text.
            DictionaryView<int, GleeFeastExpAwardVO> expAwards = ConfigVO<GleeFeastExpAwardVO>.Instance.GetData();
            foreach (var item in expAwards)
            {
                if (type == item.Value.type)
                {
                    if (Global.Data.roleData.Level >= item.Value.minlvl)
                    {
                        if (Global.Data.roleData.Level <= item.Value.maxlvl)
                        {
                            m_LeftHuoBi_Label.text = item.Value.exp.ToString();
                            break;
                        }
                    }
                }
            }
        }
        else
        {
            DictionaryView<int, KuaFuGleeFeastAwardVO> feastAwards = ConfigVO<KuaFuGleeFeastAwardVO>.Instance.GetData();
            if (feastAwards != null && feastAwards.Count > 0)
            {
                m_CastleWarTipLevel.text = feastAwards[type].SumNum.ToString() + Localization.Get("STR_RENCI5018");
                m_RightHuoBi_Label.text = feastAwards[type].ZhanGongAward.ToString();
                m_HuoBi_Label.text = feastAwards[type].BindJinBi.ToString();
                m_CastleWarTipIcon.URL = "NetImages/GameRes/MU2ImagesNew/CastleWarUI/" + feastAwards[type].Picture;

                if (Global.Data.roleData.MapCode == feastAwards[CurrType].MapCode && MovingUtils.InCircle(new Point(Global.Data.GameScene.Leader.Coordinate.X, Global.Data.GameScene.Leader.Coordinate.Y), new Point(feastAwards[CurrType].X, feastAwards[CurrType].Y), 400))
                {
                    m_CastleWarTipBtn.Text = Localization.Get("STR_CANJIA5022") + lastNum + ")";
                }
                else
                {
                    m_CastleWarTipBtn.Text = Localization.Get("STR_QIANWANG78");
                }
            }

            // KF counterpart of the SN level lookup, using the same inclusive range rule.
            DictionaryView<int, KuaFuGleeFeastExpAwardVO> expAwards = ConfigVO<KuaFuGleeFeastExpAwardVO>.Instance.GetData();
            foreach (var item in expAwards)
            {
                if (type == item.Value.type)
                {
                    if (Global.Data.roleData.Level >= item.Value.minlvl)
                    {
                        if (Global.Data.roleData.Level <= item.Value.maxlvl)
                        {
                            m_LeftHuoBi_Label.text = item.Value.exp.ToString();
                            break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Frame time carried over between Update calls.
    /// </summary>
    float num;
    public override void Update(float deltaTime)
    {
        num += deltaTime;
        if (num >= 1)
        {
            // Subtracting 1 instead of resetting keeps the remainder, so 0.98 plus 0.05 ticks once
            // and leaves 0.03. A single 2.5 second frame still ticks only once, and the extra time
            // carries into later frames.
            --num;
            // The time label is first written one second after the reply and is no longer written
            // once lastTime reaches zero.
            if (lastTime > 0)
            {
                lastTime--;
                Time_Label = UIHelper.FormatSecs1(lastTime, "-");
            }
        }
    }

    /// <summary>
    /// Write-only; its only caller is the countdown in Update.
    /// </summary>
    public string Time_Label { set { m_CastleWarTipTimeBack.text = value; } }
}
