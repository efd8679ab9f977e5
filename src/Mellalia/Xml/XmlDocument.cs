/*
 * Top node with factories; created nodes stay detached until AppendChild, and Save writes only its
 * children.
 */
namespace Mellalia.Xml
{
    public class XmlDocument : XmlNode
    {
        public XElement CreateElement(string name)
        {
            return new XElement(name);
        }

        public XmlDeclaration CreateXmlDeclaration(string version, string encoding, string standalone)
        {
            return new XmlDeclaration(version, encoding, standalone);
        }
    }
}
