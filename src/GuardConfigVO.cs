/*
 * Holds the single guard settings row. CopyFrom forces ID to 0, so GetDataByID takes no argument
 * and always asks for key 0. CopyFrom also splits ExplicitName on '|' into ExplicitNameList.
 */
using AldaRix.Common;
using System;
using System.Collections.Generic;
using Mellalia.Xml;

    public class GuardConfigVO : TableVO
    {
        public float RestrainPercent;
        public int SwitchCD;
        public string ExplicitName;
        public List<string> ExplicitNameList = new List<string>();

        public GuardConfigVO()
        {
        }

        public override void CopyFrom(XElement xml)
        {
            this.ID = 0;
            xml.ParseFloat("RestrainPercent", ref this.RestrainPercent);
            xml.ParseInt("SwitchCD", ref this.SwitchCD);
            xml.ParseStr("ExplicitName", ref this.ExplicitName);
            if (!string.IsNullOrEmpty(this.ExplicitName))
            {
                // Empty pieces are kept: "A||B" gives three items, "A", "" and "B". The list is
                // only appended to and never cleared.
                string[] strArray = this.ExplicitName.Split(new char[] { '|' });
                for (int i = 0; i < strArray.Length; i++)
                {
                    this.ExplicitNameList.Add(strArray[i]);
                }
            }
        }

        public static GuardConfigVO GetDataByID()
        {
            return ConfigVO<GuardConfigVO>.Instance.GetData(0);
        }

        public static DictionaryView<int, GuardConfigVO>.Enumerator GetEnumrator()
        {
            return ConfigVO<GuardConfigVO>.Instance.GetData().GetEnumerator();
        }
    }
