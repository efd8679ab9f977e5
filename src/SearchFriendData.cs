/*
 * Protobuf message carrying a list of OneKeyFindFriendData entries and an integer reqSearchType.
 */
using System.Collections.Generic;
using ProtoBuf;
using Server.Data;

[ProtoContract]
public class SearchFriendData
{
    [ProtoMember(1)]
    public List<OneKeyFindFriendData> FindFriendDataList;
    [ProtoMember(2)]
    public int reqSearchType;
}
