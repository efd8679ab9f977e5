using System.Collections.Generic;

namespace GCloud
{
    /**
     *	ATK过期通知回调
     */ 
	public delegate void RefreshAccessTokenHandler(Result result, List<Token> tokenList);
}
