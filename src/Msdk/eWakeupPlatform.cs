/*
 * Explicit, non-contiguous values; no member is zero, so default matches none.
 */
using UnityEngine;

namespace Msdk{
	public enum eWakeupPlatform
	{
		eWakeupPlatform_Weixin       = 1,
		eWakeupPlatform_QQ           = 2,
		eWakeupPlatform_QQHall       = 4,
		eWakeupPlatform_TencentMsdk  = 7

	};
}
