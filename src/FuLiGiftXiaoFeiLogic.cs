/*
 * Shows a seven-day spending rebate page. The server's reply to a query gives the spend for each
 * of the first seven days since the role registered, plus a claimed flag. The page marks each day
 * as settled, current or upcoming, sums the total, and chooses between the top-up and claim
 * buttons. InitializeComponent binds the widgets, sends the query and fills blank placeholders;
 * RefreshData then redraws from the reply, and a claim reply with result 0 switches the page to
 * the claimed state. When the welfare container window is not open, Open opens that container
 * instead of this page.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using AldaRix.UIEngine;
using AldaRix.GameFramework;
using Server;
using Server.Data;
using AldaRix.GameFramework.Logic;
using System;
using AldaRix.GameEngine;
using AldaRix.Common;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.Data;

public class FuLiGiftXiaoFeiLogic : SelroRel
{
	protected const string n_BtnChongZhi = "BtnChongZhi";
	protected const string n_BtnGet = "BtnGet";
	protected const string n_dangqiandengji = "dangqiandengji";
	protected const string n_shuzhi = "shuzhi";
	protected const string n_leijishuzhi = "leijishuzhi";
	protected const string n_leijimiaoshu = "leijimiaoshu";
	protected const string n_overmiaoshu = "overmiaoshu";
	protected const string n_miaoshu = "miaoshu";
	protected const string n_yiwanchengLabel = "yiwanchengLabel";
	protected const string n_HuoDongTipIcon = "HuoDongTipIcon";
	protected const string n_daojishi = "daojishi";
	protected const string n_day7 = "day7";
	protected const string n_day6 = "day6";
	protected const string n_day5 = "day5";
	protected const string n_day4 = "day4";
	protected const string n_day3 = "day3";
	protected const string n_day2 = "day2";
	protected const string n_day1 = "day1";
	protected const string n_BtnLab = "BtnLab";
	protected const string n_title = "title";
	protected const string n_day = "day";
	protected const string n_value = "value";
	protected const string n_state = "state";
	protected const string n_tx = "tx";
    protected TMButton ChongZhiButton;
    protected TMButton LingQuButton;
    protected UILabel DescLabel;
    protected UILabel TotalMoneyLabel;
    protected UILabel m_leijishuzhi;
    protected UILabel DayMaxLabel;
    protected UILabel m_miaoshu;
    protected UILabel m_overmiaoshu;
    protected UILabel StateSprite;
    protected UILabel LeftTimeLabel;
    protected UILabel m_BtnLab;
    protected GameObject m_HuoDongTipIcon;
    protected GameObject m_day7;
    protected GameObject m_day6;
    protected GameObject m_day5;
    protected GameObject m_day4;
    protected GameObject m_day3;
    protected GameObject m_day2;
    protected GameObject m_day1;
    /// <summary>
    /// Day slot that RefreshData last marked as current; DelayTx plays its effect under this slot.
    /// </summary>
    private GameObject currentDay;
    /// <summary>
    /// Sum of the seven daily values from the last reply; it decides whether claiming is enabled.
    /// </summary>
    private int totalNum;
    /// <summary>
    /// Per-day caps read from the system parameter, in day order, so index 0 is the cap for day 1.
    /// </summary>
    private List<int> dayMaxCountList = new List<int>();
    /// <summary>
    /// The seven day slots in day order, so index i is day i + 1; both SetData loops rely on this
    /// order.
    /// </summary>
    private List<GameObject> mItemList = new List<GameObject>();
    /// <summary>
    /// UI界面等级
    /// </summary>
    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }
    /// <summary>
    /// The week's spending (d1,...,d7,claimed) and the rebate's claim (result: 0 claimed) reach the page while it is
    /// open; each takes down the waiting mark its request put up.
    /// </summary>
    protected override void RegisterSocketEvent()
    {
        base.RegisterSocketEvent();
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_QUERY_CONSUME_FANLI, e =>
        {
            Super.HideNetWaiting();
            RefreshData(e.fields[0]);
        });
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_GET_CONSUME_FANLI_AWARD, e =>
        {
            Super.HideNetWaiting();
            if (Global.SafeConvertToInt32(e.fields[0]) == 0)
            {
                LingQuChengGong();
            }
        });
    }
    /// <summary>
    /// UI类型
    /// </summary>
    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindow_FuLiGiftXiaoFei;
    }
    /// <summary>
    /// UI加载回调函数
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess)
    {
    }
    /// <summary>
    /// If the welfare container is not open, this window is recorded as the container's default tab
    /// and the container is opened instead, leaving this window to be opened through it; otherwise
    /// the page reloads itself.
    /// </summary>
    public override void Open()
    {
        FuLiPartLogic iUIInstanceByType = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_FuLiLogic) as FuLiPartLogic;
        if (iUIInstanceByType == null || !iUIInstanceByType.isOpen())
        {
            FuLiBaseLogic.DefaultEnum = (int)UIWinowsType();
            TMUITool.UI(E_UIWindows_Type.E_UIWindow_FuLiLogic, true, true, true, true, null);
        }
        else
        {
            m_bIsFullScreenUI = true;
            if (isOpen())
            {
                Close();
            }
            base.Open();
            LoadUIByPath(UIConst.UI_FULI_GIFT_XIAOFEI);
            OpenForm();
        }
    }
    /// <summary>
    /// Binds widgets and the claim click, then sends the query; InitDayMaxInfos blanks the slots
    /// until the reply reaches RefreshData.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);
        ChongZhiButton = GetTMButton(n_BtnChongZhi);
        LingQuButton = GetTMButton(n_BtnGet);
        DescLabel = GetLabel(n_dangqiandengji);
        TotalMoneyLabel = GetLabel(n_shuzhi);
        m_leijishuzhi = GetLabel(n_leijimiaoshu);
        m_overmiaoshu = GetLabel(n_overmiaoshu);
        m_BtnLab = GetLabel(n_BtnLab);
        DayMaxLabel = GetLabel(n_leijishuzhi);
        m_miaoshu = GetLabel(n_miaoshu);
        StateSprite = GetLabel(n_yiwanchengLabel);
        LeftTimeLabel = GetLabel(n_daojishi);
        m_HuoDongTipIcon = GetGameObject(n_HuoDongTipIcon);
        m_day7 = GetGameObject(n_day7);
        m_day6 = GetGameObject(n_day6);
        m_day5 = GetGameObject(n_day5);
        m_day4 = GetGameObject(n_day4);
        m_day3 = GetGameObject(n_day3);
        m_day2 = GetGameObject(n_day2);
        m_day1 = GetGameObject(n_day1);
        mItemList.Clear();
        mItemList.Add(m_day1);
        mItemList.Add(m_day2);
        mItemList.Add(m_day3);
        mItemList.Add(m_day4);
        mItemList.Add(m_day5);
        mItemList.Add(m_day6);
        mItemList.Add(m_day7);
        LingQuButton.MouseLeftButtonUp = (p) =>
        {
            GameInstance.Game.GET_CONSUME_FANLI();
        };
        GameInstance.Game.QUERY_CONSUME_FANLI();
        InitDayMaxInfos();
    }
    /// <summary>
    /// The parameter is a '|'-separated list of "x,y" pairs and only the second field is kept, so
    /// "a,10|b,20" gives caps [10, 20]; entries without exactly two fields are skipped. Passing -1
    /// to SetData shows every slot with no state text.
    /// </summary>
    private void InitDayMaxInfos()
    {
        dayMaxCountList.Clear();
        string[] dayMaxStr = ConfigSystemParam.GetSystemParamByName("MeiRiFanLi", true).Split('|');
        foreach (var item in dayMaxStr)
        {
            string[] value = item.Split(',');
            if (value.Length == 2)
            {
                dayMaxCountList.Add(Global.SafeConvertToInt32(value[1]));
            }
        }
        TotalMoneyLabel.text = string.Empty;
        for (int i = 0; i < mItemList.Count; i++)
        {
            SetData(mItemList[i], i, string.Empty, -1);
        }
    }
    /// <summary>
    /// The reply must have eight comma-separated fields, seven daily values and then the claimed
    /// flag; any other shape is ignored and the page keeps its previous contents.
    /// </summary>
    public void RefreshData(string strs)
    {
        string[] info = strs.Split(',');
        if (info.Length != 8)
        {
            return;
        }
        DateTime regDataTime = Convert.ToDateTime(Global.Data.roleData.RegTime);
        // Counts calendar days since registration starting at 1: registering today gives 1, and
        // registering seven days ago gives 8, which ends the spending week.
        var day = (int)(Global.GetCorrectDateTime().Date - regDataTime.Date).TotalDays + 1;
		bool hasLingqu = info[7] == "1";
		if(hasLingqu){
			NGUITools.SetActive(StateSprite.gameObject, true);
			NGUITools.SetActive(LingQuButton.gameObject, false);
			NGUITools.SetActive(ChongZhiButton.gameObject,false);
		}else{
	        // Within the week only top-up is offered; from day 8 the claim button replaces it.
	        NGUITools.SetActive(LingQuButton.gameObject, day > 7);
	        NGUITools.SetActive(ChongZhiButton.gameObject, day <= 7);
	        NGUITools.SetActive(StateSprite.gameObject, false);
		}
		totalNum = 0;
		for (int i = 0; i < mItemList.Count; i++)
		{
			totalNum += Global.SafeConvertToInt32(info[i]);
			SetData(mItemList[i], i, info[i], day);
		}
		TotalMoneyLabel.text = totalNum.ToString();
		// With a zero total the claim button stays visible but disabled, and the tip icon is
		// hidden.
		LingQuButton.isEnabled = totalNum > 0;
		m_HuoDongTipIcon.SetActive(totalNum > 0);

		if (day <= 7){
            NGUITools.SetActive(LeftTimeLabel.gameObject, true);
            NGUITools.SetActive(DayMaxLabel.gameObject, true);
            NGUITools.SetActive(m_overmiaoshu.gameObject, false);

            // The caps are reloaded here if the list is empty, since the index below reads today's
            // cap.
            if (dayMaxCountList.Count == 0)
            {
                InitDayMaxInfos();
            }
            // Shows today's spend against today's cap, e.g. on day 3 the label reads "(value of
            // field 2/third cap)".
            DayMaxLabel.text = string.Format("({0}/{1})", info[day-1], dayMaxCountList[day-1]);
            // Days left in the week are 8 - day, e.g. 5 on day 3.
            LeftTimeLabel.text = Localization.Get("STR_LINGQUDAOJISHI6019") + (8 - day) + Localization.Get("STR_TIAN506");
		}else{
            NGUITools.SetActive(DayMaxLabel.gameObject, false);
            NGUITools.SetActive(LeftTimeLabel.gameObject, false);
            NGUITools.SetActive(m_overmiaoshu.gameObject, true);

		}
		m_BtnLab.text = (8 - day) + Localization.Get("STR_RIHOULINGQU6020");
	}
	/// <summary>
	/// Puts the page into the same claimed state as a reply whose flag is "1".
	/// </summary>
	public void LingQuChengGong()
	{
        NGUITools.SetActive(StateSprite.gameObject, true);
        NGUITools.SetActive(LingQuButton.gameObject, false);
        NGUITools.SetActive(ChongZhiButton.gameObject, false);
	}
	/// <summary>
	/// totalDay &lt; 0 means the placeholder fill; otherwise slots before totalDay are settled, the
	/// slot equal to it is current, and later slots are blank. Example on day 3: indices 0 and 1
	/// show settled, index 2 shows current and starts the effect, 3 to 6 stay blank. From day 8
	/// every slot is settled and no effect starts.
	/// </summary>
	public void SetData(GameObject obj, int currentIndx, string moneyNum, int totalDay)
	{
		UISprite waveSprite = GetSprite(n_title, obj);
		UILabel dayLabel = GetLabel(n_day, obj);
		UILabel moneyNumLabel = GetLabel(n_value, obj);
		UILabel stateSprite = GetLabel(n_state, obj);
		int day = currentIndx + 1;
		moneyNumLabel.text = moneyNum;
		if (totalDay < 0)
		{
			stateSprite.text = string.Empty;
		}
		else if (totalDay < day)
		{
			stateSprite.text = string.Empty;
		}
		else if (totalDay == day)
		{
			stateSprite.text = Localization.Get("STR_DANGQIAN6021");
			currentDay = obj;
			StartCoroutine(DelayTx(), "FuLiGiftXiaoFeiLogic.DelayTx", false);
		}
		else
		{
			stateSprite.text = Localization.Get("STR_YIJIESUAN6022");
		}
	}
	/// <summary>
	/// After two seconds the old effect children under the current slot's "tx" node are destroyed,
	/// so repeated refreshes do not stack effects. The prefab is then added, moved to the MUUI
	/// layer, and each renderer gets a TMUIRendererWidget queued in front of the widget so that it
	/// draws above the NGUI widgets.
	/// </summary>
	private IEnumerator DelayTx()
	{
		yield return new WaitForSeconds(2f);
		GameObject m_tx = GetGameObject(n_tx, currentDay);
		for (int i = 0; i < m_tx.transform.childCount; i++)
		{
			GameObject.Destroy((m_tx.transform.GetChild(i)).gameObject);
        }
        GameObject mEffect = Resources.Load("UITeXiao/Prefabs_new/ChongZhiFuLi/FanLiHongBao_effect") as GameObject;
        if (mEffect != null)
        {
            GameObject effect = NGUITools.AddChild(m_tx, mEffect);
            mEffect = null;
            if (null != effect)
            {
                U3DUtils.ReplaceLayerInChildren(effect, LayerMask.NameToLayer("MUUI"), null);
                var renders = effect.GetComponentsInChildren<Renderer>();
                for (int i2 = 0; i2 < renders.Length; ++i2)
                {
                    TMUIRendererWidget widget = renders[i2].gameObject.GetComponent<TMUIRendererWidget>();
                    if (null == widget)
                    {
                        widget = (TMUIRendererWidget)renders[i2].gameObject.AddComponent<TMUIRendererWidget>();
                    }

                    //Layout to front
                    widget.queue = TMUIRendererQueue.InFrontOfWidget;
                }
            }
        }
    }
}
