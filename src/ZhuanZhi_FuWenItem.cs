/*
 * Shows one rune as its skill icon and name. While the icon is held down, a tip shows the skill
 * name, the rune's advance stage name and the skill description, and releasing hides it.
 */
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using UnityEngine;

public class ZhuanZhi_FuWenItem : MonoBehaviour
{
	public UILabel nameLb;

	public GameObject selectedSp;

	public GameObject doneSp;

	public UIToggle toggle;

	public ShowNetImage fuWenImg;

	private RuneVO data;

	private MagicInfoVO magicInfo;

	private void Start()
	{
		UIEventListener.Get(this.fuWenImg.gameObject).onPress = delegate(GameObject e, bool isPress)
		{
			if (isPress)
			{
				AdvanceVO advanceVo = AdvanceVO.GetAdvanceVo(this.data.AdvanceID);
				if (this.magicInfo != null && advanceVo != null)
				{
					FuWenTip.SetData(this.magicInfo.Name, Localization.Get("STR_ZHIYE3279") + advanceVo.AdvanceName, Localization.Get("STR_XIAOGUO7027") + this.magicInfo.Description);
				}
			}
			else
			{
				FuWenTip.Hide();
			}
		};
	}

	/// <summary>
	/// Icon and name come from the MagicInfoVO found by the rune's SkillID.
	/// </summary>
	public void SetData(RuneVO rune)
	{
		this.data = rune;
		this.magicInfo = ConfigVO<MagicInfoVO>.Instance.GetData(rune.SkillID);
		this.fuWenImg.ShowImage(PathUtils.GetSkillIconString(this.magicInfo));
		this.nameLb.text = this.magicInfo.Name;
	}

	public RuneVO GetData()
	{
		return this.data;
	}
}
