/*
 * Holds one level-up row with a JieShuXianZhi value, costs, and five property strings, one per
 * spirit type. GetMaxLvByGrade scans the table for the largest key allowed at a given
 * JieShuXianZhi. GetPropStrBySpriteType picks the property string that matches a YSSpiritManager
 * spirit type.
 */
using AldaRix.Common;
using System;
using System.Collections.Generic;
using Mellalia.Xml;

    public class JiChuLingLevelUpVO : TableVO
    {
        public int Level;
        public int JieShuXianZhi;
        public string CaiLiaoCost;
        public int JinBiCost;
        public string HuoLingShuXing;
        public string ShuiLingShuXing;
        public string FengLingShuXing;
        public string TuLingShuXing;
        public string LeiLingShuXing;
        public int ZhanLi;

        public override void CopyFrom(XElement xml)
        {
            base.CopyFrom(xml);
            xml.ParseInt("Level", ref this.Level);
            xml.ParseInt("JieShuXianZhi", ref this.JieShuXianZhi);
            xml.ParseStr("CaiLiaoCost", ref this.CaiLiaoCost);
            xml.ParseInt("JinBiCost", ref this.JinBiCost);
            xml.ParseStr("HuoLingShuXing", ref this.HuoLingShuXing);
            xml.ParseStr("ShuiLingShuXing", ref this.ShuiLingShuXing);
            xml.ParseStr("FengLingShuXing", ref this.FengLingShuXing);
            xml.ParseStr("TuLingShuXing", ref this.TuLingShuXing);
            xml.ParseStr("LeiLingShuXing", ref this.LeiLingShuXing);
            xml.ParseInt("ZhanLi", ref this.ZhanLi);
        }

        public static JiChuLingLevelUpVO GetDataByID(int id)
        {
            return ConfigVO<JiChuLingLevelUpVO>.Instance.GetData(id);
        }

        public static DictionaryView<int, JiChuLingLevelUpVO>.Enumerator GetEnumrator()
        {
            return ConfigVO<JiChuLingLevelUpVO>.Instance.GetData().GetEnumerator();
        }

        /// <summary>
        /// Returns the largest dictionary key, not the Level field, among rows whose JieShuXianZhi
        /// equals grade: keys 11, 12 and 13 at grade 2 give 13. The result starts at -1, so an
        /// unknown grade returns -1.
        /// </summary>
        public static int GetMaxLvByGrade(int grade)
        {
            int maxLevel = -1;
            DictionaryView<int, JiChuLingLevelUpVO>.Enumerator enumerator = GetEnumrator();
            while (enumerator.MoveNext())
            {
                KeyValuePair<int, JiChuLingLevelUpVO> current = enumerator.Current;
                if (current.Value.JieShuXianZhi == grade)
                {
                    maxLevel = Math.Max(maxLevel, enumerator.Current.Key);
                }
            }
            return maxLevel;
        }

        /// <summary>
        /// Returns the raw attribute text, unparsed. Boss, and any value outside the five listed
        /// types, gives an empty string rather than null.
        /// </summary>
        public string GetPropStrBySpriteType(YSSpiritManager.YSSpiritType spriteType)
        {
            YSSpiritManager.YSSpiritType type = spriteType;
            switch (type)
            {
                case YSSpiritManager.YSSpiritType.Huo:
                    return this.HuoLingShuXing;

                case YSSpiritManager.YSSpiritType.Shui:
                    return this.ShuiLingShuXing;

                case YSSpiritManager.YSSpiritType.Feng:
                    return this.FengLingShuXing;

                case YSSpiritManager.YSSpiritType.Tu:
                    return this.TuLingShuXing;

                case YSSpiritManager.YSSpiritType.Lei:
                    return this.LeiLingShuXing;

                case YSSpiritManager.YSSpiritType.Boss:
                    return string.Empty;
            }
            return string.Empty;
        }
    }
