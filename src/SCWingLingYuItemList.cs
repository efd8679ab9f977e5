/*
 * Protobuf message wrapping a list of SCWingLingYuItem entries under tag 1.
 */
using System.Collections.Generic;
using ProtoBuf;

[ProtoContract]
public class SCWingLingYuItemList
{
    [ProtoMember(1)]
    public List<SCWingLingYuItem> lingyus;
}
