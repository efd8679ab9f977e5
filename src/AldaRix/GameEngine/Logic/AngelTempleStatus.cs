namespace AldaRix.GameEngine.Logic
{
	/// <summary>
	/// 天使神殿所有副本的状态
	/// </summary>
	public enum AngelTempleStatus
	{
		/// <summary>
		/// Zero is the empty state, so a default status means no fight.
		/// </summary>
		FIGHT_STATUS_NULL = 0,		//空状态
		FIGHT_STATUS_PREPARE = 1,	//准备状态
		FIGHT_STATUS_BEGIN = 2,		//比赛状态
		FIGHT_STATUS_END = 3,		//结束状态
	}
}
