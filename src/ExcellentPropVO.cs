/*
 * Holds one row of the excellent-property table and turns a rolled property value into a colour
 * tag. OnePropertyChance is parsed lazily into a float dictionary. GetColorByKey finds where a
 * value sits among that dictionary's keys. It then uses the same position in the "|"-separated
 * QualityColor list to pick one of six colour tags.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 极品属性
/// </summary>
public class ExcellentPropVO : TableVO
{
    /// <summary>
    /// Receives the "ID" column, while the inherited ID receives "Key", as set in CopyFrom.
    /// </summary>
    public int key;
    /// <summary>
    /// 属性名字
    /// </summary>
    public string Name;
    /// <summary>
    /// 属性列表
    /// </summary>
    public string Text;
    /// <summary>
    /// 属性加成1(例如：81,0.25|192,0.75；表示product属性为81时，加成百分比为25%,值为192时，加成百分比为个%75)
    /// </summary>
    public string OnePropertyChance;
    /// <summary>
    /// 属性加成2
    /// </summary>
    public string TwoPropertyChance;
    /// <summary>
    /// 属性加成3
    /// </summary>
    public string ThreePropertyChance;
    /// <summary>
    /// 属性加成4
    /// </summary>
    public string FourPropertyChance;
    /// <summary>
    /// 属性加成5
    /// </summary>
    public string FivePropertyChance;
    /// <summary>
    /// 属性加成6
    /// </summary>
    public string SixPropertyChance;
    /// <summary>
    /// 属性加成7
    /// </summary>
    public string SevenPropertyChance;
    /// <summary>
    /// 属性加成8
    /// </summary>
    public string EightPropertyChance;
    /// <summary>
    /// 属性加成9
    /// </summary>
    public string NinePropertyChance;
    /// <summary>
    /// 属性加成10
    /// </summary>
    public string NTenPropertyChance;
    /// <summary>
    /// 最高战力
    /// </summary>
    public double ZhanLi;
    /// <summary>
    /// 属性颜色
    /// </summary>
    public string QualityColor;

    private Dictionary<float, float> onePropertyChanceDir;

    public ExcellentPropVO()
    {
    }
    /// <summary>
    /// Parsed once on first read and cached. An empty OnePropertyChance returns null and is checked
    /// again on the next read.
    /// </summary>
    public Dictionary<float, float> OnePropertyChanceDir
    {
        get
        {
            if (onePropertyChanceDir == null)
            {
                if (string.IsNullOrEmpty(OnePropertyChance))
                {
                    return null;
                }
                onePropertyChanceDir = UIHelper.GetSplitDicFloat(OnePropertyChance, '|', ',');
            }
            return onePropertyChanceDir;
        }
    }

    public static string GetColorByKey(int key, double value)
    {
        string color = string.Empty;

        // The lookup passes key to the table, whose row IDs hold the "Key" column. A missing row
        // or an empty chance dictionary returns an empty string.
        ExcellentPropVO vo = ConfigVO<ExcellentPropVO>.Instance.GetData(key);
        if (vo == null)
        {
            return color;
        }
        if (vo.OnePropertyChanceDir != null && vo.OnePropertyChanceDir.Count > 0)
        {
            int keyIndex = 0;
            var itr = vo.OnePropertyChanceDir.GetEnumerator();
            // The double is converted to a float through its string form, then compared with ==
            // against each key. Only a value equal to a key as a float matches.
            float v = float.Parse(value.ToString());
            while (itr.MoveNext())
            {
                // keyIndex counts the keys passed before the match. Suppose the keys enumerate as
                // 81 then 192 and QualityColor is "2|4". Value 192 then gives index 1, entry "4"
                // and the tag "[ffc259]".
                if (itr.Current.Key == v)
                {
                    break;
                }
                // If the value is not a key, keyIndex ends equal to the key count, and the colour
                // lookup uses the entry after the last one.
                keyIndex++;
            }

            string tempStr = vo.QualityColor;
            if (!string.IsNullOrEmpty(tempStr))
            {
                string[] arrList = tempStr.Split('|');
                // An empty entry or a list too short for keyIndex leaves color empty. int.Parse
                // throws if the entry is not an integer.
                if (arrList != null && arrList.Length > keyIndex && !string.IsNullOrEmpty(arrList[keyIndex]))
                {
                    int tempColor = int.Parse(arrList[keyIndex]);

                    // Codes 0 to 5 map to a bracketed hex colour tag; any other code leaves color
                    // empty.
                    switch (tempColor)
                    {
                        case 0:
                            color = "[ffffff]";
                            break;
                        case 1:
                            color = "[88f2a6]";
                            break;
                        case 2:
                            color = "[89c1f5]";
                            break;
                        case 3:
                            color = "[c982f8]";
                            break;
                        case 4:
                            color = "[ffc259]";
                            break;
                        case 5:
                            color = "[ff77ac]";
                            break;

                    }

                }
            }
        }
        return color;
    }



    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        // The two columns are swapped: "ID" goes to key and "Key" goes to the inherited ID. Of the
        // chance columns, only OnePropertyChance is read.
        xml.ParseInt("ID", ref key);
        xml.ParseInt("Key", ref ID);
        xml.ParseStr("Name", ref Name);
        xml.ParseStr("Text", ref Text);
        xml.ParseStr("OnePropertyChance", ref OnePropertyChance);
        xml.ParseDouble("ZhanLi", ref ZhanLi);
        xml.ParseStr("QualityColor", ref QualityColor);
    }
}
