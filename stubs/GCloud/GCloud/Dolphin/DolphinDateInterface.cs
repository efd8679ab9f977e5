// Stand-in for the GCloud update service (Dolphin): the paths and versions the game hands to an update manager.
namespace GCloud.Dolphin
{
    public interface DolphinDateInterface
    {
        string GetUpdateTempPath();

        string GetUpdateSourceSavePath();

        string GetUpdateApolloPath();

        string GetUserDateString();

        string GetCurrentSourceVersion();

        string GetCurrentProgramVersion();
    }
}
