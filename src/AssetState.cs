using System.Xml.Serialization;


/// <summary>
/// Asset load record, serialized with each field as an XML attribute.
/// </summary>
public class AssetState
{
    /// <summary>
    /// 需要拉取的文件路径
    /// </summary>
    [XmlAttribute]
    public string url;
    
    /// <summary>
    /// 加载模式
    /// </summary>
    [XmlAttribute]
    public AssetAction action;
    
    /// <summary>
    /// 资源名称
    /// </summary>
    [XmlAttribute]
    public string assetName;
    
    /// <summary>
    /// 时间戳
    /// </summary>
    [XmlAttribute]
    public float timeStamp;
}
