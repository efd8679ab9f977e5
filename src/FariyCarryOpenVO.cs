/****************************************
 * 文件作用：伙伴携带上限开启等级VO
 * ***************************************/
using Mellalia.Xml;

public class FariyCarryOpenVO : TableVO {

    public int OpenLv;
    public override void CopyFrom(XElement xml)
    {
        // The CarryOpenNum attribute becomes the row ID, so each carry count is keyed to the
        // OpenLv that unlocks it.
        xml.ParseInt("CarryOpenNum", ref this.ID);
        xml.ParseInt("OpenLv", ref this.OpenLv);
    }
}
