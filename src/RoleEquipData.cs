/*
 * Protobuf message tying a role ID and category to byte-sized levels (0 to 255) and enchant
 * properties.
 */
using System.Collections.Generic;
using ProtoBuf;

[ProtoContract]
public class RoleEquipData
{
    [ProtoMember(1)]
    public byte byForge_lv;
    [ProtoMember(2)]
    public byte byZhuling_lv;
    /// <summary>
    /// Starts as an empty dictionary, not null, when constructed.
    /// </summary>
    [ProtoMember(3)]
    public Dictionary<int, double> enchant_props = new Dictionary<int, double>();
    [ProtoMember(4)]
    public int nCategory;
    [ProtoMember(5)]
    public int nRoleID;
}
