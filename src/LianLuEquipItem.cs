/*
 * Displays one equipment slot. Init stores the index, level cap and goods data, clears the
 * highlight and wires a click to raise DPSelectedItem. SendMessageToRefresh raises the same event
 * without a click. Setting Level updates the label and the max marker.
 */
using Server.Data;
using AldaRix.GameFramework.Logic;
using UnityEngine;
using System;

public class LianLuEquipItem : MonoBehaviour
{
	public UILabel LblLevel;
	
	public UISprite SprSelect;
	
	public UISprite SprMax;
	
	public UISprite SprEquipIcon;
	
	private int Index;

	private int MaxLevel = 100;

	public GoodsData goodsData;

	public bool isFuMo;
	
	public DPSelectedItemEventHandler DPSelectedItem;
	
	private bool m_IsSelected = false;
	
	public bool IsSelected
	{
		get{ return m_IsSelected;}
		set{ m_IsSelected = value; SprSelect.gameObject.SetActive(value);}
	}
	
	private bool m_IsAtMax = false;
	
	public bool IsAtMax
	{
		get{ return m_IsAtMax; }
		set{ m_IsAtMax = value; SprMax.gameObject.SetActive(value);}
	}
	
	private int m_Level;
	
	public int Level
	{
		get{ return m_Level; }
		set{ 
			m_Level = value;
			// At zero or below, the label is blanked and the max marker hidden.
			if(value > 0)
			{
				// For example, level 5 shows "+5", or "5%" when isFuMo; with MaxLevel 100, level
				// 100 turns the max marker on.
				LblLevel.text = (isFuMo ? string.Empty : "+") + value + (isFuMo ? "%" : string.Empty);
				IsAtMax = value >= MaxLevel;
			}
			else
			{
                IsAtMax = false;
				LblLevel.text = string.Empty;
			}

		}
	}
	
	public void Init(int index,int MaxLevel,GoodsData goodsData)
	{
		Index = index;

        this.MaxLevel = MaxLevel;

		IsSelected = false;

		// goodsData and IsAtMax are read at click time, so the assignment below still takes
		// effect; a null DPSelectedItem throws when clicked.
		UIEventListener.Get(gameObject).onClick = delegate(GameObject obj) { DPSelectedItem(this, new DPSelectedItemEventArgs{ ZhuZhuangBei = this.goodsData,Index = Index, ID = 0 ,IDType = IsAtMax ? 1 : 0}); };

		this.goodsData = goodsData;
	}
	
	public void SendMessageToRefresh()
	{
		DPSelectedItem(this, new DPSelectedItemEventArgs{ ZhuZhuangBei = goodsData,Index = Index, ID = 0 ,IDType = IsAtMax ? 1 : 0}); 
	}
}
