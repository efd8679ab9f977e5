/*
 * Loads Name/Value rows and also copies each one into a static map, so GetParamsByName can answer
 * from that map once the rows have loaded.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Server;


public class KFTaskConfigsVO : TableVO
{
	public string Name;
	
	public string Value;

    private static Dictionary<string, string> dic = new Dictionary<string, string>();

	public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        xml.ParseStr("Name",ref this.Name);
        xml.ParseStr("Value",ref this.Value);

        // A later row with the same Name overwrites the earlier value.
        dic[Name] = Value;
    }

    /// <summary>
    /// Scans the map with ordinal string equality and returns string.Empty when the name is absent.
    /// </summary>
    public static string GetParamsByName(string name)
    {
        Dictionary<string, string>.Enumerator el = dic.GetEnumerator();
        while (el.MoveNext())
        {
            KeyValuePair<string, string> pair = el.Current;
            if (pair.Key.Equals(name))
            {
                return el.Current.Value;
            }
        }
        return string.Empty;
    }
}
