/*
 * Keeps the parent and child links of the light tree and writes a tree to a file. AppendChild and
 * RemoveChild keep Parent in step with the Children lists, so a node sits in at most one list.
 * Save runs the virtual WriteTo, which subclasses override to wrap the children in their own tags.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Mellalia.Xml
{
    /// <summary>
    /// A node of the light XML tree: an element, a document or a declaration. Children is never
    /// null.
    /// </summary>
    public class XmlNode
    {
        public string Name = string.Empty;
        public XmlNode Parent;
        public List<XmlNode> Children = new List<XmlNode>();

        public XmlNode AppendChild(XmlNode node)
        {
            if (node == null)
            {
                return null;
            }
            // A node that already has a parent is detached first, so appending an existing child
            // again moves it to the end.
            if (node.Parent != null)
            {
                node.Parent.Children.Remove(node);
            }
            node.Parent = this;
            Children.Add(node);
            return node;
        }

        public XmlNode RemoveChild(XmlNode node)
        {
            if (node != null && Children.Remove(node))
            {
                node.Parent = null;
            }
            return node;
        }

        public bool Save(string path)
        {
            try
            {
                System.Xml.XmlWriterSettings settings = new System.Xml.XmlWriterSettings();
                settings.Indent = true;
                // false leaves out the byte order mark.
                settings.Encoding = new UTF8Encoding(false);
                using (System.Xml.XmlWriter writer = System.Xml.XmlWriter.Create(path, settings))
                {
                    WriteTo(writer);
                }
                return true;
            }
            catch (Exception)
            {
                // Any failure while creating or writing the file gives false instead of an
                // exception.
                return false;
            }
        }

        public virtual void WriteTo(System.Xml.XmlWriter writer)
        {
            for (int i = 0; i < Children.Count; i++)
            {
                Children[i].WriteTo(writer);
            }
        }
    }
}
