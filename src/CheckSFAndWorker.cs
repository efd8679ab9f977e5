/// <summary>
/// The device check of the Android plugin: whether the game runs on a simulator, where the voice
/// rooms and the crash report may be turned off. The engine tells no simulator apart from a
/// device, so the game is taken to run on a device.
/// </summary>
public static class CheckSFAndWorker
{
    public static bool checkNet()
    {
        return false;
    }
}
