/*
 * Extends BingHuoVO with one flag that is read after the base fields. Its lookups go to its own
 * ConfigVO<IronBloodVO> table, not the base type's.
 */
using AldaRix.Common;
using Mellalia.Xml;

    public class IronBloodVO : BingHuoVO
    {
        public bool NewPlayerTask;

        public IronBloodVO()
        {
        }

        public override void CopyFrom(XElement xml)
        {
            base.CopyFrom(xml);
            this.NewPlayerTask = xml.ParseBool("NewPlayerTask", ref this.NewPlayerTask);
        }

        public static IronBloodVO GetDataByID(int id)
        {
            return ConfigVO<IronBloodVO>.Instance.GetData(id);
        }

        public static DictionaryView<int, IronBloodVO>.Enumerator GetEnumrator()
        {
            return ConfigVO<IronBloodVO>.Instance.GetData().GetEnumerator();
        }
    }
