/*
 * Renders one advance stage as a rune group: a stage icon and name, a lock state taken from the
 * role's advance level, and one toggle item per rune, created fresh under the grid on each SetData
 * call. The group tracks which rune is selected so the rune window can read it through
 * GetSelectedRuneVO. Rune clicks are ignored once the stage's runes are studied.
 */
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using Server;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ZhuanZhi_FuWenGroup : MonoBehaviour
{
	public ShowNetImage IconImg;

	public UILabel NameLb;

	public GameObject IsOpenGo;

	public UIGrid Grid;

	public GameObject ItemGo;

	private List<ZhuanZhi_FuWenItem> FuWenItems = new List<ZhuanZhi_FuWenItem>();

	private int selectIdx;

	private AdvanceVO mData;

	private bool isStudyDone;

	private int defaultSelectIdx;

	/// <summary>
	/// True when IsOpenGo is hidden. The setter hides IsOpenGo for an open stage and shows it for a
	/// locked one.
	/// </summary>
	public bool IsOpen
	{
		get
		{
			return !this.IsOpenGo.activeSelf;
		}
		private set
		{
			this.IsOpenGo.SetActive(!value);
		}
	}

	public bool StudyDone
	{
		get
		{
			return this.isStudyDone;
		}
		private set
		{
			this.isStudyDone = value;
		}
	}

	private void OnDestroy()
	{
		this.FuWenItems.Clear();
		this.FuWenItems = null;
	}

	private void OnFuWenItemClick(int idx)
	{
		if (this.StudyDone)
		{
			return;
		}
		this.SetSelected(idx);
	}

	/// <summary>
	/// Indices out of range are logged and ignored, which keeps selectIdx a valid index into
	/// FuWenItems.
	/// </summary>
	private void SetSelected(int idx)
	{
		if (idx < 0 || idx >= this.FuWenItems.Count)
		{
			Debug.LogError("越界");
			return;
		}
		this.selectIdx = idx;
		this.FuWenItems[idx].toggle.value = true;
	}

	public RuneVO GetSelectedRuneVO()
	{
		return this.FuWenItems[this.selectIdx].GetData();
	}

	/// <summary>
	/// A stage is open when the role's advance level is at least this stage's level, and a locked
	/// stage gets a gray icon. Runes whose config lookup returns null are skipped.
	/// </summary>
	public void SetData(AdvanceVO advance)
	{
		this.mData = advance;
		int zhuanZhiLv = Global.Data.ZhuanZhiLv;
		int zhuanZhiLvByID = AdvanceVO.GetZhuanZhiLvByID(advance.ID);
		this.IsOpen = (zhuanZhiLv >= zhuanZhiLvByID);
		this.IconImg.ShowImage(ZhuanZhiDataManager.GetZhuanZhiNetImg(advance));
		this.IconImg.ToGrayBitmap = !this.IsOpen;
		this.NameLb.text = advance.AdvanceName;
		NGUITools.DestroyGridChild(this.Grid);
		this.FuWenItems.Clear();
		this.isStudyDone = ZhuanZhiDataManager.Inst.IsStudyDone(advance.ID);
		this.defaultSelectIdx = 0;
		for (int i = 0; i < advance.Rune.Length; i++)
		{
			RuneVO runeVo = RuneVO.GetRuneVo(advance.Rune[i]);
			if (runeVo != null)
			{
				GameObject gameObject = NGUITools.AddChild(this.Grid.gameObject, this.ItemGo);
				ZhuanZhi_FuWenItem component = gameObject.GetComponent<ZhuanZhi_FuWenItem>();
				// Using the stage ID as the toggle group makes the runes of one stage mutually
				// exclusive.
				component.toggle.group = advance.ID;
				// count is the item's index in FuWenItems, read before Add. Each closure captures
				// its own copy, so skipped runes do not shift click indices.
				int count = this.FuWenItems.Count;
				gameObject.name = count.ToString();
				UIEventListener.Get(component.gameObject).onClick = delegate(GameObject e)
				{
					this.OnFuWenItemClick(count);
				};
				// Not yet studied: an open stage preselects the rune that was put on last, and a
				// locked stage is grayed and unselectable. Studied: the rune that is put on shows
				// the done mark.
				if (!this.isStudyDone)
				{
					component.doneSp.SetActive(false);
					if (this.IsOpen)
					{
						component.selectedSp.SetActive(true);
						bool wasLastPutOn = ZhuanZhiDataManager.Inst.IsLastPutOn(runeVo.ID);
						if (wasLastPutOn)
						{
							component.toggle.value = true;
							this.defaultSelectIdx = count;
						}
						else
						{
							component.toggle.value = false;
						}
						component.fuWenImg.ToGrayBitmap = false;
					}
					else
					{
						component.toggle.value = false;
						component.selectedSp.SetActive(false);
						component.fuWenImg.ToGrayBitmap = true;
					}
				}
				else
				{
					component.fuWenImg.ToGrayBitmap = false;
					bool isPutOn = ZhuanZhiDataManager.Inst.IsPutOn(runeVo.ID);
					if (isPutOn)
					{
						component.doneSp.SetActive(true);
						component.selectedSp.SetActive(false);
						component.toggle.value = true;
					}
					else
					{
						component.doneSp.SetActive(false);
						component.selectedSp.SetActive(true);
					}
				}
				component.SetData(runeVo);
				this.FuWenItems.Add(component);
			}
		}
		// If no rune was put on last, defaultSelectIdx stays 0 and the first item is selected.
		if (this.IsOpen && !this.StudyDone)
		{
			ZhuanZhi_FuWenItem zhuanZhi_FuWenItem = this.FuWenItems[this.defaultSelectIdx];
			zhuanZhi_FuWenItem.selectedSp.SetActive(true);
			zhuanZhi_FuWenItem.toggle.value = true;
			this.selectIdx = this.defaultSelectIdx;
		}
	}

	public AdvanceVO GetData()
	{
		return this.mData;
	}
}
