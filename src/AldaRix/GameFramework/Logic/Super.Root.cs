
namespace AldaRix.GameFramework.Logic
{
    public static partial class Super
    {
        public static SpriteSL MainWindowRoot;

        /// <summary>
        /// The first map is loaded and the game shows: the waiting ends.
        /// </summary>
        public static void ShowGameManager(SpriteSL root)
        {
            if (root != null)
            {
                MainWindowRoot = root;
            }
            HideNetWaiting();
        }
    }
}
