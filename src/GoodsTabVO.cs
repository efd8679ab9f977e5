/*
 * Holds one goods tab row, keyed by the TabID attribute, plus helpers over the tab table.
 * GetCloneGoodsTabVO makes a standalone tab with a localized name whose ID equals TAB_ID_ALL. That
 * tab is built fresh on each call and is never stored in the table.
 */
using AldaRix.Common;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Mellalia.Xml;

    public class GoodsTabVO : TableVO
    {
        public const int TAB_ID_ALL = 0;
        public string Name;

        public GoodsTabVO()
        {
        }

        public override void CopyFrom(XElement xml)
        {
            xml.ParseInt("TabID", ref this.ID);
            xml.ParseStr("Name", ref this.Name);
        }

        public static GoodsTabVO GetCloneGoodsTabVO()
        {
            return new GoodsTabVO { 
                Name = Localization.Get("STR_Common_All"),
                ID = 0
            };
        }

        public static GoodsTabVO GetDataByID(int id)
        {
            return ConfigVO<GoodsTabVO>.Instance.GetData(id);
        }

        public static DictionaryView<int, GoodsTabVO>.Enumerator GetEnumrator()
        {
            return ConfigVO<GoodsTabVO>.Instance.GetData().GetEnumerator();
        }

        /// <summary>
        /// Returns a new list of every configured tab. The tab built by GetCloneGoodsTabVO is not
        /// among them.
        /// </summary>
        public static List<GoodsTabVO> GetAllVO()
        {
            List<GoodsTabVO> list = new List<GoodsTabVO>();
            DictionaryView<int, GoodsTabVO>.Enumerator enumerator = GetEnumrator();
            while (enumerator.MoveNext())
            {
                list.Add(enumerator.Current.Value);
            }
            return list;
        }
    }
