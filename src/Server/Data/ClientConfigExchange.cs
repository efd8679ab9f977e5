/*
 * Protobuf config bundle: a Time string and ClientConfigExchangeItem entries keyed by int.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class ClientConfigExchange
    {
        [ProtoMember(1)]
        public string Time;
        [ProtoMember(2)]
        public Dictionary<int, ClientConfigExchangeItem> config;
    }
}
