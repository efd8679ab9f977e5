/*
 * Holds one tip entry ready for display: the display id, name and value text, and the one or two
 * raw id/value pairs behind it. The constructor takes the first entry of the pair map as both the
 * plain property and the minimum, and the second entry, if any, as the maximum. The properties
 * expose these values, and GetShowElementIconName uses them to look up an icon color.
 */
using System;
using System.Collections.Generic;

public class RoleTipUIItem
{
    #region 成员变量

    private int uiShowPropId; //显示的属性ID
    private string showName; //属性名称（如：攻击力）
    private string showValue; //属性数值（如: 120 或 1-20 或 12%）
    private Dictionary<int, float> propDict; //属性字典(可能存在只有1条属性、也可能存在两条属性，如： SpellStrength2属性会有两条)
    private bool isInt; //属性值是否整数

    private int _minPropId;
    private int _maxPropId;

    private float _minPropValue;
    private float _maxPropValue;

    private int _propId;
    private float _propValue;

    #endregion

    #region 构造函数

    /// <summary>
    /// 界面UI属性构造
    /// </summary>
    /// <param name="uiShowPropId"></param>
    /// <param name="showName"></param>
    /// <param name="showValue"></param>
    /// <param name="propDict"></param>
    /// <param name="isInt"></param>
    public RoleTipUIItem(int uiShowPropId, string showName, string showValue, Dictionary<int, float> propDict, bool isInt)
    {
        this.uiShowPropId = uiShowPropId;
        this.showName = showName;
        this.showValue = showValue;
        this.propDict = propDict;
        this.isInt = isInt;

        // Only the first two entries are read. With one entry the max mirrors the min; with a null
        // or empty map all ids and values stay 0. RoleTipUIIHelper inserts min before max, so a
        // ranged item gets its lower id as min.
        if (propDict != null)
        {
            int i = 0;
            foreach (var v in propDict)
            {
                if (i == 0)
                {
                    _propId = _minPropId = v.Key;
                    _propValue = _minPropValue = v.Value;

                    //属性个数为1
                    if (propDict.Count == 1)
                    {
                        _maxPropId = _minPropId;
                        _maxPropValue = _minPropValue;
                    }
                }
                else if (i == 1)
                {
                    _maxPropId = v.Key;
                    _maxPropValue = v.Value;
                }

                i++;
            }
        }
    }

    #endregion

    #region 属性
    public Dictionary<int, float> PropDict
    {
        get
        {
            return propDict;
        }
    }

    public int UIShowPropId
    {
        get
        {
            return uiShowPropId;
        }
    }

    /// <summary>
    /// True for a null or single-entry map; a min/max pair makes it false.
    /// </summary>
    public bool IsNormal
    {
        get
        {
            return propDict == null || propDict.Count < 2;
        }
    }

    public string ShowName
    {
        get
        {
            return showName;
        }
    }

    public string ShowValue
    {
        get
        {
            return showValue;
        }
    }

    public int PropId
    {
        get
        {
            return _propId;
        }
    }

    public float PropValue
    {
        get
        {
            return _propValue;
        }
    }

    public bool IsInt
    {
        get
        {
            return isInt;
        }
    }

    public int MinPropId
    {
        get
        {
            return _minPropId;
        }
    }

    public int MaxPropId
    {
        get
        {
            return _maxPropId;
        }
    }
    
    public float MinPropValue
    {
        get
        {
            return _minPropValue;
        }
    }

    public float MaxPropValue
    {
        get
        {
            return _maxPropValue;
        }
    }
    #endregion

    #region 内部函数

    public string GetShowElementIconName()
    {
        string color = null;

        // Looks up the icon color for the shown id; a null color becomes an empty string, so
        // callers never get null.
        int showElementPropId = IsNormal ? PropId : MinPropId;
        RoleTipVO.IsShowElementIcon(showElementPropId, out color);
        if (color == null)
        {
            color = string.Empty;
        }

        return color;
    }

    public override string ToString()
    {
        return string.Format("[RoleTipUIItem: PropDict.Count={0}, UIShowPropId={1}, IsNormal={2}, ShowName={3}, ShowValue={4}, PropId={5}, PropValue={6}, IsInt={7}, MinPropId={8}, MaxPropId={9}, MinPropValue={10}, MaxPropValue={11},IconName={12}]", PropDict.Count, UIShowPropId, IsNormal, ShowName, ShowValue, PropId, PropValue, IsInt, MinPropId, MaxPropId, MinPropValue, MaxPropValue, GetShowElementIconName());
    }
    #endregion
}
