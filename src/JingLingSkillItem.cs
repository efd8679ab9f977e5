/*
 * Shows one pet skill slot. Callers set magicData or magicInfo, goodData, tag and isActivate, then
 * call RefreshUI, RefreshRightUI or RefreshImage. These set the icon URL, name and description;
 * the last two also grey the icon when the skill is not active. Awake hides the icon until one of
 * them runs. PetSkillActivate and PetMagicComplex carry the star, skill and tag data that
 * RefreshRightUI uses for its lookup.
 */
using UnityEngine;
using AldaRix.UIEngine;
using AldaRix.GameEngine.Data;
using AldaRix.GameEngine.Logic;

public class JingLingSkillItem : MonoBehaviour
{
	public PetMagicComplex magicData;
	public Server.Data.GoodsData goodData;
	public MagicInfoVO magicInfo;
	public ShowNetImage skillImage;
	public UILabel skillName;
	public UILabel skillDes;
	public GameObject bgObj;
	public GameObject selectObj;
	public int tag = -1;
	[HideInInspector] public bool isActivate = true;
	public UISprite SkillBg;  //技能图片的背景图，如果为空，则使用技能图片的背景

	private void Awake()
	{
		skillImage.gameObject.SetActive(false);
	}

	/// <summary>
	/// Tag 7 sets only the icon and name. Tags 1 to 4 also pick a description string, and any other
	/// tag leaves the description empty.
	/// </summary>
	public void RefreshUI()
	{
		if(tag == 7)
		{
			skillImage.ReleaseImage();
			skillImage.URL = PathUtils.GetSkillIconString(magicData.magicInfo);
			skillName.text = magicData.magicInfo.Name;
			skillImage.Width = 60;
			skillImage.Width = 60;
			skillImage.gameObject.SetActive(true);
			if(SkillBg != null) SkillBg.gameObject.SetActive(true);
		}
		else
		{
			string s = string.Empty;
			if(tag == 1)
			{
				s = Localization.Get("STR_PUGONGJINENG6184");
			}
			else if(tag == 2)
			{
				s = Localization.Get("STR_JINGLINGJUEJI6185");
			}
			else if(tag == 3)
			{
				s = Localization.Get("STR_BEIDONGJINENG6186");
			}
			else if(tag == 4)
			{
				s = Localization.Get("STR_BEIDONGJINENG6187");
			}
			skillImage.ReleaseImage();
			skillImage.URL = PathUtils.GetSkillIconString(magicData.magicInfo);
			skillName.text = magicData.magicInfo.Name;
			skillDes.text = s;
			skillImage.gameObject.SetActive(true);
			if(SkillBg != null) SkillBg.gameObject.SetActive(true);
		}
	}
	public void RefreshRightUI()
	{
		skillImage.URL = PathUtils.GetSkillIconString(magicData.magicInfo);
		skillImage.gameObject.SetActive(true);
		if(SkillBg != null) SkillBg.gameObject.SetActive( true );

		// An inactive skill shows the star needed and a greyed, smaller name. An active one looks
		// up its star entry by star, skill ID, tag and goodData.GoodsID, so goodData must be set.
		if(!isActivate)
		{
			skillDes.text = Localization.Get("STR_JINGLINGDADAO6188") + magicData.skillActive.star + Localization.Get("STR_XINGJIHUO378");
			skillName.fontSize = 17;
			skillName.text = "[878787]" + magicData.magicInfo.Name + "[-]";
		}
		else
		{
			skillName.fontSize = 18;
			skillName.text = "[e1d4a9]" + magicData.magicInfo.Name + "[-]";
			PetSkillActivate activate = magicData.skillActive;
			PetStarVO vo = PetStarVO.GetPetVoByLevelAndIdAndTag(activate.star, activate.skillId, activate.tag, goodData.GoodsID);
			// With no entry, the level-cap text is shown instead.
			if(vo != null)
			{
				skillDes.text = Localization.Get("STR_JINGLINGDADAO6188") + vo.StarLevel + Localization.Get("STR_XINGTISHENG6190");
			}
			else
			{
				skillDes.text = Localization.Get("STR_DADAODENGJISHANGXIAN6191");
			}
		}
		ShowBlackOrWhite(isActivate);
	}

	public void RefreshImage(bool showName = false)
	{
		// Reads magicInfo rather than magicData; a null one hides the icon and returns.
		if(magicInfo == null)
		{
			skillImage.gameObject.SetActive(false);
			return;
		}
		skillImage.URL = PathUtils.GetSkillIconString(magicInfo);
		skillImage.gameObject.SetActive(true);
		if(SkillBg != null) SkillBg.gameObject.SetActive(true);
		if(showName)
		{
			skillName.text = magicInfo.Name; 
			skillName.gameObject.SetActive(true);
			skillName.color = NGUITools.ParseColor("8dacc8",0); 
			skillName.transform.localPosition = new Vector3(-72,-48,0);
			skillImage.MakePixelPerfect = true;
		}
		ShowBlackOrWhite(isActivate);
	}

	/// <summary>
	/// Needs a UITexture on the icon object; the default argument turns greyscale on.
	/// </summary>
	private void ShowBlackOrWhite(bool isWhite = false)
	{
		if(isWhite)
		{
			skillImage.GetComponent<UITexture>().GrayScale = false;
		}
		else
		{
			skillImage.GetComponent<UITexture>().GrayScale = true;
		}
		skillImage.gameObject.SetActive(true);
		if(SkillBg != null) SkillBg.gameObject.SetActive(true);
	}
}

public class PetSkillActivate
{
	public int tag;
	public int skillId;
	public int star;
}

public class PetMagicComplex
{
	public PetSkillActivate skillActive;
	public MagicInfoVO magicInfo;
}
