/*
 * Parameterless callback delegate; any void method without parameters can be assigned.
 */
namespace com.tencent.pandora
{
	public delegate void PageLoadedCallback();
}
