using System;
using System.Collections.Generic;
using System.Reflection;

namespace AldaRix.GameEngine.Logic
{
    /// <summary>
    /// The extra property slots of goods (GoodVO.EquipProps), slot i being ExtProp i, up to
    /// ExtProp.Max: each slot's lower-case name, and from its RoleTipVO row (found by that name as
    /// ZiDuan) its display name, whether it is a rate (1) or a plain value (0), and whether buff
    /// descriptions show it. The tables are read once the RoleTipVO table holds rows.
    /// </summary>
    public static class ExtPropIndexes
    {
        private static List<string> s_Names;
        private static string[] s_ChineseNames;
        private static int[] s_Percents;
        private static int[] s_Shows;
        private static bool s_TipsRead;

        public static List<string> ExtPropIndexNames
        {
            get
            {
                if (s_Names == null)
                {
                    s_Names = new List<string>();
                    string[] names = new string[(int)ExtProp.Max];
                    // Declaration order, so that the first name of a number wins over its aliases.
                    foreach (FieldInfo field in typeof(ExtProp).GetFields(BindingFlags.Public | BindingFlags.Static))
                    {
                        int index = (int)field.GetValue(null);
                        if (index >= 0 && index < names.Length && names[index] == null)
                        {
                            names[index] = field.Name;
                        }
                    }
                    for (int i = 0; i < names.Length; i++)
                    {
                        s_Names.Add(names[i].ToLower());
                    }
                }
                return s_Names;
            }
        }

        public static string[] ExtPropIndexChineseNames
        {
            get
            {
                LoadFromRoleTips();
                return s_ChineseNames;
            }
        }

        public static string[] ExtPropIndexBuffNames
        {
            get
            {
                LoadFromRoleTips();
                return s_ChineseNames;
            }
        }

        public static int[] ExtPropIndexPercents
        {
            get
            {
                LoadFromRoleTips();
                return s_Percents;
            }
        }

        public static int[] ExtPropIndexShows
        {
            get
            {
                LoadFromRoleTips();
                return s_Shows;
            }
        }

        /// <summary>
        /// The slot of a property name, in any case; -1 for a name that is no slot.
        /// </summary>
        public static int GetPropIndex(string name)
        {
            return ExtPropIndexNames.IndexOf(name.ToLower());
        }

        private static void LoadFromRoleTips()
        {
            if (s_TipsRead)
            {
                return;
            }
            Dictionary<string, RoleTipVO> tips = new Dictionary<string, RoleTipVO>(StringComparer.OrdinalIgnoreCase);
            foreach (KeyValuePair<int, RoleTipVO> item in ConfigVO<RoleTipVO>.Instance.GetData())
            {
                if (item.Value != null && !string.IsNullOrEmpty(item.Value.ZiDuan) && !tips.ContainsKey(item.Value.ZiDuan))
                {
                    tips.Add(item.Value.ZiDuan, item.Value);
                }
            }
            List<string> names = ExtPropIndexNames;
            string[] chineseNames = new string[names.Count];
            int[] percents = new int[names.Count];
            List<int> shows = new List<int>();
            for (int i = 0; i < names.Count; i++)
            {
                RoleTipVO vo;
                if (tips.TryGetValue(names[i], out vo))
                {
                    chineseNames[i] = vo.Name;
                    percents[i] = RoleTipVO.IsInt(vo) ? 0 : 1;
                    if (vo.Show == 1)
                    {
                        shows.Add(i);
                    }
                }
                else
                {
                    chineseNames[i] = string.Empty;
                }
            }
            s_ChineseNames = chineseNames;
            s_Percents = percents;
            s_Shows = shows.ToArray();
            // Read again on the next call while the table is still empty.
            s_TipsRead = tips.Count > 0;
        }
    }
}
