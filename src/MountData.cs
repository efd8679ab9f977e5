/*
 * Adds together mount attribute values that are kept as display strings. A value can be a plain
 * number, a percentage or a "low-high" range. BaseAttributeData holds an attribute's id, label and
 * its current, increment and post-upgrade strings. MountAttributeData adds the static AddValue
 * that sums two such strings.
 */
using System;
using AldaRix.Common;
using AldaRix.GameEngine.Logic;


public class BaseAttributeData
{
    public int id;          //系统id（如攻击，防御，命中等）
    public string name;     //显示文字
    public string oldAttr;  //当前属性
    public string nextAttr;  //增加属性
    public string newAttr;  //升级后属性
    public bool isYs = false; //是否有预算
}
//坐骑属性
public class MountAttributeData : BaseAttributeData
{
   /// <summary>
   /// Adds two attribute strings, and a null side returns the other side unchanged. A '-' in either
   /// string makes both range-shaped: a single number is added to both ends of the other's range.
   /// So "5" and "10-20" give the sums 15 and 25, which are passed with "-" to TMTools.GetString.
   /// </summary>
   public static string AddValue(string value,string add)
	{
		if(value == null)
       	{
           return add;
       	}
       	if(add == null)
       	{
           return value;
       	}

		string newValue = null;
		if(value.Contains("-") || add.Contains("-"))
       	{
           string[] strV = value.Split(new char[]{'-'});
           string[] strVADD = add.Split(new char[]{'-'});
           if(strV.Length == 1)//对应strVADD.Length=2
           {
               newValue = TMTools.GetString(
                                           Global.SafeConvertToInt32(strV[0]) + Global.SafeConvertToInt32(strVADD[0]),
                                           "-",
                                           Global.SafeConvertToInt32(strV[0]) + Global.SafeConvertToInt32(strVADD[1]));
           }
           else if(strVADD.Length == 1)//对应strV.Length=2
           {
               newValue = TMTools.GetString(
                                           Global.SafeConvertToInt32(strV[0]) + Global.SafeConvertToInt32(strVADD[0]),
                                           "-",
                                           Global.SafeConvertToInt32(strV[1]) + Global.SafeConvertToInt32(strVADD[0]));
           }
           else//对应strV.Length=2 strVADD.Length=2
           {
               newValue = TMTools.GetString(
                                           Global.SafeConvertToInt32(strV[0]) + Global.SafeConvertToInt32(strVADD[0]),
                                           "-",
                                           Global.SafeConvertToInt32(strV[1]) + Global.SafeConvertToInt32(strVADD[1]));
           }
       	}
       	else if(value.Contains("%"))
       	{
           // Only value is checked for '%'. Both sides are parsed as floats after the '%' is
           // stripped, so "1.5%" plus "2%" gives 3.5 followed by "%". A side that fails to parse
           // counts as 0.
           float aValue = 0f;
           float bValue = 0f;
           float.TryParse(value.Replace("%",string.Empty),out aValue);
           float.TryParse(add.Replace("%",string.Empty),out bValue);
           newValue = TMTools.GetString((aValue + bValue),"%");
       	}
       	else
       	{
           // Plain integers. TryParse leaves 0 on failure, so "abc" plus "7" yields "7".
           int aValue = 0;
           int bValue = 0;
           int.TryParse(value,out aValue);
           int.TryParse(add,out bValue);
			newValue = (aValue + bValue).ToString();
		}
		return newValue;
	}
}
