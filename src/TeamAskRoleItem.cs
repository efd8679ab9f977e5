/*
 * One row in the invitation list. It shows the inviter's portrait, name, level, VIP rank,
 * occupation title, combat power and team target. It keeps the invitation so the list can read it
 * back through Data when the row is selected.
 */
using AldaRix.GameEngine.Logic;
using Server.Data;
using UnityEngine;

public class TeamAskRoleItem : TMItemUIBase
{
    public ShowNetImage iconImg;
    public ShowNetImage occImg;
    public UILabel nameLb;
    public UILabel levelLb;
    public UILabel vipLb;
    public UILabel fightScoreLb;
    public UILabel targetLb;
    public GameObject selectGo;

    private NewTeamBeInvitedData _data;

	public NewTeamBeInvitedData Data { get { return _data;} }

    public void SetData(NewTeamBeInvitedData data)
    {
        _data = data;
        // A null invitation is still stored, but the labels keep whatever the row showed before.
        if (data != null)
        {
            SetHeadIconTex(iconImg.gameObject, Global.CalcOriginalOccupationID(data.Occupation), data.openid, data.headIconURL, 80,80, 5);
            nameLb.text = data.ByRoleName;
            levelLb.text = string.Format(Localization.Get("STR_DENGJI454"), Global.SetLevel(data.Lvl,true,true));
            vipLb.text = data.VipLv <= 0 ? string.Empty : string.Format("v{0}", data.VipLv);
            occImg.ShowImage(TouXianUILogic.GetZhiYeTitleTextureName(data.Occupation, data.ZhuanZhiLv));
            fightScoreLb.text = string.Format(Localization.Get("STR_ZHANDOULI6808"), data.CombatForce);
            TeamTargetListVO targetVO = TeamTargetListVO.GetDataByType(data.TargetType);
            if (targetVO != null)
            {
                // Target type 1 shows the map name looked up by MapCode, and other types show the
                // target's own name. If either lookup returns null, targetLb keeps its previous
                // text.
                if (data.TargetType == 1)
                {
                    SettingMapVO mapVO = ConfigVO<SettingMapVO>.Instance.GetData(data.MapCode);
                    if (mapVO != null)
                    {
                        targetLb.text = mapVO.Name;
                    }
                }
                else
                {
                    targetLb.text = targetVO.GetNameStr(true);
                }
            }
        }
    }
}
