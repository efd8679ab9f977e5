/*
 * Reads a row with a type, a name and a value from XML, and filters the whole loaded table into a
 * new list of the rows of one type.
 */
using Mellalia.Xml;
using AldaRix.Common;

public class XingShiTabVO : TableVO
{
	public int type;
	public string Name;
	public int value;

	public XingShiTabVO()
	{
	}

	public override void CopyFrom(XElement xml)
	{
		xml.ParseInt("ID", ref this.ID);
		xml.ParseInt("type", ref this.type);
		xml.ParseStr("Name", ref this.Name);
		xml.ParseInt("value", ref this.value);
	}

	public static ListView<XingShiTabVO> GetListVoByType(int type)
	{
		ListView<XingShiTabVO> list = new ListView<XingShiTabVO>();
		// Walks every loaded row. The result keeps the dictionary's enumeration order, and a type
		// with no rows gives an empty list, not null.
		DictionaryView<int, XingShiTabVO>.Enumerator enumerator = ConfigVO<XingShiTabVO>.Instance.GetData().GetEnumerator();
		while (enumerator.MoveNext())
		{
			XingShiTabVO vo = enumerator.Current.Value;
			if (vo.type == type)
			{
				list.Add(vo);
			}
		}
		return list;
	}
}
