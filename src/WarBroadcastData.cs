/*
 * A protobuf-net message contract holding paired fields for two roles; the ProtoMember numbers,
 * from 1 to 12, are the field tags on the wire.
 */
using ProtoBuf;

[ProtoContract]
public class WarBroadcastData
{
    /// <summary>
    /// The tags, not the field names, must match the other side for data to decode; renaming a
    /// field is harmless, but changing a tag is not.
    /// </summary>
    [ProtoMember(1)]
    public int killNum;
    [ProtoMember(2)]
    public int type;
    [ProtoMember(3)]
    public string RoleName1;
    [ProtoMember(4)]
    public string RoleName2;
    [ProtoMember(5)]
    public string headIconURL1;
    [ProtoMember(6)]
    public string headIconURL2;
    [ProtoMember(7)]
    public int occ1;
    [ProtoMember(8)]
    public int occ2;
    [ProtoMember(9)]
    public string openid1;
    [ProtoMember(10)]
    public string openid2;
    [ProtoMember(11)]
    public int sex1;
    [ProtoMember(12)]
    public int sex2;
}
