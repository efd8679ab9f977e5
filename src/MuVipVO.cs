/*
 * Holds one VIP table row read directly from XML attributes.
 */
using UnityEngine;
using Mellalia.Contract;


/// <summary>
/// VIP
/// </summary>
public class MuVipVO : TableVO
{
    //VIP福利领取
    public string FuFeiAward;

    //VIP礼包领取
    public string LiBaoAward;

    //VIP所需经验
    public int NeedExp;

    //3d立绘
    public string Show3D;

    //VIP特效
    public string Effect;

    //VIP名称
    public string VIPName;

    //原价
    public int yuanjia;

    //现价
    public int xianjia;

    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        // The row is keyed by its VIPLevel attribute. -1 is passed as the fallback for the level,
        // both prices and NeedExp, so an absent number shows up as -1 rather than 0.
        this.ID = xml.GetAttributeInt("VIPLevel", -1);
        this.yuanjia = xml.GetAttributeInt("YuanJia", -1);
        this.xianjia = xml.GetAttributeInt("XianJia", -1);
        this.LiBaoAward = xml.GetAttributeStr("LiBaoAward");
        this.FuFeiAward = xml.GetAttributeStr("FuFeiAward");
        this.NeedExp = xml.GetAttributeInt("NeedExp", -1);
        this.Show3D = xml.GetAttributeStr("Show3D");
        this.Effect = xml.GetAttributeStr("Effect");
        this.VIPName = xml.GetAttributeStr("VIPName");
    }
}
