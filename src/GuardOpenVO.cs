/*
 * Holds one guard slot unlock row, keyed by the GuardSlotID attribute. It offers lookups by slot
 * ID, a raw enumerator and a row count. OpenExpend is kept as an unparsed string.
 */
using AldaRix.Common;
using Mellalia.Xml;

    public class GuardOpenVO : TableVO
    {
        public int GuardSlotID;
        public int IsShow;
        public int OpenLevel;
        public string OpenExpend;

        public GuardOpenVO()
        {
        }

        public override void CopyFrom(XElement xml)
        {
            // GuardSlotID becomes the row ID, so GetDataByID takes a slot number.
            xml.ParseInt("GuardSlotID", ref this.ID);
            xml.ParseInt("IsShow", ref this.IsShow);
            xml.ParseInt("OpenLevel", ref this.OpenLevel);
            xml.ParseStr("OpenExpend", ref this.OpenExpend);
        }

        public static GuardOpenVO GetDataByID(int id)
        {
            return ConfigVO<GuardOpenVO>.Instance.GetData(id);
        }

        public static DictionaryView<int, GuardOpenVO>.Enumerator GetEnumrator()
        {
            return ConfigVO<GuardOpenVO>.Instance.GetData().GetEnumerator();
        }

        public static int TotalCount
        {
            get
            {
                return ConfigVO<GuardOpenVO>.Instance.GetData().Count;
            }
        }
    }
