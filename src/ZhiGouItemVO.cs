/*
 * Holds one direct-purchase entry read from an XML element: type, reward string, price, artwork
 * and texts, a jump ID, a badge value and a store product ID. ZhiGouVO creates one of these for
 * each child element of its group and keys it by the ID read here. After the common fields are
 * read, CopyFrom may overwrite ProductID depending on the region flag and the channel name.
 */
using System;
using Mellalia.Xml;
using ProtoBuf;
using UnityEngine;
using AldaRix.GameEngine.Logic;

/// <summary>
/// 发行版长期直购
/// </summary>
public partial class ZhiGouItemVO : TableVO
{
    /// <summary>
    /// 種類
    /// </summary>
    public int type;

    /// <summary>
    /// 獎勵
    /// </summary>
    public string Goods;

    /// <summary>
    /// 價格
    /// </summary>
    public int Value;

    /// <summary>
    /// 背景图
    /// </summary>
    public string BackGround;

    /// <summary>
    /// 描述
    /// </summary>
    public string Description;

    /// <summary>
    /// 跳转ID
    /// </summary>
    public int StraightBuyID;

    /// <summary>
    /// 角标
    /// </summary>
    public int ForDisplay;

    public string Name;

    public string Des;

    /// <summary>
    /// 苹果商城ID
    /// </summary>
    public string ProductID;

    public string GiftDes;


    /// <summary>
    /// 构建
    /// </summary>
    public ZhiGouItemVO()
    {
    }

    /// <summary>
    /// 拷贝构建
    /// </summary>
    public override void CopyFrom(XElement xml)
    {
        xml.ParseInt("ID", ref this.ID);
        xml.ParseInt("Type", ref this.type);
        xml.ParseStr("Goods", ref this.Goods);
        xml.ParseInt("Value", ref this.Value);
        xml.ParseStr("BackGround", ref this.BackGround);
        xml.ParseStr("Description", ref this.Description);
        xml.ParseInt("StraightBuyID", ref this.StraightBuyID);
        xml.ParseInt("ForDisplay", ref this.ForDisplay);
        xml.ParseStr("Name", ref this.Name);
        xml.ParseStr("Des", ref this.Des);
        xml.ParseStr("ProductID", ref this.ProductID);
        xml.ParseStr("GiftDes", ref this.GiftDes);

        // When Context.IsHaiwai is set and the channel name is exactly "HEROAN", ProductID is
        // re-read from "productIdAn" and replaces the value read above. For "HERO" the same
        // "ProductID" attribute is read again, and any other channel keeps the first value. Both
        // channel comparisons are ordinal and case-sensitive.
        if (AldaRix.GameEngine.Logic.Context.IsHaiwai)
        {
            if (PlatSDKMgr.ChannelName.Equals("HEROAN"))
            {
                //Android 海外支付
                xml.ParseStr("productIdAn", ref this.ProductID);
            }
            else if (PlatSDKMgr.ChannelName.Equals("HERO"))
            {
                xml.ParseStr("ProductID", ref this.ProductID); 
            }
        }     
    }
};
