/*
 * Turns one XML element into a merge recipe row, and lets callers list every recipe that shares a
 * MergeType. CopyFrom reads all attributes first, passing -1 as the default for each integer. It
 * then splits OrigGoodsIDs into origGoodsIdDir, so that map depends on the string read just before
 * it. GetMergesListByType scans the shared ConfigVO list and copies the matching rows into a new
 * list.
 */
using AldaRix.Common;
using System;
using System.Collections.Generic;
using Mellalia.Xml;

    public class GoodsMergeItemsVO : TableVO
    {
        /// <summary>
        /// Maps the first number of each OrigGoodsIDs pair to the second. Only CopyFrom fills it
        /// and nothing clears it, so a second CopyFrom on the same instance adds to the existing
        /// entries.
        /// </summary>
        public Dictionary<int, int> origGoodsIdDir = new Dictionary<int, int>();
        public int MergeType;
        public string Title;
        public int NewGoodsCode;
        public string NewGoodsID;
        public string OrigGoodsIDs;
        public int DianJuan;
        public int Money;
        public int JingYuan;
        public string Description;
        public string destroy;
        public int SuccessRate;
        public int PubStartTime;
        public int PubEndTime;
        public int OptionalExplan;
        public int BaoShiType;
        public int OpenLv;

        public GoodsMergeItemsVO()
        {
        }

        public override void CopyFrom(XElement xml)
        {
            this.ID = xml.GetAttributeInt("ID", -1);
            this.MergeType = xml.GetAttributeInt("MergeType", -1);
            this.Title = xml.GetAttributeStr("Title");
            this.NewGoodsCode = xml.GetAttributeInt("NewGoodsCode", -1);
            this.NewGoodsID = xml.GetAttributeStr("NewGoodsID");
            this.OrigGoodsIDs = xml.GetAttributeStr("OrigGoodsIDs");
            this.DianJuan = xml.GetAttributeInt("DianJuan", -1);
            this.Money = xml.GetAttributeInt("Money", -1);
            this.JingYuan = xml.GetAttributeInt("JingYuan", -1);
            this.Description = xml.GetAttributeStr("Description");
            this.destroy = xml.GetAttributeStr("destroy");
            this.SuccessRate = xml.GetAttributeInt("SuccessRate", -1);
            this.PubStartTime = xml.GetAttributeInt("PubStartTime", -1);
            this.PubEndTime = xml.GetAttributeInt("PubEndTime", -1);
            this.OptionalExplan = xml.GetAttributeInt("OptionalExplan", -1);
            this.BaoShiType = xml.GetAttributeInt("BaoShiType", -1);
            this.OpenLv = xml.GetAttributeInt("OpenLv", -1);
            // Example: "101,2|205,1" splits on '|' into two entries, and each entry splits on ','
            // to give {101: 2, 205: 1}. Empty pieces, such as the one after a trailing '|', are
            // skipped.
            if (!string.IsNullOrEmpty(this.OrigGoodsIDs))
            {
                string[] goodsEntries = this.OrigGoodsIDs.Split(new char[] { '|' });
                if ((goodsEntries != null) && (goodsEntries.Length > 0))
                {
                    for (int i = 0; i < goodsEntries.Length; i++)
                    {
                        string str = goodsEntries[i];
                        if (!string.IsNullOrEmpty(str))
                        {
                            string[] idCountParts = str.Split(new char[] { ',' });
                            // Only entries with exactly two parts are kept. The first id seen wins
                            // and later duplicates are dropped. A non-numeric part makes int.Parse
                            // throw a FormatException.
                            if (((idCountParts != null) && (idCountParts.Length > 0)) && ((idCountParts.Length == 2) && !this.origGoodsIdDir.ContainsKey(int.Parse(idCountParts[0]))))
                            {
                                this.origGoodsIdDir.Add(int.Parse(idCountParts[0]), int.Parse(idCountParts[1]));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns a new list, empty when no rows are loaded or none match. Matches keep the order
        /// in which the shared data list yields them.
        /// </summary>
        public static ListView<GoodsMergeItemsVO> GetMergesListByType(int mergeType)
        {
            ListView<GoodsMergeItemsVO> view = new ListView<GoodsMergeItemsVO>();
            ListView<GoodsMergeItemsVO> dataList = ConfigVO<GoodsMergeItemsVO>.Instance.GetDataList();
            if ((dataList != null) && (dataList.Count > 0))
            {
                ListView<GoodsMergeItemsVO>.Enumerator enumerator = dataList.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    if (enumerator.Current.MergeType == mergeType)
                    {
                        view.Add(enumerator.Current);
                    }
                }
            }
            return view;
        }
    }
