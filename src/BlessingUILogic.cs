/*
 * Full-screen window that shows the date range and prompt text of one activity entry. Open marks
 * the window full-screen, runs the base open, loads the layout and opens the form. When the layout
 * has loaded, OnUILoadFinish looks up two labels and two images and calls RefreshUIInfo.
 * RefreshUIInfo fills the time label from the entry's start and end dates and the description
 * label from its Question text.
 */
using Server.Data;
using Server.Tools;
using AldaRix.UIEngine;

public class BlessingUILogic : SelroRel
{
    protected UILabel m_CostTime_Lbl;
    
    protected UILabel m_CostDesc_Lbl;
    
    protected ShowNetImage m_Bg_txt;
    
    protected ShowNetImage m_CostTitle_txt;

	MActivityTabItem ActivityVo = null;

	public override AldaRix.UIEngine.E_UIWindow_Level UIWindowLevel()
	{
		return AldaRix.UIEngine.E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
	}

	public override AldaRix.UIEngine.E_UIWindows_Type UIWinowsType()
	{
		return AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_Blessing;
	}
	
	public override void Open()
	{
		
		m_bIsFullScreenUI = true; 
		
		base.Open();       
		
		LoadUIByPath(UIConst.BlessingPath);

        OpenForm();
	}
	
	public override void Close()
	{
		base.Close();
	}
	
	public override void Update(float deltaTime)
	{
		base.Update(deltaTime);
	}
	
	protected override void OnUILoadFinish(bool bSuccess)
	{
        m_CostTime_Lbl = GetLabel("CostTime_Lbl");
        
        m_CostDesc_Lbl = GetLabel("CostDesc_Lbl");
        
        m_Bg_txt = GetNetImage("Bg_txt");
        
        m_CostTitle_txt = GetNetImage("CostTitle_txt");
		
		RefreshUIInfo();
	}

    public void RefreshUIInfo()
    {
		// The entry is fetched again on every refresh. A null result leaves both labels with
		// whatever text they already had.
		ActivityVo = ActivityTabData.GetActivityDataByUIID(ActivitysSort.ZhuFu);
		if(ActivityVo != null)
		{
			// Both dates are formatted with the same localized format string and handed, with the
			// localized heading, to StringJoin.
			m_CostTime_Lbl.text = UtilityFunctions.StringJoin(Localization.Get("STR_HUODONGSHIJIAN324"), new string[]{ActivityVo.FromDate.ToString(Localization.Get("STR_NIANYUERI6780")),
				ActivityVo.ToDate.ToString(Localization.Get("STR_NIANYUERI6780"))});

			if(!string.IsNullOrEmpty(ActivityVo.Question))
			{
				// The [A79FF9]…[-] pair is NGUI colour markup around the text. An empty or null
				// Question leaves the label unchanged.
				m_CostDesc_Lbl.text = string.Format("[A79FF9]{0}[-]", ActivityVo.Question); 
			}
        }
    }
}
