/*
 * Chooses a render quality from the device's memory or the player's setting. It then pushes that
 * quality's limits into static fields, Unity's shader LOD and the screen resolution.
 * LGRenderSettings holds one three-column table per limit, indexed by the quality number. The
 * static constructor and every QualitySetting assignment run ApplyCurrentSetting. That method
 * raises the change callbacks only for values that actually change.
 */
using System;
using UnityEngine;

namespace AldaRix.GameEngine.Logic
{
    /// <summary>
    /// The render quality: the device's level, the player's choice, and what each quality allows
    /// (how many players, monsters and companions show, shadows, effects, screen height, shader
    /// level).
    /// </summary>
    public static class LGQualityManager
    {
        /// <summary>
        /// The device levels the quality tables are made for.
        /// </summary>
        public static class LGQualityStandard
        {
            public const TMDeviceLevel Top = TMDeviceLevel.High;
        }

        /// <summary>
        /// The tables by TMRenderQuality.
        /// </summary>
        public class LGRenderSettings
        {
            /// <summary>
            /// Every array needs one entry per TMRenderQuality index, because ApplyCurrentSetting
            /// reads the column at CurrentQuality directly.
            /// </summary>
            public int[] MaxScreenHight = new int[] { 720, 960, 1080 };
            public int[] ShaderLOD = new int[] { 150, 200, 300 };
            public int[] MaxVisiblePlayer = new int[] { 5, 10, 20 };
            public int[] MaxVisibleMonster = new int[] { 10, 20, 30 };
            public int[] MaxVisibleCompanion = new int[] { 3, 6, 10 };
            public int[] MaxSkillEffectCount = new int[] { 5, 10, 20 };
            public bool[] Shadow = new bool[] { false, true, true };
            public bool[] PostEffect = new bool[] { false, false, true };
        }

        /// <summary>
        /// Devices with less memory than this (MB) load the low resources.
        /// </summary>
        public const int LowMemSize = 1024;

        public static LGRenderSettings mRenderSettings = new LGRenderSettings();

        /// <summary>
        /// Uses the same memory threshold as the Low device level below.
        /// </summary>
        public static bool LowMem = SystemInfo.systemMemorySize < LowMemSize;

        /// <summary>
        /// Derived from system memory alone: under 1024 MB gives Low, under 2048 MB gives Middle,
        /// and anything more gives High. For example, 1536 MB gives Middle.
        /// </summary>
        public static TMDeviceLevel GPULevel = SystemInfo.systemMemorySize < LowMemSize ? TMDeviceLevel.Low : (SystemInfo.systemMemorySize < 2 * LowMemSize ? TMDeviceLevel.Middle : TMDeviceLevel.High);

        /// <summary>
        /// Copied once at type initialization, so later changes to GPULevel do not reach it.
        /// </summary>
        public static TMDeviceLevel DeviceLevel = GPULevel;

        private static TMQualitySetting m_QualitySetting = TMQualitySetting.Auto;

        /// <summary>
        /// Starting at -1 makes the first apply always count as a change.
        /// </summary>
        private static int m_MaxVisiblePlayer = -1;

        private static bool m_ShadowEnabled = true;

        public static int MaxVisibleMonster;
        public static int MaxVisibleWings;
        public static int MaxVisiblePet;
        public static int MaxVisibleShield;
        public static int MaxVisibleQiZhi;
        public static int MaxVisibleHunQi;
        public static int MaxVisibleGuard;
        public static int MaxSkillEffectCount;
        public static bool PostEffectEnabled;
        /// <summary>
        /// ApplyCurrentSetting never touches ParticleEnabled or WaterDistortEnabled, so quality
        /// changes leave them as they were set.
        /// </summary>
        public static bool ParticleEnabled = true;
        public static bool WaterDistortEnabled;

        /// <summary>
        /// These two are plain delegate fields, not events, so assigning one with = replaces any
        /// handler already stored.
        /// </summary>
        public static Action OnPostEffectSettingChanged;

        public static Action OnMaxVisiblePlayerChanged;

        public static event Action OnShadowSettingChanged;

        /// <summary>
        /// Field initializers run before this body, so the tables and GPULevel are ready. Any
        /// subscriber attaching from outside triggers this constructor first, so the initial apply
        /// runs with no callbacks set.
        /// </summary>
        static LGQualityManager()
        {
            ApplyCurrentSetting();
        }

        /// <summary>
        /// Setting a quality applies it, so the counts become that quality's.
        /// </summary>
        public static TMQualitySetting QualitySetting
        {
            get { return m_QualitySetting; }
            set
            {
                m_QualitySetting = value;
                ApplyCurrentSetting();
            }
        }

        public static TMRenderQuality CurrentQuality
        {
            get
            {
                if (m_QualitySetting == TMQualitySetting.Auto)
                {
                    // Auto uses the device level's number directly as the quality index.
                    return (TMRenderQuality)(int)GPULevel;
                }
                // Explicit settings sit one above their quality, so a setting numbered 2 reads
                // column 1.
                return (TMRenderQuality)((int)m_QualitySetting - 1);
            }
        }

        public static int MaxVisiblePlayer
        {
            get { return m_MaxVisiblePlayer; }
            set
            {
                // Unchanged values return early, so OnMaxVisiblePlayerChanged fires only on real
                // changes.
                if (m_MaxVisiblePlayer == value)
                {
                    return;
                }
                m_MaxVisiblePlayer = value;
                if (OnMaxVisiblePlayerChanged != null)
                {
                    OnMaxVisiblePlayerChanged();
                }
            }
        }

        public static bool ShadowEnabled
        {
            get { return m_ShadowEnabled; }
            set
            {
                if (m_ShadowEnabled == value)
                {
                    return;
                }
                m_ShadowEnabled = value;
                if (OnShadowSettingChanged != null)
                {
                    OnShadowSettingChanged();
                }
            }
        }

        /// <summary>
        /// Puts the current quality's counts, switches and shader level in force, and caps the
        /// screen height.
        /// </summary>
        public static void ApplyCurrentSetting()
        {
            int q = (int)CurrentQuality;
            MaxVisiblePlayer = mRenderSettings.MaxVisiblePlayer[q];
            MaxVisibleMonster = mRenderSettings.MaxVisibleMonster[q];
            // One companion count serves wings, pets, shields, QiZhi, HunQi and guards alike.
            MaxVisibleWings = mRenderSettings.MaxVisibleCompanion[q];
            MaxVisiblePet = mRenderSettings.MaxVisibleCompanion[q];
            MaxVisibleShield = mRenderSettings.MaxVisibleCompanion[q];
            MaxVisibleQiZhi = mRenderSettings.MaxVisibleCompanion[q];
            MaxVisibleHunQi = mRenderSettings.MaxVisibleCompanion[q];
            MaxVisibleGuard = mRenderSettings.MaxVisibleCompanion[q];
            MaxSkillEffectCount = mRenderSettings.MaxSkillEffectCount[q];
            ShadowEnabled = mRenderSettings.Shadow[q];
            bool postEffect = mRenderSettings.PostEffect[q];
            // Post effects notify only on change, in the same way as the property setters above.
            if (PostEffectEnabled != postEffect)
            {
                PostEffectEnabled = postEffect;
                if (OnPostEffectSettingChanged != null)
                {
                    OnPostEffectSettingChanged();
                }
            }
            // Unity skips subshaders whose LOD is above this value.
            Shader.globalMaximumLOD = mRenderSettings.ShaderLOD[q];
            int maxHeight = mRenderSettings.MaxScreenHight[q];
            // The resolution is only ever lowered here, keeping the aspect ratio. For example,
            // 1920x1080 at quality 0 becomes 1920*720/1080 = 1280 by 720. Nothing here raises it
            // back when the quality goes up.
            if (Screen.height > maxHeight)
            {
                Screen.SetResolution(Screen.width * maxHeight / Screen.height, maxHeight, Screen.fullScreen);
            }
        }

        /// <summary>
        /// The login scene and the maps loaded after it render with the current quality.
        /// </summary>
        public static void ApplyLoaderSceneSettings()
        {
            ApplyCurrentSetting();
        }
    }
}
