/*
 * Protobuf request with IosAndroid and QWType strings plus a list of string ids.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class QWFriendRequire
    {
        [ProtoMember(1)]
        public string IosAndroid;
        [ProtoMember(2)]
        public string QWType;
        [ProtoMember(3)]
        public List<string> ids;
    }
}
