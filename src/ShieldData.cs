/*
 * Protobuf shield state: equip and open flags, a level and a star count.
 */
using ProtoBuf;

[ProtoContract]
public class ShieldData
{
    [ProtoMember(1)]
    public bool IsEquip;
    [ProtoMember(2)]
    public bool IsOpen;
    [ProtoMember(3)]
    public int Level;
    [ProtoMember(4)]
    public int Star;
}
