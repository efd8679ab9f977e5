/*
 * Keeps the data behind a shield upgrade screen and builds its rows of shield stats. The
 * constructor scans the whole HolyShieldVO table once to set MaxLevel and MaxStar, and
 * GetNextHolyShieldVO relies on both bounds. The three public list builders look up the current
 * entry by level and star and find the entry after it. They then pass both to AddAttributeData and
 * AddAttributeDataList, which add rows of old value, new value and increase. Every value is
 * formatted through the shared StringBuilder, which is emptied before and after each use.
 */
using System;
using System.Collections.Generic;
using System.Text;
using AldaRix.Common;
using AldaRix.GameEngine.Logic;

public class HolyShieldData : IDisposable 
		{

			public int oldExp = 0;
			public int needGold = 0;
			public bool isAutoUp = false;
			public bool isUpLock = false;

			/// <summary>
			/// Stays -1 until InitMax finds at least one config entry. MaxStar is the highest star
			/// across all levels, not per level.
			/// </summary>
			public int MaxLevel = -1;
			public int MaxStar = -1;

			public bool shieldKey = false;
			public string needGood = string.Empty;

			/// <summary>
			/// 显示的属性类型枚举.
			/// </summary>
			private enum ATTRIBUTE_TYPE
			{
			    /// <summary>
			    /// 护盾生命值.
			    /// </summary>
			    ShieldHP = 0,
				
			    /// <summary>
			    /// 护盾恢复速度.
			    /// </summary>
			    ShielRecovery,
				
			    /// <summary>
			    /// 护盾伤害吸收率.
			    /// </summary>
			    ShielDamageAbsorption,
				
			    /// <summary>
			    /// 伤害减免.
			    /// </summary>
			    ShielDamageReduced,

				
			}

			public float deltaTimer = 0;
			
			public HolyShieldResLoader shieldResLoader = null;

			/// <summary>
			/// 界面模型加载
			/// </summary>
			public Modal3DShow             _Modal3DShow;

			public string _DefaultLayerName = "MUUI";

			public float delta_Btn_Click = 0.6f; // 0.6秒间隔

			public StringBuilder sbr = new StringBuilder();
			   
			public		HolyShieldData(   )
			{
			    InitMax( );
			}

			/// <summary>
			/// A forbid switch blocks the feature for any role. The unlock check applies only when
			/// roleID is the current player's own role, so other roles count as opened unless
			/// forbidden.
			/// </summary>
			public static bool IsOpenHolyShield(int roleID)
			{
				bool isForbid = Global.IsForbidFun(7900, false);
				bool isOpened = true;
				if (roleID == Global.Data.roleData.RoleID)
				{
					isOpened = GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.HolyShield, false, false);
				}
				return isOpened && !isForbid;
			}

			public			HolyShieldVO GetHolyShieldVO ( int id )
			{
				return ConfigVO<HolyShieldVO>.Instance.GetData(id);
				

			}

			/// <summary>
			/// Scans every entry without stopping early, so if several entries share a level and
			/// star, the last one enumerated wins. Returns null when the table is missing or
			/// nothing matches.
			/// </summary>
			public			HolyShieldVO GetHolyShieldVO ( int level , int star )
			{
				HolyShieldVO rVO = null;



				var dic = ConfigVO<HolyShieldVO>.Instance.GetData();
				if (dic == null)
				{
					return rVO;
				}

				var iter = dic.GetEnumerator();
				while (iter.MoveNext())
				{
					var vo = iter.Current.Value;
					if (level == vo.Level && star == vo.Star)
					{
						rVO = vo;
					}
				}
				iter.Dispose();

				return	rVO; 
			}

			/// <summary>
			/// Rate values are scaled to one-decimal percentages, so 0.125 becomes "12.5%". Other
			/// values use float.ToString() unchanged.
			/// </summary>
			private string ShowAttribute(float attr, bool isRate)
			{

				if (isRate)
				{
					StringClear();
					sbr.AppendFormat("{0:F1}%", attr * 100);
					string rStr = sbr.ToString();
					StringClear();
					return rStr;
				}

				return attr.ToString();
			}

		/// <summary>
		/// Adds at most one row. A negative value on the old entry suppresses the row entirely.
		/// With no new entry, only oldAttr is filled.
		/// </summary>
		private void AddAttributeData(HolyShieldVO oldVO,HolyShieldVO newVO ,int type, ref List<BaseAttributeData> list)
		{

		
			BaseAttributeData node = null;
			float offset = 0;
			switch (type)
			{
			    case (int)ATTRIBUTE_TYPE.ShieldHP:
					if (oldVO.ShieldHP < 0)
					{
						break;
					}
						node = new BaseAttributeData();
						node.name =  TMUITool.GetStringByLocalization("STR_HOLYSHIELD_SHIELDHP");
						node.oldAttr = ShowAttribute(oldVO.ShieldHP, false);
						if (newVO != null)
						{
							node.newAttr = ShowAttribute(newVO.ShieldHP, false);
							// For example, with old HP 1000 and new HP 1200, nextAttr shows "200".
							// When there is no increase, this case leaves nextAttr unset, while
							// the rate cases below set it to an empty string.
							offset = newVO.ShieldHP - oldVO.ShieldHP;
							if (offset > 0)
							{
								node.nextAttr = ShowAttribute(offset, false);
							}
						}
                        break;
                    case (int)ATTRIBUTE_TYPE.ShielRecovery:
						if (oldVO.ShielRecovery < 0)
						{
							break;
						}
						node = new BaseAttributeData();
						node.name = TMUITool.GetStringByLocalization("STR_HOLYSHIELD_SHIELDRECOVRY");
						node.oldAttr = ShowAttribute(oldVO.ShielRecovery, true);
						if (newVO != null)
						{
							node.newAttr = ShowAttribute(newVO.ShielRecovery, true);

							offset = newVO.ShielRecovery - oldVO.ShielRecovery;
							if (offset > 0)
							{
								node.nextAttr = ShowAttribute(offset, true);
							}
							else
							{
								node.nextAttr = string.Empty;
							}
						}
                        break;
                    case (int)ATTRIBUTE_TYPE.ShielDamageAbsorption:
						if (oldVO.ShielDamageAbsorption < 0)
						{
							break;
						}
						node = new BaseAttributeData();
						node.name = TMUITool.GetStringByLocalization("STR_HOLYSHIELD_SHIELDDAMAGEABSORPTION");
						node.oldAttr = ShowAttribute(oldVO.ShielDamageAbsorption, true);
						if (newVO != null)
						{
							node.newAttr = ShowAttribute(newVO.ShielDamageAbsorption, true);

							offset = newVO.ShielDamageAbsorption - oldVO.ShielDamageAbsorption;
							if (offset > 0)
							{
								node.nextAttr = ShowAttribute(offset, true);
							}
							else
							{
								node.nextAttr = string.Empty;
							}
						}

                        break;
                    case (int)ATTRIBUTE_TYPE.ShielDamageReduced:
						  if (oldVO.ShielDamageReduced < 0)
						    {
							   break;
						    }
						node = new BaseAttributeData();
						node.name = TMUITool.GetStringByLocalization("STR_HOLYSHIELD_SHIELDDAMAGEREDUCE");
						node.oldAttr = ShowAttribute(oldVO.ShielDamageReduced, true);
						if (newVO != null)
						{
							node.newAttr = ShowAttribute(newVO.ShielDamageReduced, true);

							offset = newVO.ShielDamageReduced - oldVO.ShielDamageReduced;
						    if (offset > 0)
						    {
							    node.nextAttr = ShowAttribute(offset, true); 
						    }
						    else
						    {
							    node.nextAttr = string.Empty;
						    }
						}
                        break;
                    default:
                        break;

			}

			if (list != null && node != null)
			{
				list.Add(node);
			}
			 
		}

			private void AddAttributeDataList(HolyShieldVO oldVO, HolyShieldVO newVO ,ref List<BaseAttributeData> list)
			{

				// A missing Property string on either entry drops all extra rows, even when the
				// other entry has data.
				if (string.IsNullOrEmpty(oldVO.Property) || (newVO != null && string.IsNullOrEmpty(newVO.Property)))
				{
					return;
				}

				Dictionary<int, float> oldProperty = oldVO.GetProperty();
				Dictionary<int, float> newProperty = newVO == null ? null : newVO.GetProperty();

				if (oldProperty == null)
				{
					return;
				}

				var iter = oldProperty.GetEnumerator();
				while (iter.MoveNext())
				{
					int id = iter.Current.Key;
					float value = iter.Current.Value;

					// Only property ids that have a RoleTipVO entry produce a row. Tip Type 0
					// marks the value as a rate.
					RoleTipVO roleTipVO = ConfigVO < RoleTipVO >.Instance.GetData(id);
					if (roleTipVO != null)
					{
						var node = new BaseAttributeData();
						node.name = roleTipVO.Name;

						bool isRate = roleTipVO.Type == 0;
						node.oldAttr = ShowAttribute(value, isRate);
						// If the next entry lacks this id, the row shows only the current value.
						if (newProperty != null && newProperty.ContainsKey(id))
						{
							node.newAttr = ShowAttribute(newProperty[id], isRate);
							var offset = newProperty[id] - value;
							if (offset > 0)
							{
								node.nextAttr = ShowAttribute(offset, isRate);
							}
						    else
						    {
								node.nextAttr = string.Empty;
						    }
						}
						list.Add(node);
					}
				}
				iter.Dispose();
			}


			/// <summary>
			/// Star steps normally advance the star. isUpGrade jumps straight to the next level at
			/// star 0. For example, with MaxStar 10, level 3 star 10 rolls over to level 4 star 0.
			/// Returns null once the next level would exceed MaxLevel.
			/// </summary>
			private HolyShieldVO GetNextHolyShieldVO(int level,int star, bool isUpGrade = false)
			{
				HolyShieldVO nextVO = null;
				int nextLevel = level;
				int nextStar = star;

				if (isUpGrade)
				{
					nextLevel = level + 1;
					nextStar = 0;

				}
				else
				{
                    nextStar = star + 1;
				}

				
				// With MaxStar still -1 from an empty table, every call rolls over here and then
				// fails the MaxLevel check, so no next entry is found for non-negative levels.
				if (nextStar > MaxStar)
				{
					nextLevel = level + 1;
					nextStar = 0; 
				}


				if (nextLevel <= MaxLevel)
				{
					nextVO = GetHolyShieldVO(nextLevel, nextStar);
				}

				return nextVO;
			}

			/// <summary>
			/// 获取基础属性. 
			/// </summary>
			public List<BaseAttributeData> GetBaseAttributeList(int level,int star)
			{
				var vo = GetHolyShieldVO(level, star);
				// Compares against the next star, not the next level.
				var nextVO = GetNextHolyShieldVO(level, star);
				var list = new List<BaseAttributeData>();
				if (vo != null)
				{
					AddAttributeData(vo,nextVO, (int)ATTRIBUTE_TYPE.ShieldHP,ref  list);
					AddAttributeData(vo, nextVO, (int)ATTRIBUTE_TYPE.ShielRecovery, ref  list);
					AddAttributeDataList(vo,nextVO, ref list);
				}

				return list;
			}

			/// <summary>
			/// 获取每一星属性详细属性.
			/// </summary>
			public List<BaseAttributeData> GetUpGradeAttribute(int level, int star)
			{
				var vo = GetHolyShieldVO(level, star);
				HolyShieldVO nextVO = null;

				// A next entry is fetched only at the top star, and it is always the next level's
				// star 0. Below the top star, rows carry current values only.
				if (star == MaxStar)
				{
					nextVO = GetNextHolyShieldVO(level, star, true);	
				}
				

				var list = new List<BaseAttributeData>(); ;
				if (vo != null)
				{
					AddAttributeData(vo, nextVO, (int)ATTRIBUTE_TYPE.ShielDamageAbsorption, ref  list);
					AddAttributeData(vo, nextVO, (int)ATTRIBUTE_TYPE.ShielDamageReduced, ref  list);
				}

				return list;
			}

			/// <summary>
			///拿到所有属性 
			/// </summary>
			public List<BaseAttributeData> GetAllAttributeList(int level, int star)
			{
				var vo = GetHolyShieldVO(level, star);
				var nextVO = GetNextHolyShieldVO(level, star);
				var list = new List<BaseAttributeData>();
				if (vo != null)
				{
					AddAttributeData(vo,nextVO, (int)ATTRIBUTE_TYPE.ShieldHP, ref  list);
					AddAttributeData(vo, nextVO, (int)ATTRIBUTE_TYPE.ShielRecovery, ref  list);
					AddAttributeDataList(vo,nextVO, ref list);
					AddAttributeData(vo, nextVO, (int)ATTRIBUTE_TYPE.ShielDamageAbsorption, ref  list);
					AddAttributeData(vo, nextVO, (int)ATTRIBUTE_TYPE.ShielDamageReduced, ref  list);
				}

				return list;
			}



			
			/// <summary>
			/// Level and star maxima are tracked independently over all entries. If the table is
			/// null, both remain -1.
			/// </summary>
			private void InitMax()
			{
				
				var dic = ConfigVO<HolyShieldVO>.Instance.GetData();
				if (dic != null)
				{
					var iter = dic.GetEnumerator();
					while (iter.MoveNext())
					{
						var vo = iter.Current.Value;
						if (MaxLevel < vo.Level)
						{
							MaxLevel = vo.Level;
						}

						if (MaxStar < vo.Star)
						{
							MaxStar = vo.Star;
						}
					}
					iter.Dispose();
				}
			}

		public void StringClear()
		{
			if (sbr != null)
			{
			    // Empties the buffer while keeping the same builder, so the shared instance can be
			    // reused.
			    sbr.Remove(0, sbr.Length);
			}
		}

		/// <summary>
		/// Returns an empty string for an id that has no config entry.
		/// </summary>
		public string GetZhanLi(int id)
		{
			var vo = GetHolyShieldVO(id);
			if (vo == null)
			{
				return string.Empty;
			}

			return GetZhanLi(vo);
		}

			public string GetZhanLi(HolyShieldVO vo)
			{
			   return vo.ZhanLi.ToString();
			}


			   /// <summary>
			   /// After this call sbr is null. StringClear checks for null, so calling Dispose
			   /// twice is harmless.
			   /// </summary>
			   public		void			Dispose()
			   { 
			       if (sbr != null)
			       {
			           StringClear();
			           sbr = null;
			       }
			       _Modal3DShow = null;
			       shieldResLoader = null;
			       _DefaultLayerName = string.Empty;
			   }


			/// <summary>
			/// 拿到护盾HP
			/// </summary>
			/// <param name="id"></param>
			/// <returns></returns>
			public static int GetHolyShieldHPMax(int id)
			{
				int ret = 0;
				
				HolyShieldVO vo = ConfigVO<HolyShieldVO>.Instance.GetData(id);
				if (vo != null)
					ret = (int)vo.ShieldHP;
				return ret;
			}
		}
