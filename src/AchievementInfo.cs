using ProtoBuf;

/// <summary>
/// The role's state in one achievement kind: how far it has come, and one bit an achievement
/// (its place in the kind's list) for finished and for reward claimed.
/// </summary>
[ProtoContract]
public class AchievementInfo
{
    [ProtoMember(1)]
    public long progress;

    [ProtoMember(2)]
    public ulong finishState;

    [ProtoMember(3)]
    public ulong rewardState;
}
