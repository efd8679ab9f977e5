/*
 * Holds one guard/soul stone row plus static lookups over its ConfigVO table. CopyFrom stores the
 * XML GoodsID attribute in ID and the XML ID attribute in SoulID. As a result, GetDataByID is
 * keyed by the goods attribute, while GetDataByGoodsID compares against SoulID. The remaining
 * attributes are kept as raw strings or numbers for callers to interpret.
 */
using AldaRix.Common;
using Mellalia.Xml;

    public class GuardAndSoulStoneVO : TableVO
    {
        public int GoodsID;
        public int SoulID;
        public int ElementType;
        public string RandomPropertyNum;
        public string RandomProperty;
        public string InitialProperty;
        public int InitialPropertyPower;
        public string PropertyLevelUp;
        public int PropertyLevelUpPower;
        public string InitialSkill;
        public string RecoverCurrency;
        public string RecoverGoods;
        public float ElementDamageBonus;
        public int ElementDamageBonusPower;
        public string GuardSpecialEffectDes;

        public GuardAndSoulStoneVO()
        {
        }

        public override void CopyFrom(XElement xml)
        {
            // Note the pairing: attribute GoodsID goes to ID, and attribute ID goes to SoulID. The
            // GoodsID field is not assigned here.
            xml.ParseInt("GoodsID", ref this.ID);
            xml.ParseInt("ID", ref this.SoulID);
            xml.ParseInt("ElementType", ref this.ElementType);
            xml.ParseStr("RandomPropertyNum", ref this.RandomPropertyNum);
            xml.ParseStr("RandomProperty", ref this.RandomProperty);
            xml.ParseStr("InitialProperty", ref this.InitialProperty);
            xml.ParseInt("InitialPropertyPower", ref this.InitialPropertyPower);
            xml.ParseStr("PropertyLevelUp", ref this.PropertyLevelUp);
            xml.ParseInt("PropertyLevelUpPower", ref this.PropertyLevelUpPower);
            xml.ParseStr("InitialSkill", ref this.InitialSkill);
            xml.ParseStr("RecoverCurrency", ref this.RecoverCurrency);
            xml.ParseStr("RecoverGoods", ref this.RecoverGoods);
            xml.ParseFloat("ElementDamageBonus", ref this.ElementDamageBonus);
            xml.ParseInt("ElementDamageBonusPower", ref this.ElementDamageBonusPower);
            xml.ParseStr("GuardSpecialEffectDes", ref this.GuardSpecialEffectDes);
        }

        public static GuardAndSoulStoneVO GetDataByID(int id)
        {
            return ConfigVO<GuardAndSoulStoneVO>.Instance.GetData(id);
        }

        public static DictionaryView<int, GuardAndSoulStoneVO>.Enumerator GetEnumrator()
        {
            return ConfigVO<GuardAndSoulStoneVO>.Instance.GetData().GetEnumerator();
        }

        /// <summary>
        /// A linear scan that returns the first row whose SoulID (the XML ID attribute) equals gid.
        /// Returns null when the table is null or nothing matches. The enumerator is disposed after
        /// the loop, including after a break.
        /// </summary>
        public static GuardAndSoulStoneVO GetDataByGoodsID(int gid)
        {
            GuardAndSoulStoneVO vo = null;
            DictionaryView<int, GuardAndSoulStoneVO> data = ConfigVO<GuardAndSoulStoneVO>.Instance.GetData();
            if (data != null)
            {
                DictionaryView<int, GuardAndSoulStoneVO>.Enumerator enumerator = data.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    GuardAndSoulStoneVO current = enumerator.Current.Value;
                    if ((current != null) && (current.SoulID == gid))
                    {
                        vo = current;
                        break;
                    }
                }
                enumerator.Dispose();
            }
            return vo;
        }

        /// <summary>
        /// Counts the loaded rows by asking the shared table on each read.
        /// </summary>
        public static int TotalCount
        {
            get
            {
                return ConfigVO<GuardAndSoulStoneVO>.Instance.GetData().Count;
            }
        }
    }
