
namespace AldaRix.GameFramework.Logic
{
    public static partial class Super
    {
        public static SpriteSL MainWindowRoot;

        /// <summary>
        /// The first map has loaded: the play zone starts the world on it and the waiting ends.
        /// </summary>
        public static void ShowGameManager(SpriteSL root)
        {
            if (root != null)
            {
                MainWindowRoot = root;
            }
            PlayZone playZone = PlayZone.GetInstance();
            GData.PlayZoneRoot = playZone;
            playZone.InitGameScene();
            HideNetWaiting();
        }
    }
}
