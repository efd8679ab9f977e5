/*
 * Reads mount level-up table rows and turns them into attribute comparison data for display.
 * CopyFrom fills one row from XML and widens the static rank bounds, and the lookups scan every
 * row held by ConfigVO for a given rank and star. GetMountPropsList pairs the current row with the
 * next one, which is the next star or, after star 10, star 0 of the next rank. It builds one
 * MountAttributeData per positive stat, then folds that list into the equipment-level attributes
 * from MountEquipLevelVO with AddValue. GetMountAttributeData uses the same pairing but returns a
 * single attribute, and SkinAttrAdd hands a list to the active skin's row.
 */
using UnityEngine;
using Mellalia.Contract;
using AldaRix.GameEngine.Logic;
using AldaRix.Common;


/// <summary>
/// One row of the level-up table keyed by ID. Rank and Star locate the row, the Min/Max pairs hold
/// stat ranges and the single-value fields hold flat stats.
/// </summary>
public class MountLevelUpVO : TableVO
{
	public int Rank;
	public int Star;
	public int LevelUpExp;
	public int GoodExp;
	public int ZuanShiExp;
	public string NeedGoods;
	public int NeedJinBi;
	public int NeedZuanShi;
	public float LuckyRate;
	public float ZSLuckyRate;
	public int MinAttackV;
	public int MaxAttackV;
	public int MinMAttackV;
	public int MaxMAttackV;
	public int MinDefenseV;
	public int MaxDefenseV;
	public int MinMDefenseV;
	public int MaxMDefenseV;
	public int HitV;
	public int Dodge;
	public int MaxLifeV;
	public int MountsCD;
    public int EffectTime;
    public int Zhanli;
	/// <summary>
	/// Track the highest and lowest Rank seen by CopyFrom across all rows. Both start at 1, so
	/// MinRank only moves if some row has a rank below 1, and MaxRank stays 1 if every row is rank
	/// 0 or 1.
	/// </summary>
	public static int MaxRank = 1;
	public static int MinRank = 1;

	public override void CopyFrom(Mellalia.Xml.XElement xml)
	{
		xml.ParseInt("ID", ref this.ID);
		xml.ParseInt("Rank", ref this.Rank);
		xml.ParseInt("Star", ref this.Star);
		xml.ParseInt("LevelUpExp", ref this.LevelUpExp);
		xml.ParseInt("GoodExp", ref this.GoodExp);
		xml.ParseInt("ZuanShiExp", ref this.ZuanShiExp);
		xml.ParseStr("NeedGoods", ref this.NeedGoods);
		xml.ParseInt("NeedJinBi", ref this.NeedJinBi);
		xml.ParseInt("NeedZuanShi", ref this.NeedZuanShi);
		xml.ParseFloat("LuckyRate", ref this.LuckyRate);
		xml.ParseFloat("ZSLuckyRate", ref this.ZSLuckyRate);
		xml.ParseInt("MinAttackV", ref this.MinAttackV);
		xml.ParseInt("MaxAttackV", ref this.MaxAttackV);
		xml.ParseInt("MinMAttackV", ref this.MinMAttackV);
		xml.ParseInt("MaxMAttackV", ref this.MaxMAttackV);
		xml.ParseInt("MinDefenseV", ref this.MinDefenseV);
		xml.ParseInt("MaxDefenseV", ref this.MaxDefenseV);
		xml.ParseInt("MinMDefenseV", ref this.MinMDefenseV);
		xml.ParseInt("MaxMDefenseV", ref this.MaxMDefenseV);
		xml.ParseInt("HitV", ref this.HitV);
		xml.ParseInt("Dodge", ref this.Dodge);
		xml.ParseInt("MaxLifeV", ref this.MaxLifeV);
		xml.ParseInt("MountsCD", ref this.MountsCD);
        xml.ParseInt("EffectTime", ref this.EffectTime);
        xml.ParseInt("Zhanli", ref this.Zhanli);
        // Runs after Rank is parsed. Each loaded row can only raise MaxRank or lower MinRank,
        // never the reverse.
        if (this.Rank > MountLevelUpVO.MaxRank)
        {
            MountLevelUpVO.MaxRank = this.Rank;
        }
        if (this.Rank < MountLevelUpVO.MinRank)
        {
            MountLevelUpVO.MinRank = this.Rank;
        }
	}

	/// <summary>
	/// Enumerator over the whole table as loaded in ConfigVO; the lookups below walk it linearly.
	/// </summary>
	public static DictionaryView<int, MountLevelUpVO>.Enumerator GetEnumerator()
	{
		DictionaryView<int, MountLevelUpVO> vos = ConfigVO<MountLevelUpVO>.Instance.GetData();
		return vos.GetEnumerator();
	}

	//根据Rank,Star值获取vo
	public static MountLevelUpVO GetMountItemVOByRankAndStar(int rank, int star)
	{
		// Returns the first row in enumeration order with this rank and star, or null when no row
		// matches. Null rows are skipped.
		MountLevelUpVO vo = null;
		DictionaryView<int, MountLevelUpVO>.Enumerator enumerator = MountLevelUpVO.GetEnumerator();
		while (enumerator.MoveNext())
		{
			MountLevelUpVO item = enumerator.Current.Value;
			if (item != null && item.Rank == rank && item.Star == star)
			{
				vo = item;
				break;
			}
		}
		return vo;
	}

	//根据Rank,Star值获取下一级vo
	public static MountLevelUpVO GetNextMountItemVOByRankAndStar(int rank, int star)
	{
		// Each row is tested first for the same rank with star + 1, then for rank + 1 with any
		// star, and the loop stops at the first row that passes either test. The result therefore
		// depends on enumeration order: for rank 2 star 4, a rank-3 row met before rank 2 star 5
		// is the one returned. Returns null when neither kind of row exists.
		MountLevelUpVO vo = null;
		DictionaryView<int, MountLevelUpVO>.Enumerator enumerator = MountLevelUpVO.GetEnumerator();
		while (enumerator.MoveNext())
		{
			MountLevelUpVO item = enumerator.Current.Value;
			if (item != null)
			{
				//处理升星
				if (item.Rank == rank && item.Star == (star + 1))
				{
					vo = item;
					break;
				}

				//处理升阶
				if (item.Rank == (rank + 1))
				{
					vo = item;
					break;
				}
			}
		}
		return vo;
	}
	
	//获取列表属性
	public static DictionaryView<int,MountAttributeData> GetMountPropsList(int rank, int star)
	{
		// Uses the level stored in the player's mount data. Returns null, not an empty list, when
		// Global.Data, roleData or mountsDataV2 is missing.
		if(Global.Data != null && Global.Data.roleData != null && Global.Data.roleData.mountsDataV2 != null)
		{
			return GetMountPropsList(rank,star,Global.Data.roleData.mountsDataV2.Level);
		}
		return null;
	}

	//获取列表属性
	public static DictionaryView<int,MountAttributeData> GetMountPropsList(int rank, int star,int level)
	{
		// Without a row for the current rank and star there is nothing to compare, so the caller
		// gets null.
		MountLevelUpVO vo = MountLevelUpVO.GetMountItemVOByRankAndStar(rank, star);
		if (vo == null)
		{
			return null;
		}
		MountLevelUpVO newVo = null;
		// Star 10 is treated as the last star of a rank: rank 2 star 10 compares with rank 3 star
		// 0, while rank 2 star 4 compares with rank 2 star 5. When no such row exists, newVo stays
		// null and every listed attribute gets null newAttr and nextAttr.
		if (star >= 10)
		{
			newVo = MountLevelUpVO.GetMountItemVOByRankAndStar((rank + 1), 0);
		}
		else
		{
			newVo = MountLevelUpVO.GetMountItemVOByRankAndStar(rank, (star + 1));
		}

		RoleTipVO roleTip = null;
		// Keyed by the RoleTipVO id of each stat. A stat whose tip is not found gets id 0, so a
		// later such stat replaces an earlier one under key 0.
		DictionaryView<int, MountAttributeData> list = new DictionaryView<int, MountAttributeData>();
		MountAttributeData data = null;
			
		// Without role data no stats are added, and the method goes on with an empty list.
		if (Global.Data != null && Global.Data.roleData != null)
		{
			int ct = Global.Data.roleData.Occupation;
			// Occupation decides which attack is shown: 0 and 2 use the physical pair, 1 and 3 use
			// the magic pair, and any other value shows no attack.
			switch (ct)
			{
						case 0:
						case 2:
							// A stat is listed only when both current bounds are positive.
							// Example: current 100-150 and next 120-180 give oldAttr from 100 and
							// 150, newAttr from 120 and 180, and nextAttr from the differences 20
							// and 30.
							if (vo.MinAttackV > 0 && vo.MaxAttackV > 0)
							{		
								roleTip = RoleTipVO.GetVoByZiDuan("MaxAttack");	
								data = new MountAttributeData();
								data.id = (roleTip == null ? 0 : roleTip.ID);
								data.name = Global.GetLang(Localization.Get("STR_WULIATTACK"));
								data.oldAttr = TMTools.GetString(vo.MinAttackV,"-",vo.MaxAttackV);
				
								// The preview depends on the minimum alone rising. If the minimum
								// does not rise, newAttr and nextAttr are null even when the
								// maximum rises.
								if (newVo != null && newVo.MinAttackV > vo.MinAttackV)
								{
									data.newAttr = TMTools.GetString(newVo.MinAttackV,"-",newVo.MaxAttackV);
									data.nextAttr = TMTools.GetString((newVo.MinAttackV - vo.MinAttackV),"-",(newVo.MaxAttackV - vo.MaxAttackV));
								}
								else
								{
									data.newAttr = null;
									data.nextAttr = null;
								}

								// Overwrites instead of calling Add, so a repeated id cannot
								// throw.
								if (list.ContainsKey(data.id))
								{
									list[data.id] = data;
								}
								else
								{
									list.Add(data.id,data);
								}
							}
							break;
						case 1:
						case 3:
							if (vo.MinMAttackV > 0 && vo.MaxMAttackV > 0)
							{
								roleTip = RoleTipVO.GetVoByZiDuan("MaxMAttack");	
								data = new MountAttributeData();
								data.id = (roleTip == null ? 0 : roleTip.ID);
								data.name = Global.GetLang(Localization.Get("STR_MOFAATTACK"));
								data.oldAttr = TMTools.GetString(vo.MinMAttackV,"-",vo.MaxMAttackV);
				
								if (newVo != null && newVo.MinMAttackV > vo.MinMAttackV)
								{
									data.newAttr = TMTools.GetString(newVo.MinMAttackV,"-",newVo.MaxMAttackV);
									data.nextAttr = TMTools.GetString((newVo.MinMAttackV - vo.MinMAttackV),"-",(newVo.MaxMAttackV - vo.MaxMAttackV));
								}
								else
								{
									data.newAttr = null;
									data.nextAttr = null;
								}

								if (list.ContainsKey(data.id))
								{
									list[data.id] = data;
								}
								else
								{
									list.Add(data.id,data);
								}
							}
							break;
						default:
							break;
			}
			
			// Defense, magic defense, hit, dodge and life are handled the same way whatever the
			// occupation. Defense and magic defense need both bounds positive.
			if (vo.MinDefenseV > 0 && vo.MaxDefenseV > 0)
			{
				//防御
				roleTip = RoleTipVO.GetVoByZiDuan("MaxDefense");	
				data = new MountAttributeData();
				data.id = (roleTip == null ? 0 : roleTip.ID);
				data.name = Global.GetLang(Localization.Get("STR_WULIFANGYU"));//"强化物防"
				data.oldAttr = TMTools.GetString(vo.MinDefenseV,"-",vo.MaxDefenseV);
				
				if (newVo != null && newVo.MinDefenseV > vo.MinDefenseV)
				{
					data.newAttr = TMTools.GetString(newVo.MinDefenseV,"-",newVo.MaxDefenseV);
					data.nextAttr = TMTools.GetString((newVo.MinDefenseV - vo.MinDefenseV),"-",(newVo.MaxDefenseV - vo.MaxDefenseV));
				}
				else
				{
					data.newAttr = null;
					data.nextAttr = null;
				}

				if (list.ContainsKey(data.id))
				{
					list[data.id] = data;
				}
				else
				{
					list.Add(data.id,data);
				}
			}
			
			if (vo.MinMDefenseV > 0 && vo.MaxMDefenseV > 0)
			{
				//魔防
				roleTip = RoleTipVO.GetVoByZiDuan("MaxMDefense");	
				data = new MountAttributeData();
				data.id = (roleTip == null ? 0 : roleTip.ID);
				data.name = Global.GetLang(Localization.Get("STR_MOFAFANGYU"));//"强化魔防"
				data.oldAttr = TMTools.GetString(vo.MinMDefenseV,"-",vo.MaxMDefenseV);
				
				if (newVo != null && newVo.MinMDefenseV > vo.MinMDefenseV)
				{
					data.newAttr = TMTools.GetString(newVo.MinMDefenseV,"-",newVo.MaxMDefenseV);
					data.nextAttr = TMTools.GetString((newVo.MinMDefenseV - vo.MinMDefenseV),"-",(newVo.MaxMDefenseV - vo.MaxMDefenseV));
				}
				else
				{
					data.newAttr = null;
					data.nextAttr = null;
				}

				if (list.ContainsKey(data.id))
				{
					list[data.id] = data;
				}
				else
				{
					list.Add(data.id,data);
				}
			}
			// Single-value stats only need to be positive to be listed. A rise of HitV from 40 to
			// 55 gives newAttr "55" and nextAttr "15".
			if (vo.HitV > 0)
			{
				//命中
				roleTip = RoleTipVO.GetVoByZiDuan("HitV");	
				data = new MountAttributeData();
				data.id = (roleTip == null ? 0 : roleTip.ID);
				data.name = Global.GetLang(Localization.Get("STR_MOUNT_MINGZHONG"));//"当前命中"
				data.oldAttr = vo.HitV.ToString();
				
				if (newVo != null && newVo.HitV > vo.HitV)
				{
					data.newAttr = newVo.HitV.ToString();
					data.nextAttr = (newVo.HitV - vo.HitV).ToString();
				}
				else
				{
					data.newAttr = null;
					data.nextAttr = null;
				}

				if (list.ContainsKey(data.id))
				{
					list[data.id] = data;
				}
				else
				{
					list.Add(data.id,data);
				}
			}
			
			if (vo.Dodge > 0)
			{
				//闪避
				roleTip = RoleTipVO.GetVoByZiDuan("Dodge");	
				data = new MountAttributeData();
				data.id = (roleTip == null ? 0 : roleTip.ID);
				data.name = Global.GetLang(Localization.Get("STR_MOUNT_SHANBI"));//"闪避"
				data.oldAttr = vo.Dodge.ToString();
				
				if (newVo != null && newVo.Dodge > vo.Dodge)
				{
					data.newAttr = newVo.Dodge.ToString();
					data.nextAttr = (newVo.Dodge - vo.Dodge).ToString();
				}
				else
				{
					data.newAttr = null;
					data.nextAttr = null;
				}

				if (list.ContainsKey(data.id))
				{
					list[data.id] = data;
				}
				else
				{
					list.Add(data.id,data);
				}
			}

			if (vo.MaxLifeV > 0)
			{
				//生命
				roleTip = RoleTipVO.GetVoByZiDuan("MaxLifeV");	
				data = new MountAttributeData();
				data.id = (roleTip == null ? 0 : roleTip.ID);
				data.name = Global.GetLang(Localization.Get("STR_SHENGMINGSHANGXIAN"));//"生命上限"
				data.oldAttr = vo.MaxLifeV.ToString();
				
				if (newVo != null && newVo.MaxLifeV > vo.MaxLifeV)
				{
					data.newAttr = newVo.MaxLifeV.ToString();
					data.nextAttr = (newVo.MaxLifeV - vo.MaxLifeV).ToString();
				}
				else
				{
					data.newAttr = null;
					data.nextAttr = null;
				}

				if (list.ContainsKey(data.id))
				{
					list[data.id] = data;
				}
				else
				{
					list.Add(data.id,data);
				}
			}
		}

		// Equipment-level attributes for the given level. When they are present they become the
		// returned collection, and the mount stats built above are merged into them.
		DictionaryView<int,MountAttributeData> fz = MountEquipLevelVO.GetProperty(level);
		if(fz != null)
		{
			DictionaryView<int,MountAttributeData> listN = new DictionaryView<int, MountAttributeData>();
			
			DictionaryView<int, MountAttributeData>.Enumerator enumerator = list.GetEnumerator();
			while (enumerator.MoveNext())
			{
				int id = enumerator.Current.Key;
				MountAttributeData item = enumerator.Current.Value;
				// Ids 7-8, 9-10, 3-4 and 5-6 are folded into the fz entries 95, 96, 98 and 99 when
				// those keys exist. Otherwise a stat merges with the fz entry that has its own id.
				// Merging sums oldAttr, newAttr and nextAttr with AddValue, writing into the
				// MountAttributeData objects held by fz.
				if(id >= 7 && id <= 8 && fz.ContainsKey(95))
				{
					MountAttributeData tD = fz[95];
					
					tD.oldAttr = MountAttributeData.AddValue(tD.oldAttr,item.oldAttr);
					tD.newAttr = MountAttributeData.AddValue(tD.newAttr,item.newAttr);
					tD.nextAttr = MountAttributeData.AddValue(tD.nextAttr,item.nextAttr);
				}else if(id >= 9 && id <= 10 && fz.ContainsKey(96))
				{
					MountAttributeData tD = fz[96];
					
					tD.oldAttr = MountAttributeData.AddValue(tD.oldAttr,item.oldAttr);
					tD.newAttr = MountAttributeData.AddValue(tD.newAttr,item.newAttr);
					tD.nextAttr = MountAttributeData.AddValue(tD.nextAttr,item.nextAttr);
				}else if(id >= 3 && id <= 4 && fz.ContainsKey(98))
				{
					MountAttributeData tD = fz[98];
					
					tD.oldAttr = MountAttributeData.AddValue(tD.oldAttr,item.oldAttr);
					tD.newAttr = MountAttributeData.AddValue(tD.newAttr,item.newAttr);
					tD.nextAttr = MountAttributeData.AddValue(tD.nextAttr,item.nextAttr);
				}else if(id >= 5 && id <= 6 && fz.ContainsKey(99))
				{
					MountAttributeData tD = fz[99];
					
					tD.oldAttr = MountAttributeData.AddValue(tD.oldAttr,item.oldAttr);
					tD.newAttr = MountAttributeData.AddValue(tD.newAttr,item.newAttr);
					tD.nextAttr = MountAttributeData.AddValue(tD.nextAttr,item.nextAttr);
				}else if(fz.ContainsKey(id))
				{
					MountAttributeData tD = fz[id];
					
					tD.oldAttr = MountAttributeData.AddValue(tD.oldAttr,item.oldAttr);
					tD.newAttr = MountAttributeData.AddValue(tD.newAttr,item.newAttr);
					tD.nextAttr = MountAttributeData.AddValue(tD.nextAttr,item.nextAttr);
				}else 
				{
					// Stats with no counterpart in fz are staged here and added to fz in the
					// second pass.
					if(!listN.ContainsKey(id))
					{
						listN.Add(id,item);
					}
				}
			}
			enumerator.Dispose();
			
			
			DictionaryView<int, MountAttributeData>.Enumerator enumeratorN = listN.GetEnumerator();
			while (enumeratorN.MoveNext())
			{
				int id = enumeratorN.Current.Key;
				MountAttributeData item = enumeratorN.Current.Value;
				// Skips ids that fz already holds, so Add cannot throw. The list's own entry
				// object is placed into fz.
				if(!fz.ContainsKey(id))
				{
					fz.Add(id,item);
				}
			}
			enumeratorN.Dispose();
			listN = null;
			
			return fz;
		}
		
		// Without equipment-level data the plain mount list is returned, which may be empty.
		return list;
	}
	
	//皮肤
	public static void SkinAttrAdd(ref DictionaryView<int,MountAttributeData> nameList)
	{
		// Only acts when a skin id greater than 0 is in use and its DuiHuanMountsVO row exists. In
		// that case nameList is passed to that row's GetUseSkinAdd; otherwise it is left as it is.
		DuiHuanMountsVO skinVo = null;
		if(Global.Data != null
			&& Global.Data.roleData != null
			&& Global.Data.roleData.mountsDataV2 != null
			&& Global.Data.roleData.mountsDataV2.UsingSkinID > 0)
		{
			//检查皮肤配置表
			skinVo = ConfigVO<DuiHuanMountsVO>.Instance.GetData(Global.Data.roleData.mountsDataV2.UsingSkinID);
			if(skinVo != null){
				skinVo.GetUseSkinAdd(ref nameList);
			}
		}
	}
			
	//获取坐骑属性
	public static MountAttributeData GetMountAttributeData(int rank, int star)
	{
		// Builds at most one attribute. Each qualifying block below replaces data, so the result
		// is the last qualifying stat in the order attack, defense, magic defense, hit, dodge,
		// life. If both hit and life rise, life is returned.
		MountAttributeData data = null;
		MountLevelUpVO vo = MountLevelUpVO.GetMountItemVOByRankAndStar(rank, star);
		if (vo == null)
		{
			return null;
		}
		MountLevelUpVO newVo = null;

		if (star >= 10)
		{
			newVo = MountLevelUpVO.GetMountItemVOByRankAndStar((rank + 1), 0);
		}
		else
		{
			newVo = MountLevelUpVO.GetMountItemVOByRankAndStar(rank, (star + 1));
		}

		// Unlike GetMountPropsList, a missing next row returns null, because every stat here needs
		// an increase.
		if (newVo == null)
		{
			return null;
		}

		RoleTipVO roleTip = null;

		// With no role data the method returns null after passing the row checks.
		if (Global.Data != null && Global.Data.roleData != null)
		{
			int ct = Global.Data.roleData.Occupation;
			switch (ct)
			{
				case 0:
				case 2:
					// Requires both bounds to be positive now and both to be strictly higher in
					// the next row. For example, 100-150 to 120-180 qualifies, but 100-150 to
					// 120-150 does not.
					if (vo.MinAttackV > 0 && vo.MaxAttackV > 0 && newVo.MinAttackV > vo.MinAttackV && newVo.MaxAttackV > vo.MaxAttackV)
					{
						//攻击
						roleTip = RoleTipVO.GetVoByZiDuan("MaxAttack");	
						data = new MountAttributeData();
						data.id = (roleTip == null ? 0 : roleTip.ID);
						data.name = Global.GetLang(Localization.Get("STR_WULIATTACK"));//"强化物攻"
						data.oldAttr = TMTools.GetString(vo.MinAttackV,"-",vo.MaxAttackV);

						if (newVo != null && newVo.MinAttackV > vo.MinAttackV)
						{
							data.newAttr = TMTools.GetString(newVo.MinAttackV,"-",newVo.MaxAttackV);
							data.nextAttr = TMTools.GetString((newVo.MinAttackV - vo.MinAttackV),"-",(newVo.MaxAttackV - vo.MaxAttackV));
						}
						else
						{
							data.newAttr = null;
							data.nextAttr = null;
						}
					}
					break;
				case 1:
				case 3:
					if (vo.MinMAttackV > 0 && vo.MaxMAttackV > 0 && newVo.MinMAttackV > vo.MinMAttackV && newVo.MaxMAttackV > vo.MaxMAttackV)
					{
						//攻击
						roleTip = RoleTipVO.GetVoByZiDuan("MaxMAttack");	
						data = new MountAttributeData();
						data.id = (roleTip == null ? 0 : roleTip.ID);
						data.name = Global.GetLang(Localization.Get("STR_MOFAATTACK"));
						data.oldAttr = TMTools.GetString(vo.MinMAttackV,"-",vo.MaxMAttackV);

						if (newVo != null && newVo.MinMAttackV > vo.MinMAttackV)
						{
							data.newAttr = TMTools.GetString(newVo.MinMAttackV,"-",newVo.MaxMAttackV);
							data.nextAttr = TMTools.GetString((newVo.MinMAttackV - vo.MinMAttackV),"-",(newVo.MaxMAttackV - vo.MaxMAttackV));
						}
						else
						{
							data.newAttr = null;
							data.nextAttr = null;
						}
					}
					break;
				default:
					break;
			}

			// Defense and magic defense both use the STR_MOUNT_ALLDEFANCE label. When both rise,
			// the magic defense entry replaces the defense one.
			if (vo.MinDefenseV > 0 && vo.MaxDefenseV > 0 && newVo.MinDefenseV > vo.MinDefenseV && newVo.MaxDefenseV > vo.MaxDefenseV)
			{
				//防御
				roleTip = RoleTipVO.GetVoByZiDuan("MaxDefense");	
				data = new MountAttributeData();
				data.id = (roleTip == null ? 0 : roleTip.ID);
				data.name = Global.GetLang(Localization.Get("STR_MOUNT_ALLDEFANCE"));//"全身护甲"
				data.oldAttr = TMTools.GetString(vo.MinDefenseV,"-",vo.MaxDefenseV);

				if (newVo != null && newVo.MinDefenseV > vo.MinDefenseV)
				{
					data.newAttr = TMTools.GetString(newVo.MinDefenseV,"-",newVo.MaxDefenseV);
					data.nextAttr = TMTools.GetString((newVo.MinDefenseV - vo.MinDefenseV),"-",(newVo.MaxDefenseV - vo.MaxDefenseV));
				}
				else
				{
					data.newAttr = null;
					data.nextAttr = null;
				}
			}

			if (vo.MinMDefenseV > 0 && vo.MaxMDefenseV > 0 && newVo.MinMDefenseV > vo.MinMDefenseV && newVo.MaxMDefenseV > vo.MaxMDefenseV)
			{
				//魔防
				roleTip = RoleTipVO.GetVoByZiDuan("MaxMDefense");	
				data = new MountAttributeData();
				data.id = (roleTip == null ? 0 : roleTip.ID);
				data.name = Global.GetLang(Localization.Get("STR_MOUNT_ALLDEFANCE"));//"全身护甲" 
				data.oldAttr = TMTools.GetString(vo.MinMDefenseV,"-",vo.MaxMDefenseV);

				if (newVo != null && newVo.MinMDefenseV > vo.MinMDefenseV)
				{
					data.newAttr = TMTools.GetString(newVo.MinMDefenseV,"-",newVo.MaxMDefenseV);
					data.nextAttr = TMTools.GetString((newVo.MinMDefenseV - vo.MinMDefenseV),"-",(newVo.MaxMDefenseV - vo.MaxMDefenseV));
				}
				else
				{
					data.newAttr = null;
					data.nextAttr = null;
				}
			}

			// Single-value stats need a positive current value and a strict increase.
			if (vo.HitV > 0  && newVo.HitV > vo.HitV)
			{
				//命中
				roleTip = RoleTipVO.GetVoByZiDuan("HitV");	
				data = new MountAttributeData();
				data.id = (roleTip == null ? 0 : roleTip.ID);
				data.name = Global.GetLang(Localization.Get("STR_MOUNT_MINGZHONG"));//"当前命中"
				data.oldAttr = vo.HitV.ToString();

				if (newVo != null && newVo.HitV > vo.HitV)
				{
					data.newAttr = newVo.HitV.ToString();
					data.nextAttr = (newVo.HitV - vo.HitV).ToString();
				}
				else
				{
					data.newAttr = null;
					data.nextAttr = null;
				}
			}

			if (vo.Dodge > 0 && newVo.Dodge > vo.Dodge)
			{
				//闪避
				roleTip = RoleTipVO.GetVoByZiDuan("Dodge");	
				data = new MountAttributeData();
				data.id = (roleTip == null ? 0 : roleTip.ID);
				data.name = Global.GetLang(Localization.Get("STR_MOUNT_SHANBI"));//"闪避"
				data.oldAttr = vo.Dodge.ToString();

				if (newVo != null && newVo.Dodge > vo.Dodge)
				{
					data.newAttr = newVo.Dodge.ToString();
					data.nextAttr = (newVo.Dodge - vo.Dodge).ToString();
				}
				else
				{
					data.newAttr = null;
					data.nextAttr = null;
				}
			}

			if (vo.MaxLifeV > 0 && newVo.MaxLifeV > vo.MaxLifeV)
			{
				//生命
				roleTip = RoleTipVO.GetVoByZiDuan("MaxLifeV");	
				data = new MountAttributeData();
				data.id = (roleTip == null ? 0 : roleTip.ID);
				data.name = Global.GetLang(Localization.Get("STR_SHENGMINGSHANGXIAN"));//"生命上限"
				data.oldAttr = vo.MaxLifeV.ToString();

				if (newVo != null && newVo.MaxLifeV > vo.MaxLifeV)
				{
					data.newAttr = newVo.MaxLifeV.ToString();
					data.nextAttr = (newVo.MaxLifeV - vo.MaxLifeV).ToString();
				}
				else
				{
					data.newAttr = null;
					data.nextAttr = null;
				}
			}
		}
		return data;
	}
}
