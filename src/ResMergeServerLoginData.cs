/*
 * Protobuf message holding a login state, a VIP login state and a result code.
 */
using ProtoBuf;

[ProtoContract]
public class ResMergeServerLoginData
{
    [ProtoMember(1)]
    public int loginState;
    [ProtoMember(2)]
    public int resCode;
    [ProtoMember(3)]
    public int vipLoginState;
}
