// Stand-in for the GCloud update service (Dolphin), built into the game library beside its SDK half: one update pass, pumped by the game.
namespace GCloud.Dolphin
{
    public interface DolphinMgrInterface
    {
        bool InitUpdateMgr(UpdateInitInfo updateInfo, bool firstExtract, StringInitType stringType);

        bool StartUpdateService();

        void DriveUpdateService();

        void StopUpdateService();

        void Continue();

        uint GetCurrentDownSpeed();

        void OnInstallAPK(string apkPath);
    }
}
