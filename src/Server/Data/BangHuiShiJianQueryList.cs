/*
 * Protobuf wrapper holding a list of BangHuiShiJianData event records.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class BangHuiShiJianQueryList
    {
        [ProtoMember(1)]
        public List<BangHuiShiJianData> ShiJianList;
    }
}
