/*
 * Protobuf message carrying a single BHID integer in field one.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class BangHuiLingDiItemData
    {
        [ProtoMember(1)]
        public int BHID;
    }
}
