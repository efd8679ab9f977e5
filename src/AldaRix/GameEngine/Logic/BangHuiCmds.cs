/*
 * Numbers the request kinds None, Apply and Invite as 0 to 2.
 */
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using UnityEngine;

namespace AldaRix.GameEngine.Logic
{
	public enum BangHuiCmds
	{
		None = 0,
		Apply=1,		//申请
		Invite=2,		//邀请
	}
}
