/*
 * Drives one list entry for a goods item whose details come from PetDataController. SetData fills
 * labels, sprites, the icon URL, stars and the slider from a GoodsData record and its GoodVO
 * config, and wires up the icon's press and click handlers. A click on the entry or on its icon
 * raises DPSelectedItem with the stored item ID. Update turns a held press on the icon into one
 * OnLongPress call after _longClickDuration seconds, which shows the goods tip for the data passed
 * to the latest SetData.
 */
using UnityEngine;
using Server.Data;
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine.Logic;

public class GuardItem : MonoBehaviour
{
	[SerializeField]
	UILabel GuardNameLabel;
	[SerializeField]
	UISprite GuardStateSprite;
	[SerializeField]
	UILabel GuardLvLabel;
	[SerializeField]
	UISprite FullLvSprite;
	[SerializeField]
	GameObject IconParentObj;
	[SerializeField]
	UISprite NewSprite;
	[SerializeField]
	public UISprite SelectSprite;
	public GoodsIcon mGuardIcon;
	/// <summary>
	/// 选中.
	/// </summary>
	public DPSelectedItemEventHandler DPSelectedItem;
	
	public UILabel levelLab;
	public UILabel ScoreLb;
	public UISprite PingZhiKuang;
	public ShowNetImage icon;
	public UISprite stateSpr;
	public UISlider slider;
	public UILabel levelState;
	public UITable m_PetTable;
	public GameObject[] petStarObj;
	public UILabel petLevel;
	public GameObject bindObj;

	/// <summary>
	/// Id of the shown GoodsData, sent as MyID by both click handlers; a SetData call with null
	/// leaves the earlier value in place.
	/// </summary>
	private long mGuardID;

	void Awake()
	{
		// Because this runs in Awake, the entry reports clicks even before any SetData call, with
		// MyID still at the default 0.
		Init();
	}

	void Init()
	{
		UIEventListener.Get(this.gameObject).onClick = delegate(GameObject go)
		{
			if(DPSelectedItem != null)
			{
				DPSelectedItem(this, new DPSelectedItemEventArgs(){ MyID = mGuardID});
			}
		};
	}

	/// <summary>
	/// 设置猫灵信息
	/// </summary>
	/// <param name="goodsData">Goods data.</param>
	public void SetData(GoodsData goodsData)
	{
		// Null goodsData is accepted: each goodsData-dependent field is skipped or cleared, vo
		// stays null, and the icon falls back to the -1 image.
		GoodVO vo = null;
		if(goodsData != null)
		{
			mGuardID = goodsData.Id;
			vo = ConfigVO<GoodVO>.Instance.GetData(goodsData.GoodsID);
		}
		
		string tempLabelColor = string.Empty;
		if(vo != null)
		{
			// The bracketed color prefix is closed by the trailing [-] when the name label is
			// built.
			tempLabelColor = "[" + GoodsManager.GetGoodsQualityColor(vo.GoodsQuality) + "]";
		}

		if(goodsData != null)
			GuardNameLabel.text = tempLabelColor + GoodsManager.GetGoodsNameByID(goodsData.GoodsID, false) + "[-]";
		
		// These four indicator sprites are hidden again on each call.
		NGUITools.SetActive(FullLvSprite.gameObject, false);
		
		NGUITools.SetActive(GuardLvLabel.gameObject, false);
		
		NGUITools.SetActive(GuardStateSprite.gameObject, false);
		
		NGUITools.SetActive(NewSprite.gameObject, false);

		// Assigning with = replaces earlier handlers, so repeated SetData calls on a reused entry
		// do not stack callbacks; the press flag drives the countdown in Update.
		UIEventListener.Get(icon.gameObject).onPress = (GameObject obj, bool state)=>
		{
			isPress = state;
		};

		UIEventListener.Get(icon.gameObject).onClick = delegate(GameObject obj)
		{
			if(DPSelectedItem != null)
			{
				DPSelectedItem(this, new DPSelectedItemEventArgs(){ MyID = mGuardID});
			}
		};

		// The delegate captures this call's goodsData, so a long press shows the tip for the most
		// recent data.
		OnLongPress = delegate(GameObject s)
		{
			TMTools.ShowTip(goodsData, TipTypes.GoodsText, GoodsOwnerTypes.None, Global.Data.RoleID, true);
		};

		if(vo != null)
		{
			icon.URL = string.Format("NetImages/GameRes/MU2Images/Goods/{0}.png", vo.IconCode.ToString());
		}
		else
		{
			icon.URL = "NetImages/GameRes/MU2Images/Goods/-1.png";
		}

		bool isInUse = false;
		if(goodsData != null)
			isInUse = PetDataController.IsEquipPet(goodsData.Id) != null;
		if(isInUse)
		{
			stateSpr.gameObject.SetActive(true);
			if(goodsData != null)
				stateSpr.spriteName = goodsData.BagIndex == 0 ? "JingLing_ChuZhan" : "JingLing_FuZhu";
		}
		else
		{
			stateSpr.gameObject.SetActive(false);
		}
		if(goodsData != null)
			levelLab.text = string.Format("{0}", Global.SetLevel(goodsData.Forge_level, true, true));
		if(goodsData != null)
		{
			ScoreLb.text = PetDataController.CalcuatePetZhanLi(goodsData) + string.Empty;
			// Fill fraction out of five; for example, AppendPropLev 3 gives 0.6.
			slider.value = goodsData.AppendPropLev / 5f;
		}

		if(PingZhiKuang != null && vo != null)
		{
			// A quality outside 0 to 5 leaves the previous frame sprite unchanged.
			switch (vo.GoodsQuality)
			{
			case 0:
				PingZhiKuang.spriteName = "WuPinKuang_Di";
				break;
			case 1:
				PingZhiKuang.spriteName = "WuPinKuang_Lv";
				break;
			case 2:
				PingZhiKuang.spriteName = "WuPinKuang_Lan";
				break;
			case 3:
				PingZhiKuang.spriteName = "WuPinKuang_Zi";
				break;
			case 4:
				PingZhiKuang.spriteName = "WuPinKuang_Cheng";
				break;
			case 5:
				PingZhiKuang.spriteName = "WuPinKuang_Hong";
				break;
			}
		}

		levelState.text = PetDataController.GetPetZiZhiText(goodsData);
		if(goodsData == null)
		{
			PetDataController.SetZiZhiLabColor(levelState, 0);
		}
		else
		{
			// The color depends on how many entries ExcellenceDic holds, and a null dictionary
			// counts as zero.
			PetDataController.SetZiZhiLabColor(levelState, goodsData.ExcellenceDic != null ? goodsData.ExcellenceDic.Count : 0);
		}
		if(m_PetTable != null)
		{
			if(petStarObj != null && petStarObj.Length > 0)
			{
				for(int i = 0; i < petStarObj.Length; i++)
				{
					petStarObj[i].SetActive(false);
                    if (goodsData != null)
                    {
                        // Star i shows when i + 1 <= AppendPropLev, so AppendPropLev 3 lights
                        // stars 0, 1 and 2.
                        petStarObj[i].SetActive(i + 1 <= goodsData.AppendPropLev);
                    }
				}
			}
			m_PetTable.Reposition();
			// Turning the table object off and on again after Reposition re-runs OnDisable and
			// OnEnable on it and its children.
			m_PetTable.gameObject.SetActive(false);
			m_PetTable.gameObject.SetActive(true);
		}
		if(goodsData != null)
		{
			petLevel.text = goodsData.Forge_level.ToString();
			if(bindObj != null)
			{
				bindObj.SetActive(goodsData.Binding == 1);
			}
		}
		else
		{
			petLevel.text = string.Empty;
			if(bindObj != null)
			{
				bindObj.SetActive(false);
			}
		}
	}

	public UIEventListener.VoidDelegate OnLongPress;
	static float _longClickDuration = 1f;//长按判断时间间隔
	float longClickDuration = _longClickDuration;
	bool isPress = false;
	/// <summary>
	/// Counts down only while the icon is held. When the timer drops below zero it fires
	/// OnLongPress once, clears isPress so the same hold does not fire again, and restores the full
	/// duration.
	/// </summary>
	void Update()
	{
		if(isPress)
		{
			longClickDuration -= Time.deltaTime;

			if(longClickDuration < 0)
			{
				if(OnLongPress != null)
				{
					OnLongPress(this.gameObject);
				}
				isPress = false;
				longClickDuration = _longClickDuration;
			}
		}
	}
}
