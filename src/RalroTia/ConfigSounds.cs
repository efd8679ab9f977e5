/*
 * Parses the sound configuration XML from an asset bundle into static lookup tables: clip settings
 * and player settings by name, and positioned ambient sounds grouped by map code. PreloadConfig
 * fills the tables once, and AudioPlayerMixer reads AudioPlayers to build its players. The
 * remaining static methods map gameplay values such as pickup type, class index and sex to fixed
 * clip names.
 */
using System;
using System.Globalization;
using UnityEngine;

using Mellalia.Xml;
using Mellalia.Contract;
using AldaRix.Common;

namespace RalroTia
{
    /// <summary>
    /// One positioned ambient sound from an Audio element.
    /// </summary>
    public class AMBSoundVO
    {
        public string name;
        public Vector3 position;
        public float minRange;
        public float maxRange;
        public int mapCode;
        public int Doppler;
        public int Spread;
        public void CopyFrom(XElement xml)
        {
            name = xml.GetAttributeStr("Name");
            string str = xml.GetAttributeStr("Position");
            string[] values = str.Split(new char[] { ',' });
            if (values.Length != 3)
            {
                MUDebug.LogError("AMBSound.xml position 配置错误");
            }
            // The three Position parts are read with the invariant culture, so a decimal point is
            // expected whatever the device locale.
            position.x = (float)Convert.ToDouble(values[0], CultureInfo.InvariantCulture);
            position.y = (float)Convert.ToDouble(values[1], CultureInfo.InvariantCulture);
            position.z = (float)Convert.ToDouble(values[2], CultureInfo.InvariantCulture);

            // Missing numeric attributes use the -1 passed as fallback, so a sound without MapCode
            // lands in the -1 group of AmbSounds.
            minRange = xml.GetAttributeFloat("MinRange", -1);
            maxRange = xml.GetAttributeFloat("MaxRange", -1);
            mapCode = xml.GetAttributeInt("MapCode", -1);
            Doppler = xml.GetAttributeInt("Doppler", -1);
            Spread = xml.GetAttributeInt("Spread", -1);
        }

    }

    public class AudioClipVO
    {
        public string Name;
        public string Folder;
        public NetClipLoadType LoadType;
        public string Player;
        public bool Loop = false;
        public int occ = -1;

        public void CopyFrom(XElement xml)
        {
            Name = xml.GetAttributeStr("Name");
            Folder = xml.GetAttributeStr("Folder");
            LoadType = (NetClipLoadType)xml.GetAttributeInt("LoadType", -1);
            Player = xml.GetAttributeStr("Player");
            xml.ParseInt("occ", ref occ);
            // Loop is false only for an explicit 0; a 1, any other number, and a missing attribute
            // (read as -1) all give true.
            int loop = xml.GetAttributeInt("Loop", -1);
            switch (loop)
            {
                case 0:
                    Loop = false;
                    break;
                case 1:
                    Loop = true;
                    break;
                default:
                    Loop = true;
                    break;
            }
        }
    }
    public class AudioPlayerVO
    {
        public string Name;
        public int PlayerType;
        public int SourceCount;
        public float PlayerVolume;

        /// <summary>
        /// VolRange.y becomes the background player's ConfigVolume.
        /// </summary>
        public Vector2 VolRange;
        public Vector2 PitchRange;

        public void CopyFrom(XElement xml)
        {
            Name = xml.GetAttributeStr("Name");
            PlayerType = xml.GetAttributeInt("PlayerType", -1);
            // SourceCount falls back to -1, which gives a player with no AudioSources.
            SourceCount = xml.GetAttributeInt("SourceCount", -1);
            xml.ParseFloat("PlayerVol", ref PlayerVolume);
            xml.ParseFloat("MinVol", ref VolRange.x);
            xml.ParseFloat("MaxVol", ref VolRange.y);
            xml.ParseFloat("MinPitch", ref PitchRange.x);
            xml.ParseFloat("MaxPitch", ref PitchRange.y);
        }
    }

    public class ConfigSounds
    {
        public static DictionaryView<string, AudioClipVO> AudioClips = null;
        /// <summary>
        /// The mixer's InitializeConfigSettings enumerates this table, so PreloadConfig must run
        /// first.
        /// </summary>
        public static DictionaryView<string, AudioPlayerVO> AudioPlayers = null;
        public static DictionaryView<int, ListView<AMBSoundVO>> AmbSounds = null;

        /// <summary>
        /// Empties the tables but keeps the instances, so PreloadConfig's null check on AudioClips
        /// still returns early afterwards.
        /// </summary>
        public static void SetDataDirty()
        {
            if (AudioClips != null)
                AudioClips.Clear();
            if (AudioPlayers != null)
                AudioPlayers.Clear();

            if (AmbSounds != null)
                AmbSounds.Clear();
        }

        static readonly string[] PickUpClips =
        {
            "PickItem_Cloth",
            "PickItem_Diamond",
            "PickItem_Gold",
            "PickItem_Potion",
            "PickItem_CaiLiao",
            "PickItem_Other",            
        };

        static readonly string[] DeathClips =
        {
            "death_nan_ZS",
            "death_nv_ZS",
            "death_nan_FS",
            "death_nv_FS",
            "death_nan_YX",
            "death_nv_YX",
        };

        static readonly string[][] RoleInjureClips =
        {
            new string[]{ "injured_nan_ZS01", "injured_nan_ZS02", "injured_nan_ZS03" },
            new string[]{ "injured_nv_ZS01",  "injured_nv_ZS02",  "injured_nv_ZS03" },
            new string[]{ "injured_nan_FS01", "injured_nan_FS02", "injured_nan_FS03" },
            new string[]{ "injured_nv_FS01",  "injured_nv_FS02",  "injured_nv_FS03" },
            new string[]{ "injured_nan_YX01", "injured_nan_YX02", "injured_nan_YX03" },
            new string[]{ "injured_nv_YX01",  "injured_nv_YX02",  "injured_nv_YX03" },
        };
        /// <summary>
        /// Shared by every class and sex row, so the repeat check in GetInjuredSound compares
        /// against the last pick for any character.
        /// </summary>
        static int lastClipIndex = -1;

        public static void PreloadConfig(AssetBundle configBundle)
        {
            // Loads at most once: after AudioClips exists, later calls return immediately. A null
            // bundle returns before anything is created.
            if (AudioClips != null)
                return;

            if (configBundle == null)
                return;

            AudioClips = new DictionaryView<string, AudioClipVO>();
            AudioPlayers = new DictionaryView<string, AudioPlayerVO>();
            TextAsset soundAsset = configBundle.LoadAsset("Sound") as TextAsset;
            // With no Sound asset, the method returns after creating empty clip and player tables,
            // and AmbSounds keeps its previous value.
            if (null == soundAsset)
            {
                MUDebug.LogError(string.Format("GameResVO中不存在Sound.xml"));
                return;
            }

            // A parse error is logged and the method goes on to the ambient file, so the clip and
            // player tables may be only partly filled.
            try
            {
                XElement soundXML = XElement.Parse(soundAsset.text);                
                // The parsed tree no longer needs the TextAsset, and the true argument lets
                // DestroyImmediate remove it even as an asset.
                UnityEngine.Object.DestroyImmediate(soundAsset, true);

                // Clip
                var e = soundXML.Elements("Clip").GetEnumerator();
                while (e.MoveNext())
                {
                    XElement xml = e.Current;

                    AudioClipVO vo = new AudioClipVO();
                    vo.CopyFrom(xml);
                    // On a duplicate name the first entry is kept and later ones are only logged;
                    // the player loop below follows the same rule.
                    if (AudioClips.ContainsKey(vo.Name))
                    {
                        Debug.LogError("重复Key " + vo.Name);
                    }
                    else
                    {
                        AudioClips.Add(vo.Name, vo);
                    }

                }
                e.Dispose();


                // Player
                var e2 = soundXML.Elements("Player").GetEnumerator();
                while (e2.MoveNext())
                {
                    XElement xml = e2.Current;

                    AudioPlayerVO vo = new AudioPlayerVO();
                    vo.CopyFrom(xml);

                    if (AudioPlayers.ContainsKey(vo.Name))
                    {
                        Debug.LogError("重复Key " + vo.Name);
                    }
                    else
                    {
                        AudioPlayers.Add(vo.Name, vo);
                    }
                }
                e2.Dispose();

            }
            catch (Exception e)
            {
                MUDebug.LogException(e);
            }

            AmbSounds = new DictionaryView<int, ListView<AMBSoundVO>>();
            TextAsset ambsoundassset = configBundle.LoadAsset("AmbSound") as TextAsset;
            if (null == ambsoundassset)
            {
                MUDebug.LogError(string.Format("GameResVO中不存在AmbSound.xml"));
                return;
            }

            try
            {
                XElement ambsoundXML = XElement.Parse(ambsoundassset.text);                
                UnityEngine.Object.DestroyImmediate(ambsoundassset, true);
                var enu = ambsoundXML.Elements("Audio").GetEnumerator();
                while (enu.MoveNext())
                {
                    XElement xml = enu.Current;

                    AMBSoundVO vo = new AMBSoundVO();
                    vo.CopyFrom(xml);
                    ListView<AMBSoundVO> ambList;
                    // Sounds are grouped per map code, and each list keeps file order.
                    if (!AmbSounds.TryGetValue(vo.mapCode, out ambList))
                    {
                        ambList = new ListView<AMBSoundVO>();
                        AmbSounds.Add(vo.mapCode, ambList);
                    }
                    ambList.Add(vo);
                }
                enu.Dispose();
            }
            catch (Exception e)
            {
                MUDebug.LogException(e);
            }

        }

        public static string GetPickSound(int pickType)
        {
            // proto中，拾取类型从1开始
            int index = pickType - 1;
            // Pickup types start at 1, so pickType 3 maps to index 2. Values below 1 clamp to the
            // first clip, and values past the table clamp to the last.
            if (index < 0)
                index = 0;

            if (index >= PickUpClips.Length)
                index = PickUpClips.Length - 1;

            return PickUpClips[index];
        }

        public static string GetWearSound(int itemType, bool on)
        {
            // Returns null for every item type.
            return null;
        }

        public static string GetDeathSound(int occ, int sex)
        {
            // Two entries per class, ordered by sex: occ 1 with sex 0 gives index 2, the third
            // name. Combinations outside the table return null.
            int index = occ * 2 + sex;
            if (index >= 0 && index < DeathClips.Length)
                return DeathClips[index];

            return null;
        }

        public static string GetInjuredSound(int occ, int sex)
        {
            int index = occ * 2 + sex;
            if (index < 0 || index >= RoleInjureClips.Length)
                return null;

            // The int overload of Random.Range excludes its upper bound, so the pick is 0 to 2. A
            // pick equal to the previous one moves one step on and wraps (1 becomes 2, 2 becomes
            // 0), so the same index never comes up twice in a row.
            int clipIndex = UnityEngine.Random.Range(0,RoleInjureClips[index].Length);
            if (lastClipIndex == clipIndex)
            {
                clipIndex = (clipIndex + 1) % (RoleInjureClips[index].Length);
            }
            lastClipIndex = clipIndex;

            return RoleInjureClips[index][clipIndex];
        }
    }
}
