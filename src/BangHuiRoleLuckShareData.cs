using ProtoBuf;

[ProtoContract]
public class BangHuiRoleLuckShareData
{
}
