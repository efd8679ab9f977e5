/*
 * Declares a callback whose int argument is 1 when a caller omits it.
 */
namespace AldaRix.GameEngine
{
	public delegate void JieSuanCallBack(int chooseState = 1);
}
