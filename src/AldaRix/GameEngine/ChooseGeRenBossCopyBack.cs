/*
 * Declares a callback that receives a GeRenBossItemUI entry and a boolean flag.
 */
namespace AldaRix.GameEngine
{
	public delegate void ChooseGeRenBossCopyBack(GeRenBossItemUI item, bool b);
}
