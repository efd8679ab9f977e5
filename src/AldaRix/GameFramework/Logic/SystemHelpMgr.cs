namespace AldaRix.GameFramework.Logic
{
    /// <summary>
    /// The system help in progress: a help id shown through the newbie guide, which ends when the
    /// guided control is clicked; auto fight waits while a strong guide runs.
    /// </summary>
    public static class SystemHelpMgr
    {
        public static int ActiveHelpID = SystemHelpSIDs.None;

        public static void ShowHint(int helpID, int showType)
        {
            ActiveHelpID = helpID;
            if (helpID != SystemHelpSIDs.None && UserHelpManager.Instance != null)
            {
                UserHelpManager.Instance.TriggleHelpEvent(helpID);
            }
        }

        public static void OnAction(UIObjIDs objID, HelpStateEvents helpEvent, int param = -1)
        {
            if (ActiveHelpID != SystemHelpSIDs.None && helpEvent == HelpStateEvents.Clicked)
            {
                ActiveHelpID = SystemHelpSIDs.None;
            }
        }

        public static bool CanAutoFight()
        {
            return UserHelpManager.Instance == null || !UserHelpManager.Instance.IsInGuideHelp();
        }

        public static void Reset()
        {
            ActiveHelpID = SystemHelpSIDs.None;
        }
    }
}
