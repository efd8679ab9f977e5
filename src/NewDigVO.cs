/*
 * Reads one dig table, taking its ID from the TypeID attribute. Each child element becomes a
 * NewDigItemVO stored in AllItemVO under that item's ID.
 */
using AldaRix.Common;
using Mellalia.Xml;

public class NewDigVO : TableVO
{
    /// <summary>
    /// Created along with the instance, so it is empty rather than null when the element has no
    /// children.
    /// </summary>
    public DictionaryView<int, NewDigItemVO> AllItemVO = new DictionaryView<int, NewDigItemVO>();

    public string Title;

    public override void CopyFrom(XElement xml)
    {
        xml.ParseInt("TypeID", ref ID);
        xml.ParseStr("Title", ref Title);

        if (xml.Children != null)
        {
            foreach (var itemXml in xml.Elements())
            {
                NewDigItemVO itemVO = new NewDigItemVO();

                itemVO.CopyFrom(itemXml);

                AllItemVO.Add(itemVO.ID, itemVO);
            }
        }
    }
}
