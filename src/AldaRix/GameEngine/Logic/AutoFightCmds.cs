/*
 * Numbers auto-fight command phases 0 through 4, with None as 0.
 */
namespace AldaRix.GameEngine.Logic
{
	public enum AutoFightCmds
	{
		None 	= 0,
		Start 	= 1,
		Update 	= 2,
		End 	= 3,
		Notify 	= 4,
	}
}
