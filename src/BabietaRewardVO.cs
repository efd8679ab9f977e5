/*
 * Holds one reward row whose Parameters text is split into param1 and param2 during CopyFrom,
 * after the base part and the plain fields are read. The static helpers fetch a row by ID or
 * enumerate all rows.
 */
using System;
using Mellalia.Xml;
using AldaRix.GameEngine.Logic;


public class BabietaRewardVO : TableVO
{
    /// <summary>
    /// 序号
    /// </summary>
    public String Number;
    /// <summary>
    /// 类型
    /// </summary>
    public Int32 Type;
    /// <summary>
    /// 参数
    /// </summary>
    public String Parameters;
    /// <summary>
    /// 奖励内容
    /// </summary>
    public String Reward;
    /// <summary>
    /// 绑定魔晶
    /// </summary>
    public Int32 Gold;
    /// <summary>
    /// 贡献奖励
    /// </summary>
    public Int32 Gongxian;
    /// <summary>
    /// 魔晶
    /// </summary>
    public Int32 Lingwen;

    /// <summary>
    /// Both start at -1, and that is what remains when Parameters is null or empty.
    /// </summary>
    public int param1 = -1;
    public int param2 = -1;

    public BabietaRewardVO()
    { }

    public override void CopyFrom(XElement xml)
    {
        base.CopyFrom(xml);
        xml.ParseStr("Number", ref Number);
        xml.ParseInt("Type", ref Type);
        xml.ParseStr("Parameters", ref Parameters);
        xml.ParseStr("Reward", ref Reward);
        xml.ParseInt("Gold", ref Gold);
        xml.ParseInt("Gongxian", ref Gongxian);
        xml.ParseInt("Lingwen", ref Lingwen);

        if (!String.IsNullOrEmpty(Parameters))
        {
            // "a,b" fills both params; if either conversion throws, both fall back to -1.
            if (Parameters.Contains(","))
            {
                try
                {
                    param1 = Global.SafeConvertToInt32(Parameters.Split(',')[0]);
                    param2 = Global.SafeConvertToInt32(Parameters.Split(',')[1]);
                }
                catch (Exception)
                {
                    param1 = -1;
                    param2 = -1;
                }
            }
            else
            {
                // Without a comma, only param1 is set, from the whole text, and param2 keeps -1;
                // for example "7" gives 7 and -1.
                param1 = Global.SafeConvertToInt32(Parameters.Split(',')[0]);
            }
        }
    }

    public static BabietaRewardVO GetDataByID(int id)
    {
        return ConfigVO<BabietaRewardVO>.Instance.GetData(id);
    }

    public static AldaRix.Common.DictionaryView<int, BabietaRewardVO>.Enumerator GetEnumrator()
    {
        return ConfigVO<BabietaRewardVO>.Instance.GetData().GetEnumerator();
    }
}
