/*
 * Shows a fill bar and percentage for a timed session. The end comes from the role's
 * ChuanGongData, and the length is the ChuanDaoTimes system parameter. OnUILoadFinish derives the
 * start from that end, Update advances a local clock each frame and closes the panel when the span
 * is done, and CanCloseChuanGongTip reports whether the session has ended.
 */
using UnityEngine;
using AldaRix.UIEngine;
using AldaRix.GameEngine.Logic;
using Server.Data;

public class ChuanGongTipUILogic : SelroRel {
	
	protected const string n_Foreground = "Foreground";
	protected const string n_Name = "Name";
	protected const string n_ProgressLabel = "ProgressLabel";
	
	protected UISprite m_Foreground;
	protected UILabel m_Name;
	protected UILabel m_ProgressLabel;
	
	private float times = 0;
	
	/// <summary>
	/// -1 marks the value as not yet read; the config is read on first access and cached for later
	/// calls.
	/// </summary>
	private static int _TotalChuanGongTimes = -1;
	public static int TotalChuanGongTimes
	{
		get 
		{
			if(_TotalChuanGongTimes == -1)
			{
				_TotalChuanGongTimes = ConfigSystemParam.GetSystemParamIntNumByName("ChuanDaoTimes");
			}
			return _TotalChuanGongTimes;
		}
	}
	
	private double startTime;
	private double endTime;
	private double currentTime;
	
	public override E_UIWindows_Type UIWinowsType ()
	{
		return E_UIWindows_Type.E_UIWindow_ChuanGong;
	}
	
	public override E_UIWindow_Level UIWindowLevel ()
	{
		return E_UIWindow_Level.E_UIWindow_Level_MainUICloseTop;
	}
	
	public override void Open ()
	{
		if(Global.Data.roleData.ChuanGongData == null)
		{
			Close();
			return;
		}
		
		if (this.isOpen()) 
		{
			Close();			
		}
		m_bIsFullScreenUI = false;
		base.Open ();
		LoadUIByPath(UIConst.UI_ChuanGongiTip_PATH);
		OpenForm ();
	}
	
	protected override void InitializeComponent(bool bSuccess)
	{
		base.InitializeComponent(bSuccess);
		GetComponent ();
	}
	
	protected override void OnUILoadFinish (bool bSuccess)
	{
		m_Foreground.fillAmount = 0;
		m_ProgressLabel.text = "0%";
		
		currentTime = Global.GetCorrectLocalTime() / 1000;
		
		ChuanGongData chuanGongData = Global.Data.roleData.ChuanGongData;
		if(chuanGongData != null)
		{
			endTime = chuanGongData.EndTime / 1000;
			startTime = endTime - TotalChuanGongTimes;
		}
		else
		{
			endTime = currentTime + TotalChuanGongTimes;
			startTime = currentTime;
		}
		// With total 60, end 1000 and current 970, start is 940 and (30*100)/60 gives 50%. The
		// elapsed time is cast to int before the integer division.
		m_ProgressLabel.text = string.Format("{0}%", ((int)(currentTime - startTime) * 100) / TotalChuanGongTimes);
	}
	
	public override void Close ()
	{
		base.Close ();
	}
	
	public static bool CanCloseChuanGongTip()
	{
		if(Global.Data.roleData.ChuanGongData == null)
			return true;
		
		return Global.GetCorrectLocalTime() / 1000 > Global.Data.roleData.ChuanGongData.EndTime / 1000;
	}
	
	void GetComponent()
	{
		m_Foreground = GetSprite(n_Foreground);
		m_Name = GetLabel(n_Name);
		m_ProgressLabel = GetLabel(n_ProgressLabel);
	}
	
	public override void Update (float deltaTime)
	{
		times += deltaTime;
		currentTime += deltaTime;
		double progress = (currentTime - startTime) / TotalChuanGongTimes;
		// Closes when session progress reaches 1 or when the panel itself has been open for the
		// full length, whichever comes first.
		if(progress >= 1 || times >= TotalChuanGongTimes)
		{
			Close();	
		}
		else
		{
			m_Foreground.fillAmount = (float)progress;
			m_ProgressLabel.text = string.Format("{0}%", (int)(100f * m_Foreground.fillAmount));
		}
	}
	
}
