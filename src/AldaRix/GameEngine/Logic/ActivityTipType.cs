/*
 * Lists activity tip kinds, fixing the numbers 1 to 4 and 8 to 11 here, while the four YS entries
 * take their numbers from ActivityTipTypes.
 */
namespace AldaRix.GameEngine.Logic
{
	public enum ActivityTipType
	{
		YongZheZhiLu = 1,					//勇者之路
		WanShouChang = 2,					//万兽园
		ShengMoZhanChang = 3,				//圣魔战场
		DianFengDuiJue = 4,					//巅峰对决
		KuangDong = 8,						//狂动
		ShaBaKe = 9,						//莎巴克
		ShaBaKeYanHui = 10,					//莎巴克宴会
		KaoHuo = 11,
		/// <summary>
		/// The int cast keeps these numbers equal to ActivityTipTypes, and a clash with 1 to 11
		/// would give two names one value.
		/// </summary>
		YSGuardEquip = (int)AldaRix.GameFramework.Logic.ActivityTipTypes.YSGuardEquip,
		YSStoneEquip = (int)AldaRix.GameFramework.Logic.ActivityTipTypes.YSStoneEquip,
		YSGuardLevel = (int)AldaRix.GameFramework.Logic.ActivityTipTypes.YSGuardLevelUp,
		YSStoneLevel = (int)AldaRix.GameFramework.Logic.ActivityTipTypes.YSStoneLevelUp,
	}
}
