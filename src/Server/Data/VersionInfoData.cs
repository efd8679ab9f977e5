/*
 * Protobuf reply that carries six server addresses as strings: voice, account verification, pay,
 * and three server-list addresses, one of them for the queue.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class VersionInfoData
    {
        [ProtoMember(1)]
        public string voiceserverip;
        [ProtoMember(2)]
        public string verifyaccountserverip;
        [ProtoMember(3)]
        public string payserverip;
        [ProtoMember(4)]
        public string serverlisturl;
        [ProtoMember(5)]
        public string queueserverlisturl;
        [ProtoMember(6)]
        public string serverlisturlsecond;
    }
}
