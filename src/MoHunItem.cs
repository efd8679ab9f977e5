/*
 * Shows one attribute row of a level, with its name, its current value or range, and how much the
 * next level adds. RefreshUI does all of the work from the current and next MoHunVO. HideAddObj
 * hides the increase marker, and Reset clears the data and destroys the row.
 */
using UnityEngine;
using System;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework;
using AldaRix;
using AldaRix.UIEngine;

/// <summary>
/// 魂器行
/// </summary>
public class MoHunItem : MonoBehaviour
{
	private MoHunVO curMoHun;//当前等级Vo
	private MoHunVO nextMoHun;//下级VO


	private int id;//行id

	public UILabel m_shuXingName;
	public UILabel m_shuXingValue;
	public UILabel m_shuXingAddValue;
	public GameObject m_shuXingAddSprite;

	public void RefreshUI(int id,MoHunVO vo1,MoHunVO vo2)
	{
		curMoHun = vo1;
		nextMoHun = vo2;
		this.id = id;
		m_shuXingName.text = "[677880]"+curMoHun.showShuXing[id]+" :[-]";

		//若要改变魂器属性显示方法，主要通过现在的字段应该修改显示
		//不追求任何扩展性，只要能显示就行(注：魂器属性按顺序从小到大
		int childIndex = RoleTipVO.GetChildIdByParent(id,true);
		int childIndexMax = -1;
		if (nextMoHun == null)
		{
			m_shuXingAddSprite.SetActive(false);
		}
		if (childIndex<0)
		{
			float tmpShuXing = curMoHun.shuXingDir[id];
			// A value of zero or below shows the activation text instead, built from the ':'
			// split. For example "50:0.05" shows 5% with 5.
			if(tmpShuXing<=0)
			{
				string[] temp = MoHunVO.GetMinAttarById(id).Split(new char[]{':'});
				m_shuXingValue.text = "[878787]" + ((int)(float.Parse(temp[1])*100)) + "%("+(int.Parse(temp[0])/10)+TMUITool.GetStringByLocalization("STR_MOHUN_JIHUO")+")"+"[-]";
				m_shuXingAddSprite.SetActive(false);
			}else
			{
				//右边的值
				bool isInt = RoleTipVO.IsInt(id);
				int number = (int)tmpShuXing;
				// Non-integer values are shown as percent, truncated: 0.125 becomes 12%.
				if(!isInt)
				{
					number = (int)(tmpShuXing*100);
				}
				m_shuXingValue.text = isInt?"[677880]"+number+"[-]":"[677880]"+number+"%[-]";
				if(nextMoHun != null)
				{
					m_shuXingAddSprite.gameObject.SetActive(nextMoHun.shuXingDir[id]>tmpShuXing);

					if(isInt)
					{
						int addValue = (int)(nextMoHun.shuXingDir[id]-tmpShuXing);
						m_shuXingAddValue.text = "[3EB431]"+addValue+"[-]";
					}else 
					{
						// Here the difference is rounded with f0, for example from 0.10 to 0.15 it
						// shows 5%.
						string temp = (((nextMoHun.shuXingDir[id]-tmpShuXing)*100).ToString("f0")+"%");
						m_shuXingAddValue.text = "[3EB431]"+temp+"[-]";
					}
				}
			}
		}else
		{
			//右边的值
			childIndexMax = RoleTipVO.GetChildIdByParent(id,false);

			m_shuXingValue.text = "[677880]"+(int)curMoHun.shuXingDir[childIndex]+"-"+(int)curMoHun.shuXingDir[childIndexMax]+"[-]";

			if(nextMoHun != null)
			{
				// Only the upper end of the range is compared and shown as the increase.
				m_shuXingAddSprite.gameObject.SetActive(nextMoHun.shuXingDir[childIndexMax]>curMoHun.shuXingDir[childIndexMax]);

				int number = (int)(nextMoHun.shuXingDir[childIndexMax]-curMoHun.shuXingDir[childIndexMax]);
				m_shuXingAddValue.text = "[3EB431]"+number+"[-]";
			}
		}
	}

	public void HideAddObj()
	{
			m_shuXingAddSprite.SetActive(false);
	}

	public void Reset()
	{
		curMoHun = null;
		nextMoHun = null;
		// The references are cleared before the row object is destroyed.
		Destroy(gameObject);
	}
}
