using ProtoBuf;

[ProtoContract]
public class SoulBeastData
{
}
