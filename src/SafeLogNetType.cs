/// <summary>
/// Battle aliases SecRoundEndFlow, so both equal 0; AuctionEndFlow is 2.
/// </summary>
public enum SafeLogNetType
{
    SecRoundEndFlow,
    SecRoundEndCount,
    AuctionEndFlow,
    Battle = SecRoundEndFlow,
}
