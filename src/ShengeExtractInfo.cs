using ProtoBuf;

[ProtoContract]
public class ShengeExtractInfo
{
}
