/*
 * Numbers ten reward kinds 1 through 10, so the default value 0 matches no member.
 */
namespace AldaRix.GameEngine
{
	public enum CommonRewardType		//通用奖励类型
	{
		JinBi=1,
		JingYan=2,
		MoTie = 3,
		ZhanGong = 4,
		ChengJiu = 5,
		ShengWang = 6,
		YongZheBi= 7,
		ZhanMengZiJin = 8,
		LingJingBi = 9,
		YuanSuFenMo = 10,
	}
}
