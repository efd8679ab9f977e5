using ProtoBuf;

[ProtoContract]
public class ChallengeInviteDataInfo
{
}
