/*
 * Reads the first-recharge welfare table. The header row reads title, description, image, model
 * and effect strings, takes its ID from a per-instance counter, and turns every child element into
 * a FuLiShouChongChildVO held in AllItemVO under the child's ID. Each child carries only two raw
 * goods strings.
 */
using System;
using AldaRix.Common;
using Mellalia.Xml;
//首充福利
public class FuLiShouChongVO : TableVO {

    public String Title;
    public String Description;

    public String Image;
    public String Model;
    public String Effect;

    private int count = 0;

    public DictionaryView<int, FuLiShouChongChildVO> AllItemVO = new DictionaryView<int, FuLiShouChongChildVO>();
    public FuLiShouChongVO() {

    }

    public override void CopyFrom(XElement xml) {


        // count lives on the instance, so a newly created header gets ID 0, and the value grows
        // only if CopyFrom runs again on that object.
        ID = count++;
        xml.ParseStr("Title", ref Title);
        xml.ParseStr("Description", ref Description);
        xml.ParseStr("Image", ref Image);
        xml.ParseStr("Model", ref Model);
        xml.ParseStr("Effect", ref Effect);

        // Children are added to whatever AllItemVO already holds; the dictionary is not reset
        // first.
        if (null != xml.Children) {
            var enumerator = xml.Elements().GetEnumerator();
            while (enumerator.MoveNext()) {
                var item = enumerator.Current;

                FuLiShouChongChildVO vo = new FuLiShouChongChildVO();
                vo.CopyFrom(item);

                AllItemVO.Add(vo.ID, vo);
            }
        }

    }
}


/* 首充福利子项*/
public class FuLiShouChongChildVO : TableVO {

    public string GoodsOne;
    public string GoodsTwo;


    public FuLiShouChongChildVO() {

    }

    public override void CopyFrom(XElement xml) {
        xml.ParseInt("ID", ref ID);
        xml.ParseStr("GoodsOne", ref GoodsOne);
        xml.ParseStr("GoodsTwo", ref GoodsTwo);
    }


}
