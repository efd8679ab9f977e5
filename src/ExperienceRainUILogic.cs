/*
 * Full-screen window that shows the date range and prompt text of the ActivitysSort.YiBaiGanLingYu
 * activity entry. Open flags the window as full-screen, loads its layout and opens the form. The
 * layout-loaded callback binds two labels and two images, then calls RefreshUIInfo. RefreshUIInfo
 * writes the period and, if present, the Question text into those labels.
 */
using Server.Data;
using Server.Tools;
using AldaRix.UIEngine;

public class ExperienceRainUILogic : SelroRel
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
		return AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_ExperienceRain;
	}
	
	public override void Open()
	{
		
		m_bIsFullScreenUI = true; 
		
		base.Open();

		LoadUIByPath(UIConst.ExperienceRainPath);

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
		// The entry is looked up anew on each call, so a later RefreshUIInfo shows current data.
		// If no entry is found, nothing on screen changes.
		ActivityVo = ActivityTabData.GetActivityDataByUIID(ActivitysSort.YiBaiGanLingYu);
		if(ActivityVo != null)
		{
			// Start and end dates share one localized format string; the joined result goes under
			// the localized heading.
			m_CostTime_Lbl.text = UtilityFunctions.StringJoin(Localization.Get("STR_HUODONGSHIJIAN324"), new string[]{ActivityVo.FromDate.ToString(Localization.Get("STR_NIANYUERI6780")),
				ActivityVo.ToDate.ToString(Localization.Get("STR_NIANYUERI6780"))});
			if(!string.IsNullOrEmpty(ActivityVo.Question))
			{
				// Wraps the text in NGUI colour markup, where [-] ends the colour. An empty
				// Question keeps the label's earlier text.
				m_CostDesc_Lbl.text = string.Format("[A79FF9]{0}[-]", ActivityVo.Question);
			}
        }
    }
}
