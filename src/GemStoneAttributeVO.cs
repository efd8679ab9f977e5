/*
 * Holds point-threshold rows that grant property bonuses and formats them as colored NGUI text.
 * CopyFrom parses the Attribute string into propertyDir, a map from property ID to value.
 * GetAttributeStr turns such a map into one colored line per property, and GetTitle colors the
 * row's text with TotalPoint inserted. GetCurrentGemStoneAttributeVO walks rows in list order,
 * sums the bonuses of each reached row until the first whose TotalPoint exceeds the point, and
 * reports the last reached row and that first unreached one.
 */
using AldaRix.Common;
using AldaRix.GameEngine.Logic;
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Linq;
using Mellalia.Contract;
using Mellalia.Xml;
public class GemStoneAttributeVO : TableVO
{
    public int TotalPoint;
    public string Attribute;
    public string Text;
    public int ZhanLi;
    /// <summary>
    /// Stays null when Attribute is empty or missing; the summing walk below skips such rows.
    /// </summary>
    public Dictionary<int, float> propertyDir;

    public GemStoneAttributeVO()
    {
    }

    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        xml.ParseInt("ID", ref ID);
        xml.ParseInt("TotalPoint", ref TotalPoint);
        xml.ParseStr("Attribute", ref Attribute);
        xml.ParseStr("Text", ref Text);
        xml.ParseInt("ZhanLi", ref ZhanLi);
        if (!string.IsNullOrEmpty(Attribute))
        {
            propertyDir = UIHelper.GetSplitDicFlo(Attribute, '|', ',', false);
        }
    }
    /// <summary>
    /// Builds one line per entry: the property name from RoleTipVO in one color and the value with
    /// a plus sign in another, both grey when isActive is false. Integer properties show the
    /// truncated value, so 12.7 becomes +12; others show a percentage with two decimals, so 0.055
    /// becomes +5.50%. avalidProperCout gets the entry count, or 0 for a null map.
    /// </summary>
    public static string GetAttributeStr(Dictionary<int, float> _propertyDir, bool isActive, int minShowLine, out int avalidProperCout)
    {
        avalidProperCout = 0;
        if (_propertyDir == null)
        {
            return string.Empty;
        }
        StringBuilder sb = new StringBuilder();
        int count = _propertyDir.Count;
        avalidProperCout = count;
        int curIndex = 0;
        foreach (KeyValuePair<int, float> item in _propertyDir)
        {
            int propertyId = item.Key;
            string strName = RoleTipVO.GetNameByID(propertyId, true);
            float value = _propertyDir[propertyId];
            bool isInt = RoleTipVO.IsInt(propertyId);
            string nameColor = "8dacc8";
            string valueColor = "ffffff";
            if (!isActive)
            {
                nameColor = "8e8e8f";
                valueColor = "8e8e8f";
            }
            sb.Append(Global.GetColorStringForNGUIText(nameColor, strName));
            if (isInt)
            {
                sb.Append(Global.GetColorStringForNGUIText(valueColor, "+" + ((int)value).ToString()));
            }
            else
            {
                sb.Append(Global.GetColorStringForNGUIText(valueColor, "+" + (value * 100).ToString("f2") + "%"));
            }
            ++curIndex;
            // No line break after the last entry, so the padding below adds exactly the missing
            // lines.
            if (curIndex < count)
            {
                sb.AppendLine();
            }
        }
        // Pads with blank lines up to minShowLine. Two entries with minShowLine 4 append two more
        // breaks, giving four lines; nothing is added when the map already has that many.
        int delLineCount = minShowLine - _propertyDir.Count;
        if (delLineCount > 0)
        {
            for (int i = 0; i < delLineCount; ++i)
            {
                sb.AppendLine();
            }
        }
        string result = sb.ToString();
        sb = null;
        return result;
    }
    public string GetAttributeStr(bool isActive, int minShowLine, out int avalidProperCout)
    {
        return GetAttributeStr(this.propertyDir, isActive, minShowLine, out avalidProperCout);
    }
    /// <summary>
    /// Wraps TotalPoint in NGUI white markup, puts it in place of {0} in Text, then colors the
    /// whole title.
    /// </summary>
    public string GetTitle()
    {
        StringBuilder sbTitle = new StringBuilder();
        sbTitle.Append("[ffffff]");
        sbTitle.Append(this.TotalPoint);
        sbTitle.Append("[-]");
        string strTitle = sbTitle.ToString();
        sbTitle = null;
        string title = string.Format(this.Text, strTitle);
        title = Global.GetColorStringForNGUIText("8dacc8", title);
        return title;
    }
    /// <summary>
    /// Returns null in every case; results come through the out parameters. AllPropertyDir sums
    /// values per property ID across reached rows, so point 30 with rows at 10 and 20 that each
    /// give property 1 a value of 5 yields 10. currentLevelVO is the last reached row, or null if
    /// none is reached.
    /// </summary>
    public static GemStoneAttributeVO GetCurrentGemStoneAttributeVO(int point, out Dictionary<int, float> AllPropertyDir, out GemStoneAttributeVO currentLevelVO, out GemStoneAttributeVO netLevelVO)
    {
        AllPropertyDir = new Dictionary<int, float>();
        currentLevelVO = null;
        netLevelVO = null;
        ListView<GemStoneAttributeVO> lv = GetAllData();
        for (int i = 0; i < lv.Count; ++i)
        {
            GemStoneAttributeVO item = lv[i];
            if (point >= item.TotalPoint)
            {
                // A reached row with a null propertyDir adds no properties.
                if (item.propertyDir != null)
                foreach (KeyValuePair<int, float> kv in item.propertyDir)
                {
                    int propertyId = kv.Key;
                    float value = kv.Value;
                    float oldValue = 0;
                    if (AllPropertyDir.TryGetValue(propertyId, out oldValue))
                    {
                        oldValue += value;
                        AllPropertyDir[propertyId] = oldValue;
                    }
                    else
                    {
                        AllPropertyDir.Add(propertyId, value);
                    }
                }
                currentLevelVO = item;
            }
            else
            {
                if (currentLevelVO == null)
                {
                    currentLevelVO = null;
                    netLevelVO = item;
                }
                else
                {
                    netLevelVO = item;
                }
                // The walk ends at the first row above point, so netLevelVO is that row, and it
                // stays null only when every row is reached.
                break;
            }
        }
        return null;
    }
    /// <summary>
    /// Copies all loaded rows into a new list in dictionary enumeration order; the threshold walk
    /// above uses this order.
    /// </summary>
    public static ListView<GemStoneAttributeVO> GetAllData()
    {
        ListView<GemStoneAttributeVO> result = new ListView<GemStoneAttributeVO>();
        DictionaryView<int, GemStoneAttributeVO> tempDir = ConfigVO<GemStoneAttributeVO>.Instance.GetData();
        DictionaryView<int, GemStoneAttributeVO>.Enumerator etor = tempDir.GetEnumerator();
        while (etor.MoveNext())
        {
            result.Add(etor.Current.Value);
        }
        return result;
    }
}
