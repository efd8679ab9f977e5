/*
 * Activity rows read from XML. Each row holds display fields, level and system gates, and many
 * integer columns. Helpers list all rows or fetch one row by ID. Like the award table, the ID
 * lookup returns a blank object rather than null.
 */
using Mellalia.Xml;
using AldaRix.Common;


public class DailyActiveInforVO : TableVO
{
         public int DailyActiveID;
         public string Name;
         public string AwardItem;
         public int Need;
         public int MinZhuanShengLevel;
         public int MinLevel;
         public int SystemOpenID;
         public int Award;

        /// <summary>
        /// These integers are filled from columns of the same name in CopyFrom, in a different
        /// order from their declaration.
        /// </summary>
        public int Link;
         public int Online;
         public int XunBao;
         public int Consumption;
         public int RongLian;
         public int KillMonster;
         public int QiangHuaLimit;
         public int ZhuLingLimit;
         public int FuMoLimit;
         public int RiChang;
         public int KillRaid;
         public int JingJiChang;
         public int HuoDongLimit;
         public int JinbiFuben;
         public int JingYanFuben;
         public int ZhanShenTa;
         public int CaiJi;
         public int ZhiHuan;
        public int KillBOSS;
        public int KillJingYing;
        public int ZhuiJiaLimit;
        public int ChaiJieLimit;
        public int XuanShang;
        public int SingleRaid;
        public int MultiplayerRaid;
        public int TeamRaid;
        public int QiYuRaid;
        public int PaiHangBang;
        public int ShiLianZhiDi;
        public int ZhuZhan;
        public int Tiaozhuan;
    public override void CopyFrom(XElement xml)
    {
         // base.CopyFrom is not called, so ID comes from the 'ID' column here.
         xml.ParseInt("ID",ref ID);
		 xml.ParseInt("DailyActiveID",ref DailyActiveID);
		 xml.ParseStr("Name",ref Name);
		 xml.ParseStr("AwardItem",ref AwardItem);
		 xml.ParseInt("Need",ref Need);
		 xml.ParseInt("MinZhuanShengLevel",ref MinZhuanShengLevel);
		 xml.ParseInt("MinLevel",ref MinLevel);
		 xml.ParseInt("SystemOpenID",ref SystemOpenID);
		 xml.ParseInt("Online",ref Online);
		 xml.ParseInt("XunBao",ref XunBao);
		 xml.ParseInt("Consumption",ref Consumption);
		 xml.ParseInt("RongLian",ref RongLian);
		 xml.ParseInt("KillMonster",ref KillMonster);
		 xml.ParseInt("QiangHuaLimit",ref QiangHuaLimit);
		 xml.ParseInt("ZhuLingLimit",ref ZhuLingLimit);
		 xml.ParseInt("FuMoLimit",ref FuMoLimit);
		 xml.ParseInt("RiChang",ref RiChang);
		 xml.ParseInt("KillRaid",ref KillRaid);
		 xml.ParseInt("JingJiChang",ref JingJiChang);
		 xml.ParseInt("HuoDongLimit",ref HuoDongLimit);
		 // These two column names differ in case from their fields: 'JinBiFuben' fills JinbiFuben
		 // and 'JingYanFuBen' fills JingYanFuben. Renaming either side must keep the column
		 // spelling.
		 xml.ParseInt("JinBiFuben",ref JinbiFuben);
		 xml.ParseInt("JingYanFuBen",ref JingYanFuben);
		 xml.ParseInt("ZhanShenTa",ref ZhanShenTa);
		 xml.ParseInt("CaiJi",ref CaiJi);
         xml.ParseInt("Award", ref Award);
         xml.ParseInt("Link", ref Link);
		 xml.ParseInt("ZhiHuan",ref ZhiHuan);
		 xml.ParseInt("KillBOSS",ref KillBOSS);
		 xml.ParseInt("KillJingYing",ref KillJingYing);
		 xml.ParseInt("ZhuiJiaLimit",ref ZhuiJiaLimit);
		 xml.ParseInt("ChaiJieLimit",ref ChaiJieLimit);
		 xml.ParseInt("XuanShang",ref XuanShang);
		 xml.ParseInt("SingleRaid",ref SingleRaid);
		 xml.ParseInt("MultiplayerRaid",ref MultiplayerRaid);
		 xml.ParseInt("TeamRaid",ref TeamRaid);
		 xml.ParseInt("QiYuRaid",ref QiYuRaid);
		 xml.ParseInt("PaiHangBang",ref PaiHangBang);
		 xml.ParseInt("ShiLianZhiDi",ref ShiLianZhiDi);
		 xml.ParseInt("ZhuZhan",ref ZhuZhan);
		 xml.ParseInt("Tiaozhuan",ref Tiaozhuan);
   }

    /// <summary>
    /// Copies all cached rows into a new list on each call, so changing the list does not touch
    /// ConfigVO's dictionary.
    /// </summary>
    public static ListView<DailyActiveInforVO> GetAllInfoData()
    {
        ListView<DailyActiveInforVO> dataList = new ListView<DailyActiveInforVO>();
        DictionaryView<int, DailyActiveInforVO> dict = ConfigVO<DailyActiveInforVO>.Instance.GetData();
        var Data = dict.GetEnumerator();
        while (Data.MoveNext())
        {
            dataList.Add(Data.Current.Value);
        }
        return dataList;
    }

    public static DailyActiveInforVO GetInfoData(int Id)
    {
        // Returns a blank instance rather than null when the ID is absent. The search is a linear
        // scan that stops at the first match.
        DailyActiveInforVO data = new DailyActiveInforVO();
     
        DictionaryView<int, DailyActiveInforVO> dict = ConfigVO<DailyActiveInforVO>.Instance.GetData();
        var Data = dict.GetEnumerator();
        while (Data.MoveNext())
        {
            if (Id == Data.Current.Value.ID)
            {
                data = Data.Current.Value;
                break;
            }
        }
        return data;
    }
}
