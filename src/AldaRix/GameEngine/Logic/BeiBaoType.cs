/*
 * Numbers backpack categories 0 to 4, with None as 0.
 */
namespace AldaRix.GameEngine.Logic
{
	public enum BeiBaoType
	{
		None = 0,
		Equip = 1,
		Cost = 2,
		Material = 3,
		MountEquip = 4,   // 坐骑装备
	}
}
