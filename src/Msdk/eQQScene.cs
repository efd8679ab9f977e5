/*
 * QQScene_Unknow aliases QQScene_None, so both equal zero and compare equal.
 */
using UnityEngine;

namespace Msdk{
	public enum eQQScene
	{
		QQScene_None,
		QQScene_QZone,
		QQScene_Session,
		QQScene_Unknow = QQScene_None
	}
		
}
