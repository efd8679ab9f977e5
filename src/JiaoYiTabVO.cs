/*
 * Holds one tab row whose ID comes from the TabID attribute, with lookups by that ID and a raw
 * enumerator. The remaining attributes stay as unparsed strings.
 */
using AldaRix.Common;
using Mellalia.Xml;

    public class JiaoYiTabVO : TableVO
    {
        public string Name;
        public string Show;
        public string ShaiXuanMingCheng;
        public string ShaiXuanJieShu;
        public string Pic;

        public JiaoYiTabVO()
        {
        }

        public override void CopyFrom(XElement xml)
        {
            base.CopyFrom(xml);
            // Parsed after base.CopyFrom, so the TabID value is what ID holds afterwards.
            xml.ParseInt("TabID", ref this.ID);
            xml.ParseStr("Name", ref this.Name);
            xml.ParseStr("Show", ref this.Show);
            xml.ParseStr("ShaiXuanMingCheng", ref this.ShaiXuanMingCheng);
            xml.ParseStr("ShaiXuanJieShu", ref this.ShaiXuanJieShu);
            xml.ParseStr("Pic", ref this.Pic);
        }

        public static JiaoYiTabVO GetDataByID(int id)
        {
            return ConfigVO<JiaoYiTabVO>.Instance.GetData(id);
        }

        public static DictionaryView<int, JiaoYiTabVO>.Enumerator GetEnumrator()
        {
            return ConfigVO<JiaoYiTabVO>.Instance.GetData().GetEnumerator();
        }
    }
