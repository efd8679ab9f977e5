/*
 * Stores a set of attribute values as public int and float fields. ParseAttr fills them from a
 * '|'-separated string of 'name,value' or 'name,min-max' entries. GetAttrList and GetAddAttrList
 * read them back as display name/text pairs: each min/max pair becomes one entry, and every other
 * nonzero field is found through a reflection cache that the constructors fill. CalacZhanLi
 * reduces selected fields to one integer rating using divisors from ConfigSomething. The + and -
 * operators combine two instances field by field into a new one.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class ParseAttribute
{
	/// <summary>
	/// Names of the fields that the list methods show only as merged min/max entries, so the
	/// reflection pass skips them. Being private, this set is not among the public fields in
	/// proArr. A new paired field must be added here as well as to the explicit checks in both list
	/// methods, or it will also be listed on its own.
	/// </summary>
	private HashSet<string> specialFields = new HashSet<string>
	{
		"MinDefense", "MaxDefense", "MinMDefense", "MaxMDefense",
		"MinAttack", "MaxAttack", "MinMAttack", "MaxMAttack",
		"ElementMinAttack", "ElementMaxAttack",
		"EarthMinDefense", "EarthMaxDefense",
		"IceMinDefense", "IceMaxDefense",
		"FireMinDefense", "FireMaxDefense"
	};

	public int MinDefense;

	public int MaxDefense;

	public int MinMDefense;

	public int MaxMDefense;

	public int Attack;

	public int Mattack;

	public int PhDefense;

	public int MaDefense;

	public int MP;

	public int MinAttack;

	public int MaxAttack;

	public int MinMAttack;

	public int MaxMAttack;

	public float IncreasePhyAttack;

	public float IncreaseMagAttack;

	public int MaxLifeV;

	public float MaxLifePercent;

	public float Lucky;

	public float HitV;

	public float Dodge;

	public float AddAttackInjurePercent;

	public float AddAttackInjure;

	public float IgnoreDefensePercent;

	public float DamageThornPercent;

	public float DamageThorn;

	public float FatalAttack;

	public float DoubleAttack;

	public float DecreaseInjurePercent;

	public float DecreaseInjureValue;

	public float IgnoreDefenseRate;

	public float IncreasePhyDefense;

	public float IncreaseMagDefense;

	public float LifeSteal;

	public float AddAttack;

	public float AddDefense;

	public float GenieAttack;

	public float DeLucky;

	public float DeFatalAttack;

	public float DeDoubleAttack;

	public float SD;

	public float MaxSDV;

	public float SDabsorb;

	public float IgnoreSD;

	public float SDAttack;

	public float SDSteal;

	public int ElementMinAttack;

	public int ElementMaxAttack;

	public int EarthMinDefense;

	public int EarthMaxDefense;

	public int EarthAddition;

	public int IceMinDefense;

	public int IceMaxDefense;

	public int IceAddition;

	public int FireMinDefense;

	public int FireMaxDefense;

	public int FireAddition;

	public float ElementAttack;

	public float EarthDefense;

	public float IceDefense;

	public float FireDefense;

	/// <summary>
	/// Shared by all instances: every public instance field of this class, looked up once by
	/// whichever constructor runs first. The list methods index it directly, so they depend on a
	/// constructor having run; object creation guarantees that.
	/// </summary>
	private static FieldInfo[] proArr = null;

	/// <summary>
	/// Fills the field cache if needed and then parses str. A null str throws from Split inside
	/// ParseAttr.
	/// </summary>
	public ParseAttribute(string str)
	{

		if (proArr == null)
		{
			Type t = typeof(ParseAttribute);
			proArr = t.GetFields(BindingFlags.Instance | BindingFlags.Public);
		}
		ParseAttr(str);
	}

	/// <summary>
	/// Leaves every field at zero. The operators use this constructor to build their results, so
	/// the cache is filled here too.
	/// </summary>
	public ParseAttribute()
	{

		if (proArr == null)
		{
			Type t = typeof(ParseAttribute);
			proArr = t.GetFields(BindingFlags.Instance | BindingFlags.Public);
		}
	}

	/// <summary>
	/// Builds display text keyed by attribute name. Example: MinAttack 10 and MaxAttack 20 give
	/// "Attack" → "10 - 20". A pair is shown only when its max is nonzero, so MinAttack 5 with
	/// MaxAttack 0 shows nothing, because the min field is in specialFields.
	/// </summary>
	public Dictionary<string, string> GetAttrList()
	{
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		// These merged keys ("Attack", "ElementAttack", "EarthDefense", …) share names with real
		// fields, so the ContainsKey check below stops those fields from overwriting them. When
		// the max is zero, the same-named field can still appear through the reflection pass.
		if (MaxAttack != 0)
		{
			dictionary["Attack"] = string.Format("{0} - {1}", MinAttack, MaxAttack);
		}
		if (MaxMAttack != 0)
		{
			dictionary["MAttack"] = string.Format("{0} - {1}", MinMAttack, MaxMAttack);
		}
		if (MaxDefense != 0)
		{
			dictionary["Defense"] = string.Format("{0} - {1}", MinDefense, MaxDefense);
		}
		if (MaxMDefense != 0)
		{
			dictionary["MDefense"] = string.Format("{0} - {1}", MinMDefense, MaxMDefense);
		}
		if (ElementMaxAttack != 0)
		{
			dictionary["ElementAttack"] = string.Format("{0} - {1}", ElementMinAttack, ElementMaxAttack);
		}
		if (EarthMaxDefense != 0)
		{
			dictionary["EarthDefense"] = string.Format("{0} - {1}", EarthMinDefense, EarthMaxDefense);
		}
		if (IceMaxDefense != 0)
		{
			dictionary["IceDefense"] = string.Format("{0} - {1}", IceMinDefense, IceMaxDefense);
		}
		if (FireMaxDefense != 0)
		{
			dictionary["FireDefense"] = string.Format("{0} - {1}", FireMinDefense, FireMaxDefense);
		}
		// Convert.ToSingle turns both int and float fields into floats, so an int such as MP = 7
		// is shown as "7". Entries come after the merged pairs, in the order GetFields returned
		// them.
		for (int i = 0; i < proArr.Length; i++)
		{
			object value = proArr[i].GetValue(this);
			float numericValue = Convert.ToSingle(value);
			// Zero-valued fields are left out, so an instance with all fields at zero yields an
			// empty dictionary.
			if (numericValue != 0f && !dictionary.ContainsKey(proArr[i].Name) && !specialFields.Contains(proArr[i].Name))
			{
				dictionary.Add(proArr[i].Name, numericValue.ToString());
			}
		}
		return dictionary;
	}

	/// <summary>
	/// Works the same as GetAttrList, but each pair shows only its max value. Example: MinAttack 10
	/// and MaxAttack 20 give "Attack" → "20", and the min is never shown.
	/// </summary>
	public Dictionary<string, string> GetAddAttrList()
	{
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		if (MaxAttack != 0)
		{
			dictionary["Attack"] = string.Format("{0}", MaxAttack);
		}
		if (MaxMAttack != 0)
		{
			dictionary["MAttack"] = string.Format("{0}", MaxMAttack);
		}
		if (MaxDefense != 0)
		{
			dictionary["Defense"] = string.Format("{0}", MaxDefense);
		}
		if (MaxMDefense != 0)
		{
			dictionary["MDefense"] = string.Format("{0}", MaxMDefense);
		}
		if (ElementMaxAttack != 0)
		{
			dictionary["ElementAttack"] = string.Format("{0}", ElementMaxAttack);
		}
		if (EarthMaxDefense != 0)
		{
			dictionary["EarthDefense"] = string.Format("{0}", EarthMaxDefense);
		}
		if (IceMaxDefense != 0)
		{
			dictionary["IceDefense"] = string.Format("{0}", IceMaxDefense);
		}
		if (FireMaxDefense != 0)
		{
			dictionary["FireDefense"] = string.Format("{0}", FireMaxDefense);
		}
		// This pass is the same as in GetAttrList: nonzero fields that are not merged keys and not
		// in specialFields, as float text.
		for (int i = 0; i < proArr.Length; i++)
		{
			object value = proArr[i].GetValue(this);
			float numericValue = Convert.ToSingle(value);
			if (numericValue != 0f && !dictionary.ContainsKey(proArr[i].Name) && !specialFields.Contains(proArr[i].Name))
			{
				dictionary.Add(proArr[i].Name, numericValue.ToString());
			}
		}
		return dictionary;
	}

	/// <summary>
	/// Adds to the current field values rather than clearing them first; an entry overwrites only
	/// the fields it names, and a later entry for the same name wins. Malformed integer ranges
	/// throw out of this method, while bad single values are logged and skipped.
	/// </summary>
	public void ParseAttr(string attrString)
	{
		// Example input "Attack,10-20|Lucky,0.5" gives two entries. An empty string gives one
		// empty entry, which reaches the else branch and logs two errors.
		string[] attrEntries = attrString.Split('|');
		string[] entryParts = null;
		for (int i = 0; i < attrEntries.Length; i++)
		{
			// Only the first two comma-separated parts are read; anything after a second comma is
			// ignored.
			entryParts = attrEntries[i].Split(',');
			// These eight names carry a "min-max" range that sets two int fields. int.Parse throws
			// on non-integer text, and a missing '-' or comma throws an index error. Because the
			// split is on '-', a negative bound cannot be written here.
			if (entryParts[0] == "ElementAttack")
			{
				entryParts = entryParts[1].Split('-');
				ElementMinAttack = int.Parse(entryParts[0]);
				ElementMaxAttack = int.Parse(entryParts[1]);
			}
			else if (entryParts[0] == "EarthDefense")
			{
				entryParts = entryParts[1].Split('-');
				EarthMinDefense = int.Parse(entryParts[0]);
				EarthMaxDefense = int.Parse(entryParts[1]);
			}
			else if (entryParts[0] == "IceDefense")
			{
				entryParts = entryParts[1].Split('-');
				IceMinDefense = int.Parse(entryParts[0]);
				IceMaxDefense = int.Parse(entryParts[1]);
			}
			else if (entryParts[0] == "FireDefense")
			{
				entryParts = entryParts[1].Split('-');
				FireMinDefense = int.Parse(entryParts[0]);
				FireMaxDefense = int.Parse(entryParts[1]);
			}
			else if (entryParts[0] == "Attack")
			{
				entryParts = entryParts[1].Split('-');
				MinAttack = int.Parse(entryParts[0]);
				MaxAttack = int.Parse(entryParts[1]);
			}
			else if (entryParts[0] == "MAttack")
			{
				entryParts = entryParts[1].Split('-');
				MinMAttack = int.Parse(entryParts[0]);
				MaxMAttack = int.Parse(entryParts[1]);
			}
			else if (entryParts[0] == "PhDefense")
			{
				// A "PhDefense" range sets MinDefense/MaxDefense, not the PhDefense field.
				// "MaDefense" below likewise sets MinMDefense/MaxMDefense.
				entryParts = entryParts[1].Split('-');
				MinDefense = int.Parse(entryParts[0]);
				MaxDefense = int.Parse(entryParts[1]);
			}
			else if (entryParts[0] == "MaDefense")
			{
				entryParts = entryParts[1].Split('-');
				MinMDefense = int.Parse(entryParts[0]);
				MaxMDefense = int.Parse(entryParts[1]);
			}
			else
			{
				// All other names carry a single number that is parsed once as float. Because
				// single starts at 0, a value that fails to parse is logged and still written as 0
				// to the named field.
				float single = 0f;
				try
				{
					// float.Parse follows the current culture, so the expected decimal separator
					// depends on it. A missing value part ("Lucky" with no comma) throws an index
					// error, which the catch also handles.
					single = float.Parse(entryParts[1]);
				}
				catch (Exception)
				{
					Debug.LogError(entryParts[0]);
				}
				// Int fields get the float truncated toward zero: "MaxLifeV,99.9" stores 99, and
				// "-2.5" stores -2.
				switch (entryParts[0])
				{
				case "MinDefense":
					MinDefense = (int)single;
					break;
				case "MaxDefense":
					MaxDefense = (int)single;
					break;
				case "MinMDefense":
					MinMDefense = (int)single;
					break;
				case "MaxMDefense":
					MaxMDefense = (int)single;
					break;
				case "Attack":
					Attack = (int)single;
					break;
				case "Mattack":
					Mattack = (int)single;
					break;
				case "PhDefense":
					PhDefense = (int)single;
					break;
				case "MaDefense":
					MaDefense = (int)single;
					break;
				case "MP":
					MP = (int)single;
					break;
				case "MinAttack":
					MinAttack = (int)single;
					break;
				case "MaxAttack":
					MaxAttack = (int)single;
					break;
				case "MinMAttack":
					MinMAttack = (int)single;
					break;
				case "MaxMAttack":
					MaxMAttack = (int)single;
					break;
				case "IncreasePhyAttack":
					IncreasePhyAttack = single;
					break;
				case "IncreaseMagAttack":
					IncreaseMagAttack = single;
					break;
				case "MaxLifeV":
					MaxLifeV = (int)single;
					break;
				case "MaxLifePercent":
					MaxLifePercent = single;
					break;
				case "Lucky":
					Lucky = single;
					break;
				case "HitV":
					HitV = single;
					break;
				case "Dodge":
					Dodge = single;
					break;
				case "AddAttackInjurePercent":
					AddAttackInjurePercent = single;
					break;
				case "AddAttackInjure":
					AddAttackInjure = single;
					break;
				case "IgnoreDefensePercent":
					IgnoreDefensePercent = single;
					break;
				case "DamageThornPercent":
					DamageThornPercent = single;
					break;
				case "DamageThorn":
					DamageThorn = single;
					break;
				case "FatalAttack":
					FatalAttack = single;
					break;
				case "DoubleAttack":
					DoubleAttack = single;
					break;
				case "DecreaseInjurePercent":
					DecreaseInjurePercent = single;
					break;
				case "DecreaseInjureValue":
					DecreaseInjureValue = single;
					break;
				case "IgnoreDefenseRate":
					IgnoreDefenseRate = single;
					break;
				case "IncreasePhyDefense":
					IncreasePhyDefense = single;
					break;
				case "IncreaseMagDefense":
					IncreaseMagDefense = single;
					break;
				case "LifeSteal":
					LifeSteal = single;
					break;
				case "AddAttack":
					AddAttack = single;
					break;
				case "AddDefense":
					AddDefense = single;
					break;
				case "GenieAttack":
					GenieAttack = single;
					break;
				case "DeLucky":
					DeLucky = single;
					break;
				case "DeFatalAttack":
					DeFatalAttack = single;
					break;
				case "DeDoubleAttack":
					DeDoubleAttack = single;
					break;
				case "SD":
					SD = single;
					break;
				case "MaxSDV":
					MaxSDV = single;
					break;
				case "SDabsorb":
					SDabsorb = single;
					break;
				case "IgnoreSD":
					IgnoreSD = single;
					break;
				case "SDAttack":
					SDAttack = single;
					break;
				case "SDSteal":
					SDSteal = single;
					break;
				case "ElementMinAttack":
					ElementMinAttack = (int)single;
					break;
				case "ElementMaxAttack":
					ElementMaxAttack = (int)single;
					break;
				case "EarthMinDefense":
					EarthMinDefense = (int)single;
					break;
				case "EarthMaxDefense":
					EarthMaxDefense = (int)single;
					break;
				case "EarthAddition":
					EarthAddition = (int)single;
					break;
				case "IceMinDefense":
					IceMinDefense = (int)single;
					break;
				case "IceMaxDefense":
					IceMaxDefense = (int)single;
					break;
				case "IceAddition":
					IceAddition = (int)single;
					break;
				case "FireMinDefense":
					FireMinDefense = (int)single;
					break;
				case "FireMaxDefense":
					FireMaxDefense = (int)single;
					break;
				case "FireAddition":
					FireAddition = (int)single;
					break;
				case "ElementAttack":
					ElementAttack = single;
					break;
				case "EarthDefense":
					EarthDefense = single;
					break;
				case "IceDefense":
					IceDefense = single;
					break;
				case "FireDefense":
					FireDefense = single;
					break;
				default:
					// An unknown name is only logged with the name appended; parsing goes on with
					// the next entry.
					Debug.LogError("找不到字段 " + entryParts[0]);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Sums each stat divided by its own divisor and truncates the total to int. Example: MaxLifeV
	/// 1000 over a divisor of 10 plus MaxAttack 50 over 5 gives 100 + 10 = 110.
	/// </summary>
	public int CalacZhanLi()
	{
		// The divisors are keyed by integer ids, and each term below needs its key. A key missing
		// from the returned dictionary throws KeyNotFoundException.
		Dictionary<int, double> combatForceInfo = ConfigSomething.GetCombatForceInfo(-1);
		// Only these 23 fields count toward the rating; percentages, Lucky, SD-related values and
		// the Addition fields are not included. Each term is computed in double before the sum is
		// cut to int.
		double combatRating = (double)MaxLifeV / combatForceInfo[13] + (double)MaxDefense / combatForceInfo[4] + (double)MinDefense / combatForceInfo[3] + (double)MaxMDefense / combatForceInfo[6] + (double)MinMDefense / combatForceInfo[5] + (double)MaxAttack / combatForceInfo[8] + (double)MinAttack / combatForceInfo[7] + (double)MaxMAttack / combatForceInfo[10] + (double)MinMAttack / combatForceInfo[9] + (double)HitV / combatForceInfo[18] + (double)Dodge / combatForceInfo[19] + (double)AddAttackInjure / combatForceInfo[27] + (double)DecreaseInjureValue / combatForceInfo[38] + (double)LifeSteal / combatForceInfo[44] + (double)AddAttack / combatForceInfo[45] + (double)ElementMinAttack / combatForceInfo[66] + (double)ElementMaxAttack / combatForceInfo[67] + (double)EarthMinDefense / combatForceInfo[68] + (double)EarthMaxDefense / combatForceInfo[69] + (double)IceMinDefense / combatForceInfo[71] + (double)IceMaxDefense / combatForceInfo[72] + (double)FireMinDefense / combatForceInfo[74] + (double)FireMaxDefense / combatForceInfo[75];
		return (int)combatRating;
	}

	/// <summary>
	/// Returns a new instance holding the field-by-field sum of a and b, without changing either
	/// one. It is built through the parameterless constructor, so the result can go straight to the
	/// list methods. A null operand throws.
	/// </summary>
	public static ParseAttribute operator +(ParseAttribute a, ParseAttribute b)
	{
		// Every public field is listed, so a new field must be added here and in the - operator,
		// or the result leaves it at zero.
		return new ParseAttribute
		{
			MinDefense = a.MinDefense + b.MinDefense,
			MaxDefense = a.MaxDefense + b.MaxDefense,
			MinMDefense = a.MinMDefense + b.MinMDefense,
			MaxMDefense = a.MaxMDefense + b.MaxMDefense,
			Attack = a.Attack + b.Attack,
			Mattack = a.Mattack + b.Mattack,
			PhDefense = a.PhDefense + b.PhDefense,
			MaDefense = a.MaDefense + b.MaDefense,
			MP = a.MP + b.MP,
			MinAttack = a.MinAttack + b.MinAttack,
			MaxAttack = a.MaxAttack + b.MaxAttack,
			MinMAttack = a.MinMAttack + b.MinMAttack,
			MaxMAttack = a.MaxMAttack + b.MaxMAttack,
			IncreasePhyAttack = a.IncreasePhyAttack + b.IncreasePhyAttack,
			IncreaseMagAttack = a.IncreaseMagAttack + b.IncreaseMagAttack,
			MaxLifeV = a.MaxLifeV + b.MaxLifeV,
			MaxLifePercent = a.MaxLifePercent + b.MaxLifePercent,
			Lucky = a.Lucky + b.Lucky,
			HitV = a.HitV + b.HitV,
			Dodge = a.Dodge + b.Dodge,
			AddAttackInjurePercent = a.AddAttackInjurePercent + b.AddAttackInjurePercent,
			AddAttackInjure = a.AddAttackInjure + b.AddAttackInjure,
			IgnoreDefensePercent = a.IgnoreDefensePercent + b.IgnoreDefensePercent,
			DamageThornPercent = a.DamageThornPercent + b.DamageThornPercent,
			DamageThorn = a.DamageThorn + b.DamageThorn,
			FatalAttack = a.FatalAttack + b.FatalAttack,
			DoubleAttack = a.DoubleAttack + b.DoubleAttack,
			DecreaseInjurePercent = a.DecreaseInjurePercent + b.DecreaseInjurePercent,
			DecreaseInjureValue = a.DecreaseInjureValue + b.DecreaseInjureValue,
			IgnoreDefenseRate = a.IgnoreDefenseRate + b.IgnoreDefenseRate,
			IncreasePhyDefense = a.IncreasePhyDefense + b.IncreasePhyDefense,
			IncreaseMagDefense = a.IncreaseMagDefense + b.IncreaseMagDefense,
			LifeSteal = a.LifeSteal + b.LifeSteal,
			AddAttack = a.AddAttack + b.AddAttack,
			AddDefense = a.AddDefense + b.AddDefense,
			GenieAttack = a.GenieAttack + b.GenieAttack,
			DeLucky = a.DeLucky + b.DeLucky,
			DeFatalAttack = a.DeFatalAttack + b.DeFatalAttack,
			DeDoubleAttack = a.DeDoubleAttack + b.DeDoubleAttack,
			SD = a.SD + b.SD,
			MaxSDV = a.MaxSDV + b.MaxSDV,
			SDabsorb = a.SDabsorb + b.SDabsorb,
			IgnoreSD = a.IgnoreSD + b.IgnoreSD,
			SDAttack = a.SDAttack + b.SDAttack,
			SDSteal = a.SDSteal + b.SDSteal,
			ElementMinAttack = a.ElementMinAttack + b.ElementMinAttack,
			ElementMaxAttack = a.ElementMaxAttack + b.ElementMaxAttack,
			EarthMinDefense = a.EarthMinDefense + b.EarthMinDefense,
			EarthMaxDefense = a.EarthMaxDefense + b.EarthMaxDefense,
			EarthAddition = a.EarthAddition + b.EarthAddition,
			IceMinDefense = a.IceMinDefense + b.IceMinDefense,
			IceMaxDefense = a.IceMaxDefense + b.IceMaxDefense,
			IceAddition = a.IceAddition + b.IceAddition,
			FireMinDefense = a.FireMinDefense + b.FireMinDefense,
			FireMaxDefense = a.FireMaxDefense + b.FireMaxDefense,
			FireAddition = a.FireAddition + b.FireAddition,
			ElementAttack = a.ElementAttack + b.ElementAttack,
			EarthDefense = a.EarthDefense + b.EarthDefense,
			IceDefense = a.IceDefense + b.IceDefense,
			FireDefense = a.FireDefense + b.FireDefense
		};
	}

	/// <summary>
	/// Returns a new instance holding a minus b for each field. The results can be negative, and
	/// negative values are nonzero, so the list methods show them.
	/// </summary>
	public static ParseAttribute operator -(ParseAttribute a, ParseAttribute b)
	{
		// Keep this list in the same field set as the + operator, so that (a + b) - b gives back
		// a's values for the int fields.
		return new ParseAttribute
		{
			MinDefense = a.MinDefense - b.MinDefense,
			MaxDefense = a.MaxDefense - b.MaxDefense,
			MinMDefense = a.MinMDefense - b.MinMDefense,
			MaxMDefense = a.MaxMDefense - b.MaxMDefense,
			Attack = a.Attack - b.Attack,
			Mattack = a.Mattack - b.Mattack,
			PhDefense = a.PhDefense - b.PhDefense,
			MaDefense = a.MaDefense - b.MaDefense,
			MP = a.MP - b.MP,
			MinAttack = a.MinAttack - b.MinAttack,
			MaxAttack = a.MaxAttack - b.MaxAttack,
			MinMAttack = a.MinMAttack - b.MinMAttack,
			MaxMAttack = a.MaxMAttack - b.MaxMAttack,
			IncreasePhyAttack = a.IncreasePhyAttack - b.IncreasePhyAttack,
			IncreaseMagAttack = a.IncreaseMagAttack - b.IncreaseMagAttack,
			MaxLifeV = a.MaxLifeV - b.MaxLifeV,
			MaxLifePercent = a.MaxLifePercent - b.MaxLifePercent,
			Lucky = a.Lucky - b.Lucky,
			HitV = a.HitV - b.HitV,
			Dodge = a.Dodge - b.Dodge,
			AddAttackInjurePercent = a.AddAttackInjurePercent - b.AddAttackInjurePercent,
			AddAttackInjure = a.AddAttackInjure - b.AddAttackInjure,
			IgnoreDefensePercent = a.IgnoreDefensePercent - b.IgnoreDefensePercent,
			DamageThornPercent = a.DamageThornPercent - b.DamageThornPercent,
			DamageThorn = a.DamageThorn - b.DamageThorn,
			FatalAttack = a.FatalAttack - b.FatalAttack,
			DoubleAttack = a.DoubleAttack - b.DoubleAttack,
			DecreaseInjurePercent = a.DecreaseInjurePercent - b.DecreaseInjurePercent,
			DecreaseInjureValue = a.DecreaseInjureValue - b.DecreaseInjureValue,
			IgnoreDefenseRate = a.IgnoreDefenseRate - b.IgnoreDefenseRate,
			IncreasePhyDefense = a.IncreasePhyDefense - b.IncreasePhyDefense,
			IncreaseMagDefense = a.IncreaseMagDefense - b.IncreaseMagDefense,
			LifeSteal = a.LifeSteal - b.LifeSteal,
			AddAttack = a.AddAttack - b.AddAttack,
			AddDefense = a.AddDefense - b.AddDefense,
			GenieAttack = a.GenieAttack - b.GenieAttack,
			DeLucky = a.DeLucky - b.DeLucky,
			DeFatalAttack = a.DeFatalAttack - b.DeFatalAttack,
			DeDoubleAttack = a.DeDoubleAttack - b.DeDoubleAttack,
			SD = a.SD - b.SD,
			MaxSDV = a.MaxSDV - b.MaxSDV,
			SDabsorb = a.SDabsorb - b.SDabsorb,
			IgnoreSD = a.IgnoreSD - b.IgnoreSD,
			SDAttack = a.SDAttack - b.SDAttack,
			SDSteal = a.SDSteal - b.SDSteal,
			ElementMinAttack = a.ElementMinAttack - b.ElementMinAttack,
			ElementMaxAttack = a.ElementMaxAttack - b.ElementMaxAttack,
			EarthMinDefense = a.EarthMinDefense - b.EarthMinDefense,
			EarthMaxDefense = a.EarthMaxDefense - b.EarthMaxDefense,
			EarthAddition = a.EarthAddition - b.EarthAddition,
			IceMinDefense = a.IceMinDefense - b.IceMinDefense,
			IceMaxDefense = a.IceMaxDefense - b.IceMaxDefense,
			IceAddition = a.IceAddition - b.IceAddition,
			FireMinDefense = a.FireMinDefense - b.FireMinDefense,
			FireMaxDefense = a.FireMaxDefense - b.FireMaxDefense,
			FireAddition = a.FireAddition - b.FireAddition,
			ElementAttack = a.ElementAttack - b.ElementAttack,
			EarthDefense = a.EarthDefense - b.EarthDefense,
			IceDefense = a.IceDefense - b.IceDefense,
			FireDefense = a.FireDefense - b.FireDefense
		};
	}
}
