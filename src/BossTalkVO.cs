/*
 * Holds one boss dialogue line: its own Id, the boss id, the boss picture and the content, all as
 * strings. It offers a lookup by key and an enumerator over the loaded table.
 */
using UnityEngine;
using Mellalia.Xml;
using AldaRix.Common;
/// <summary>
/// boss对话
/// </summary>

public class BossTalkVO : TableVO
{

    public string Id;

    public string BossId;

    public string BossPic;

    public string Content;

    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        // This Id is a separate string field, and this method does not assign the inherited
        // integer ID.
        xml.ParseStr("Id", ref this.Id);
        xml.ParseStr("BossId", ref this.BossId);
        xml.ParseStr("BossPic", ref this.BossPic);
        xml.ParseStr("Content", ref this.Content);
    }

    /// <summary>
    /// 返回根据ID获取BossTalk数据
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public static BossTalkVO GetDataByID(int id)
    {
        return ConfigVO<BossTalkVO>.Instance.GetData(id);
    }

    /// <summary>
    /// 须要boss对话的时候将全部的boss对话都列出来
    /// </summary>
    /// <returns></returns>
    public static DictionaryView<int, BossTalkVO>.Enumerator GetEnumrator()
    {
        return ConfigVO<BossTalkVO>.Instance.GetData().GetEnumerator();
    }

}
