using UnityEngine;

/// <summary>
/// 战魂地图（战魂出现的位置，怪物在地图出现的位置）
/// </summary>
public class ZhanHunMapVO : TableVO
{
    public float Scale;
    /// <summary>
    /// 怪物在哪个地图上出现
    /// </summary>
    public int MapID;
    /// <summary>
    /// 战魂名称，显示的<>里面的战魂名称，如：升星<金刚圣甲>显示成功
    /// </summary>
     public string ZhanHunPic;
     /// <summary>
     /// 战魂需要展示的数据，用于升星后显示的变化
     /// </summary>
     public string ZhanHunText;

     /// <summary>
     /// 战魂的类型
     /// </summary>
     public ZhanHunType Partial;

    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        // The row key is the monster ID, not an ID attribute.
        this.ID = xml.GetAttributeInt("MonsterID", -1);
        this.MapID = xml.GetAttributeInt("MapID", -1);
        // Scale is read as a float, so a fractional value in the XML is kept as a fraction.
        this.Scale = xml.GetAttributeFloat("Scale", -1);
        this.Partial = (ZhanHunType)xml.GetAttributeInt("Partial", -1);
        this.ZhanHunPic = xml.GetAttributeStr("ZhanHunPic");
        this.ZhanHunText = xml.GetAttributeStr("ZhanHunText");
    }
}
