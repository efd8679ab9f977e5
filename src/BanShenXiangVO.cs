/*
 * Holds one half-body portrait setting: target ID, position, scale and Y rotation. CopyFrom reads
 * the Position attribute as "x,y,z" integers, so "0,5,-3" gives X 0, Y 5 and Z -3, and it logs
 * through MUDebug if X cannot be parsed.
 */
using System;
using Mellalia.Xml;

/// <summary>
///  半身像配置文件
/// </summary>
public class BanShenXiangVO : TableVO
{
    /// <summary>
    /// 目标职业
    /// </summary>
    public Int32 TargetID;
    /// <summary>
    /// 位置
    /// </summary>
    public Int32 X;
    public Int32 Y;
    public Int32 Z;
    /// <summary>
    /// 缩放
    /// </summary>
    public Int32 Scale;
    /// <summary>
    /// 朝向
    /// </summary>
    public Int32 RotationY;

    public BanShenXiangVO()
    { }

    public override void CopyFrom(XElement xml)
    {
        xml.ParseInt("ID", ref ID);
        xml.ParseInt("TargetID", ref TargetID);
        string pos = xml.GetAttributeStr("Position");
        string[] strList = pos.Split(',');
        try
        {
        X = int.Parse(strList[0]);
        }
        catch (Exception e)
        {
            MUDebug.LogError(e.Message);
        }
        Y = int.Parse(strList[1]);
        Z = int.Parse(strList[2]);
        xml.ParseInt("Scale", ref Scale);
        xml.ParseInt("RotationY", ref RotationY);
    }
}
