using ProtoBuf;

[ProtoContract]
public class ResMergeServerLoginData
{
}
