/// <summary>
/// Byte constants that identify each kind of log; SafeTool takes them as logType and uses them as
/// keys into its registry of log objects, with SafeEventTypeEnum.level reusing value 2.
/// </summary>
public class SafeLogType {
    public const byte None = 0;
    public const byte SafeSecRoundStartFlow = 1;
    public const byte SafeSecRoundEndFlow = 2;
    public const byte SafeSecRoundEndCount = 3;
    public const byte SafeSecTalkFlow = 4;
    public const byte SafeSecEditFlow = 5;
    public const byte SafeSecMailFlow = 6;
    public const byte SafeGetblackListFlow = 7;
    public const byte SafeAuctionStartFlow = 8;
    public const byte SafeAuctionEndFlow = 9;
    public const byte SafeP2PTradeFlow = 10;
    public const byte SafeAuctionEndFlowForTLog = 11;
}
