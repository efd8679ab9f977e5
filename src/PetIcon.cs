/*
 * Drives one pet slot icon in the UI. Each SetData call first runs Reset, then shows a locked slot
 * with its opening level, an empty slot with an add prompt, or an equipped pet with its image,
 * quality frame, level, star progress and red point. The params array is read differently for each
 * state.
 */
using System;
using System.Collections.Generic;
using AldaRix.GameEngine.Logic;
using Server.Data;
using UnityEngine;


public class PetIcon : MonoBehaviour
{
	/// <summary>
	/// The state passed to SetData chooses how the params array is read: LOCK takes an open level,
	/// NOTEQUIP a slot index, EQUIPED a GoodsData.
	/// </summary>
	public enum PetIconState
	{
		NONE = 0,
		LOCK = 1,
		NOTEQUIP = 2,
		EQUIPED = 3
	}

	public UISprite addSpr;

	public UISprite stateSpr;

	public UISprite lockSpr;

	public UILabel addLb;

	public UILabel lvLb;

	public UILabel openLvLb;

	public ShowNetImage icon;

	public GameObject selectGo;

	public GameObject bg1;

	public UISprite BackGround;

	public GameObject redPoint;

	public UISlider petStarSlider;

	public int BagIdx;

	public UILabel petLevelLab;

	public UILabel lv;

	private int m_OpenLv;

	private GoodsData m_Data;

	private PetIconState m_State;

	public int OpenLv
	{
		get
		{
			return m_OpenLv;
		}
	}

	public GoodsData GoodData
	{
		get
		{
			return m_Data;
		}
	}

	public PetIconState IconState
	{
		get
		{
			return m_State;
		}
	}

	/// <summary>
	/// SetData calls this first, so each call starts from NONE state, no data, open level -1, a
	/// released image and no selection.
	/// </summary>
	public void Reset()
	{
		m_State = PetIconState.NONE;
		m_Data = null;
		m_OpenLv = -1;
		icon.ReleaseImage(false);
		SetSelect(false);
	}

	public void SetSelect(bool selected)
	{
		selectGo.SetActive(selected);
	}

	public void SetData(PetIconState state, params object[] param)
	{
		Reset();
		m_State = state;
		switch (state)
		{
		case PetIconState.LOCK:
		{
			lockSpr.gameObject.SetActive(true);
			icon.gameObject.SetActive(false);
			addSpr.gameObject.SetActive(false);
			stateSpr.gameObject.SetActive(false);
			if (bg1 != null)
			{
				bg1.SetActive(false);
			}
			// A non-negative value goes into one localized format as given. A negative value uses
			// another format with its absolute value, so -3 shows as 3.
			m_OpenLv = Convert.ToInt32(param[0]);
			if (m_OpenLv >= 0)
			{
				openLvLb.text = string.Format(Localization.Get("STR_JIKAIQI6237"), param[0]);
			}
			else
			{
				openLvLb.text = string.Format(Localization.Get("STR_KAIQI6238"), Mathf.Abs(m_OpenLv));
			}
			break;
		}
		case PetIconState.NOTEQUIP:
		{
			addSpr.gameObject.SetActive(true);
			lockSpr.gameObject.SetActive(false);
			icon.gameObject.SetActive(false);
			stateSpr.gameObject.SetActive(false);
			if (bg1 != null)
			{
				bg1.SetActive(false);
			}
			// A slot index of 0 selects the main-slot sprite and label; any other index selects
			// the assist-slot ones.
			bool isMainSlot = Convert.ToInt32(param[0]) == 0;
			List<GoodsData> jingLingGoodsDataList = Global.Data.JingLingGoodsDataList;
			// With no pet goods in the global list, the add sprite is hidden, bg1 is shown and the
			// red point is cleared before leaving.
			if (jingLingGoodsDataList == null || jingLingGoodsDataList.Count <= 0)
			{
				addSpr.gameObject.SetActive(false);
				if (bg1 != null)
				{
					bg1.SetActive(true);
				}
				if (redPoint != null)
				{
					redPoint.SetActive(false);
				}
				break;
			}
			addSpr.gameObject.SetActive(true);
			addSpr.gameObject.SetActive(true);
			addSpr.spriteName = ((!isMainSlot) ? "JingLing_FuZhuJiaHao" : "JingLing_ChuZhanJiaHao");
			addLb.text = ((!isMainSlot) ? Localization.Get("STR_FUZHUWEI6239") : Localization.Get("STR_CHUZHANWEI317"));
			addLb.color = new Color(0.47843137f, 0.89411765f, 0.47843137f);
			if (redPoint != null)
			{
				redPoint.SetActive(state == PetIconState.NOTEQUIP || PetDataController.CanLevelUp(m_Data) || PetDataController.CanStarUp(m_Data) || PetDataController.CanAwaken(m_Data));
			}
			break;
		}
		case PetIconState.EQUIPED:
		{
			icon.gameObject.SetActive(true);
			addSpr.gameObject.SetActive(false);
			lockSpr.gameObject.SetActive(false);
			stateSpr.gameObject.SetActive(true);
			if (bg1 != null)
			{
				bg1.SetActive(false);
			}
			// A null GoodsData leaves the icon active but with no URL set, since the method exits
			// here.
			m_Data = (GoodsData)param[0];
			if (m_Data == null)
			{
				break;
			}
			// The item's config is looked up by GoodsID. Without a config entry, a -1 image is
			// used and the quality frame is left unchanged.
			GoodVO data = ConfigVO<GoodVO>.Instance.GetData(m_Data.GoodsID);
			if (data != null)
			{
				icon.URL = string.Format("NetImages/GameRes/MU2Images/Goods/{0}.png", data.IconCode);
				if (BackGround != null)
				{
					BackGround.spriteName = GetPingZhiName(data.GoodsQuality);
				}
			}
			else
			{
				icon.URL = "NetImages/GameRes/MU2Images/Goods/-1.png";
			}
			if (petLevelLab != null)
			{
				petLevelLab.text = m_Data.Forge_level.ToString();
			}
			// BagIndex 0 marks the pet as the main deployed one; any other index shows the assist
			// badge.
			stateSpr.spriteName = ((m_Data.BagIndex == 0) ? "JingLing_ChuZhan" : "JingLing_FuZhu");
			if (redPoint != null)
			{
				redPoint.SetActive(state == PetIconState.NOTEQUIP || PetDataController.CanLevelUp(m_Data) || PetDataController.CanStarUp(m_Data) || PetDataController.CanAwaken(m_Data));
			}
			if (petStarSlider != null)
			{
				// The star slider fills in fifths, so an AppendPropLev of 3 gives 0.6.
				petStarSlider.value = (float)m_Data.AppendPropLev / 5f;
			}
			if (lv != null)
			{
				lv.text = PetDataController.GetPetZiZhiText(m_Data);
				if (m_Data == null)
				{
					PetDataController.SetZiZhiLabColor(lv, 0);
				}
				else
				{
					// The label colour follows the number of excellence entries, and a null
					// dictionary counts as 0.
					PetDataController.SetZiZhiLabColor(lv, (m_Data.ExcellenceDic != null) ? m_Data.ExcellenceDic.Count : 0);
				}
			}
			break;
		}
		}
	}

	/// <summary>
	/// Quality values 0 to 5 map to frame sprite names. Any other value returns null, which is then
	/// assigned as the sprite name.
	/// </summary>
	private string GetPingZhiName(int PingZhiValue)
	{
		switch (PingZhiValue)
		{
		case 0:
			return "WuPinKuang_Di";
		case 1:
			return "WuPinKuang_Lv";
		case 2:
			return "WuPinKuang_Lan";
		case 3:
			return "WuPinKuang_Zi";
		case 4:
			return "WuPinKuang_Cheng";
		case 5:
			return "WuPinKuang_Hong";
		default:
			return null;
		}
	}
}
