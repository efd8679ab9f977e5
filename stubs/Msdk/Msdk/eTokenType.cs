// Stand-in for the MSDK: the kinds of token a LoginRet holds.
namespace Msdk
{
    public enum eTokenType
    {
        eToken_Access,
        eToken_QQ_Pay,
    }
}
