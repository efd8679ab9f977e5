/*
 * Named string tokens for z-index modes: None, Top, Bottom and YMode.
 */
namespace AldaRix.GameEngine.Logic
{
	public class ZIndexModes
	{
		public static string None = string.Empty;

		public static string Top = "top";

		public static string Bottom = "bottom";

		public static string YMode = "ymode";
	}
}
