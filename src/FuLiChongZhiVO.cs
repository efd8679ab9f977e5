/*
 * Defines two table rows for a recharge welfare activity. The header's CopyFrom reads title,
 * description and image, then builds one FuLiChongZhiVO per child element into AllItemVO, keyed by
 * the child's ID. Each child row holds a minimum ingot amount and a raw goods string.
 */
using System;
using AldaRix.GameEngine.Logic;
using Server.Data;
using AldaRix.Common;
using Mellalia.Xml;

public class FuLiChongZhiVO : TableVO
{
    public int MinYuanBao;
    public string GoodsIDs;

    public FuLiChongZhiVO()
    {

    }

    public override void CopyFrom(XElement xml)
    {
        xml.ParseInt("ID", ref ID);
        xml.ParseInt("MinYuanBao", ref MinYuanBao);
        xml.ParseStr("GoodsIDs", ref GoodsIDs);
    }
}

public class FuLiChongZhiTypeVO : TableVO {

    public String Title;
    public String Description;

    public String Image;

    private int count = 0;

    public DictionaryView<int, FuLiChongZhiVO> AllItemVO = new DictionaryView<int, FuLiChongZhiVO>();

    public FuLiChongZhiTypeVO() {

    }

    public override void CopyFrom(XElement xml) {
        

		// count belongs to this instance and starts at 0, so a new object gets ID 0 and only later
		// CopyFrom calls on the same object raise it.
		ID = count++;
		xml.ParseStr("Title", ref Title);
        xml.ParseStr("Description", ref Description);  
        xml.ParseStr("Image", ref Image);
        if (null != xml.Children) {
            var enumerator = xml.Elements().GetEnumerator();
            while (enumerator.MoveNext()) {
                var item = enumerator.Current;

                FuLiChongZhiVO vo = new FuLiChongZhiVO();
                vo.CopyFrom(item);

                // AllItemVO is not cleared here, so children from earlier calls stay in it.
                AllItemVO.Add(vo.ID, vo);
            }
        }
    }
}
