/*
 * Log level selectors with implicit values 0 through 5 in declared order.
 */
using UnityEngine;

namespace Msdk{
	public enum eBuglyLogLevel
	{
		eBuglyLogLevel_S,
		eBuglyLogLevel_E,
		eBuglyLogLevel_W,
		eBuglyLogLevel_I,
		eBuglyLogLevel_D,
		eBuglyLogLevel_V
	}
}
