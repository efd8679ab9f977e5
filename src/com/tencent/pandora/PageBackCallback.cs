/*
 * Callback delegate whose isDown argument is typed as a string, not a bool.
 */
namespace com.tencent.pandora
{
	public delegate void PageBackCallback(string isDown);
}
