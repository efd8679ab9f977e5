/*
 * Holds one welfare handbook entry: tab type, goods ID, name, image, global type, ZhuanSheng,
 * level, task and VIP requirements, link targets and a KuaFuIsHide flag. CopyFrom reads each
 * attribute by name and turns the integer KuaFuIsHide into a bool. GetAllData copies every loaded
 * entry into a new ListView.
 */
using System;
using Mellalia.Xml;
using AldaRix.Common;
using AldaRix.GameEngine.Logic;

/// <summary>
/// 福利->宝典数据项.
/// </summary>
public class BaoDianVO : TableVO
{
    /// <summary>
    /// 属于功能List中哪一类功能类型.
    /// </summary>
    public String TabType;
    /// <summary>
    /// 物品ID,如果该字段不为空的话.就以这个刷新
    /// </summary>
    public String GoodsID;
    /// <summary>
    /// 功能名称(内部使用)
    /// </summary>
    public String Name;
    /// <summary>
    /// 图片
    /// </summary>
    public String Image;
    /// <summary>
    /// 全局类型ID
    /// </summary>
    public Int32 Type;
    /// <summary>
    /// 需要转生
    /// </summary>
    public Int32 NeedZhuanSheng;
    /// <summary>
    /// 需要等级
    /// </summary>
    public Int32 NeedLevel;
    public Int32 NeedTask;
    /// <summary>
    /// 需要VIP等级
    /// </summary>
    public Int32 NeedVIPLevel;
    /// <summary>
    /// SubLink
    /// </summary>
    public Int32 SubLink = -1;

    public Int32 Link;
    public Int32 GoTo;

    public bool KuaFuIsHide;
    public BaoDianVO()
    {
    }


    
    /// <summary>
    /// 拷贝
    /// </summary>
    /// <param name="xml"></param>
    public override void CopyFrom(XElement xml)
    {

        //根节点
        xml.ParseInt("ID", ref ID);
        xml.ParseStr("TabType", ref TabType);
        xml.ParseStr("GoodsID", ref GoodsID);
        xml.ParseStr("Name", ref Name);
        xml.ParseStr("Image", ref Image);
        xml.ParseInt("Type", ref Type);
        xml.ParseInt("NeedZhuanSheng", ref NeedZhuanSheng);
        xml.ParseInt("NeedLevel", ref NeedLevel);
        xml.ParseInt("NeedTask", ref NeedTask);
        xml.ParseInt("NeedVIPLevel", ref NeedVIPLevel);

        xml.ParseInt("Link", ref  Link);
        xml.ParseInt("GoTo", ref  GoTo);
        // SubLink is the only field here given a non-zero starting value (-1) before its read.
        xml.ParseInt("SubLink", ref SubLink);

        // Any positive value sets KuaFuIsHide, while 0 or a negative value leaves it false; for
        // example 2 gives true.
        int isHide = 0;
        xml.ParseInt("KuaFuIsHide", ref isHide);
        KuaFuIsHide = isHide > 0;
    }



    /// <summary>
    /// Builds a new ListView on each call, filled with every loaded entry in dictionary enumeration
    /// order.
    /// </summary>
    public static ListView<BaoDianVO> GetAllData()
    {

        ListView<BaoDianVO> BaoDianT = new ListView<BaoDianVO>();
        DictionaryView<int, BaoDianVO> temp = ConfigVO<BaoDianVO>.Instance.GetData();
        DictionaryView<int, BaoDianVO>.Enumerator enumrator = temp.GetEnumerator();
        while (enumrator.MoveNext())
        {
            var data = enumrator.Current;
            BaoDianT.Add(data.Value);
        }
        return BaoDianT;
    }

}
