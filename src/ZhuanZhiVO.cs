/*
 * Holds one row of an occupation-and-rank configuration table, read field by field from an XML
 * element, plus static lookups over the whole table obtained through ConfigVO. Each lookup scans
 * the rows in enumeration order. GetZhuanZhiVO returns the first row whose Occupation and Rank
 * both match, and the icon, level, name and extra-property helpers build on it. When no row
 * matches, those helpers return an empty string, 0 or null. GetExtProp turns a row's Property
 * string into display label and value pairs, dropping attack stats from the side the occupation
 * does not use.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using Mellalia.Contract;
using ProtoBuf;
using AldaRix.GameEngine.Logic;
using AldaRix.Common;
using AldaRix.GameEngine.Data;
using Mellalia.Xml;


public class ZhuanZhiVO : TableVO
{
	
		
		public int Occupation;
		public int Rank;
		
		public string OccuName;
		
		public int NeedLevel;
		
		public string NeedGoods;
		
		public int NeedMoney;
		public string Property;
		
		public string TitleIcon;
		
		public string BgIcon;
		
		public string FontColor;
		
	
		/// <summary>
		/// The base fields are filled first, then each field is read from the XML attribute of the
		/// same name.
		/// </summary>
		public override void CopyFrom(XElement xml)
		{
			base.CopyFrom(xml);
			xml.ParseInt("Occupation", ref Occupation);
			xml.ParseInt("Rank", ref Rank);
			xml.ParseStr("OccuName", ref OccuName);
			xml.ParseInt("NeedLevel", ref NeedLevel);
			xml.ParseStr("NeedGoods", ref NeedGoods);
			xml.ParseInt("NeedMoney", ref NeedMoney);
			xml.ParseStr("Property", ref Property);
			xml.ParseStr("TitleIcon", ref TitleIcon);
			xml.ParseStr("BgIcon", ref BgIcon);
			xml.ParseStr("FontColor", ref FontColor);
		}
	   
        public static DictionaryView<int, ZhuanZhiVO>.Enumerator GetEnumrator()
		{
               return ConfigVO<ZhuanZhiVO>.Instance.GetData().GetEnumerator();

        }  

		/// <summary>
		/// 通过职业和转职等级获得一条数据
		/// </summary>
		/// <param name="occ"></param>
		/// <param name="touXianLv"></param>
		/// <returns></returns>
		public static ZhuanZhiVO GetZhuanZhiVO(int occ, int touXianLv)
		{
			// The first matching row wins, so any later duplicate of the same occupation and rank
			// is never returned.
			DictionaryView<int, ZhuanZhiVO>.Enumerator iter = GetEnumrator();
			while (iter.MoveNext())
			{
				if (occ == iter.Current.Value.Occupation && touXianLv == iter.Current.Value.Rank)
				{
					return iter.Current.Value;
				}
			}
			iter.Dispose();
			// A miss is logged and gives null, which each caller maps to its own default.
			MUDebug.LogError(string.Format("NewZhuanZhi.xml找不到occ={0},lv={1}的数据", occ, touXianLv));
			return null;
		}

		/// <summary>
		/// 根据角色职业和转职等级，获得相对应的转职Icon
		/// </summary>
		/// <param name="occ"></param>
		/// <param name="touXianLv"></param>
		/// <returns></returns>
		public static string GetTitleIcon(int occ, int touXianLv)
		{
		    ZhuanZhiVO vo = GetZhuanZhiVO(occ, touXianLv);
			if (vo != null)
			{
				return vo.TitleIcon;    
			}
			return string.Empty;
		}

		/// <summary>
		/// 通过转职等级获得转职后的角色能升到的最大等级
		/// </summary>
		/// <param name="touXianLv"></param>
		/// <returns></returns>
		public static int GetMaxLvByZhuanZhiLv(int occ, int touXianLv)
		{
			ZhuanZhiVO vo = GetZhuanZhiVO(occ, touXianLv);
			if (vo == null)
			{
				return 0;
			}
			// The row's NeedLevel is the value returned as the level cap for this occupation and
			// rank.
			return vo.NeedLevel;
		}

		/// <summary>
		/// 获得额外的属性
		/// </summary>
		/// <param name="vo"></param>
		/// <returns></returns>
		public static Dictionary<string, string> GetExtProp(ZhuanZhiVO vo)
		{
		// A missing row or an empty Property gives null, not an empty dictionary.
		if(vo == null || string.IsNullOrEmpty(vo.Property))
			{
				return null;
			}

		Dictionary<string, string> data = new Dictionary<string, string>();

		Occupation occ = (Occupation)vo.Occupation;
				// Property holds entries separated by '|', each written as "field,value". For
				// example, "Attack,50" yields one entry whose field is Attack and whose value is
				// 50.
				string[] colValue = vo.Property.Split('|');
		try

		{
			for (int i = 0; i < colValue.Length; i++)
			{
				string[] col = colValue[i].Split(',');
				// The field name is resolved through the RoleTip table, and the display label
				// comes from that row's Name.
				RoleTipVO roleTip = RoleTipVO.GetVoByZiDuan(col[0]);

				//策划配置的字段不存在
				if (roleTip == null)
				{
				Debug.LogError("RoleTip.xml缺少属性："+ col[0]);
				continue;
				}

				// Because && binds tighter than ||, the MjsOccupat test applies only to
				// SpellSword. Warrior and Archer always take this branch and lose the magic attack
				// fields.
				if (occ == AldaRix.GameEngine.Logic.Occupation.Warrior || occ == AldaRix.GameEngine.Logic.Occupation.Archer || occ == AldaRix.GameEngine.Logic.Occupation.SpellSword && Global.Data.roleData.MjsOccupat == 0)
					{
						if
						(
							string.Equals(col[0], "Mattack", StringComparison.CurrentCultureIgnoreCase)
							||
							string.Equals(col[0], "MinMAttack", StringComparison.CurrentCultureIgnoreCase)
							||
							string.Equals(col[0], "MaxMAttack", StringComparison.CurrentCultureIgnoreCase)
							||
							string.Equals(col[0], "IncreaseMagAttack", StringComparison.CurrentCultureIgnoreCase)
							||
							string.Equals(col[0], "MagicSkillIncrease", StringComparison.CurrentCultureIgnoreCase)
							||
							string.Equals(col[0], "MagicSkillIncreasePercent", StringComparison.CurrentCultureIgnoreCase)
							)
						{
							continue;
						}
				}
				else if ( occ == AldaRix.GameEngine.Logic.Occupation.Magician || occ == AldaRix.GameEngine.Logic.Occupation.Wizzard || occ == AldaRix.GameEngine.Logic.Occupation.SpellSword && Global.Data.roleData.MjsOccupat == 1)
					{
						if
						(
							string.Equals(col[0], "Attack", StringComparison.CurrentCultureIgnoreCase)
							||
							string.Equals(col[0], "MinAttack", StringComparison.CurrentCultureIgnoreCase)
							||
							string.Equals(col[0], "MaxAttack", StringComparison.CurrentCultureIgnoreCase)
							||
							string.Equals(col[0], "IncreasePhyAttack", StringComparison.CurrentCultureIgnoreCase)
							||
							string.Equals(col[0], "PhySkillIncrease", StringComparison.CurrentCultureIgnoreCase)
							||
							string.Equals(col[0], "PhySkillIncreasePercent", StringComparison.CurrentCultureIgnoreCase)
						)
						{
							continue;
						}
					}

                string value = string.Empty;
                // Integer stats are shown as "+" followed by the raw text. All others are parsed
                // as a fraction and scaled to a percent, so "0.5" becomes "+50%".
                if (RoleTipVO.IsInt(roleTip))
                {
                    value = "+" + col[1];
                }
                else
                {
                    var db = float.Parse(col[1]);
                    value = "+" + (db * 100).ToString() + "%";
                }
                // Add throws on a repeated label, as does a missing or non-numeric value. The
                // catch below then logs the error, and the entries added so far are still
                // returned.
                data.Add(roleTip.Name, value);
			}
		}

			catch (System.Exception)
			{
				Debug.LogError("转职属性解析有问题");

			}

			return data;
		}


		/// <summary>
		/// 通过转职等级，获得额外的属性
		/// </summary>
		/// <param name="occ"></param>
		/// <param name="touxianLv"></param>
		/// <returns></returns>
		public static Dictionary<string, string> GetExtPropByZhuanZhiLV(int occ, int touxianLv)
		{
			ZhuanZhiVO vo = GetZhuanZhiVO(occ, touxianLv);
			// A null row from the lookup passes straight through, so the result is null.
			return GetExtProp(vo);
		}
		
		/// <summary>
		/// 通过职业获得最大转职等级
		/// </summary>
		/// <param name="occ"></param>
		/// <returns></returns>
		public static int GetMaxZhuanZhiLv(int occ)
		{
			DictionaryView<int, ZhuanZhiVO>.Enumerator iter = GetEnumrator();
			// Starting at 0 means an occupation with no rows reports 0 as its highest rank.
			int returnLv = 0;;
			while (iter.MoveNext())
			{
				if (null == iter.Current.Value)
				{
					continue;
				}
				if (occ != iter.Current.Value.Occupation)
				{
					continue;
				}

				// Rows are not assumed to be sorted by rank, so every row for the occupation is
				// compared.
				returnLv = Mathf.Max(returnLv, iter.Current.Value.Rank);
			}
			return returnLv;
		}

		/// <summary>
		/// 通过职业，转职等级获得转职称谓
		/// </summary>
		/// <param name="occ"></param>
		/// <param name="zhuanZhiLv"></param>
		/// <returns></returns>
		public static string GetZhuanZhiName(int occ, int zhuanZhiLv)
		{
			var vo = GetZhuanZhiVO(occ, zhuanZhiLv);
			return (vo == null) ? string.Empty : vo.OccuName;
		}
}
