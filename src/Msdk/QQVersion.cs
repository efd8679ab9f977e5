/*
 * Implicit values rise with version after kQQUninstall (zero), so ordered comparisons are
 * possible.
 */
using UnityEngine;

namespace Msdk{
	public enum QQVersion
	{
		kQQUninstall,
		kQQVersion3_0,
		kQQVersion4_0,
		kQQVersion4_2_1,
		kQQVersion4_5,
		kQQVersion4_6,
		kQQVersion4_7
	};
}
