/*
 * Declares a parameterless callback that returns nothing.
 */
namespace AldaRix.GameEngine
{
	public delegate void TipsCallBack();


}
