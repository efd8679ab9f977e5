/*
 * Builds a tree of XElement nodes from XML text with the platform's XmlReader, then answers
 * lookups on it: attributes by exact name, typed reads that fall back to a default or keep the
 * caller's value, and child elements by name. Parse keeps one cursor, the open element: each start
 * tag is appended to it and each end tag climbs out of it. Numbers are always trimmed and read
 * with the invariant culture, so they never depend on the device's locale. WriteTo turns the tree
 * back into XML.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace Mellalia.Xml
{
    /// <summary>
    /// An element of the light XML tree: a name, its attributes in file order and its child
    /// elements. Text and comments are not kept.
    /// </summary>
    public class XElement : XmlNode
    {
        /// <summary>
        /// Kept in file order, or in the order first set; AppendAttribute never adds a second entry
        /// for a name.
        /// </summary>
        private List<XAttribute> m_Attributes = new List<XAttribute>();

        public XElement(string name)
        {
            Name = name;
        }

        /// <summary>
        /// The document in UTF-8 bytes, as a downloaded file gives it.
        /// </summary>
        public static XElement Parse(byte[] data)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }
            // The decoded string keeps a leading byte order mark as a character, which
            // Parse(string) strips.
            return Parse(System.Text.Encoding.UTF8.GetString(data));
        }

        public static XElement Parse(string text)
        {
            if (text == null)
            {
                throw new ArgumentNullException("text");
            }
            // Comments, whitespace-only text and processing instructions never reach the loop, and
            // a DTD is skipped rather than read.
            System.Xml.XmlReaderSettings settings = new System.Xml.XmlReaderSettings();
            settings.IgnoreComments = true;
            settings.IgnoreWhitespace = true;
            settings.IgnoreProcessingInstructions = true;
            settings.DtdProcessing = System.Xml.DtdProcessing.Ignore;
            // root is the first element met; current is the element whose children are being read,
            // null before the first start tag and again after the root's end tag.
            XElement root = null;
            XElement current = null;
            // Malformed XML makes the reader throw, and the exception leaves Parse uncaught.
            using (System.Xml.XmlReader reader = System.Xml.XmlReader.Create(new StringReader(text.TrimStart('\uFEFF')), settings))
            {
                while (reader.Read())
                {
                    if (reader.NodeType == System.Xml.XmlNodeType.Element)
                    {
                        XElement element = new XElement(reader.Name);
                        // Read before moving onto the attributes, because a self-closing tag gives
                        // no end tag later.
                        bool empty = reader.IsEmptyElement;
                        if (reader.MoveToFirstAttribute())
                        {
                            do
                            {
                                element.m_Attributes.Add(new XAttribute(reader.Name, reader.Value));
                            }
                            while (reader.MoveToNextAttribute());
                            // Puts the reader back on the element after the last attribute so the
                            // next Read continues from the element.
                            reader.MoveToElement();
                        }
                        if (current == null)
                        {
                            root = element;
                        }
                        else
                        {
                            current.AppendChild(element);
                        }
                        // Only an element with an end tag becomes current; for <a><b/><c></c></a>,
                        // b is appended to a and a stays current, while c is current until </c>
                        // moves back to a.
                        if (!empty)
                        {
                            current = element;
                        }
                    }
                    else if (reader.NodeType == System.Xml.XmlNodeType.EndElement)
                    {
                        // At the root's end tag the parent is null, so current becomes null.
                        current = current.Parent as XElement;
                    }
                }
            }
            // Null when the text holds no element at all.
            return root;
        }

        public IEnumerable<XAttribute> Attributes()
        {
            return m_Attributes;
        }

        public bool HasAttribute()
        {
            return m_Attributes.Count > 0;
        }

        public bool HasAttribute(string name)
        {
            return FindAttribute(name) != null;
        }

        /// <summary>
        /// An existing name gets the new value and keeps its position; only a new name is added at
        /// the end.
        /// </summary>
        public void AppendAttribute(string name, string value)
        {
            XAttribute attr = FindAttribute(name);
            if (attr != null)
            {
                attr.value = value;
                return;
            }
            m_Attributes.Add(new XAttribute(name, value));
        }

        private XAttribute FindAttribute(string name)
        {
            // Linear search with ordinal, case-sensitive comparison; the first match wins.
            for (int i = 0; i < m_Attributes.Count; i++)
            {
                if (m_Attributes[i].name == name)
                {
                    return m_Attributes[i];
                }
            }
            return null;
        }

        /// <summary>
        /// The attribute's text, or an empty string when the element has no such attribute.
        /// </summary>
        public string GetAttributeStr(string name)
        {
            // Missing and empty attributes both give an empty string; HasAttribute tells them
            // apart.
            XAttribute attr = FindAttribute(name);
            return attr != null ? attr.value : string.Empty;
        }

        public int GetAttributeInt(string name, int defaultValue)
        {
            int result;
            // Gives defaultValue when the attribute is missing or not a whole int; " 42 " gives
            // 42, while "4.2", "1,000" or "3000000000" give the default.
            return TryInt(name, out result) ? result : defaultValue;
        }

        public float GetAttributeFloat(string name, float defaultValue)
        {
            double result;
            // Read as a double and then narrowed, so a value beyond float range such as "1e39"
            // becomes infinity, not the default.
            return TryDouble(name, out result) ? (float)result : defaultValue;
        }

        public double GetAttributeDouble(string name, double defaultValue)
        {
            double result;
            return TryDouble(name, out result) ? result : defaultValue;
        }

        // The Parse* methods set the field only when the attribute is there and reads as the
        // field's type; otherwise it keeps its value. Each returns the field's value.
        public int ParseInt(string name, ref int value)
        {
            int result;
            // With value 5, "12" sets it to 12 and returns 12; "abc" or a missing attribute leaves
            // and returns 5.
            if (TryInt(name, out result))
            {
                value = result;
            }
            return value;
        }

        public long ParseLong(string name, ref long value)
        {
            long result;
            XAttribute attr = FindAttribute(name);
            // Same trimmed, invariant integer rules as TryInt but in the long range, so
            // "3000000000" is accepted here.
            if (attr != null && long.TryParse(attr.value.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
            {
                value = result;
            }
            return value;
        }

        public float ParseFloat(string name, ref float value)
        {
            double result;
            if (TryDouble(name, out result))
            {
                value = (float)result;
            }
            return value;
        }

        public double ParseDouble(string name, ref double value)
        {
            double result;
            if (TryDouble(name, out result))
            {
                value = result;
            }
            return value;
        }

        /// <summary>
        /// Reads "1"/"0" as well as "true"/"false"; any other number is true when not 0.
        /// </summary>
        public bool ParseBool(string name, ref bool value)
        {
            XAttribute attr = FindAttribute(name);
            if (attr != null)
            {
                bool parsedBool;
                int number;
                string trimmedValue = attr.value.Trim();
                // bool.TryParse ignores case, so "TRUE" and "False" are read before any number is
                // tried.
                if (bool.TryParse(trimmedValue, out parsedBool))
                {
                    value = parsedBool;
                }
                else if (int.TryParse(trimmedValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
                {
                    // "2" and "-1" set true and "0" sets false; text such as "yes" leaves value
                    // unchanged.
                    value = number != 0;
                }
            }
            return value;
        }

        public string ParseStr(string name, ref string value)
        {
            XAttribute attr = FindAttribute(name);
            if (attr != null)
            {
                // Taken untrimmed, unlike the numbers; an empty attribute sets an empty string.
                value = attr.value;
            }
            return value;
        }

        private bool TryInt(string name, out int result)
        {
            XAttribute attr = FindAttribute(name);
            result = 0;
            // Accepts an optional sign and digits with surrounding spaces; result is 0 whenever
            // false is returned.
            return attr != null && int.TryParse(attr.value.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out result);
        }

        private bool TryDouble(string name, out double result)
        {
            XAttribute attr = FindAttribute(name);
            result = 0;
            // Allows a decimal point and an exponent but no thousands separator, with '.' as the
            // only decimal mark: "1.5e2" gives 150, "1,5" fails.
            return attr != null && double.TryParse(attr.value.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out result);
        }

        /// <summary>
        /// The first child element with this name, or null.
        /// </summary>
        public XElement Element(string name)
        {
            for (int i = 0; i < Children.Count; i++)
            {
                // Children may hold nodes that are not elements, so each is checked with as before
                // its name is compared.
                XElement child = Children[i] as XElement;
                if (child != null && child.Name == name)
                {
                    return child;
                }
            }
            return null;
        }

        public IEnumerable<XElement> Elements()
        {
            // Each call builds a new list, so the tree may be changed while the result is walked.
            return ElementsList(null);
        }

        public IEnumerable<XElement> Elements(string name)
        {
            return ElementsList(name);
        }

        /// <summary>
        /// The child elements with this name, in file order; all of them for a null name or "*".
        /// </summary>
        public List<XElement> ElementsList(string name)
        {
            List<XElement> list = new List<XElement>();
            bool all = name == null || name == "*";
            for (int i = 0; i < Children.Count; i++)
            {
                XElement child = Children[i] as XElement;
                if (child != null && (all || child.Name == name))
                {
                    list.Add(child);
                }
            }
            return list;
        }

        public override void WriteTo(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement(Name);
            // Attributes must come right after the start tag, before any child, or the writer
            // throws.
            for (int i = 0; i < m_Attributes.Count; i++)
            {
                writer.WriteAttributeString(m_Attributes[i].name, m_Attributes[i].value);
            }
            // An element with no children is written as a self-closing tag.
            base.WriteTo(writer);
            writer.WriteEndElement();
        }
    }
}
