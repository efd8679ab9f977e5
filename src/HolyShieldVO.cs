/*
 * Holds one holy shield row for a level and star, plus static lookups over its table. CopyFrom
 * stores Property as a raw string. GetProperty parses it on each call into a new map of integer
 * attribute id to float value.
 */
using AldaRix.Common;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Mellalia.Xml;

    public class HolyShieldVO : TableVO
    {
        public int Level;
        public int Star;
        public string Name;
        public string Model3D;
        public float ShieldHP;
        public float ShielRecovery;
        public float ShielDamageAbsorption;
        public float ShielDamageReduced;
        public string Property;
        public int ZhanLi;
        public int Exp;
        public int GoodsToExp;
        public int ZuanShiToExp;
        public string GoodsCost;
        public int ZuanShiCost;
        public int CostMoney;

        public override void CopyFrom(XElement xml)
        {
            base.CopyFrom(xml);
            xml.ParseInt("Level", ref this.Level);
            xml.ParseInt("Star", ref this.Star);
            xml.ParseStr("Name", ref this.Name);
            xml.ParseStr("Model3D", ref this.Model3D);
            // The four shield values are parsed as floats, unlike the integer costs.
            xml.ParseFloat("ShieldHP", ref this.ShieldHP);
            xml.ParseFloat("ShielRecovery", ref this.ShielRecovery);
            xml.ParseFloat("ShielDamageAbsorption", ref this.ShielDamageAbsorption);
            xml.ParseFloat("ShielDamageReduced", ref this.ShielDamageReduced);
            xml.ParseStr("Property", ref this.Property);
            xml.ParseInt("ZhanLi", ref this.ZhanLi);
            xml.ParseInt("Exp", ref this.Exp);
            xml.ParseInt("GoodsToExp", ref this.GoodsToExp);
            xml.ParseInt("ZuanShiToExp", ref this.ZuanShiToExp);
            xml.ParseStr("GoodsCost", ref this.GoodsCost);
            xml.ParseInt("ZuanShiCost", ref this.ZuanShiCost);
            xml.ParseInt("CostMoney", ref this.CostMoney);
        }

        public static HolyShieldVO GetDataByID(int id)
        {
            return ConfigVO<HolyShieldVO>.Instance.GetData(id);
        }

        public static DictionaryView<int, HolyShieldVO>.Enumerator GetEnumrator()
        {
            return ConfigVO<HolyShieldVO>.Instance.GetData().GetEnumerator();
        }

        /// <summary>
        /// Example: "1,100|3,2.5" yields {1: 100, 3: 2.5}. Empty pieces, pieces with fewer than two
        /// parts and parts that fail to parse are skipped. Parts after the second are ignored.
        /// </summary>
        public Dictionary<int, float> GetProperty()
        {
            Dictionary<int, float> dictionary = new Dictionary<int, float>();
            // Property must be non-null here, because Split is called on it directly.
            string[] strArray = this.Property.Split(new char[] { '|' });
            if (strArray != null)
            {
                // result and attrValue are reused across pieces, and are read only after both
                // TryParse calls succeed.
                int result = 0;
                float attrValue = 0f;
                for (int i = 0; i < strArray.Length; i++)
                {
                    if (!string.IsNullOrEmpty(strArray[i]))
                    {
                        string[] strArray2 = strArray[i].Split(new char[] { ',' });
                        if (((strArray2 != null) && (strArray2.Length >= 2)) && (int.TryParse(strArray2[0], out result) && float.TryParse(strArray2[1], out attrValue)))
                        {
                            // A repeated id makes Dictionary.Add throw ArgumentException, so each
                            // id may appear only once in Property.
                            dictionary.Add(result, attrValue);
                        }
                    }
                }
            }
            return dictionary;
        }

        /// <summary>
        /// Row count of the shield table.
        /// </summary>
        public static int TotalCount
        {
            get
            {
                return ConfigVO<HolyShieldVO>.Instance.GetData().Count;
            }
        }
    }
