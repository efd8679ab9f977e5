/*
 * Two status kinds; ISCREATED is zero and therefore the default.
 */
using UnityEngine;

namespace Msdk{
	public enum eStatusType
	{
		ISCREATED,
		ISJOINED
	}
}
