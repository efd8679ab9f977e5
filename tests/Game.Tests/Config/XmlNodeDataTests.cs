/*
 * Parses one parameter document with XElement.Parse and hands its root to XmlNodeData.paraseXML.
 * It then checks the name lookups and the node tree that paraseXML builds. Both tests use the same
 * text: one checks values and the other checks which elements become child nodes.
 */
using Mellalia.Xml;
using Xunit;

namespace Game.Tests.Config
{
    // A parameter file read the way ConfigGuardOtherParam reads its rows: XElement.Parse, then
    // XmlNodeData.paraseXML and the system-parameter lookups.
    public class XmlNodeDataTests
    {
        /// <summary>
        /// Each line covers one case: a number, an escaped ampersand, a value that is not a number,
        /// an element with nothing in it, and a group holding its own parameter.
        /// </summary>
        private const string ParamsXml =
            "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n" +
            "<!-- parameters -->\n" +
            "<Params>\n" +
            "  <Param Name=\"JumpSpeed\" Value=\"12\" />\n" +
            "  <Param Name=\"Title\" Value=\"a &amp; b\" />\n" +
            "  <Param Name=\"Broken\" Value=\"x\" />\n" +
            "  <Empty />\n" +
            "  <Group Name=\"G\"><Param Name=\"Inner\" Value=\"3\" /></Group>\n" +
            "</Params>";

        [Fact]
        public void SystemParametersAreFoundByNameWithTheirValues()
        {
            XmlNodeData data = new XmlNodeData();
            Assert.True(data.paraseXML(XElement.Parse(ParamsXml)));

            Assert.Equal("Params", data.TagName);
            Assert.Equal(12, data.GetSystemParamInt("JumpSpeed"));
            Assert.Equal("a & b", data.GetSystemParamStr("Title"));
            // A value that does not parse as an int gives -1, while a name that is not found gives
            // 0, so the two cases can be told apart; a missing string gives the empty string.
            Assert.Equal(-1, data.GetSystemParamInt("Broken"));
            Assert.Equal(0, data.GetSystemParamInt("Missing"));
            Assert.Equal(string.Empty, data.GetSystemParamStr("Missing"));
        }

        [Fact]
        public void EmptyElementsAreDroppedAndChildrenKeepTheirOwnNodes()
        {
            XmlNodeData data = new XmlNodeData();
            data.paraseXML(XElement.Parse(ParamsXml));

            // Of the five child elements only Empty is dropped, which leaves four nodes.
            Assert.Equal(4, data.NodeList.Count);
            XmlNodeData group = data.GetChildNode("Group");
            Assert.Equal("G", group.GetStr("Name"));
            Assert.Equal(3, group.GetSystemParamInt("Inner"));
            // Lookups search only a node's own parameters, so Inner is found on the group but not
            // on the root.
            Assert.Equal(0, data.GetSystemParamInt("Inner"));
        }
    }
}
