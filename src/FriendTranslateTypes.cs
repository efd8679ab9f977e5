/// <summary>
/// What FriendTranslate.nOpType asks the server to do with a friend request.
/// </summary>
public enum FriendTranslateTypes
{
    EFTT_Agree = 1,
    EFTT_Reject = 2,
}
