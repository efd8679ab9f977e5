
/*
 * Plays a guide sound through RalroTiaManager, on the background channel when isBackground is set.
 * A null or empty name plays nothing.
 */
namespace AldaRix.GameFramework.Logic
{
    public static partial class Super
    {
        public static void PlayYinDaoSound(string music, bool loop, bool isBackground)
        {
            if (string.IsNullOrEmpty(music))
            {
                return;
            }
            if (isBackground)
            {
                RalroTia.RalroTiaManager.Instance.PlayBackgroundSound(music);
            }
            else
            {
                RalroTia.RalroTiaManager.Instance.PlaySound(music);
            }
        }
    }
}
