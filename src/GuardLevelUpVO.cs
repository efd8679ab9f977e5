/*
 * Holds guard upgrade cost rows, each tagged by Quality and Level, with queries that scan the
 * whole table because neither value is the key. GetGuardLevelUp finds one row by the pair, and
 * GetMaxLvByQuality counts the rows of one quality.
 */
using AldaRix.Common;
using System.Collections.Generic;
using Mellalia.Xml;

    public class GuardLevelUpVO : TableVO
    {
        public int Quality;
        public int Level;
        public int GoldCoinExpend;
        public string GoodsExpend;

        public GuardLevelUpVO()
        {
        }

        public override void CopyFrom(XElement xml)
        {
            base.CopyFrom(xml);
            xml.ParseInt("Quality", ref this.Quality);
            xml.ParseInt("Level", ref this.Level);
            xml.ParseInt("GoldCoinExpend", ref this.GoldCoinExpend);
            xml.ParseStr("GoodsExpend", ref this.GoodsExpend);
        }

        public static GuardLevelUpVO GetDataByID(int id)
        {
            return ConfigVO<GuardLevelUpVO>.Instance.GetData(id);
        }

        /// <summary>
        /// Returns the first row, in enumeration order, that matches both quality and level, or
        /// null if none does. The enumerator is disposed after the loop.
        /// </summary>
        public static GuardLevelUpVO GetGuardLevelUp(int quality, int level)
        {
            DictionaryView<int, GuardLevelUpVO>.Enumerator enumerator = ConfigVO<GuardLevelUpVO>.Instance.GetData().GetEnumerator();
            GuardLevelUpVO current = null;
            while (enumerator.MoveNext())
            {
                KeyValuePair<int, GuardLevelUpVO> qualityEntry = enumerator.Current;
                if (qualityEntry.Value.Quality == quality)
                {
                    KeyValuePair<int, GuardLevelUpVO> levelEntry = enumerator.Current;
                    if (levelEntry.Value.Level == level)
                    {
                        current = enumerator.Current.Value;
                        break;
                    }
                }
            }
            enumerator.Dispose();
            return current;
        }

        public static DictionaryView<int, GuardLevelUpVO>.Enumerator GetEnumrator()
        {
            return ConfigVO<GuardLevelUpVO>.Instance.GetData().GetEnumerator();
        }

        /// <summary>
        /// The result is a row count, not the largest Level. Quality 2 with rows at levels 1 to 10
        /// gives 10, but a gap or a repeated level would make the two differ. An unknown quality
        /// returns 0.
        /// </summary>
        public static int GetMaxLvByQuality(int quality)
        {
            int rowCount = 0;
            DictionaryView<int, GuardLevelUpVO>.Enumerator enumerator = ConfigVO<GuardLevelUpVO>.Instance.GetData().GetEnumerator();
            while (enumerator.MoveNext())
            {
                if (enumerator.Current.Value.Quality == quality)
                {
                    rowCount++;
                }
            }
            enumerator.Dispose();
            return rowCount;
        }

        /// <summary>
        /// Total number of rows across all qualities.
        /// </summary>
        public static int TotalCount
        {
            get
            {
                return ConfigVO<GuardLevelUpVO>.Instance.GetData().Count;
            }
        }
    }
