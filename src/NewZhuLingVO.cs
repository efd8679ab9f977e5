/*
 * Describes one level of the ZhuLing system, taking its ID from the "LeVel" attribute. Six slots
 * each pair an attribute key (Sx1..Sx6) with a base value and an extra value added at full exp.
 * GetAddValue matches a key to its slot and adds the extra value once exp is close enough to
 * MaxValue.
 */
using Mellalia.Xml;


/// <summary>
/// 助灵系统
/// </summary>
public class NewZhuLingVO : TableVO
{
    /// <summary>
    /// 最大经验
    /// </summary>
    public int MaxValue;

    /// <summary>
    /// These hold the attribute keys that GetAddValue compares against, not the amounts.
    /// </summary>
    public int Sx1;
    public int Sx2;
    public int Sx3;
    public int Sx4;
    public int Sx5;
    public int Sx6;
    
    /// <summary>
    /// Base amount for the matching Sx slot, granted at any exp.
    /// </summary>
    public float Sx1Value;
    public float Sx2Value;
    public float Sx3Value;
    public float Sx4Value;
    public float Sx5Value;
    public float Sx6Value;

    /// <summary>
    /// 激活可提升战力
    /// </summary>
    public int ValueZhanLi;

    /// <summary>
    /// Extra amount added to the slot's value only when GetAddValue treats the exp as full.
    /// </summary>
    public float Sx1Reach;
    public float Sx2Reach;
    public float Sx3Reach;
    public float Sx4Reach;
    public float Sx5Reach;
    public float Sx6Reach;

    /// <summary>
    /// 满级可提升战力
    /// </summary>
    public int ReachZhanLi;

    public string Goods;

    /// <summary>
    /// 元宝消耗
    /// </summary>
    public int ZuanShi;
    /// <summary>
    /// 金币消耗
    /// </summary>
    public int JinBi;

    /// <summary>
    /// 位置X
    /// </summary>
    public int OffX;
    /// <summary>
    /// 位置Y
    /// </summary>
    public int OffY;

    /// <summary>
    /// 线的特效
    /// </summary>
    public string LineEffect;

    public override void CopyFrom(XElement xml)
    {
        // The level is read into ID, and the attribute name is spelled "LeVel".
        xml.ParseInt("LeVel", ref ID);
        xml.ParseInt("MaxValue", ref MaxValue);

        xml.ParseInt("Sx1", ref Sx1);
        xml.ParseInt("Sx2", ref Sx2);
        xml.ParseInt("Sx3", ref Sx3);
        xml.ParseInt("Sx4", ref Sx4);
        xml.ParseInt("Sx5", ref Sx5);
        xml.ParseInt("Sx6", ref Sx6);


        // The float fields use GetAttributeFloat with 0 passed as the second argument.
        Sx1Value = xml.GetAttributeFloat("Sx1Value", 0);
        Sx2Value = xml.GetAttributeFloat("Sx2Value", 0);
        Sx3Value = xml.GetAttributeFloat("Sx3Value", 0);
        Sx4Value = xml.GetAttributeFloat("Sx4Value", 0);
        Sx5Value = xml.GetAttributeFloat("Sx5Value", 0);
        Sx6Value = xml.GetAttributeFloat("Sx6Value", 0);

        Sx1Reach = xml.GetAttributeFloat("Sx1Reach", 0);
        Sx2Reach = xml.GetAttributeFloat("Sx2Reach", 0);
        Sx3Reach = xml.GetAttributeFloat("Sx3Reach", 0);
        Sx4Reach = xml.GetAttributeFloat("Sx4Reach", 0);
        Sx5Reach = xml.GetAttributeFloat("Sx5Reach", 0);
        Sx6Reach = xml.GetAttributeFloat("Sx6Reach", 0);

        xml.ParseInt("ValueZhanLi", ref ValueZhanLi);
        xml.ParseInt("ReachZhanLi", ref ReachZhanLi);
        xml.ParseStr("Goods", ref Goods);
        xml.ParseInt("ZuanShi", ref ZuanShi);
        xml.ParseInt("JinBi", ref JinBi);
        xml.ParseInt("OffX", ref OffX);
        xml.ParseInt("OffY", ref OffY);
        xml.ParseStr("LineEffect", ref LineEffect);
    }

    /// <summary>
    /// Returns the value of the first slot whose key equals key, plus that slot's Reach amount when
    /// full.
    /// </summary>
    public float GetAddValue(int key,int exp)
    {
        float v =0;

        // With MaxValue 100, exp 99 gives 100 >= 100, so isMax is true; exp 98 gives 99, so isMax
        // is false.
        bool isMax= exp + 1 >= MaxValue; 
        
        // Slots are checked in order 1 to 6, so if two slots hold the same key, only the earlier
        // one counts.
        if (key == Sx1)
        {
            v = Sx1Value + (isMax ? Sx1Reach : 0);
        }
        else if (key == Sx2)
        {
            v = Sx2Value + (isMax ? Sx2Reach : 0);
        }
        else if (key == Sx3)
        {
            v = Sx3Value + (isMax ? Sx3Reach : 0);
        }
        else if (key == Sx4)
        {
            v = Sx4Value + (isMax ? Sx4Reach : 0);
        }
        else if (key == Sx5)
        {
            v = Sx5Value + (isMax ? Sx5Reach : 0);
        }
        else if (key == Sx6)
        {
            v = Sx6Value + (isMax ? Sx6Reach : 0);
        }
        // A key that matches no slot returns 0.
        return v;
    }

   
}
