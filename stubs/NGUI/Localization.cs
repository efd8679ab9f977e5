// Stands in for the UI widget library: the localized strings, loaded from a CSV table (a KEY column, then one column a language); Get gives the key back where the table has none.
// As the library does, the first look-up before any table was loaded reads the player's own table, Resources "Localization".
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Localization
{
    private static Dictionary<string, string[]> mDictionary = new Dictionary<string, string[]>();
    private static string[] mLanguages = new string[0];
    private static string mLanguage;
    private static int mLanguageIndex;

    public static bool localizationHasBeenSet { get; private set; }

    public static string language
    {
        get { return mLanguage ?? (mLanguages.Length > 0 ? mLanguages[0] : null); }
        set
        {
            mLanguage = value;
            mLanguageIndex = System.Math.Max(0, System.Array.IndexOf(mLanguages, value));
        }
    }

    public static bool LoadCSV(TextAsset asset)
    {
        return asset != null && LoadCSV(asset.text);
    }

    public static bool LoadCSV(string text)
    {
        List<List<string>> rows = ReadCSV(text);
        if (rows.Count == 0 || rows[0].Count < 2) return false;
        mLanguages = rows[0].GetRange(1, rows[0].Count - 1).ToArray();
        for (int i = 1; i < rows.Count; ++i)
        {
            List<string> row = rows[i];
            if (row.Count < 2 || string.IsNullOrEmpty(row[0])) continue;
            mDictionary[row[0]] = row.GetRange(1, row.Count - 1).ToArray();
        }
        language = mLanguage;
        localizationHasBeenSet = true;
        return true;
    }

    public static string Get(string key)
    {
        if (key == null) return null;
        if (!localizationHasBeenSet) LoadCSV(Resources.Load("Localization", typeof(TextAsset)) as TextAsset);
        string[] values;
        if (mDictionary.TryGetValue(key, out values) && values.Length > 0)
        {
            return mLanguageIndex < values.Length ? values[mLanguageIndex] : values[0];
        }
        return key;
    }

    private static List<List<string>> ReadCSV(string text)
    {
        List<List<string>> rows = new List<List<string>>();
        List<string> row = new List<string>();
        StringBuilder field = new StringBuilder();
        bool quoted = false;
        text = text ?? string.Empty;
        for (int i = 0; i < text.Length; ++i)
        {
            char c = text[i];
            if (quoted)
            {
                if (c != '"') field.Append(c);
                else if (i + 1 < text.Length && text[i + 1] == '"') field.Append(text[++i]);
                else quoted = false;
            }
            else if (c == '"') quoted = true;
            else if (c == ',')
            {
                row.Add(field.ToString());
                field.Length = 0;
            }
            else if (c == '\n' || c == '\r')
            {
                if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n') ++i;
                row.Add(field.ToString());
                field.Length = 0;
                rows.Add(row);
                row = new List<string>();
            }
            else field.Append(c);
        }
        if (field.Length > 0 || row.Count > 0)
        {
            row.Add(field.ToString());
            rows.Add(row);
        }
        return rows;
    }
}
