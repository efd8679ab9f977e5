/*
 * Carries one control setting, held as a string rather than a bool.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class SStocSetControlInfo
    {
        [ProtoMember(1)]
        public string bBuglyEnable;
    }
}
