/*
 * Name and value pair held by XElement; setting the same name again changes it in place.
 */
namespace Mellalia.Xml
{
    public class XAttribute
    {
        public string name;
        public string value;

        public XAttribute(string name, string value)
        {
            this.name = name;
            this.value = value;
        }
    }
}
