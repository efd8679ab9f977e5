/*
 * Chat scene targets; WechatScene_Session is zero, which makes it the default.
 */
using UnityEngine;

namespace Msdk{
	public enum eWechatScene
	{
		WechatScene_Session,      //会话场景
		WechatScene_Timeline     //朋友圈场景
	}
}
