using ProtoBuf;

/// <summary>
/// The server's answer to one claimed recall reward: the row that was claimed.
/// </summary>
[ProtoContract]
public class ResOne
{
    [ProtoMember(1)]
    public int ID;
}
