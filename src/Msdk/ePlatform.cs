/*
 * Platform identifiers; ePlatform_None is zero, so it is the default value.
 */
using UnityEngine;

namespace Msdk{
	public enum ePlatform
	{
		ePlatform_None,
		ePlatform_Weixin,
		ePlatform_QQ,
		ePlatform_WTLogin,
		ePlatform_QQHall,
		ePlatform_Guest
	};
}
