/*
 * Displays one team member in the ready-confirm list. SetData stores the member and sets the
 * leader mark. SetReadyState then fills the name, combat power and job icon from the stored
 * member. Depending on the state, it also shows either a placeholder icon or the head icon, level,
 * VIP text and refuse mark, and it does nothing until SetData has supplied a non-null member.
 */
using UnityEngine;
using AldaRix.UIEngine;
using Server.Data;
using AldaRix.GameEngine.Logic;

public class TeamReadyRoleItem : TMItemUIBase
{
	public ShowNetImage iconImg;
	public ShowNetImage occImg;
	public UILabel serverLb;
	public UILabel nameLb;
	public UILabel levelLb;
	public UILabel vipLb;
	public UILabel fightScoreLb;
	public GameObject leaderGo;

	public GameObject refuseGo;

	private CopyTeamMemberData _data;
	public CopyTeamMemberData Data
	{
		get { return _data; }
	}
	/// <summary>
	/// 数据显示
	/// </summary>
	public void SetData(CopyTeamMemberData data)
	{
		_data = data;
		// The leader mark changes only when all of these exist; otherwise it keeps its previous
		// state.
		if ((leaderGo != null) && data != null && AldaRix.GameEngine.Logic.Global.Data != null && AldaRix.GameEngine.Logic.Global.Data.CurrentCopyTeamData != null)
		{
			leaderGo.SetActive(data.RoleID == AldaRix.GameEngine.Logic.Global.Data.CurrentCopyTeamData.LeaderRoleID);
		}

	}

	/// <summary>
	/// 队员状态设置
	/// </summary>
	public void SetReadyState(TeamRoleReadyState readyState)
	{
		if (_data == null)
		{
			return;
		}

		// 角色名字 VIP
		bool isMe = AldaRix.GameEngine.Logic.Global.Data.RoleID == _data.RoleID;
		// The local player's own row gets a different name color from the other members.
		nameLb.color = (!isMe) ? TMUITool.HexToColorEx(0xffffff) : TMUITool.HexToColorEx(0x00ff00);
		nameLb.text = _data.RoleName;
		fightScoreLb.text = string.Format(Localization.Get("STR_ZHANDOULI6808"), (object)_data.CombatForce);

		occImg.ShowImage(TouXianUILogic.GetZhiYeTitleTextureName(_data.Occupation, _data.ZhuanZhiLv));

		// NoReady shows a fixed placeholder icon and an empty level, leaving the VIP label and
		// refuse mark as they were.
		if (readyState == TeamRoleReadyState.NoReady)
		{
			iconImg.ShowImage("NetImages/GameRes/MU2Images/Occupation/ZuDuiWenHao.png");
			levelLb.text = string.Empty;
		}
		else
		{
			SetHeadIconTex(iconImg.gameObject, AldaRix.GameEngine.Logic.Global.CalcOriginalOccupationID(_data.Occupation),
				   _data.openid, _data.headIconURL, 80, 80, 5);


			levelLb.text = string.Format("{0}", AldaRix.GameEngine.Logic.Global.SetLevel(_data.Level, true, true));

			if (vipLb)
				vipLb.text = _data.VipLv <= 0 ? string.Empty : string.Format("v{0}", _data.VipLv);

			// The None state shows the full details but leaves the refuse mark untouched.
			if (readyState == TeamRoleReadyState.Ready)
			{
				if (refuseGo)
					refuseGo.SetActive(false);
			}
			else if (readyState == TeamRoleReadyState.Refuse)
			{
				if (refuseGo)
					refuseGo.SetActive(true);
			}
		}
	}
	/// <summary>
	/// 队员状态
	/// </summary>
	public enum TeamRoleReadyState
	{
		None,
		Ready,
		Refuse,
		NoReady
	}
}
