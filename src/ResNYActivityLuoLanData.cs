/*
 * Protobuf message carrying two integer flag fields and a result code, tags 1 to 3.
 */
using ProtoBuf;

[ProtoContract]
public class ResNYActivityLuoLanData
{
    [ProtoMember(1)]
    public int nAwardTakeFlags;
    [ProtoMember(2)]
    public int nIdentityFlags;
    [ProtoMember(3)]
    public int resCode;
}
