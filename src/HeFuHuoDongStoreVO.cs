/*
 * Holds one store item row. CopyFrom splits each price string into a currency type and an amount.
 * GetGoodsData turns the jiangli string into a GoodsData through GoodsManager when called.
 */
using AldaRix.Common;
using Server.Data;
using System;
using System.Runtime.CompilerServices;
using Mellalia.Xml;

    public class HeFuHuoDongStoreVO : TableVO
    {
        public int zhiyecanshu;
        public string jiangli;
        public int goumaicishu;
        public int useMoneyType;
        public int useMoneyNum;
        public int oldMoneyType;
        public int oldMoneyNum;

        public override void CopyFrom(XElement xml)
        {
            base.CopyFrom(xml);
            xml.ParseStr("jiangli", ref this.jiangli);
            xml.ParseInt("zhiyecanshu", ref this.zhiyecanshu);
            xml.ParseInt("goumaicishu", ref this.goumaicishu);
            string s = string.Empty;
            xml.ParseStr("jiage", ref s);
            // "jiage" is read as type,amount: "2,300" sets useMoneyType to 2 and useMoneyNum to
            // 300. Fewer than two parts leaves both fields untouched, extra parts are ignored, and
            // a non-numeric part becomes 0 through TryParse.
            string[] priceParts = s.Split(new char[] { ',' });
            if ((priceParts != null) && (priceParts.Length > 1))
            {
                int.TryParse(priceParts[0], out this.useMoneyType);
                int.TryParse(priceParts[1], out this.useMoneyNum);
            }
            string originalPriceText = string.Empty;
            xml.ParseStr("yuanjia", ref originalPriceText);
            // "yuanjia" uses the same type,amount layout, filling oldMoneyType and oldMoneyNum.
            string[] originalPriceParts = originalPriceText.Split(new char[] { ',' });
            if ((originalPriceParts != null) && (originalPriceParts.Length > 1))
            {
                int.TryParse(originalPriceParts[0], out this.oldMoneyType);
                int.TryParse(originalPriceParts[1], out this.oldMoneyNum);
            }
        }

        /// <summary>
        /// Returns null without calling the parser when jiangli is null or empty. Otherwise each
        /// call parses the string anew.
        /// </summary>
        public GoodsData GetGoodsData()
        {
            GoodsData data = null;
            if (!string.IsNullOrEmpty(this.jiangli))
            {
                data = GoodsManager.Parse(this.jiangli, false);
            }
            return data;
        }
    }
