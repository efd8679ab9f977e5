/*
 * Numbers BackPack as 0 and SuiShenShop as 1.
 */
namespace AldaRix.GameEngine.Logic
{
	public enum BackPack_PartID
	{
		BackPack		= 0,
		SuiShenShop		= 1,
	}
}
