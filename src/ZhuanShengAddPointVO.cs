using Mellalia.Xml;
using ProtoBuf;
using UnityEngine;
using AldaRix.Common;

/// <summary>
/// 转生加点表
/// </summary>
public partial class ZhuanShengAddPointVO : TableVO
{
	/// <summary>
	/// 最高转生等级
	/// </summary>
	public int MaxLevel;
	
	/// <summary>
	/// 加点数
	/// </summary>
	public int JiaDian;
	
	/// <summary>
	/// 职业ID, 0代表战士, 1代表法师, 2代表弓箭手
	/// </summary>
	public int Occupation;
	
	/// <summary>
	/// 力量
	/// </summary>
	public int Strength;
	
	/// <summary>
	/// 智力
	/// </summary>
	public int Intelligence;
	
	/// <summary>
	/// 体力
	/// </summary>
	public int Constitution;
	
	/// <summary>
	/// 敏捷
	/// </summary>
	public int Dexterity;
	
	/// <summary>
	/// 火属性
	/// </summary>
	public int Fire;
	
	/// <summary>
	/// 水属性
	/// </summary>
	public int Water;
	
	/// <summary>
	/// 雷属性
	/// </summary>
	public int Thunder;
	
	/// <summary>
	/// 风属性
	/// </summary>
	public int Wind;
	
	/// <summary>
	/// 土属性
	/// </summary>
	public int Soil;
	
	/// <summary>
	/// 火属性防御
	/// </summary>
	public int FireDEF;
	
	/// <summary>
	/// 水属性防御
	/// </summary>
	public int WaterDEF;
	
	/// <summary>
	/// 雷属性防御
	/// </summary>
	public int ThunderDEF;
	
	/// <summary>
	/// 风属性防御
	/// </summary>
	public int WindDEF;
	
	/// <summary>
	/// 土属性防御
	/// </summary>
	public int SoilDEF;
	
	
	/// <summary>
	/// 构建
	/// </summary>
	public ZhuanShengAddPointVO() 
	{
	}
	
	/// <summary>
	/// 拷贝构建
	/// </summary>
	public override void CopyFrom(XElement xml)
    {
        // The minimum rebirth level is used as the row key, so each range is looked up by its
        // lower bound. Two rows with the same MinLevel collide, even when they are for different
        // occupations.
        xml.ParseInt("MinLevel", ref this.ID);//最低转生等级
        xml.ParseInt("MaxLevel", ref this.MaxLevel);
        xml.ParseInt("JiaDian", ref this.JiaDian);
        // Occupation follows the field note: 0 is warrior, 1 is mage, 2 is archer.
        xml.ParseInt("Occupation", ref this.Occupation);
        xml.ParseInt("Strength", ref this.Strength);
        xml.ParseInt("Intelligence", ref this.Intelligence);
        xml.ParseInt("Constitution", ref this.Constitution);
        xml.ParseInt("Dexterity", ref this.Dexterity);
        xml.ParseInt("Fire", ref this.Fire);
        xml.ParseInt("Water", ref this.Water);
        xml.ParseInt("Thunder", ref this.Thunder);
        xml.ParseInt("Wind", ref this.Wind);
        xml.ParseInt("Soil", ref this.Soil);
        xml.ParseInt("FireDEF", ref this.FireDEF);
        xml.ParseInt("WaterDEF", ref this.WaterDEF);
        xml.ParseInt("ThunderDEF", ref this.ThunderDEF);
        xml.ParseInt("WindDEF", ref this.WindDEF);
        xml.ParseInt("SoilDEF", ref this.SoilDEF);
        
		
	}

    /// <summary>
    /// Returns every row in the table's enumeration order, and the list is new on each call.
    /// Finding the range that holds a given level is left to the caller, who compares against ID
    /// (the minimum) and MaxLevel.
    /// </summary>
    public static ListView<ZhuanShengAddPointVO> GetAllData()
    {
        ListView<ZhuanShengAddPointVO> ret = new ListView<ZhuanShengAddPointVO>();
        DictionaryView<int, ZhuanShengAddPointVO> datas = ConfigVO<ZhuanShengAddPointVO>.Instance.GetData();
        DictionaryView<int, ZhuanShengAddPointVO>.Enumerator it = datas.GetEnumerator();
        while (it.MoveNext())
        {
            ret.Add(it.Current.Value);
        }

        return ret;
    }


};
