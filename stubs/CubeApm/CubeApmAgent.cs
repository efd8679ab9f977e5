// Stand-in for the CubeApm performance-reporting agent: takes the game's level-load marks and reports nothing.
public class CubeApmAgent
{
    public static void MarkLoadlevel(string levelName, int levelId)
    {
    }

    public static void MarkLoadlevelCompleted()
    {
    }
}
