using ProtoBuf;

[ProtoContract]
public class ResNYActivityLuoLanData
{
}
