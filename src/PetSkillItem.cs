/*
 * Drives one skill slot in a pet's skill list. RefreshNormalUI draws the magics skill as unlocked.
 * RefreshUI draws magicData's skill with a lock overlay and an unlock hint when isActivate is
 * false. Each refresh sets a click handler on skillBg that opens the skill tips window and calls
 * its InitData with this slot's tag and starVo.
 */
using UnityEngine;
using AldaRix.GameEngine.GameCore;

/// <summary>
/// 宠物身上的技能挂载条目
/// </summary>
public class PetSkillItem : MonoBehaviour
{
    public ShowNetImage skillIcon;
    public UILabel skillName;
    public GameObject selectBg;
    public GameObject skillLock;
    public UILabel skillLockTxt;
    public GameObject upTip;
    public GameObject skillBg;

	/// <summary>
	/// Source for RefreshUI; magics is the source for RefreshNormalUI.
	/// </summary>
	public PetMagicComplex magicData;
	public MagicInfoVO magics;

    /// <summary>
    /// 当前技能图标是否点亮
    /// </summary>
    [HideInInspector]
    public bool isActivate = true;
	/// <summary>
	/// Picks the lock hint in RefreshUI: awakening task text when true, star level text when false.
	/// </summary>
	public bool isAwaken = true;

    /// <summary>
    /// 技能类型标记
    /// </summary>
    public int tag = -1;
    /// <summary>
    /// 激活等级
    /// </summary>
    public PetStarVO starVo;

    /// <summary>
    /// 是否显示红色升级箭头
    /// </summary>
    public bool showUpTip
    {
        // Write-only; it does nothing when no arrow object is assigned.
        set
        {
            if (upTip != null)
            {
                upTip.SetActive(value);
            }
        }
    }

    public void RefreshNormalUI(bool showNextlevel = true)
    {
        if (magics != null)
        {
            if (upTip != null)
            {
                upTip.SetActive(false);
            }
            selectBg.gameObject.SetActive(false);
            skillIcon.URL = AldaRix.GameEngine.Logic.PathUtils.GetSkillIconString(magics);
            skillIcon.gameObject.SetActive(true);
            skillLock.SetActive(false);
            skillLockTxt.gameObject.SetActive(false);
            skillName.text = magics.Name;
        }

        if (skillBg != null)
        {
            // Opens the tips window, then fetches its instance and proceeds only if it is open.
            // Passing "not locked" and then ForceShowCurPetSkill makes the window show the skill
            // of the next star level.
            UIEventListener.Get(skillBg).onClick = (s) =>
            {
                TMUITool.UI(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_PetSkillEffect);
                PetSkillEffectTipsLogic logic = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_PetSkillEffect) as PetSkillEffectTipsLogic;
                if (logic != null && logic.isOpen())
                {
                    logic.InitData(tag, false, showNextlevel, starVo, null);
                    logic.ForceShowCurPetSkill();
                }
            };
        }
    }

    public void RefreshUI()
    {
        if (magicData != null)
        {
            if (upTip != null)
            {
                upTip.SetActive(false);
            }
            selectBg.gameObject.SetActive(false);

            string url = AldaRix.GameEngine.Logic.PathUtils.GetSkillIconString(magicData.magicInfo);
            // The old texture is released only when one is loaded and the URL changes, so
            // redrawing the same skill keeps its image.
            if (skillIcon.Texture != null && skillIcon.Texture.mainTexture != null)
            {
                if (skillIcon.URL != url)
                {
                    skillIcon.ReleaseImage();
                }
            }
            skillIcon.ShowImage(url);
            skillIcon.gameObject.SetActive(true);
            skillLock.SetActive(!isActivate);
            skillLockTxt.gameObject.SetActive(!isActivate);
            skillName.text = magicData.magicInfo.Name;
            if (isActivate)
            {
            }
            else
            {
	            if (isAwaken)
	            {
			        // If no awakening record exists for MagicType, the lock text keeps whatever it
			        // held before.
			        PetAwarkVO qrvo = ConfigVO<PetAwarkVO>.Instance.GetData(magicData.magicInfo.MagicType);
			        if (qrvo != null)
			        {
                        skillLockTxt.text = string.Format(Localization.Get("STR_JUEXINGJIHUO368"), magicData.magicInfo.MagicOpenTask);
			        }
	            }
	            else
	            {
                    // The star level for activation is put before the localized suffix.
                    skillLockTxt.text = magicData.skillActive.star + Localization.Get("STR_XINGJIHUO378");
	            }
            }

            ShowBlackOrWhite(isActivate);
        }

        if (skillBg != null)
        {
            UIEventListener.Get(skillBg).onClick = (s) =>
            {
                TMUITool.UI(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_PetSkillEffect);
                PetSkillEffectTipsLogic logic = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_PetSkillEffect) as PetSkillEffectTipsLogic;
                if (logic != null && logic.isOpen())
                {
                    // Tag 7 always passes the skill itself. Other tags pass it only when locked,
                    // and an unlocked slot lets the window find the skill from starVo. The lock
                    // flag is the reverse of isActivate.
                    if (tag == 7)//---------------单独处理觉醒技能
                    {
                        logic.InitData(tag, !isActivate, true, starVo, magicData.magicInfo); ;
                    }
                    else
                    {
                        if (isActivate)
                        {
                            logic.InitData(tag, !isActivate, true, starVo, null);
                        }
                        else
                        {
                            logic.InitData(tag, !isActivate, true, starVo, magicData.magicInfo);
                        }
                    }
                }
            };
        }
    }


    void ShowBlackOrWhite(bool isWhite = false)
    {
    }
}
