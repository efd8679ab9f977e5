/*
 * Tree node named "xml" that stores declaration values but writes nothing.
 */
namespace Mellalia.Xml
{
    public class XmlDeclaration : XmlNode
    {
        public string Version;
        public string Encoding;
        public string Standalone;

        public XmlDeclaration(string version, string encoding, string standalone)
        {
            Name = "xml";
            Version = version;
            Encoding = encoding;
            Standalone = standalone;
        }

        /// <summary>
        /// Version, Encoding and Standalone set here therefore never reach a saved file.
        /// </summary>
        public override void WriteTo(System.Xml.XmlWriter writer)
        {
            // The writer puts the declaration first by itself.
        }
    }
}
