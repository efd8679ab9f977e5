/*
 * Protobuf server list variant with a ClientInfo string and three BuffServerInfo lists: all,
 * recommended and ZhuanShu.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class BuffServerListDataEx
    {
        [ProtoMember(1)]
        public string ClientInfo;
        [ProtoMember(2)]
        public List<BuffServerInfo> ListServerData;
        [ProtoMember(3)]
        public List<BuffServerInfo> RecommendListServerData;
        [ProtoMember(4)]
        public List<BuffServerInfo> ZhuanShuListServerData;
        /// <summary>
        /// A plain string, separate from the ZhuanShuListServerData list above.
        /// </summary>
        [ProtoMember(5)]
        public string ZhuanShuSeverList;
    }
}
