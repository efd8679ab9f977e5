/*
 * Maps a player level to one row carrying a map and a position, by testing the level against each
 * row's inclusive MinLevel to MaxLevel range.
 */
using AldaRix.Common;
using System.Collections.Generic;
using Mellalia.Xml;

    public class GuaJiXunLuVO : TableVO
    {
        public int MinLevel;
        public int MaxLevel;
        public int MapID;
        public string Position;

        public GuaJiXunLuVO()
        {
        }

        public override void CopyFrom(XElement xml)
        {
            xml.ParseInt("ID", ref this.ID);
            xml.ParseInt("MinLevel", ref this.MinLevel);
            xml.ParseInt("MaxLevel", ref this.MaxLevel);
            xml.ParseInt("MapID", ref this.MapID);
            xml.ParseStr("Position", ref this.Position);
        }

        /// <summary>
        /// The loop never breaks, so when ranges overlap the last matching row in enumeration order
        /// wins. For example, rows 1–50 and 40–80 both match level 45. Returns null when no range
        /// covers the level.
        /// </summary>
        public static GuaJiXunLuVO GetXunLuVOBtLevel(int level)
        {
            GuaJiXunLuVO vo = null;
            DictionaryView<int, GuaJiXunLuVO> data = ConfigVO<GuaJiXunLuVO>.Instance.GetData();
            DictionaryView<int, GuaJiXunLuVO>.Enumerator enumerator = data.GetEnumerator();
            while (enumerator.MoveNext())
            {
                KeyValuePair<int, GuaJiXunLuVO> current = enumerator.Current;
                if ((level >= current.Value.MinLevel) && (level <= current.Value.MaxLevel))
                {
                    vo = current.Value;
                }
            }
            return vo;
        }
    }
