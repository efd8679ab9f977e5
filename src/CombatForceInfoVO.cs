/*
 * Holds one row of combat stat settings read from XML config, plus static accessors over a single
 * cached row. CopyFrom fills an integer key and 42 float fields, each from the XML attribute of
 * the same name, and the Occupation attribute feeds both ID and Occupation. The vo property loads
 * the first row of the config list once role data exists and keeps it in a static field. Each
 * static Rate property reads one float from that cached row and substitutes float.MaxValue when
 * the value is zero or negative, so a zero or negative configured value is never returned.
 */
using UnityEngine;
using Mellalia.Contract;
using Mellalia.Xml;

public class CombatForceInfoVO:TableVO
{
	/// <summary>
	/// Filled from the same Occupation attribute as the inherited ID, and it has no Rate accessor,
	/// unlike every float field below.
	/// </summary>
	public int Occupation;
	/// <summary>
	/// Every float field here is filled by CopyFrom from the attribute with its exact name, and
	/// each has a matching static property ending in Rate.
	/// </summary>
	public float LifeV;
	public float MagicV;
	public float MinDefenseV;
	public float MaxDefenseV;
	public float MinMDefenseV;
	public float MaxMDefenseV;
	public float MinAttackV;
	public float MaxAttackV;
	public float MinMAttackV;
	public float MaxMAttackV;
	public float MinDAttackV;
	public float MaxDAttackV;
	public float HitV;
	public float Dodge;
	public float AddAttackInjure;
	public float DecreaseInjureValue;
	public float LifeSteal;
	public float AddAttack;
	public float AddDefense;
	public float ElementMinAttackV;
	public float ElementMaxAttackV;
	public float EarthMinDefenseV;
	public float EarthMaxDefenseV;
	public float EarthAdditionV;
	public float IceMinDefenseV;
	public float IceMaxDefenseV;
	public float IceAdditionV;
	public float FireMinDefenseV;
	public float FireMaxDefenseV;
	public float FireAdditionV;
	public float FatalAttackDamp;
	public float IgnoreDefensePercent;
	public float DoubleAttackDamp;
	public float IgnoreDefenseRate;
	public float InjurePenetrationPercent;
	public float FatalAttack;
	public float FatalAddition;
	public float FatalInjurePercent;
	public float IgnoreDefenseValue;
	public float DeFatalAttack;
	public float FatalDecreaseInjure;
	public float FatalAbsorb;
	/// <summary>
	/// Each call below passes a different field by ref and writes only that field, so the order of
	/// the calls does not change the result.
	/// </summary>
	public override void CopyFrom(XElement xml)
	{
		// ID comes from the Occupation attribute rather than an ID attribute, so the row key is
		// the occupation value.
		xml.ParseInt("Occupation", ref this.ID);
		xml.ParseInt("Occupation", ref this.Occupation);
		xml.ParseFloat("FatalAttack", ref this.FatalAttack);
		xml.ParseFloat("IgnoreDefenseRate", ref this.IgnoreDefenseRate);
		xml.ParseFloat("FatalAttackDamp", ref this.FatalAttackDamp);
		xml.ParseFloat("IgnoreDefensePercent", ref this.IgnoreDefensePercent);
		xml.ParseFloat("InjurePenetrationPercent", ref this.InjurePenetrationPercent);
		xml.ParseFloat("DoubleAttackDamp", ref this.DoubleAttackDamp);
		xml.ParseFloat("FatalAddition", ref this.FatalAddition);
		xml.ParseFloat("FatalInjurePercent", ref this.FatalInjurePercent);
		xml.ParseFloat("IgnoreDefenseValue", ref this.IgnoreDefenseValue);
		xml.ParseFloat("DeFatalAttack", ref this.DeFatalAttack);
		xml.ParseFloat("FatalDecreaseInjure", ref this.FatalDecreaseInjure);
		xml.ParseFloat("FatalAbsorb", ref this.FatalAbsorb);
		xml.ParseFloat("LifeV", ref this.LifeV);
		xml.ParseFloat("MagicV", ref this.MagicV);
		xml.ParseFloat("MinDefenseV", ref this.MinDefenseV);
		xml.ParseFloat("MaxDefenseV", ref this.MaxDefenseV);
		xml.ParseFloat("MinMDefenseV", ref this.MinMDefenseV);
		xml.ParseFloat("MaxMDefenseV", ref this.MaxMDefenseV);
		xml.ParseFloat("MinAttackV", ref this.MinAttackV);
		xml.ParseFloat("MaxAttackV", ref this.MaxAttackV);
		xml.ParseFloat("MinMAttackV", ref this.MinMAttackV);
		xml.ParseFloat("MaxMAttackV", ref this.MaxMAttackV);
		xml.ParseFloat("MinDAttackV", ref this.MinDAttackV);
		xml.ParseFloat("MaxDAttackV", ref this.MaxDAttackV);
		xml.ParseFloat("HitV", ref this.HitV);
		xml.ParseFloat("Dodge", ref this.Dodge);
		xml.ParseFloat("AddAttackInjure", ref this.AddAttackInjure);
		xml.ParseFloat("DecreaseInjureValue", ref this.DecreaseInjureValue);
		xml.ParseFloat("LifeSteal", ref this.LifeSteal);
		xml.ParseFloat("AddAttack", ref this.AddAttack);
		xml.ParseFloat("AddDefense", ref this.AddDefense);
		xml.ParseFloat("ElementMinAttackV", ref this.ElementMinAttackV);
		xml.ParseFloat("ElementMaxAttackV", ref this.ElementMaxAttackV);
		xml.ParseFloat("EarthMinDefenseV", ref this.EarthMinDefenseV);
		xml.ParseFloat("EarthMaxDefenseV", ref this.EarthMaxDefenseV);
		xml.ParseFloat("EarthAdditionV", ref this.EarthAdditionV);
		xml.ParseFloat("IceMinDefenseV", ref this.IceMinDefenseV);
		xml.ParseFloat("IceMaxDefenseV", ref this.IceMaxDefenseV);
		xml.ParseFloat("IceAdditionV", ref this.IceAdditionV);
		xml.ParseFloat("FireMinDefenseV", ref this.FireMinDefenseV);
		xml.ParseFloat("FireMaxDefenseV", ref this.FireMaxDefenseV);
		xml.ParseFloat("FireAdditionV", ref this.FireAdditionV);
	}

	/// <summary>
	/// Shared cache behind every Rate property; because it is static, one row serves the whole
	/// class rather than each instance.
	/// </summary>
	private static CombatForceInfoVO _vo;
	public static CombatForceInfoVO vo
	{
		get
		{
			// The config list is consulted only while the cache is empty.
			if (_vo == null)
			{
				// Returns null without caching when role data is absent, so a later read after
				// role data is set still performs the load.
				if (AldaRix.GameEngine.Logic.Global.Data.roleData == null)
					return null;

				// Only the first entry of the config list is taken here, whatever occupation it
				// holds.
				_vo = ConfigVO<CombatForceInfoVO>.Instance.GetDataList()[0];
			}
			return _vo;
		}

		set
		{
			// Lets a caller replace the cached row; assigning null makes the next get reload it
			// from the config list once role data exists.
			_vo = value;
		}
	}

	/// <summary>
	/// Each Rate property dereferences vo, so it needs vo to be non-null, which means role data
	/// must exist before the first read.
	/// </summary>
	public static float FatalAttackDampRate
	{
		get
		{
			// Example: a FatalAttackDamp of 0.5 returns 0.5, while 0 or -1 returns float.MaxValue,
			// so no caller receives zero or a negative number.
			return (vo.FatalAttackDamp <= 0)?float.MaxValue:vo.FatalAttackDamp;
		}
	}

	public static float IgnoreDefensePercentRate
	{
		get
		{
			return (vo.IgnoreDefensePercent <= 0)?float.MaxValue:vo.IgnoreDefensePercent;
		}
	}

	public static float DoubleAttackDampRate
	{
		get
		{
			return (vo.DoubleAttackDamp <= 0)?float.MaxValue:vo.DoubleAttackDamp;
		}
	}

	/// <summary>
	/// Backed by the IgnoreDefenseRate field despite the shorter property name.
	/// </summary>
	public static float IgnoreDefensRate
	{
		get
		{
			return (vo.IgnoreDefenseRate <= 0)?float.MaxValue:vo.IgnoreDefenseRate;
		}
	}

	public static float InjurePenetrationPercentRate
	{
		get
		{
			return (vo.InjurePenetrationPercent <= 0)?float.MaxValue:vo.InjurePenetrationPercent;
		}
	}

	public static float FatalAttackRate
	{
		get
		{
			return (vo.FatalAttack <= 0)?float.MaxValue:vo.FatalAttack;
		}
	}

	public static float DeFatalAttackRate
	{
		get
		{
			return (vo.DeFatalAttack <= 0)?float.MaxValue:vo.DeFatalAttack;
		}
	}

	public static float FatalDecreaseInjureRate
	{
		get
		{
			return (vo.FatalDecreaseInjure <= 0)?float.MaxValue:vo.FatalDecreaseInjure;
		}
	}

	public static float FatalAbsorbRate
	{
		get
		{
			return (vo.FatalAbsorb <= 0)?float.MaxValue:vo.FatalAbsorb;
		}
	}

	public static float FatalInjurePercentRate
	{
		get
		{
			return (vo.FatalInjurePercent <= 0)?float.MaxValue:vo.FatalInjurePercent;
		}
	}

	public static float IgnoreDefenseValueRate
	{
		get
		{
			return (vo.IgnoreDefenseValue <= 0)?float.MaxValue:vo.IgnoreDefenseValue;
		}
	}

	public static float FatalAdditionRate
	{
		get
		{
			return (vo.FatalAddition <= 0) ? float.MaxValue : vo.FatalAddition;
		}
	}

	/// <summary>
	/// Example: a LifeV of 120 returns 120, and a LifeV of 0 returns float.MaxValue.
	/// </summary>
	public static float LifeVRate
	{
		get
		{
			return (vo.LifeV <= 0)?float.MaxValue:vo.LifeV;
		}
	}

	public static float MagicVRate
	{
		get
		{
			return (vo.MagicV <= 0)?float.MaxValue:vo.MagicV;
		}
	}

	/// <summary>
	/// Min and max pairs are checked independently, so a row with MinDefenseV 0 and MaxDefenseV 40
	/// yields float.MaxValue here but 40 from MaxDefenseVRate, leaving the min rate above the max.
	/// </summary>
	public static float MinDefenseVRate
	{
		get
		{
			return (vo.MinDefenseV <= 0)?float.MaxValue:vo.MinDefenseV;
		}
	}

	public static float MaxDefenseVRate
	{
		get
		{
			return (vo.MaxDefenseV <= 0)?float.MaxValue:vo.MaxDefenseV;
		}
	}

	public static float MinMDefenseVRate
	{
		get
		{
			return (vo.MinMDefenseV <= 0)?float.MaxValue:vo.MinMDefenseV;
		}
	}

	public static float MaxMDefenseVRate
	{
		get
		{
			return (vo.MaxMDefenseV <= 0)?float.MaxValue:vo.MaxMDefenseV;
		}
	}

	public static float MinAttackVRate
	{
		get
		{
			return (vo.MinAttackV <= 0)?float.MaxValue:vo.MinAttackV;
		}
	}

	public static float MaxAttackVRate
	{
		get
		{
			return (vo.MaxAttackV <= 0)?float.MaxValue:vo.MaxAttackV;
		}
	}

	public static float MinMAttackVRate
	{
		get
		{
			return (vo.MinMAttackV <= 0)?float.MaxValue:vo.MinMAttackV;
		}
	}

	public static float MaxMAttackVRate
	{
		get
		{
			return (vo.MaxMAttackV <= 0)?float.MaxValue:vo.MaxMAttackV;
		}
	}

	public static float MinDAttackVRate
	{
		get
		{
			return (vo.MinDAttackV <= 0)?float.MaxValue:vo.MinDAttackV;
		}
	}

	public static float MaxDAttackVRate
	{
		get
		{
			return (vo.MaxDAttackV <= 0)?float.MaxValue:vo.MaxDAttackV;
		}
	}

	/// <summary>
	/// The test is &lt;= 0, so a small positive HitV such as 0.01 passes through unchanged.
	/// </summary>
	public static float HitVRate
	{
		get
		{
			return (vo.HitV <= 0)? float.MaxValue : vo.HitV;
		}
	}

	public static float DodgeRate
	{
		get
		{
			return (vo.Dodge <= 0)? float.MaxValue : vo.Dodge;
		}
	}

	public static float AddAttackInjureRate
	{
		get
		{
			return (vo.AddAttackInjure <= 0) ? float.MaxValue : vo.AddAttackInjure;
		}
	}

	public static float DecreaseInjureValueRate
	{
		get
		{
			return (vo.DecreaseInjureValue <= 0) ? float.MaxValue : vo.DecreaseInjureValue;
		}
	}

	public static float LifeStealRate
	{
		get
		{
			return (vo.LifeSteal <= 0) ? float.MaxValue : vo.LifeSteal;
		}
	}

	public static float AddAttackRate
	{
		get
		{
			return (vo.AddAttack <= 0) ? float.MaxValue : vo.AddAttack;
		}
	}

	public static float AddDefenseRate
	{
		get
		{
			return (vo.AddDefense <= 0) ? float.MaxValue : vo.AddDefense;
		}
	}

	/// <summary>
	/// The element attack and per-element defense accessors below follow the same rule, and each
	/// reads vo afresh, so a row swapped through the vo setter is seen on the next read.
	/// </summary>
	public static float ElementMinAttackVRate
	{
		get
		{
			return (vo.ElementMinAttackV <= 0)? float.MaxValue:vo.ElementMinAttackV;
		}
	}

	public static float ElementMaxAttackVRate
	{
		get
		{
			return (vo.ElementMaxAttackV <= 0)? float.MaxValue:vo.ElementMaxAttackV;
		}
	}

	public static float EarthMinDefenseVRate
	{
		get
		{
			return (vo.EarthMinDefenseV <= 0)? float.MaxValue:vo.EarthMinDefenseV;
		}
	}

	public static float EarthMaxDefenseVRate
	{
		get
		{
			return (vo.EarthMaxDefenseV <= 0)? float.MaxValue:vo.EarthMaxDefenseV;
		}
	}

	public static float EarthAdditionVRate
	{
		get
		{
			return (vo.EarthAdditionV <= 0)? float.MaxValue:vo.EarthAdditionV;
		}
	}

	public static float IceMinDefenseVRate
	{
		get
		{
			return (vo.IceMinDefenseV <= 0)? float.MaxValue:vo.IceMinDefenseV;
		}
	}

	public static float IceMaxDefenseVRate
	{
		get
		{
			return (vo.IceMaxDefenseV <= 0)? float.MaxValue:vo.IceMaxDefenseV;
		}
	}

	public static float IceAdditionVRate
	{
		get
		{
			return (vo.IceAdditionV <= 0)? float.MaxValue:vo.IceAdditionV;
		}
	}

	public static float FireMinDefenseVRate
	{
		get
		{
			return (vo.FireMinDefenseV <= 0)? float.MaxValue:vo.FireMinDefenseV;
		}
	}

	public static float FireMaxDefenseVRate
	{
		get
		{
			return (vo.FireMaxDefenseV <= 0)? float.MaxValue:vo.FireMaxDefenseV;
		}
	}

	/// <summary>
	/// A new float field gets no fallback unless a property of this form is added, and no value
	/// unless CopyFrom parses it.
	/// </summary>
	public static float FireAdditionVRate
	{
		get
		{
			return (vo.FireAdditionV <= 0)? float.MaxValue:vo.FireAdditionV;
		}
	}

}
