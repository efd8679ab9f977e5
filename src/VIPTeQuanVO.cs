/*
 * Holds a VIP row whose child XML elements become privilege items keyed by their ID.
 */
using AldaRix.GameEngine.Data;
using Mellalia.Xml;
public class VIPTeQuanVO : TableVO
{
    public AldaRix.Common.DictionaryView<int, VIPTeQuanItemVO> Items = new AldaRix.Common.DictionaryView<int, VIPTeQuanItemVO>();

    public override void CopyFrom(XElement xml)
    {
        base.CopyFrom(xml);

        if (xml.Children != null)
        {
            foreach (var node in xml.Elements())
            {
                VIPTeQuanItemVO newItem = new VIPTeQuanItemVO();
                newItem.CopyFrom(node);

                // When two children share an ID, only the first is kept.
                if (!this.Items.ContainsKey(newItem.ID))
                {
                    this.Items.Add(newItem.ID, newItem);
                }
            }
        }
    }
}
