/*
 * Parses and combines attribute entries of the form "name,value" or "name,low-high", each tied to
 * a RoleTipData found by its field name. ParseXml builds an entry, ValStr turns it into display
 * text, and operator + adds two entries so values from several sources can be totalled. The value
 * type decides how the strings are used: NormalVal uses only val1, BetweenVal uses val1 and val2,
 * and Error (the default) formats to an empty string and adds to empty values.
 */
using System;

public class AttriXmlData
{
    private RoleTipData _roleTipeData;
    public RoleTipData roleTipData
    {
        get
        {
            return _roleTipeData;
        }
    }

    /// <summary>
    /// Stays Error when the parameterless constructor is used, so ValStr then returns an empty
    /// string.
    /// </summary>
    private AttriXmlValType _valueType = AttriXmlValType.Error;
    public AttriXmlValType valueType
    {
        get
        {
            return _valueType;
        }
    }

    private string _val1 = string.Empty;
    public string val1
    {
        get
        {
            return _val1;
        }
    }

    private string _val2 = string.Empty;
    public string val2
    {
        get
        {
            return _val2;
        }
    }

    /// <summary>
    /// For a percent NormalVal the stored value is a fraction: "0.125" shows as "12.50%", with two
    /// decimals. A BetweenVal holding "10" and "20" shows as "10-20".
    /// </summary>
    public string ValStr
    {
        get
        {
            switch (_valueType)
            {
                case AttriXmlValType.NormalVal:
                    if (_roleTipeData.isPercent)
                    {
                        return ((double)Convert.ToDouble(_val1) * 100).ToString("f2") + "%";
                    }
                    return _val1;
                case AttriXmlValType.BetweenVal:
                    return string.Format("{0}-{1}", _val1, _val2);
            }

            return string.Empty;
        }
    }

    public AttriXmlData()
    {
    }

    public AttriXmlData(RoleTipData data, AttriXmlValType valType, string val1, string val2)
    {
        _roleTipeData = data;
        _valueType = valType;
        _val1 = val1;
        _val2 = val2;
    }

    public static AttriXmlData ParseXml(string content)
    {
        // The input needs exactly one comma: "attack,10" splits into two parts, while "attack" or
        // "a,b,c" return null.
        string[] rels = content.Split(new char[] { ',' });
        if (rels.Length != 2)
        {
            return null;
        }

        RoleTipData roleTipData = RoleTipsManager.GetRoleTipByZiDuan(rels[0], true);

        if (roleTipData == null)
        {
            UnityEngine.Debug.LogError("roleTips.xml表中不存在的属性名" + rels[0]);
            return null;
        }

        AttriXmlData retData = new AttriXmlData();
        retData._roleTipeData = roleTipData;
        // Any minus sign marks a range, so "10-20" gives val1 "10" and val2 "20"; pieces after a
        // second '-' are dropped.
        if (rels[1].Contains("-"))
        {
            retData._valueType = AttriXmlValType.BetweenVal;
            string[] vals = rels[1].Split(new char[] { '-' });
            retData._val1 = vals[0];
            retData._val2 = vals[1];
        }
        else
        {
            retData._valueType = AttriXmlValType.NormalVal;
            retData._val1 = rels[1];
        }

        return retData;
    }

    /// <summary>
    /// When one side is null the other operand itself is returned, not a copy. Otherwise the result
    /// takes its RoleTipData and value type from left, and right's strings are read as the same
    /// kind of value.
    /// </summary>
    public static AttriXmlData operator +(AttriXmlData left, AttriXmlData right)
    {
        if (left == null && right == null)
        {
            return null;
        }
        if (left == null)
        {
            return right;
        }
        if (right == null)
        {
            return left;
        }

        string _val1 = string.Empty;
        string _val2 = string.Empty;

        switch (left.valueType)
        {
            case AttriXmlValType.NormalVal:
                // Percent values add as doubles ("0.1" plus "0.05" gives "0.15"), others as Int32,
                // so a non-integer string in a non-percent entry makes Convert throw.
                if (left.roleTipData.isPercent)
                {
                    double leftVal = Convert.ToDouble(left.val1);
                    double rightVal = Convert.ToDouble(right.val1);
                    _val1 = (leftVal + rightVal).ToString();
                }
                else
                {
                    int leftVal = Convert.ToInt32(left.val1);
                    int rightVal = Convert.ToInt32(right.val1);
                    _val1 = (leftVal + rightVal).ToString();
                }
                break;
            case AttriXmlValType.BetweenVal:
                // Ranges add bound by bound: "10-20" plus "5-8" gives "15" and "28".
                int leftVal1 = Convert.ToInt32(left.val1);
                int leftVal2 = Convert.ToInt32(left.val2);
                int rightVal1 = Convert.ToInt32(right.val1);
                int rightVal2 = Convert.ToInt32(right.val2);
                _val1 = (leftVal1 + rightVal1).ToString();
                _val2 = (leftVal2 + rightVal2).ToString();
                break;
            // Error entries leave both result values empty.
            default:
                break;
        }

        AttriXmlData retData = new AttriXmlData(left.roleTipData, left.valueType, _val1, _val2);
        return retData;
    }
}
