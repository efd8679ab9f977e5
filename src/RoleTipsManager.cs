/*
 * Looks up role tip configuration records, either by field key or by ID, and returns a small data
 * object or just the name, with key lookup scanning every loaded RoleTipVO entry.
 */
using System;
using System.Collections.Generic;
using AldaRix.Common;
public class RoleTipData { 
    public int id;
    public string name;
    public bool isPercent;
}
public class RoleTipsManager {
    /// <summary>
    /// Keys are lowercase, so they only match after the lowercasing done in the oldVersion path.
    /// </summary>
    private static readonly Dictionary<string, string> SpecialName = new Dictionary<string, string>{{"defense","PhDefense"},{"mdefense","MaDefense"}};
    public static RoleTipData GetRoleTipByZiDuan(string ziduan,bool oldVersion = true)
    {
        if (oldVersion)
        {
            // For example "Defense" becomes "defense" and is then replaced by "PhDefense"; a null
            // key throws here.
            ziduan = ziduan.ToLower();
            if (SpecialName.ContainsKey(ziduan))
            {
                ziduan = SpecialName[ziduan];
            }
        }
        DictionaryView<int, RoleTipVO>.Enumerator enumerator = ConfigVO<RoleTipVO>.Instance.GetData().GetEnumerator();
        while (enumerator.MoveNext())
        {
            KeyValuePair<int, RoleTipVO> current = enumerator.Current;
            // The first entry whose ZiDuan matches, ignoring case under the current culture, is
            // returned.
            if (string.Equals(current.Value.ZiDuan,ziduan,StringComparison.CurrentCultureIgnoreCase))
            {
                RoleTipData entity = new RoleTipData();
                entity.id = enumerator.Current.Value.ID;
                entity.name = enumerator.Current.Value.Name;
                // A Type of 0 marks a percent value; any other Type gives false.
                entity.isPercent = enumerator.Current.Value.Type == 0 ? true : false;
                return entity;
            }
        }
        // Null signals that no entry matched, so callers must check.
        return null;
    }

    public static string GetRoleTipNameByID(int id, bool oldVersion = false)
    {
        RoleTipVO data = ConfigVO<RoleTipVO>.Instance.GetData(id);
        if (data == null)
        {
            // An unknown ID yields an empty name rather than null.
            return string.Empty;
        }
        return data.Name;
    }
}
