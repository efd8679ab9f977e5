/*
 * Screen orientation modes; explicit values 0 to 2 stay fixed under reordering.
 */
using UnityEngine;

namespace Msdk{
	public enum eMSDK_SCREENDIR
	{
		eMSDK_SCREENDIR_SENSOR      = 0,//重力感应
		eMSDK_SCREENDIR_PORTRAIT    = 1,//竖屏
		eMSDK_SCREENDIR_LANDSCAPE   = 2,//横屏
	};
}
