/*
 * Holds one spirit-goods row plus static queries over the ConfigVO<GoodsSpiritVO> table. CopyFrom
 * copies Goods into ID, which is why GetDataByID and IsSpirtGoods take a goods number as their
 * key. The filtered GetAllVO joins each row to its GoodVO to test quality.
 */
using AldaRix.Common;
using System;
using System.Collections.Generic;
using Mellalia.Xml;

    public class GoodsSpiritVO : TableVO
    {
        public int Goods;
        public int Spirit;
        public int Limit;
        public int Type;

        public GoodsSpiritVO()
        {
        }

        public override void CopyFrom(XElement xml)
        {
            xml.ParseInt("Goods", ref this.Goods);
            xml.ParseInt("Spirit", ref this.Spirit);
            xml.ParseInt("Limit", ref this.Limit);
            xml.ParseInt("Type", ref this.Type);
            // ID mirrors Goods, so the table is looked up by goods number rather than by a
            // separate ID attribute.
            this.ID = this.Goods;
        }

        public static GoodsSpiritVO GetDataByID(int id)
        {
            return ConfigVO<GoodsSpiritVO>.Instance.GetData(id);
        }

        public static DictionaryView<int, GoodsSpiritVO>.Enumerator GetEnumrator()
        {
            return ConfigVO<GoodsSpiritVO>.Instance.GetData().GetEnumerator();
        }

        /// <summary>
        /// Copies every row into a new list, in the dictionary's enumeration order.
        /// </summary>
        public static List<GoodsSpiritVO> GetAllVO()
        {
            List<GoodsSpiritVO> list = new List<GoodsSpiritVO>();
            DictionaryView<int, GoodsSpiritVO>.Enumerator enumerator = GetEnumrator();
            while (enumerator.MoveNext())
            {
                list.Add(enumerator.Current.Value);
            }
            return list;
        }

        /// <summary>
        /// Quality 6 and type 0 each turn off their own filter. (6,0) keeps every row, (6,2) keeps
        /// Type 2, (3,0) keeps goods of quality 3, and (3,2) needs both. In all four cases, rows
        /// whose Goods has no GoodVO are dropped.
        /// </summary>
        public static List<GoodsSpiritVO> GetAllVO(int Quality, int type)
        {
            List<GoodsSpiritVO> list = new List<GoodsSpiritVO>();
            DictionaryView<int, GoodsSpiritVO>.Enumerator enumerator = GetEnumrator();
            while (enumerator.MoveNext())
            {
                GoodsSpiritVO current = enumerator.Current.Value;
                GoodVO data = ConfigVO<GoodVO>.Instance.GetData(current.Goods);
                if (data == null)
                {
                    continue;
                }
                if ((Quality == 6) && (type == 0))
                {
                    list.Add(current);
                }
                else if (Quality == 6)
                {
                    if (current.Type == type)
                    {
                        list.Add(current);
                    }
                }
                else if (type == 0)
                {
                    if (data.GoodsQuality == Quality)
                    {
                        list.Add(current);
                    }
                }
                else if ((current.Type == type) && (data.GoodsQuality == Quality))
                {
                    list.Add(current);
                }
            }
            return list;
        }

        /// <summary>
        /// Tests only whether the key is present; the row itself is never examined.
        /// </summary>
        public static bool IsSpirtGoods(int goodId)
        {
            DictionaryView<int, GoodsSpiritVO> data = ConfigVO<GoodsSpiritVO>.Instance.GetData();
            bool contains = data.ContainsKey(goodId);
            data = null;
            return contains;
        }
    }
