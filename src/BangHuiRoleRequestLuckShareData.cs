/*
 * Protobuf contract for a role's request record. Tags 1 to 10 fix the wire layout shared with the
 * other side.
 */
using ProtoBuf;

[ProtoContract]
public class BangHuiRoleRequestLuckShareData
{
    [ProtoMember(1)]
    public int Level;
    [ProtoMember(2)]
    public int RequestFlag;
    [ProtoMember(3)]
    public int RoleID;
    [ProtoMember(4)]
    public string RoleName;
    [ProtoMember(5)]
    public int ShareByRoleOccupation;
    [ProtoMember(6)]
    public int ShareID;
    [ProtoMember(7)]
    public int YunShi;
    [ProtoMember(8)]
    public int ZoneID;
    [ProtoMember(9)]
    public string headIconURL;
    [ProtoMember(10)]
    public string openid;
}
