/*
 * Protobuf entry describing one server in a list: client version and update strings, freeip and
 * freeport, status codes, online count, id, ordering, port, name, URL, maintenance window text and
 * zhuanshuid.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class BuffServerInfo
    {
        [ProtoMember(1)]
        public string CliVersion;
        [ProtoMember(2)]
        public string Forceup;
        [ProtoMember(3)]
        public string freeip;
        [ProtoMember(4)]
        public string freeport;
        /// <summary>
        /// Status appears four ways: the ints mStatus and nStatus, and the strings newstatus and
        /// suggeststatus.
        /// </summary>
        [ProtoMember(5)]
        public int mStatus;
        [ProtoMember(6)]
        public int nOnlineNum;
        [ProtoMember(7)]
        public int nServerID;
        [ProtoMember(8)]
        public int nServerOrder;
        /// <summary>
        /// nServerPort is a string despite its prefix, while nServerID and nServerOrder are ints.
        /// </summary>
        [ProtoMember(9)]
        public string nServerPort;
        [ProtoMember(10)]
        public int nStatus;
        [ProtoMember(11)]
        public string newstatus;
        [ProtoMember(12)]
        public string strMaintainStarTime;
        [ProtoMember(13)]
        public string strMaintainTerminalTime;
        [ProtoMember(14)]
        public string strMaintainTxt;
        [ProtoMember(15)]
        public string strServerName;
        [ProtoMember(16)]
        public string strURL;
        [ProtoMember(17)]
        public string suggeststatus;
        [ProtoMember(18)]
        public string zhuanshuid;
    }
}
