/*
 * Gives each target condition its own bit, so the values can be combined with OR.
 */
namespace GameServer.Logic
{
	public enum TargetCondition
	{
		ToEnemy 		= 0x0002,
		ToNeutral 		= 0x0004,
		ToFriend 		= 0x0008,
		ToTeammate		= 0x0010,
	}
}
