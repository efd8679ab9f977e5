using UnityEngine;

namespace Msdk{
	public enum eIDType
	{
		/// <summary>
		/// Explicit values 0 to 4 are set, so keep them stable when adding document kinds.
		/// </summary>
		eIDType_IDCards = 0,//身份证
		eIDType_HKMacaoPass = 1,//港澳通行证
		eIDType_HKMacaoTaiwanID = 2,//港澳台居住证
		eIDType_Passport = 3,//护照
		eIDType_PoliceCertificate = 4//警官证
	};
}
