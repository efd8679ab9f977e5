/*
 * Parses the shared base fields plus Zhanli from XML. CopyFrom does not read RestrainPercent or
 * ExplicitName.
 */
using AldaRix.Common;
using Mellalia.Xml;

    public class GuardRandomPropertyVO : TableVO
    {
        public float RestrainPercent;
        public int Zhanli;
        public string ExplicitName;

        public GuardRandomPropertyVO()
        {
        }

        public override void CopyFrom(XElement xml)
        {
            base.CopyFrom(xml);
            xml.ParseInt("Zhanli", ref this.Zhanli);
        }

        /// <summary>
        /// Both static helpers read the GuardConfigVO table, not a table of this type, and return
        /// GuardConfigVO rows.
        /// </summary>
        public static GuardConfigVO GetDataByID(int id)
        {
            return ConfigVO<GuardConfigVO>.Instance.GetData(id);
        }

        public static DictionaryView<int, GuardConfigVO>.Enumerator GetEnumrator()
        {
            return ConfigVO<GuardConfigVO>.Instance.GetData().GetEnumerator();
        }
    }
