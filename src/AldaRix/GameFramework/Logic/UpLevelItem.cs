/*
 * Plain data record pairing an ID and target level with a goods list, three amounts and an
 * occupation defaulting to -1.
 */
using System.Collections.Generic;
using Server.Data;

namespace AldaRix.GameFramework.Logic
{
    public class UpLevelItem
    {
        public int ID;
        public int ToLevel;
        public List<GoodsData> GoodsDataList;
        public int BindYuanBao;
        public int BindMoney;
        public int MoJing;
        public int Occupation = -1;
    }
}
