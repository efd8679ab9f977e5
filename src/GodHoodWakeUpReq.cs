/*
 * Protobuf message with a single integer field, WakeUpType, serialized as member 1.
 */
using ProtoBuf;

[ProtoContract]
public class GodHoodWakeUpReq
{
	[ProtoMember(1)]
	public int WakeUpType;
}
