/*
 * Award rows read from XML, with helpers that return all rows as a list or return the row for one
 * ID.
 */
using Mellalia.Xml;
using AldaRix.Common;


public class DailyActiveAwardVO : TableVO
{
         public int NeedhuoYue;
         public string GoodsID;
         public int Goods;
         public string KaiXiangIcon;
    public override void CopyFrom(XElement xml)
    {
        // base.CopyFrom is not called, so ID is read from the 'ID' column here.
        xml.ParseInt("ID", ref ID);
        xml.ParseInt("NeedhuoYue", ref NeedhuoYue);
        xml.ParseStr("GoodsID", ref GoodsID);
        xml.ParseInt("Goods", ref Goods);
        xml.ParseStr("KaiXiangIcon", ref KaiXiangIcon);
   }

        
        public static ListView<DailyActiveAwardVO> GetAllAwardData()
        {
            // A new list is built on each call, so a caller may change it without touching the
            // cache.
            ListView<DailyActiveAwardVO> dataList = new ListView<DailyActiveAwardVO>();
            DictionaryView<int, DailyActiveAwardVO> dict = ConfigVO<DailyActiveAwardVO>.Instance.GetData();
            var Data = dict.GetEnumerator();
            while(Data.MoveNext())
            {
                dataList.Add(Data.Current.Value);
            }
            return dataList;
        }

       public static DailyActiveAwardVO GetAwardData(int Id)
        {
            // The lookup is a linear scan. When no row matches, the new blank instance is returned
            // instead of null.
            DailyActiveAwardVO data = new DailyActiveAwardVO();
            DictionaryView<int, DailyActiveAwardVO> dict = ConfigVO<DailyActiveAwardVO>.Instance.GetData();
            var Data = dict.GetEnumerator();
            while (Data.MoveNext())
            {
                if (Id ==Data.Current.Value.ID)
                {
                    data = Data.Current.Value;
                    break;
                }
            }
            return data;
        }
    
}
