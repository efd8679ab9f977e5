/*
 * Holds one JieShu upgrade row with costs, five per-type property strings and a '|'-separated
 * ModelID list. CopyFrom also raises the static _maxGrade to the highest ID parsed, which MaxGrade
 * reports. The instance helpers select the model or property text for a YSSpiritManager spirit
 * type.
 */
using AldaRix.Common;
using System;
using Mellalia.Xml;

    public class JiChuLingShengJieVO : TableVO
    {
        public int JieShuXianZhi;
        public int LevelXianZhi;
        public string CaiLiaoCost;
        public int JinBiCost;
        public string HuoLingShuXing;
        public string ShuiLingShuXing;
        public string FengLingShuXing;
        public string TuLingShuXing;
        public string LeiLingShuXing;
        public int ZhanLi;
        public string ModelID;
        /// <summary>
        /// Shared by every instance and raised only in CopyFrom. It starts at 0, so negative IDs
        /// never change it.
        /// </summary>
        private static int _maxGrade;

        public override void CopyFrom(XElement xml)
        {
            base.CopyFrom(xml);
            xml.ParseInt("JieShuXianZhi", ref this.JieShuXianZhi);
            xml.ParseInt("LevelXianZhi", ref this.LevelXianZhi);
            xml.ParseStr("CaiLiaoCost", ref this.CaiLiaoCost);
            xml.ParseInt("JinBiCost", ref this.JinBiCost);
            xml.ParseStr("HuoLingShuXing", ref this.HuoLingShuXing);
            xml.ParseStr("ShuiLingShuXing", ref this.ShuiLingShuXing);
            xml.ParseStr("FengLingShuXing", ref this.FengLingShuXing);
            xml.ParseStr("TuLingShuXing", ref this.TuLingShuXing);
            xml.ParseStr("LeiLingShuXing", ref this.LeiLingShuXing);
            xml.ParseInt("ZhanLi", ref this.ZhanLi);
            xml.ParseStr("ModelID", ref this.ModelID);
            // Uses ID as left by base.CopyFrom; rows with IDs 1 to 8 leave _maxGrade at 8.
            _maxGrade = Math.Max(this.ID, _maxGrade);
        }

        public static JiChuLingShengJieVO GetDataByID(int id)
        {
            return ConfigVO<JiChuLingShengJieVO>.Instance.GetData(id);
        }

        public static DictionaryView<int, JiChuLingShengJieVO>.Enumerator GetEnumrator()
        {
            return ConfigVO<JiChuLingShengJieVO>.Instance.GetData().GetEnumerator();
        }

        /// <summary>
        /// ModelID holds one entry per element, counted from element ID 1: element ID 3 picks the
        /// third piece. An element ID below 1, or beyond the number of pieces, throws
        /// IndexOutOfRangeException.
        /// </summary>
        public string GetModelIDBySpriteType(YSSpiritManager.YSSpiritType spriteType)
        {
            int elementID = YSSpiritManager.SpiritTypeToElementID(spriteType);
            string[] modelIDs = this.ModelID.Split(new char[] { '|' });
            return modelIDs[elementID - 1];
        }

        /// <summary>
        /// Boss and unlisted types give an empty string.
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

        /// <summary>
        /// The GetData call comes before the read, and its result is discarded. _maxGrade reflects
        /// only the rows that CopyFrom has parsed.
        /// </summary>
        public static int MaxGrade
        {
            get
            {
                ConfigVO<JiChuLingShengJieVO>.Instance.GetData();
                return _maxGrade;
            }
        }
    }
