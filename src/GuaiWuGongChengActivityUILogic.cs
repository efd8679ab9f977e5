/*
 * Shows a full-screen promotional window driven by an MActivityTabItem, which must be passed
 * through SetParam before Open. When loading finishes, it sets the background and banner images,
 * an optional banner offset, the date range and the rule text. If the first '|' field of Param is
 * non-empty, it loads a 3D model asynchronously. LoadComplete parents that model under ModalShow
 * and applies the position, scale and rotation stored in later Param fields. Close cancels a
 * pending load and clears the tab item, so each Open needs a fresh SetParam.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Server.Data;
using UnityEngine;
using AldaRix.Common;
using AldaRix.GameEngine;
using AldaRix.GameEngine.AssetManagement;
using AldaRix.GameEngine.Logic;
using AldaRix.UIEngine;

public class GuaiWuGongChengActivityUILogic : SelroRel
{
	private string s_ModalShow = "ModalShow";
	private string s_activityTimeLabelDes = "activityTimeLabelDes";
	private string s_activityTimeLabelValue = "activityTimeLabelValue";
	private string s_guizeLabelDes = "guizeLabelDes";
	private string s_beijing = "beijing";
	private string s_banner = "banner";
	
	private GameObject m_ModalShow;
	private UILabel m_activityTimeLabelDes;
	private UILabel m_activityTimeLabelValue;
	private UILabel m_guizeLabelDes;
	public ShowNetImage m_beijingShowNetImage;
	public ShowNetImage m_bannerShowNetImage;
	
	/// <summary>
	/// Held so that Close can cancel the same instantiate request that OnUILoadFinish started.
	/// </summary>
	private string m_modelBundleID;
	
	private MActivityTabItem m_activityTabVO = null;
	
	public GuaiWuGongChengActivityUILogic()
	{
	}
	
	public override E_UIWindows_Type UIWinowsType()
	{
		return E_UIWindows_Type.E_UIWindows_GuaiWuGongChengActivityUI;
	}
	
	public override E_UIWindow_Level UIWindowLevel()
	{
		return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
	}

	public override void SetParam(System.Object param)
	{
		// Parameters of any other type are ignored, and the previously stored item is kept.
		if (param != null && param is MActivityTabItem)
		{
			MActivityTabItem vo = (MActivityTabItem) param;
			if (vo != null)
			{
				m_activityTabVO = vo;
			}
		}
	}
	
	public override void Open()
	{
		if (isOpen())
		{
			Close();
		}
		
		base.Open();
		
		LoadUIByPath(UIConst.UI_GuaiWuGongChengActivityUI_PATH);
		
		OpenForm();

	}

	protected override void InitializeComponent(bool bSuccess)
	{
		if (!bSuccess)
		{
			Close();
			return;
		}
	}
	
	protected override void OnUILoadFinish(bool bSuccess)
	{
		m_ModalShow = GetGameObject(s_ModalShow);
		m_activityTimeLabelDes = GetLabel(s_activityTimeLabelDes);
		m_activityTimeLabelValue = GetLabel(s_activityTimeLabelValue);
		m_guizeLabelDes = GetLabel(s_guizeLabelDes);
		m_beijingShowNetImage = GetGameObject(s_beijing).GetComponent<ShowNetImage>();
		m_bannerShowNetImage = GetGameObject(s_banner).GetComponent<ShowNetImage>();
		
		m_activityTimeLabelDes.text = Localization.Get("STR_HUODONGSHIJIAN143");
		
		if (m_activityTabVO != null)
		{
			StringBuilder sb = new StringBuilder();
			
			sb.AppendFormat(UIConst.PATH_FULI, m_activityTabVO.Background);
			m_beijingShowNetImage.URL = sb.ToString();
			// One StringBuilder is reused and emptied after each value is taken from it.
			sb.Remove(0, sb.Length);
			sb.AppendFormat(UIConst.PATH_FULI, m_activityTabVO.Image);
			m_bannerShowNetImage.URL = sb.ToString();
			sb.Remove(0, sb.Length);
			if (!string.IsNullOrEmpty(m_activityTabVO.Param))
			{
				float x = 0f, y = 0f;
				ActivityTabData.WorkImage(m_activityTabVO, out x, out y);
				// A negative coordinate leaves the banner at its layout position.
				if (x >= 0f && y >= 0f)
				{
					m_bannerShowNetImage.transform.localPosition = new Vector3(x, y);
				}
			}
			
			// 时间
			DateTime fromDate = m_activityTabVO.FromDate;
			DateTime toDate = m_activityTabVO.ToDate;
			// The label reads as two yyyy.MM.dd dates joined by a hyphen.
			sb.Append(fromDate.ToString("yyyy.MM.dd"));
			sb.Append("-");
			sb.Append(toDate.ToString("yyyy.MM.dd"));
			m_activityTimeLabelValue.text = sb.ToString();
			sb.Remove(0, sb.Length);
			
			// 规则
			ShowHideTool.SetLocalizationText(m_guizeLabelDes, m_activityTabVO.StringParam);
			
			if (m_activityTabVO.Param != null && !string.IsNullOrEmpty(m_activityTabVO.Param))
			{
				// For Param "m|0,-1,3|1,1,1|0,180,0", the bundle is "m", and LoadComplete later
				// reads position (0,-1,3) from field 1, scale (1,1,1) from field 2 and rotation
				// (0,180,0) from field 3.
				string[] param = m_activityTabVO.Param.Split('|');
				if (param.Length > 0)
				{
					m_modelBundleID = param[0];
				}
			}
			
			if (!string.IsNullOrEmpty(m_modelBundleID))
			{
				MuAssetManager.Instance.BeginInstantiate(m_modelBundleID, 
				                                         LoadComplete, 
				                                         CacheType.CacheAutoRelease,
				                                         AldaRix.GameEngine.AssetManagement.CacheType.CacheAutoRelease, 
				                                         AldaRix.GameEngine.AssetManagement.CacheType.NotCache);
			}
			
		}
	}

	private void LoadComplete(GameObject go)
	{
		if (go == null)
		{
			return;
		}
		
		// Close clears the tab item, so a model that arrives after closing is not set up.
		if(null == m_activityTabVO)
		{
			return;
		}
		
		// The model gets ModalShow's layer before it is parented under ModalShow.
		U3DUtils.ReplaceLayerInChildren(go, m_ModalShow.layer, null);
		U3DUtils.AddChild(m_ModalShow, go, true, false);
		
		string[] param = m_activityTabVO.Param.Split('|');
		Vector3 position = Vector3.zero;
		string[] str1 = param[1].Split(',');
		// Each value goes through int.Parse, so fractional numbers or missing fields throw here.
		position = new Vector3(int.Parse(str1[0]), int.Parse(str1[1]), int.Parse(str1[2]));
		Vector3 rotateAngle = Vector3.zero;
		string[] str2 = param[3].Split(',');
		rotateAngle = new Vector3(int.Parse(str2[0]), int.Parse(str2[1]), int.Parse(str2[2]));
		Vector3 scale = Vector3.zero;
		string[] str3 = param[2].Split(',');
		scale = new Vector3(int.Parse(str3[0]), int.Parse(str3[1]), int.Parse(str3[2]));
		go.transform.localPosition = position;
		go.transform.localRotation = Quaternion.Euler(rotateAngle.x, rotateAngle.y, rotateAngle.z);
		go.transform.localScale = scale;
		
		// Only models with an Animator are set to the standing pose through these named bool
		// parameters.
		Animator ani = go.GetComponent<Animator>();
		if (ani != null)
		{
			ani.SetBool("Run", false);
			ani.SetBool("Walk", false);
			ani.SetBool("Stand", true);
			ani.SetBool("Ride_Skill", false);
		}
		UIHelper.SetRenderQueue(go, m_ModalShow.GetComponent<Modal3DShow>(), true);
	}
	
	public override void Close()
	{
		// Coroutines stop and the pending load is cancelled before the fields are cleared and the
		// base window closes.
		if (aTmUIPanel != null)
		{
			aTmUIPanel.StopAllCoroutines();
		}
		
		if (!string.IsNullOrEmpty(m_modelBundleID))
		{
			MuAssetManager.Instance.StopInstantiate(m_modelBundleID, LoadComplete);
		}
		m_modelBundleID = null;
		m_activityTabVO = null;
		
		base.Close();
	}
}
