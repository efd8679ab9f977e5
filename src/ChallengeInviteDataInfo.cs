using ProtoBuf;

[ProtoContract]
public class ChallengeInviteDataInfo
{
    [ProtoMember(1)]
    public long qieCuoDataTime;
    [ProtoMember(2)]
    public double qieCuoDelayTime;
}
