/*
 * Drives the pet special-skill button on the battle HUD. Each ManualUpdate finds the pet in the
 * fight slot and derives its skill ID from the goods ID and AppendPropLev. It then shows or hides
 * SkillBtn, reloads the icon when the skill changes, and feeds cooldown ticks to the icon.
 * Clicking the icon casts the skill from PetStarVO.GetJueJi(false), unless the player is in a safe
 * region or the skill is cooling down. OnEnable syncs the cooldown display.
 */
using UnityEngine;

using Server.Data;
using Server.Tools;
using AldaRix.GameEngine.GameCore;
using AldaRix.GameEngine.Logic;


/// <summary>
/// 宠物技能管理器(UI)
/// </summary>
public class PetSkillMgr : ManualUpdateBehaviour
{
    public GameObject SkillBtn;
    public GSkillIcon skillIcon;

    /// <summary>
    /// Skill whose icon is shown, compared with the latest ID to detect a change of pet or skill.
    /// </summary>
    MagicInfoVO magicData;
    // Use this for initialization
    protected override void Start()
    {
        base.Start();
        // Kept hidden until ManualUpdate finds a skill ID above zero.
        SkillBtn.SetActive(false);

        skillIcon.StillIcon.MouseLeftButtonUp = (o, state) =>
        {
            if (Global.IsInSafeRegion)
                return;
            // A positive tick count means the skill is still cooling down, so the click is
            // ignored.
            long tick = SkillManager.GetSkillCoolDownTicks(PetStarVO.GetJueJi(false));
            if (tick > 0)
            {
                return;
            }
            PlayZone.GetInstance().scene.ExternalSkillAttack(PetStarVO.GetJueJi(false), true, true);
        };
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Stays -1 when there is no pet data or no pet in the fight slot.
        int skillID = -1;
        if (Global.Data != null &&
            Global.Data.equipPet != null &&
            Global.Data.equipPet.Count > 0)
        {
            GoodsData goods = null;
            for (int i = 0; i < Global.Data.equipPet.Count; i++)
            {
                GoodsData gd = Global.Data.equipPet[i];
                // The first pet in the fight slot is used.
                if (gd.BagIndex == (int)AldaRix.GameEngine.Logic.CommonDefine.PetEquitPosType.EQUIP_FIGHT)
                {
                    goods = gd;
                    break;
                }
            }
            if (goods != null)
            {
                skillID = PetStarVO.GetJueJi(goods.GoodsID, goods.AppendPropLev);
            }
        }
        if (SkillManager.SkillCoolDown(skillID))
        {
            skillIcon.IsCooldown = false;
        }
        else
        {
            skillIcon.StopCoolDown();
        }
    }
    public override void ManualUpdate()
    {
        int skillID = -1;
        if (Global.Data != null &&
            Global.Data.equipPet != null &&
            Global.Data.equipPet.Count > 0)
        {
            GoodsData goods = null;
            for (int i = 0; i < Global.Data.equipPet.Count; i++)
            {
                GoodsData gd = Global.Data.equipPet[i];
                if (gd != null && gd.BagIndex == (int)AldaRix.GameEngine.Logic.CommonDefine.PetEquitPosType.EQUIP_FIGHT)
                {
                    goods = gd;
                    break;
                }
            }
            if (goods != null)
            {
                skillID = PetStarVO.GetJueJi(goods.GoodsID, goods.AppendPropLev);
            }
        }
        // IDs of 0 or below hide the button.
        if (skillID > 0)
        {
            if (SkillManager.SkillCoolDown(skillID))
            {
                long t = SkillManager.GetSkillCoolDownTicks(skillID);
                if (t > 0)
                {
                    // Restarts the icon's cooldown display from the remaining ticks on each frame;
                    // it stops once none remain.
                    skillIcon.MyStart(t, false, 0, 0);
                }
                else
                {
                    skillIcon.StopCoolDown();
                }
            }
            else
            {
                // The icon reloads only when the button is hidden or the skill ID changed, not on
                // every frame.
                if (!SkillBtn.activeSelf || (magicData != null && magicData.ID != skillID))
                {
                    skillIcon.TagCode = skillID;
                    magicData = ConfigVO<MagicInfoVO>.Instance.GetData(skillID);
                    skillIcon.BodyURL = AldaRix.GameEngine.Logic.PathUtils.GetSkillIconString(magicData);
                    if (!SkillBtn.activeSelf) SkillBtn.SetActive(true);
                }
            }
        }
        else
        {
            if (SkillBtn.activeSelf) SkillBtn.SetActive(false);
        }
    }
}
