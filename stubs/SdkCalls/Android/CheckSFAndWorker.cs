// Stand-in for the device check of the game's Android plugin: whether the game runs on a simulator,
// where the voice rooms and the crash report may be turned off. No simulator is told apart from a
// device here, so the game is taken to run on a device.
public static class CheckSFAndWorker
{
    public static bool checkNet()
    {
        return false;
    }
}
