/*
 * Protobuf server list: a ServerCount, BuffServerInfo entries, BuffZhuanShuInfo entries, and a
 * list-wide maintenance start, end and text.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class BuffServerListData
    {
        /// <summary>
        /// A bool, so protobuf-net omits it from the wire when false.
        /// </summary>
        [ProtoMember(1)]
        public bool IsAllPause;
        [ProtoMember(2)]
        public List<BuffZhuanShuInfo> ListZhuanShuData;
        [ProtoMember(3)]
        public int ServerCount;
        [ProtoMember(4)]
        public List<BuffServerInfo> listServerData;
        [ProtoMember(5)]
        public string strMaintainStarTime;
        [ProtoMember(6)]
        public string strMaintainTerminalTime;
        [ProtoMember(7)]
        public string strMaintainTxt;
    }
}
