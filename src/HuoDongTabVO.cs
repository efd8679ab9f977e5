/*
 * Fills one tab row from an XML element, reading ID and Type as integers and keeping the other
 * four attributes as raw strings.
 */
using System;
using Mellalia.Xml;

    public class HuoDongTabVO : TableVO
    {
        public int Type;
        public string Name;
        public string Preview;
        public string GLXml;
        public string ZiYuan;

        public HuoDongTabVO()
        {
        }

        public override void CopyFrom(XElement xml)
        {
            xml.ParseInt("ID", ref this.ID);
            xml.ParseInt("Type", ref this.Type);
            xml.ParseStr("Name", ref this.Name);
            xml.ParseStr("Preview", ref this.Preview);
            xml.ParseStr("GLXml", ref this.GLXml);
            xml.ParseStr("ZiYuan", ref this.ZiYuan);
        }
    }
