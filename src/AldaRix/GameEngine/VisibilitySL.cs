/*
 * Maps visibility names to booleans: Visible is true and Collapsed is false.
 */
namespace AldaRix.GameEngine
{
	public static class VisibilitySL
	{
		public const bool Collapsed = false;
		public const bool Visible 	= true;
		
	}
}
