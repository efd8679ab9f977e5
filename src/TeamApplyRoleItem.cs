/*
 * One row in the join-request list. It shows an applicant's portrait, name, level, VIP rank,
 * combat power and occupation title, and it sends acceptance or refusal for that applicant.
 * SetData stores the request, and both button handlers read it from there.
 */
using AldaRix.GameEngine.Logic;
using Server.Data;
using UnityEngine;

public class TeamApplyRoleItem : TMItemUIBase
{
    public ShowNetImage iconImg;
    public ShowNetImage occImg;
    public UILabel nameLb;
    public UILabel levelLb;
    public UILabel vipLb;
    public UILabel fightScoreLb;
    public TMButton agreeBtn;
    public TMButton refuseBtn;

    private NewTeamApplyRoleData _data;

    private void Awake()
    {
        // Both buttons run the same scene check. In the PKKing, TieXueLuJing or DragonBattle scene
        // class, or in a lost-city scene, a localized notice is shown and no request is sent.
        this.agreeBtn.MouseLeftButtonUp = e =>
        {
            if(Global.GetMapSceneUIClass(-1)== AldaRix.GameFramework.Logic.SceneUIClasses.PKKing
            ||Global.GetMapSceneUIClass(-1) == AldaRix.GameFramework.Logic.SceneUIClasses.TieXueLuJing
            ||Global.GetMapSceneUIClass(-1) == AldaRix.GameFramework.Logic.SceneUIClasses.DragonBattle
            || LostCityInfoUILogic.InLostCity(Global.GetMapSceneUIClass(-1)))
            {
                AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_DANGQIANCHANGJINGBUYUN6493"));
                return;
            }
            if (_data != null)
            {
                // The server request is sent before the applicant is removed from TeamUIManager's
                // list. If SetData has not run yet, a click does nothing.
                TeamUIManager.RequestAgreeRefuseApply(_data.RoleID, TeamUIManager.NewTeamAgreeOrRefuse.Agree);
                TeamUIManager.RemoveTeamApplyListData(_data.RoleID);
            }
        };
        this.refuseBtn.MouseLeftButtonUp = e =>
        {
            if(Global.GetMapSceneUIClass(-1)== AldaRix.GameFramework.Logic.SceneUIClasses.PKKing
            ||Global.GetMapSceneUIClass(-1) == AldaRix.GameFramework.Logic.SceneUIClasses.TieXueLuJing
            ||Global.GetMapSceneUIClass(-1) == AldaRix.GameFramework.Logic.SceneUIClasses.DragonBattle
            || LostCityInfoUILogic.InLostCity(Global.GetMapSceneUIClass(-1)))
            {
                AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_DANGQIANCHANGJINGBUYUN6493"));
                return;
            }
            if (_data != null)
            {
                // Follows the same flow as the agree button but sends Refuse.
                TeamUIManager.RequestAgreeRefuseApply(_data.RoleID, TeamUIManager.NewTeamAgreeOrRefuse.Refuse);
                TeamUIManager.RemoveTeamApplyListData(_data.RoleID);
            }
        };
    }

    public void SetData(NewTeamApplyRoleData data)
    {
        _data = data;
        // The portrait is built from the original occupation id, the openid and the head icon URL,
        // at a size of 80 by 80.
        SetHeadIconTex(iconImg.gameObject, Global.CalcOriginalOccupationID(data.Occupation), data.openid, data.headIconURL, 80,80, 5);
        nameLb.text = data.RoleName;
        // The level is passed through Global.SetLevel before it fills the localized level format.
        levelLb.text = string.Format( Localization.Get("STR_DENGJI454"), Global.SetLevel(data.Lvl,true,true));
        fightScoreLb.text = string.Format(Localization.Get("STR_ZHANDOULI6808"), data.CombatForce);
        occImg.ShowImage(TouXianUILogic.GetZhiYeTitleTextureName(data.Occupation, data.ZhuanZhiLv));
        // A VIP level of zero or less leaves the label blank; level 3 shows "v3".
        vipLb.text = data.VipLv <= 0 ? string.Empty : string.Format("v{0}", data.VipLv);
    }
}
