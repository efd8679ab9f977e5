/*
 * Protobuf record pairing a ChallengeInviteData with a DateTime and a double delay value, tags 1
 * to 3.
 */
using System;
using ProtoBuf;
using Server.Data;

[ProtoContract]
public class ChallengeInviteDataInfo
{
    [ProtoMember(1)]
    public ChallengeInviteData challengeInviteData;
    [ProtoMember(2)]
    public DateTime qieCuoDataTime;
    [ProtoMember(3)]
    public double qieCuoDelayTime;
}
