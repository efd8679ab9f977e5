/// <summary>
/// Listens to the platform SDK's events: the version answer after sign-in, the emulator config and
/// the carrier free-flow switch (no free-flow service here, so it stays off).
/// </summary>
public class PlatSDKEventListening
{
    public static readonly PlatSDKEventListening SingleInstance = new PlatSDKEventListening();

    public static bool IsOpenFreeFlag;

    public void TencentGetVersion(string loginMsg)
    {
        TencentPluginMgr.GetVersion(loginMsg);
    }

    public void GetMNQConfig()
    {
        IsOpenFreeFlag = false;
    }
}
