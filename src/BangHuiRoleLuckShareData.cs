/*
 * Protobuf contract for one role's record. Tags 1 to 12 fix the wire layout, so fields may be
 * renamed but not renumbered without breaking the other side.
 */
using ProtoBuf;

[ProtoContract]
public class BangHuiRoleLuckShareData
{
    [ProtoMember(1)]
    public int BangHuiMemberCombatForce;
    [ProtoMember(2)]
    public int Level;
    [ProtoMember(3)]
    public int Occupation;
    [ProtoMember(4)]
    public int RoleID;
    [ProtoMember(5)]
    public string RoleName;
    [ProtoMember(6)]
    public int ShareLuckTimes;
    [ProtoMember(7)]
    public long VIPExp;
    [ProtoMember(8)]
    public int YunShi;
    [ProtoMember(9)]
    public int ZhuanZhiLv;
    [ProtoMember(10)]
    public int ZoneID;
    [ProtoMember(11)]
    public string headIconURL;
    [ProtoMember(12)]
    public string openid;
}
