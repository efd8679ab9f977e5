/*
 * Holds the single UpdateGame used by the login version check. ShowLoginGrayUpdate replaces it
 * with a new login update carrying nextStep and shows the network-waiting indicator.
 * ShowLoginUpdate passes steps to it, and SetUpdateGameToNull drops it.
 */
namespace AldaRix.GameFramework.Logic
{
    public static partial class Super
    {
        private static UpdateGame m_UpdateGame;

        public static UpdateGame GetUpdateGameInstance
        {
            get { return m_UpdateGame; }
        }

        public static void SetUpdateGameToNull()
        {
            m_UpdateGame = null;
        }

        /// <summary>
        /// Prepares the version check that the login runs before connecting; nextStep runs once it
        /// ends.
        /// </summary>
        public static void ShowLoginGrayUpdate(StageSL stage, NextStepEventHandler nextStep)
        {
            if (stage != null)
            {
                MainWindowRoot = stage;
            }
            m_UpdateGame = new UpdateGame();
            m_UpdateGame.IsLoginUpdate = true;
            m_UpdateGame.NextStep = nextStep;
            ShowNetWaiting(null, false);
        }

        public static void ShowLoginUpdate(int step)
        {
            if (m_UpdateGame != null)
            {
                m_UpdateGame.Step = step;
            }
            // Only step 2 shows the waiting indicator, and any other step hides it. The step
            // reaches the UpdateGame only while one is held.
            if (step == 2)
            {
                ShowNetWaiting(null, false);
            }
            else
            {
                HideNetWaiting();
            }
        }
    }
}
