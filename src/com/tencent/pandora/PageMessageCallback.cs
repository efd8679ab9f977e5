/*
 * Callback delegate carrying one string message; any void(string) method fits.
 */
namespace com.tencent.pandora
{
	public delegate void PageMessageCallback(string message);
}
