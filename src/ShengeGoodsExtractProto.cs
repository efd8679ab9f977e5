/*
 * Protobuf request that carries a list of ItemProto items.
 */
using System.Collections.Generic;
using ProtoBuf;

[ProtoContract]
public class ShengeGoodsExtractProto
{
    [ProtoMember(1)]
    public List<ItemProto> items;
}
