/*
 * Constant string tokens naming the render levels: None, Low and High.
 */
namespace AldaRix.GameEngine.Logic
{
	public class RenderLevels
	{
		public const string None = "";

		public const string Low = "low";

		public const string High = "high";
	}
}
