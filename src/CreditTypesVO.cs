/*
 * Type table row read from XML. Two integer columns are exposed as read-only booleans.
 */
using System;
using Mellalia.Contract;
using Mellalia.Xml;

/// <summary>
/// 声望类型表
/// </summary>
public class CreditTypesVO : TableVO
{
    /// <summary>
    /// 声望类型名
    /// </summary>
    public String Name;
    /// <summary>
    /// 是否是玩家之间的声望类型，例如荣誉等
    /// </summary>
    private int _isPlayerType;

    public bool IsPlayerType
    {
        get
        {
            // Any non-zero value reads as true, not only 1.
            return _isPlayerType == 0 ? false : true;
        }
    }
    private int _isPKType;

    public bool IsPKType
    {
        get
        {
            return _isPKType == 0 ? false : true;
        }
    }

    /// <summary>
    /// 默认声望等级
    /// </summary>
    public int DefaultLevel;

    public override void CopyFrom(XElement xml)
    {
        base.CopyFrom(xml);
        // ID is read again from the 'ID' column after base.CopyFrom.
        xml.ParseInt("ID", ref ID);
        xml.ParseStr("Name", ref Name);
        xml.ParseInt("DefaultLevel", ref DefaultLevel);
        xml.ParseInt("IsPlayerType", ref _isPlayerType);
        xml.ParseInt("IsPKType", ref _isPKType);
    }
}
