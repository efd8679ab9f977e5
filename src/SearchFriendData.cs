using ProtoBuf;

[ProtoContract]
public class SearchFriendData
{
}
