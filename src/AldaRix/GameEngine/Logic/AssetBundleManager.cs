using System.Collections.Generic;
using UnityEngine;

namespace AldaRix.GameEngine.Logic
{
    /// <summary>
    /// The asset bundles loaded at start ("GameRes", "GameRes_VO"), by name, and the bundles of
    /// the current map.
    /// </summary>
    public static class AssetBundleManager
    {
        private static Dictionary<string, AssetBundle> m_Bundles = new Dictionary<string, AssetBundle>();

        public static AssetBundle CurrentMapLoader { get; set; }

        public static AssetBundle CurrentMapSettingsLoader { get; set; }

        /// <summary>
        /// A bundle added again under the same name replaces the earlier one.
        /// </summary>
        public static void AddAssetBundle(string name, AssetBundle bundle)
        {
            m_Bundles[name] = bundle;
        }

        public static AssetBundle GetAssetBundle(string name)
        {
            AssetBundle bundle;
            if (name != null && m_Bundles.TryGetValue(name, out bundle))
            {
                return bundle;
            }
            return null;
        }
    }
}
