/*
 * Shows the HuiKui activity window: four box buttons, each tied to one entry of HuiKuiVO.JiHuoIDs,
 * and a slider for progress toward them. When JiHuoIDs has four entries, InitializeComponent
 * labels each box from the entry key, stores each entry value in LimitVals, and then calls
 * RefreshData if CurrentBinFenData exists. RefreshData turns the player's point (LimitType 1) or
 * the day count since StartTime (LimitType 2) into a slider value in which each box covers one
 * quarter. It lights the boxes already reached and plays an effect on boxes passed since the value
 * last saved in PlayerPrefs for the role. Clicking a box shows its tip under a moved arrow, and
 * the get button can only open another window.
 */
using UnityEngine;
using AldaRix.UIEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using UnityEngine.Events;
using AldaRix.GameFramework;
using Server.Data;
using Mellalia.Contract.Data;

public class BinFenHuiKuiLogic : SelroRel
{
	protected const string n_BtnGet = "BtnGet";
	protected const string n_BoxItem1 = "BoxItem1";
	protected const string n_BoxItem2 = "BoxItem2";
	protected const string n_BoxItem3 = "BoxItem3";
	protected const string n_BoxItem4 = "BoxItem4";
	protected const string n_CurrentLab = "CurrentLab";
	protected const string n_CurrentVal = "CurrentVal";
	protected const string n_AttribLab = "AttribLab";
	protected const string n_ActivityTime = "ActivityTime";
	protected const string n_dayLb1 = "dayLb1";
	protected const string n_dayLb2 = "dayLb2";
	protected const string n_dayLb3 = "dayLb3";
	protected const string n_dayLb4 = "dayLb4";
	protected const string n_AwardShow = "AwardShow";
	protected const string n_Description_Lbl = "Description_Lbl";

	protected TMButton m_BtnGet;
	protected TMButton m_BoxItem1;
	protected TMButton m_BoxItem2;
	protected TMButton m_BoxItem3;
	protected TMButton m_BoxItem4;
	protected UILabel m_CurrentLab;
	protected UILabel m_CurrentVal;
	protected UILabel m_AttribLab;
	protected UILabel m_ActivityTime;
	protected UILabel m_dayLb1;
	protected UILabel m_dayLb2;
	protected UILabel m_dayLb3;
	protected UILabel m_dayLb4;
	protected GameObject m_AwardShow;
	protected GameObject m_ArrowObj;
	protected TMSlider m_TMSlider;
	protected GameObject m_TeXiaoObj;
	protected UILabel m_Description_Lbl;
	/// <summary>
	/// Thresholds for the four boxes in JiHuoIDs order; RefreshData reads them, so they must be
	/// filled by InitializeComponent first.
	/// </summary>
	private int[] LimitVals = new int[4];
	/// <summary>
	/// Index of the last clicked box, -1 until a box is clicked.
	/// </summary>
	private int lastIndex = -1;
	public BinFenHuiKuiLogic()
	{
	}

	public override E_UIWindows_Type UIWinowsType()
	{
		return E_UIWindows_Type.E_UIWindows_BinFen_HuiKui;
	}
	public override E_UIWindow_Level UIWindowLevel()
	{
		return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
	}

	public override void Open()
	{
		if (isOpen())
		{
			Close();
		}

		base.Open();
		LoadUIByPath(UIConst.UI_BINFENHUIKUI_PATH);
		OpenForm();

	}

	private void InitData()
	{
	
	}

	public override void Close()
	{
		if (null != aTmUIPanel)
		{
			aTmUIPanel.StopAllCoroutines();
		}
		base.Close();
	}

	//Init component;
	protected override void InitializeComponent(bool bSuccess)
	{
		if (!bSuccess)
		{
			Close();
			return;
		}


		m_BtnGet = GetTMButton(n_BtnGet);
		m_BoxItem1 = GetTMButton(n_BoxItem1);
		m_BoxItem2 = GetTMButton(n_BoxItem2);
		m_BoxItem3 = GetTMButton(n_BoxItem3);
		m_BoxItem4 = GetTMButton(n_BoxItem4);
		m_CurrentLab = GetLabel(n_CurrentLab);
		m_CurrentVal = GetLabel(n_CurrentVal);
		m_AttribLab = GetLabel(n_AttribLab);
		m_ActivityTime = GetLabel(n_ActivityTime);
		m_AwardShow = GetGameObject(n_AwardShow);
		m_ArrowObj = GetGameObject("ArrowObj");
		m_TMSlider = GetTMSlider("TMSlider");
		m_TeXiaoObj = GetGameObject("TeXiaoObj");
		m_ArrowObj.SetActive(false);
		m_Description_Lbl = GetLabel(n_Description_Lbl);

		UIEventListener.Get(m_ArrowObj).onClick = (go) =>
		{
			m_ArrowObj.SetActive(false);
		};


		m_BtnGet.MouseLeftButtonUp = OnBtnGetClick;
		m_BoxItem1.MouseLeftButtonUp = OnBoxItem1Click;
		m_BoxItem2.MouseLeftButtonUp = OnBoxItem2Click;
		m_BoxItem3.MouseLeftButtonUp = OnBoxItem3Click;
		m_BoxItem4.MouseLeftButtonUp = OnBoxItem4Click;
		m_dayLb1 = GetLabel(n_dayLb1);
		m_dayLb2 = GetLabel(n_dayLb2);
		m_dayLb3 = GetLabel(n_dayLb3);
		m_dayLb4 = GetLabel(n_dayLb4);

		m_Description_Lbl.text = TMUITool.GetStringByLocalization("BinFenHuoDong_Description");

		InitData();

		ColorfulActivityTable temData = BinFenActivityLogic.HuiKuiVO;
		if (null != temData)
		{
			if (temData.ButtonType == 1)
			{
				m_BtnGet.Text = Localization.Get("STR_CHONGZHI254");
			}

			m_ActivityTime.text = temData.StartTime.ToString("yyyy.MM.dd") + "-" + temData.EndTime.ToString("yyyy.MM.dd");
			if (null != temData.JiHuoIDs && temData.JiHuoIDs.Count == 4)
			{
				int index = 0;
				TMButton tmp = null;
				UILabel tmplb = null;
				foreach (var item in temData.JiHuoIDs)
				{
					int key = item.Key;
					int value = item.Value;

					if (index == 0)
					{
						tmp = m_BoxItem1;
						tmplb = m_dayLb1;
					}
					else if (index == 1)
					{
						tmp = m_BoxItem2;
						tmplb = m_dayLb2;
					}
					else if (index == 2)
					{
						tmp = m_BoxItem3;
						tmplb = m_dayLb3;
					}
					else if (index == 3)
					{
						tmp = m_BoxItem4;
						tmplb = m_dayLb4;
					}

					if (null != tmp)
					{
						tmp.Text = GetStaticTxt(key);
					}

					if (null != tmplb)
					{
						if (temData.LimitType == 1)
						{
							tmplb.text = string.Format(Localization.Get("STR_YUAN6680"), value);
						}
						else if (temData.LimitType == 2)
						{
							m_BtnGet.gameObject.SetActive(false);
							tmplb.text = string.Format(Localization.Get("STR_DITIANKAIQI327"), value);
						}
					}

					LimitVals[index] = value;

					index++;
				}

				SetButtonIcon(m_BoxItem1, temData.HuoDongTuBiaos[0], true);
				SetButtonIcon(m_BoxItem2, temData.HuoDongTuBiaos[1], true);
				SetButtonIcon(m_BoxItem3, temData.HuoDongTuBiaos[2], true);
				SetButtonIcon(m_BoxItem4, temData.HuoDongTuBiaos[3], true);

			}
		}

		if (null != BinFenActivityLogic.Instance.CurrentBinFenData)
		{
			RefreshData(BinFenActivityLogic.Instance.CurrentBinFenData);
		}
	}

	private void ShowButtonTeXiao(TMButton btn)
	{
		// The clone is parented under the button and is activated by a delayed callback given the
		// argument 2.
		GameObject teXiao = GameObject.Instantiate(m_TeXiaoObj);
		U3DUtils.AddChild(btn.transform.gameObject, teXiao, false, false);
		UIHelper.DelayInvoke(2, (sender, evt) =>
		{
			teXiao.SetActive(true);
		});
	}

	private void SetButtonIcon(TMButton btn, string spriteName, bool isGray = true)
	{
		if (isGray)
		{
			// The sprite state is encoded in the last character of the name: gray swaps it for
			// "2", lit swaps it for "1", so a name can be toggled any number of times.
			spriteName = spriteName.Substring(0, spriteName.Length - 1) + 2;
		}
		else
		{
			spriteName = spriteName.Substring(0, spriteName.Length - 1) + 1;
		}
		// All four button states get the same sprite, so the box looks the same whether it is
		// hovered, pressed or disabled; Refresh then applies it.
		btn.normalSprite = spriteName;
		btn.hoverSprite = spriteName;
		btn.pressedSprite = spriteName;
		btn.disabledSprite = spriteName;
		btn.Refresh();
	}

	private string GetStaticTxt(int index)
	{
		string tmpStr = string.Empty;
		// The JiHuoIDs key picks one of four localized captions; any other key leaves the caption
		// empty.
		switch (index)
		{
			case 2:
				tmpStr = Localization.Get("STR_LINGQUJIANGLI2395");
				break;
			case 3:
				tmpStr = Localization.Get("STR_JIHUODUIHUAN330");
				break;
			case 4:
				tmpStr = Localization.Get("STR_JIHUOSHANGCHENG269");
				break;
			case 1:
				tmpStr = Localization.Get("STR_TEQUAN270");
				break;
		}

		return tmpStr;
	}

	private void OnBtnGetClick(GameObject go)
	{
		ColorfulActivityTable temData = BinFenActivityLogic.HuiKuiVO;
		if (null != temData)
		{
			// Only ButtonType 1 does anything: a positive UILink is cast to a window type and
			// opened, otherwise E_UIWindows_ChongZhi opens.
			if (temData.ButtonType == 1)
			{
				if (temData.UILink > 0)
				{
					TMUITool.UI((E_UIWindows_Type)temData.UILink, true, true, true, true);
				}
				else
				{
					TMUITool.UI(E_UIWindows_Type.E_UIWindows_ChongZhi, true, true, true, true);
				}
			}
		}
	}

	private void OnBoxItem1Click(GameObject go)
	{
		OnClickItemIcon(0);
	}

	private void OnBoxItem2Click(GameObject go)
	{
		OnClickItemIcon(1);
	}

	private void OnBoxItem3Click(GameObject go)
	{
		OnClickItemIcon(2);
	}

	private void OnBoxItem4Click(GameObject go)
	{
		OnClickItemIcon(3);
	}

	private void OnClickItemIcon(int index)
	{
		ColorfulActivityTable temData = BinFenActivityLogic.HuiKuiVO;
		if (null != temData)
		{
			lastIndex = index;
			// HuoDongTips is indexed by box position, so it needs at least four entries.
			m_AttribLab.text = temData.HuoDongTips[index];
			// The arrow moves 203 units right per box, e.g. index 2 puts it at x = -190 + 406 =
			// 216, y 192.
			m_ArrowObj.transform.localPosition = new Vector3(-190 + index * 203, 192, 0);
			m_ArrowObj.SetActive(true);
		}
	}

	public void RefreshData(BinFenHuiKuiData data)
	{
		// Last saved progress for this role ID, 0 when none was stored.
		float lastPercent = PlayerPrefs.GetFloat("BinFenPoint" + Global.Data.roleData.RoleID, 0);
		float percent = 0;
		if (BinFenActivityLogic.HuiKuiVO.LimitType == 1)
		{
			m_CurrentVal.text = data.Point.ToString();

			// Each segment between thresholds maps linearly onto a quarter, e.g. LimitVals
			// {100,300,600,1000} and Point 450 give 0.5 + (150 × 0.25) / 300 = 0.625.
			if (data.Point <= LimitVals[0])
			{
				percent = (data.Point * 0.25f) / LimitVals[0];
			}
			else if (data.Point <= LimitVals[1])
			{
				percent = 0.25f + ((data.Point - LimitVals[0]) * 0.25f) / (LimitVals[1] - LimitVals[0]);
			}
			else if (data.Point <= LimitVals[2])
			{
				percent = 0.5f + ((data.Point - LimitVals[1]) * 0.25f) / (LimitVals[2] - LimitVals[1]);
			}
			else if (data.Point < LimitVals[3])
			{
				percent = 0.75f + ((data.Point - LimitVals[2]) * 0.25f) / (LimitVals[3] - LimitVals[2]);
			}
			else
			{
				percent = 1;
			}
		}
		else if (BinFenActivityLogic.HuiKuiVO.LimitType == 2)
		{
			long curTime = Global.GetCorrectLocalTime();
			// Ticks / 10000 gives StartTime in milliseconds, and the difference is divided down to
			// days, so curTime is read on the same millisecond scale.
			long boot = BinFenActivityLogic.HuiKuiVO.StartTime.Ticks / 10000;
			float days = (curTime - boot) * 1f / 1000 / 60 / 60 / 24;
			
		
			// The day shown is days + 1, so the first day of the activity is day 1, and any time
			// before the start is also shown as day 1.
			m_CurrentVal.text = string.Format(Localization.Get("STR_DITIAN2440"), days < 0 ? 1 : (int)(days + 1));
			
			if (days <= LimitVals[0] - 1)
			{
				percent = days * 0.25f / (LimitVals[0] - 1);
			}
			else if (days <= LimitVals[1] - 1)
			{
				// Thresholds count days from 1, e.g. LimitVals {1,3,5,7} and days 2.0 give 0.25 +
				// 2 × 0.25 / 2 = 0.5, which matches the label "day 3".
				percent = 0.25f + (days - LimitVals[0] + 1) * 0.25f / (LimitVals[1] - LimitVals[0]);
			}
			else if (days <= LimitVals[2] - 1)
			{
				percent = 0.5f + (days - LimitVals[1] + 1) * 0.25f / (LimitVals[2] - LimitVals[1]);
			}
			else if (days < LimitVals[3] - 1)
			{
				percent = 0.75f + (days - LimitVals[2] + 1) * 0.25f / (LimitVals[3] - LimitVals[2]);
			}
			else
			{
				percent = 1;
			}
		}

		// A box is lit once percent reaches its quarter, e.g. 0.625 lights boxes 1 and 2 and
		// leaves 3 and 4 gray.
		if (percent < 0.25)
		{
			SetButtonIcon(m_BoxItem1, m_BoxItem1.normalSprite);
		}
		else
		{
			SetButtonIcon(m_BoxItem1, m_BoxItem1.normalSprite, false);
		}
		if (percent < 0.5)
		{
			SetButtonIcon(m_BoxItem2, m_BoxItem2.normalSprite);
		}
		else
		{
			SetButtonIcon(m_BoxItem2, m_BoxItem2.normalSprite, false);
		}
		if (percent < 0.75)
		{
			SetButtonIcon(m_BoxItem3, m_BoxItem3.normalSprite);
		}
		else
		{
			SetButtonIcon(m_BoxItem3, m_BoxItem3.normalSprite, false);
		}
		if (percent < 1)
		{
			SetButtonIcon(m_BoxItem4, m_BoxItem4.normalSprite);
		}
		else
		{
			SetButtonIcon(m_BoxItem4, m_BoxItem4.normalSprite, false);
		}

		// Effects play and the value is saved only when progress rose, e.g. from 0.3 to 0.625 only
		// box 2 plays, and the stored value is never lowered here.
		if (lastPercent < percent)
		{
			if (lastPercent < 0.25 && percent >= 0.25)
			{
				ShowButtonTeXiao(m_BoxItem1);
			}
			if (lastPercent < 0.5 && percent >= 0.5)
			{
				ShowButtonTeXiao(m_BoxItem2);
			}

			if (lastPercent < 0.75 && percent >= 0.75)
			{
				ShowButtonTeXiao(m_BoxItem3);
			}
			// Percent is exactly 1 only from the final else branches, which assign 1 directly.
			if (lastPercent < 1 && percent == 1)
			{
				ShowButtonTeXiao(m_BoxItem4);
			}
			
			PlayerPrefs.SetFloat("BinFenPoint" + Global.Data.roleData.RoleID, percent);
			PlayerPrefs.Save();
		}

		m_TMSlider.value = percent;
	}

	//refresh form call back;
	protected override void OnUILoadFinish(bool bSuccess)
	{

	}



}
