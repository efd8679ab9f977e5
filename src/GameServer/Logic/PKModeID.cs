/*
 * Numbers PK modes from -1, and the trailing names alias the values 0 to 4.
 */
namespace GameServer.Logic
{
	public enum PKModeID
	{
		None = -1,
		Normal = 0,
		Whole,
		Faction,
		Team,
		Kind,
		ChouHen,
        Heping = Normal, QuanTi = Whole, ZhenYing = Faction, ZuDui = Team, ZhongZu = Kind,
	}
}
