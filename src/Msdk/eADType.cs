/*
 * Explicit values start at 1, so default(eADType) matches no member.
 */
using UnityEngine;

namespace Msdk{
	public enum eADType
	{
		Type_Pause = 1,
		Type_Stop  = 2
	};
}
