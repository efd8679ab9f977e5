/*
 * Fills one config row from an XML element, copying its ID and leaving the Item string unparsed.
 */
using Mellalia.Xml;

    public class GoodsPackVO : TableVO
    {
        public string Item;

        public GoodsPackVO()
        {
        }

        public override void CopyFrom(XElement xml)
        {
            xml.ParseInt("ID", ref this.ID);
            xml.ParseStr("Item", ref this.Item);
        }
    }
