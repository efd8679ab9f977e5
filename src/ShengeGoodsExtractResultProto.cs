/*
 * Protobuf result: LingLi added, an error code and the per-goods extract list.
 */
using System.Collections.Generic;
using ProtoBuf;

[ProtoContract]
public class ShengeGoodsExtractResultProto
{
    [ProtoMember(1)]
    public int AddLingLi;
    [ProtoMember(2)]
    public int errorCode;
    [ProtoMember(3)]
    public List<GoodsExtractData> goodsInfos;
}
