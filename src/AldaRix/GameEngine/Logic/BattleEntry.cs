/*
 * Numbers battle commands 0 to 5, battle states 0 to 6, and two sides starting at 1, so a zeroed
 * BattleWhichSides names no side.
 */
using AldaRix.GameEngine.Interface;
using AldaRix.GameEngine.Network;

namespace AldaRix.GameEngine.Logic
{
	public enum BattleCmds
	{
		None = 0,
		Invite = 1,
		Time = 2,
		Refuse = 3,
		Enter = 4,
		Leave = 5,
	}
	
	public enum BattleStates
	{
		NoBattle = 0,			//没有战斗
		PublishMsg = 1,			//已经发送CAcceptBattle消息，此时服务器已经收到挑战请求，但它还没有响应
		WaitingFight = 2,		//已经将自己的vector<战斗角色的ID>发给了对方，在等待对方也将他的vector<战斗角色>发给自己
		StartFight = 3,			//双方已经相互交换了vector<战斗角色>,开始PK了
		EndFight = 4,
		ClearBattle = 5,
		ClearPkKing = 6,
	}
	
	public enum BattleWhichSides
	{
		Sui = 1,
		Tang = 2,
	}
}
