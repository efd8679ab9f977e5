// Stand-in for the GCloud update service (Dolphin), built into the game library beside its SDK half. No update server is asked:
// the first pump after StartUpdateService reports that the current version is the newest one.
namespace GCloud.Dolphin
{
    public class DolphinMgrImp : DolphinMgrInterface
    {
        public UpdateInitInfo mUpdateInfo;

        private DolphinCallBackInterface m_callBack;

        private DolphinDateInterface m_data;

        private bool m_started;

        public DolphinMgrImp(DolphinCallBackInterface callBack, DolphinDateInterface data)
        {
            m_callBack = callBack;
            m_data = data;
        }

        public bool InitUpdateMgr(UpdateInitInfo updateInfo, bool firstExtract, StringInitType stringType)
        {
            mUpdateInfo = updateInfo;
            return updateInfo != null;
        }

        public bool StartUpdateService()
        {
            m_started = mUpdateInfo != null;
            return m_started;
        }

        public void DriveUpdateService()
        {
            if (!m_started)
            {
                return;
            }
            m_started = false;
            NewVersionInfo info = default(NewVersionInfo);
            info.isCurrentNewest = true;
            if (mUpdateInfo.updateInitType == UpdateInitType.UpdateInitType_OnlySource)
            {
                info.updateType = UpdateType.UpdateType_Source;
                info.versionStr = m_data != null ? m_data.GetCurrentSourceVersion() : null;
            }
            else
            {
                info.updateType = UpdateType.UpdateType_Program;
                info.versionStr = m_data != null ? m_data.GetCurrentProgramVersion() : null;
            }
            if (m_callBack != null)
            {
                m_callBack.OnNoticeNewVersionInfo(info);
            }
        }

        public void StopUpdateService()
        {
            m_started = false;
        }

        public void Continue()
        {
        }

        public uint GetCurrentDownSpeed()
        {
            return 0;
        }

        public void OnInstallAPK(string apkPath)
        {
        }
    }
}
