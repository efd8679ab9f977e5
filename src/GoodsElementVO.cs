/*
 * Fills one config row from an XML element, keeping its ID and the ElementProps string exactly as
 * stored.
 */
using Mellalia.Xml;

    public class GoodsElementVO : TableVO
    {
        public string ElementProps;

        public GoodsElementVO()
        {
        }

        public override void CopyFrom(XElement xml)
        {
            xml.ParseInt("ID", ref this.ID);
            xml.ParseStr("ElementProps", ref this.ElementProps);
        }
    }
