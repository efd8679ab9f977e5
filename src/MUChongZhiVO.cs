using System;
using System.Collections.Generic;
using AldaRix.Common;

/// <summary>
/// A platform's recharge list (TypeID) with its items.
/// </summary>
public class MUChongZhiVO : TableVO
{
    public string TypeID;
    public DictionaryView<int, MUChongZhiItemVO> AllItemVO = new DictionaryView<int, MUChongZhiItemVO>();

    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        base.CopyFrom(xml);
        xml.ParseStr("TypeID", ref TypeID);
        foreach (Mellalia.Xml.XElement child in xml.Elements())
        {
            MUChongZhiItemVO item = new MUChongZhiItemVO();
            item.CopyFrom(child);
            AllItemVO[item.ID] = item;
        }
    }

    /// <summary>
    /// The recharge list of this platform: "dl_app" overseas, else "dl_android"; null when the
    /// table has none.
    /// </summary>
    public static MUChongZhiVO GetDataByPlate()
    {
        string typeId = AldaRix.GameEngine.Logic.Context.IsHaiwai ? "dl_app" : "dl_android";
        foreach (KeyValuePair<int, MUChongZhiVO> item in ConfigVO<MUChongZhiVO>.Instance.GetData())
        {
            if (typeId.Equals(item.Value.TypeID))
            {
                return item.Value;
            }
        }
        return null;
    }
}
