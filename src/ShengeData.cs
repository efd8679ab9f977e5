/*
 * Protobuf record of a level, a main ID, and two int-to-int property maps, both created empty on a
 * new instance.
 */
using System.Collections.Generic;
using ProtoBuf;

[ProtoContract]
public class ShengeData
{
    [ProtoMember(1)]
    public int level;
    [ProtoMember(2)]
    public int mainID;
    [ProtoMember(3)]
    public Dictionary<int, int> noSaveProps = new Dictionary<int, int>();
    [ProtoMember(4)]
    public Dictionary<int, int> totalProps = new Dictionary<int, int>();
}
