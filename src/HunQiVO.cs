/*
 * Holds HunQi rows identified by JieShu and Level, converting the Pos text into a Unity Vector3 at
 * load time. Both static helpers scan the whole table. One finds the largest JieShu and the
 * largest Level; the other finds the row with a given pair.
 */
using AldaRix.Common;
using System;
using System.Collections.Generic;
using Mellalia.Xml;
using UnityEngine;

    public class HunQiVO : TableVO
    {
        public string Name;
        public int JieShu;
        public int Level;
        public int Exp;
        public string Model;
        public string Property;
        public UnityEngine.Vector3 Pos;
        public int Scale;
        public int ZhanLi;

        public override void CopyFrom(XElement xml)
        {
            base.CopyFrom(xml);
            xml.ParseStr("Name", ref this.Name);
            xml.ParseInt("JieShu", ref this.JieShu);
            xml.ParseInt("Level", ref this.Level);
            xml.ParseInt("Exp", ref this.Exp);
            xml.ParseStr("Model", ref this.Model);
            xml.ParseStr("Property", ref this.Property);
            xml.ParseInt("ZhanLi", ref this.ZhanLi);
            string str = xml.GetAttributeStr("Pos");
            // Pos must be "x,y,z" with whole numbers: "1,2,-3" gives (1, 2, -3). Any other part
            // count leaves Pos at its previous value, and a non-integer such as "1.5" makes
            // int.Parse throw.
            string[] strArray = str.Split(new char[] { ',' });
            if (strArray.Length == 3)
            {
                this.Pos = new Vector3((float) int.Parse(strArray[0]), (float) int.Parse(strArray[1]), (float) int.Parse(strArray[2]));
            }
            xml.ParseInt("Scale", ref this.Scale);
        }

        /// <summary>
        /// The two maxima are taken independently and need not come from one row: rows (JieShu 2,
        /// Level 5) and (3, 1) give maxSuit 3 and maxStar 5. Both start at 0, so an empty table or
        /// all-negative values return 0.
        /// </summary>
        public static void GetMaxSuitAndSatr(out int maxSuit, out int maxStar)
        {
            maxSuit = 0;
            maxStar = 0;
            DictionaryView<int, HunQiVO>.Enumerator enumerator = ConfigVO<HunQiVO>.Instance.GetData().GetEnumerator();
            while (enumerator.MoveNext())
            {
                KeyValuePair<int, HunQiVO> jieShuEntry = enumerator.Current;
                if (jieShuEntry.Value.JieShu > maxSuit)
                {
                    maxSuit = enumerator.Current.Value.JieShu;
                }
                KeyValuePair<int, HunQiVO> levelEntry = enumerator.Current;
                if (levelEntry.Value.Level > maxStar)
                {
                    maxStar = enumerator.Current.Value.Level;
                }
            }
        }

        /// <summary>
        /// Returns the first row matching both values, or null. Note that the parameters come
        /// JieShu first, then Level.
        /// </summary>
        public static HunQiVO GetHunQiVoByLevelAndJieShu(int JieShu, int Level)
        {
            DictionaryView<int, HunQiVO>.Enumerator enumerator = ConfigVO<HunQiVO>.Instance.GetData().GetEnumerator();
            while (enumerator.MoveNext())
            {
                if ((JieShu == enumerator.Current.Value.JieShu) && (Level == enumerator.Current.Value.Level))
                {
                    return enumerator.Current.Value;
                }
            }
            return null;
        }
    }
