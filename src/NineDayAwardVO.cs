/*
 * Holds one reward row with day, icon and goods settings, plus position and angle kept as raw
 * strings. PosVec and AngleVec parse those strings each time they are read. GetDataByID and
 * GetEnumrator read the rows through the shared ConfigVO<NineDayAwardVO> table.
 */
using UnityEngine;
using AldaRix.GameEngine.Logic;
public class NineDayAwardVO : TableVO
{
	public int Day;
	public int BaoGuoIcon;
	public string GoodsID;
	public string KaiXiangIcon;
	public int ZhuJieMianIcon;
	public int TotalDay;
	public string Pos;
	public string Angle;
	public int Scale;

	/// <summary>
	/// Parses "x,y,z" on every read, for example "1,2,3" to (1,2,3), and ignores extra parts. An
	/// empty Pos, or fewer than three parts, ends up as Vector3.zero through the caught exception.
	/// </summary>
	public Vector3 PosVec
	{
		get {
			try {
				if (!string.IsNullOrEmpty( Pos ))
				{
					string[] posarr = Pos.Split(',');
					float px = Global.SafeConvertToFloat(posarr[0]);
					float py = Global.SafeConvertToFloat(posarr[1]);
					float pz = Global.SafeConvertToFloat(posarr[2]);
					return new Vector3(px,py,pz);
				}
			}catch (System.Exception) {}
			return Vector3.zero;
		}
	}
	
	/// <summary>
	/// Works like PosVec, but reads the Angle string.
	/// </summary>
	public Vector3 AngleVec
	{
		get {
			try {
				if (!string.IsNullOrEmpty( Angle ))
				{
					string[] angelarr = Angle.Split(',');
					float ax = Global.SafeConvertToFloat(angelarr[0]);
					float ay = Global.SafeConvertToFloat(angelarr[1]);
					float az = Global.SafeConvertToFloat(angelarr[2]);
					return new Vector3(ax,ay,az);
				}
			}catch (System.Exception) {}
			return Vector3.zero;
		}
	}

	public override void CopyFrom(Mellalia.Xml.XElement xml)
	{
		// The base class reads its shared attributes first; the reward-specific ones follow.
		base.CopyFrom(xml);
		
		xml.ParseInt("Day", ref this.Day);
		xml.ParseInt("BaoGuoIcon", ref this.BaoGuoIcon);
		xml.ParseStr("GoodsID", ref this.GoodsID);
		xml.ParseStr("KaiXiangIcon", ref this.KaiXiangIcon);
		xml.ParseInt("ZhuJieMianIcon", ref this.ZhuJieMianIcon);
		xml.ParseInt("TotalDay", ref this.TotalDay);

		xml.ParseStr("Pos", ref this.Pos);
		xml.ParseStr("Angle", ref this.Angle);
		xml.ParseInt("Scale", ref this.Scale);
	}
	
	public static NineDayAwardVO GetDataByID(int id)
	{
		return ConfigVO<NineDayAwardVO>.Instance.GetData(id);
	}

    /// <summary>
    /// Enumerates the whole table dictionary, which is keyed by row id.
    /// </summary>
    public static AldaRix.Common.DictionaryView<int, NineDayAwardVO>.Enumerator GetEnumrator()
    {
        return ConfigVO<NineDayAwardVO>.Instance.GetData().GetEnumerator();
    }
}
