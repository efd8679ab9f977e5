using System.Collections;
using AldaRix.GameEngine.Logic;

namespace AldaRix.GameFramework.Logic
{
    public static partial class Super
    {
        /// <summary>
        /// Loads the language table and the configuration tables from the bundles already registered;
        /// reload first marks the cached tables dirty.
        /// </summary>
        public static IEnumerator LoadGameConfigs(bool reload, NextStepEventHandler nextStep)
        {
            if (reload)
            {
                XmlDataManager.SetDataDirty();
            }
            // The split index first: a table the index lists is read from its binary parts.
            XmlDataManager.InitMultiSplitVO();
            UIManage.LoadLocalizationCSV();
            ConfigThearchyParam.PreLoad();
            yield return XmlDataManager.PreLoadXmlData();
            LoadLevelUpExperience();
            // The sounds' table (Sound.xml in GameRes_VO), then the sound manager's players and clips: once, as
            // PreloadConfig keeps the first load and a player added again is refused.
            if (RalroTia.ConfigSounds.AudioClips == null)
            {
                RalroTia.ConfigSounds.PreloadConfig(AssetBundleManager.GetAssetBundle("GameRes_VO"));
                RalroTia.RalroTiaManager.Instance.InitializeConfigSettings();
            }
            yield return MonsterVOLogic.InitLowMapRes();
            if (nextStep != null)
            {
                nextStep(null, new NextStepEventArgs() { StepType = 0 });
            }
        }

        /// <summary>
        /// The experience each level needs to reach the next, by level (LevelUp.Xml), which the experience bars
        /// read from Global.Data.LevelUpExperienceList.
        /// </summary>
        private static void LoadLevelUpExperience()
        {
            AldaRix.Common.DictionaryView<int, LevelUpVO> levels = ConfigVO<LevelUpVO>.Instance.GetData();
            int maxLevel = -1;
            foreach (var pair in levels)
            {
                maxLevel = System.Math.Max(maxLevel, pair.Key);
            }
            long[] experience = new long[maxLevel + 1];
            foreach (var pair in levels)
            {
                experience[pair.Key] = pair.Value.Value;
            }
            Global.Data.LevelUpExperienceList = experience;
        }
    }
}
