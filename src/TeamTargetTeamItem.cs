/*
 * One row in the team list, showing a CopyTeamData's leader and an apply button. SetData resets
 * the data and applied state, finds the member whose RoleID equals LeaderRoleID, and fills icon,
 * name, VIP, level, member count and title image from that member. Clicking apply requests to join
 * the team, then swaps the button for the applied marker until the next SetData.
 */
using Server.Data;
using UnityEngine;

public class TeamTargetTeamItem : TMItemUIBase
{
    public ShowNetImage icon;
    public ShowNetImage occImg;
    public UILabel nameLb;
    public UILabel lvLb;
    public UILabel vipLb;
    public UILabel numLb;
    public TMButton applyBtn;
    public GameObject applyDoneObj;

    private CopyTeamData _data;

    void Awake()
    {
        applyBtn.MouseLeftButtonUp = (e) =>
        {
            // The request uses whichever data was set last.
            TeamUIManager.RequestJoinTeam(this._data.TeamID);
            this.SetApplyDone(true);
        };
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        this.Clear();
    }

    void Clear()
    {
        _data = null;
        this.SetApplyDone(false);
    }

    /// <summary>
    /// 设置是否已申请
    /// </summary>
    /// <param name="isDone"></param>
    private void SetApplyDone(bool isDone)
    {
        applyBtn.gameObject.SetActive(!isDone);
        applyDoneObj.SetActive(isDone);
    }

    public void SetData(CopyTeamData data)
    {
        this.Clear();

        this._data = data;

        CopyTeamMemberData leader = null;
        // The loop doesn't break, so if several members match LeaderRoleID, the last one is used.
        for (int i = 0; i < data.TeamRoles.Count; i++)
        {
            if(data.TeamRoles[i].RoleID == data.LeaderRoleID)
            {
                leader = data.TeamRoles[i];
            }
        }

        if(leader == null)
        {
            // With no leader found, _data is still stored, but the labels and images are left as
            // they were.
            return;
        }

        SetHeadIconTex(icon.gameObject, AldaRix.GameEngine.Logic.Global.CalcOriginalOccupationID(leader.Occupation), leader.openid, leader.headIconURL, 80, 80, 5, false);
        nameLb.text = leader.RoleName;

        if (vipLb)
        {
            // A VIP level of 0 or less shows empty text.
            vipLb.text = leader.VipLv <= 0 ? string.Empty : string.Format("v{0}", leader.VipLv);
        }

        lvLb.text = AldaRix.GameEngine.Logic.Global.SetLevel((int)leader.Level, true, true);
        // Counts every member in TeamRoles against TEAM_MAX_PLAYER.
        numLb.text = string.Format("{0}/{1}", data.TeamRoles.Count, TeamUIManager.TEAM_MAX_PLAYER);
        occImg.ShowImage(TouXianUILogic.GetZhiYeTitleTextureName((int)leader.Occupation, leader.ZhuanZhiLv));
    }
}
