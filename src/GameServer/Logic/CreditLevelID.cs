/*
 * Orders credit levels by sign: Friend is 1, Neutral 0, Hostile -1 and Safe -4.
 */
namespace GameServer.Logic
{
	public enum CreditLevelID
	{
		Friend		= 1,
		Neutral 	= 0,
		Hostile 	= -1,
		Safe 		= -4
	}
}
