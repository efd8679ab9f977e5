/*
 * Reads the cumulative recharge table. The header row takes its text fields from attributes, its
 * ID from a per-instance counter, and parses every child element into a FuLiLeiJiChongZhiChildVO
 * stored in AllItemVO under that child's ID. Each child row holds a displayed and a required ingot
 * amount, two goods strings and two counts, all read without conversion.
 */
using System;
using AldaRix.GameEngine.Logic;
using Server.Data;
using AldaRix.Common;
using Mellalia.Xml;

/* 累计充值 */
public class FuLiLeiJiChongZhiVO : TableVO {
    
    public String Title;
    public String Description;
    
    public String Image;

    private int count = 0;

    public DictionaryView<int , FuLiLeiJiChongZhiChildVO> AllItemVO = new DictionaryView<int, FuLiLeiJiChongZhiChildVO>();

    public FuLiLeiJiChongZhiVO() {

    }

    public override void CopyFrom(XElement xml) {
        

		// The counter lives on this object, so the first CopyFrom on a new header sets ID to 0.
		ID = count++;
		xml.ParseStr("Title", ref Title);
        xml.ParseStr("Description", ref Description);  
        xml.ParseStr("Image", ref Image);
        if (null != xml.Children) {
            var enumerator = xml.Elements().GetEnumerator();
            while (enumerator.MoveNext()) {
                var item = enumerator.Current;

                FuLiLeiJiChongZhiChildVO vo = new FuLiLeiJiChongZhiChildVO();
                vo.CopyFrom(item);

                // Children are keyed by their own ID attribute, not by their position among the
                // elements.
                AllItemVO.Add(vo.ID, vo);
            }

        }
    }
}

/* 累计充值子项*/
public class FuLiLeiJiChongZhiChildVO : TableVO {
    /// <summary>
    /// ShowMinYuanBao and MinYuanBao come from separate attributes, so the shown amount can differ
    /// from the required one.
    /// </summary>
    public int ShowMinYuanBao;
	public int MinYuanBao;
    public string GoodsOne;
    public string GoodsTwo;
    public int CostNum;
    public int LingQuNum;

    public FuLiLeiJiChongZhiChildVO() {

    }

    public override void CopyFrom(XElement xml) {
        xml.ParseInt("ID", ref ID);
        xml.ParseInt("ShowMinYuanBao", ref ShowMinYuanBao);
		xml.ParseInt("MinYuanBao", ref MinYuanBao);
        xml.ParseStr("GoodsOne", ref GoodsOne);
        xml.ParseStr("GoodsTwo", ref GoodsTwo);
        xml.ParseInt("CostNum", ref CostNum);
        xml.ParseInt("LingQuNum", ref LingQuNum);
    }

    
}
