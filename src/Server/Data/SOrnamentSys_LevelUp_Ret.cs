/*
 * Answers a level-up with an error code, the hole index acted on and the refreshed hole list.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class SOrnamentSys_LevelUp_Ret
    {
        [ProtoMember(1)]
        public List<SOrnamentSys_HoleInfo> listHoleInfo;
        [ProtoMember(2)]
        public int nErrCode;
        [ProtoMember(3)]
        public int nHoleIndex;
    }
}
