using UnityEngine;

namespace AldaRix.GameFramework.Logic
{
    public static partial class Super
    {
        /// <summary>
        /// Opens the url outside the game.
        /// </summary>
        public static void ExternalNavigateURL(string url)
        {
            Application.OpenURL(url);
        }

        /// <summary>
        /// The anti-addiction (FangChenMi) verification page, from the root params.
        /// </summary>
        public static string GetFangChenMiURL()
        {
            return GetXapParamByName("fangchenmiurl", string.Empty);
        }
    }
}
