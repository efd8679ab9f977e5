/*
 * Links a row ID to the CG code read from its Client attribute.
 */
using UnityEngine;
using Mellalia.Xml;
public class CGTriggleVO : TableVO
{
    public string CgCode;

    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        xml.ParseInt("ID", ref this.ID);
        xml.ParseStr("Client", ref this.CgCode);
    }
}
