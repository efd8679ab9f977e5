using ProtoBuf;

[ProtoContract]
public class BangHuiRoleRequestLuckShareData
{
}
