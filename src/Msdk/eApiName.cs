/*
 * Names API entry points; implicit values run 0 to 3 in order.
 */
using UnityEngine;

namespace Msdk{
	public enum eApiName
	{
		eApiName_WGSendToQQWithPhoto,
		eApiName_WGJoinQQGroup,
		eApiName_WGAddGameFriendToQQ,
		eApiName_WGBindQQGroup
	}
}
