/*
 * Protobuf message pairing an NPC id with a task state number.
 */
using ProtoBuf;

[ProtoContract]
public class NPCTaskState
{
    [ProtoMember(1)]
    public int TaskState;
    [ProtoMember(2)]
    public int NPCID;
}
