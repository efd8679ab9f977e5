/*
 * Priorities rise from Debug (0) to Error (3); None is the highest value, 4.
 */
namespace TDM
{
	public enum TLogPriority
	{
		Debug,
		Info,
		Warning,
		Error,
		None
	}
}
