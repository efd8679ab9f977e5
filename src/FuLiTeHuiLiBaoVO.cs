/*
 * Reads the discount gift pack table. The header row reads its text fields, numbers itself from a
 * per-instance counter, and builds one FuLiTeHuiLiBaoAwardVO per child element into AllItemVO,
 * where GetChongZhiVOByID looks it up by child ID. Each award row carries a cost, purchase IDs, a
 * shown price and display strings. GetGoodsList merges the shared GoodsOne list with the GoodsTwo
 * entries that suit the current role's original occupation and sex, so it needs
 * Global.Data.roleData to be set.
 */
using System;
using AldaRix.Common;
using AldaRix.GameEngine.Logic;
using Mellalia.Xml;

/*===========================================
 * 描述：[max/测试库][运营活动_K2:RMB_特惠礼包]
 * ==========================================
 */
public class FuLiTeHuiLiBaoVO : TableVO {

    public String Title;
    public String Description;

    public String Image;

    private int count = 0;

    public DictionaryView<int, FuLiTeHuiLiBaoAwardVO> AllItemVO = new DictionaryView<int, FuLiTeHuiLiBaoAwardVO>();

    public FuLiTeHuiLiBaoVO() {

    }

    public override void CopyFrom(XElement xml) {


        // The counter belongs to this instance, so the first CopyFrom on a new header assigns ID
        // 0.
        ID = count++;
        xml.ParseStr("Title", ref Title);
        xml.ParseStr("Description", ref Description);
        xml.ParseStr("Image", ref Image);
        if (null != xml.Children) {


            var enumerator = xml.Elements().GetEnumerator();
            while (enumerator.MoveNext()) {
                var item = enumerator.Current;

                FuLiTeHuiLiBaoAwardVO vo = new FuLiTeHuiLiBaoAwardVO();
                vo.CopyFrom(item);

                AllItemVO.Add(vo.ID, vo);
            }
            // The enumerator is disposed explicitly once every child has been added.
            enumerator.Dispose();
        }
    }

    /// <summary>
    /// 根据充值ID获取该充值ID的数据
    /// </summary>
    /// <param name="ID"></param>
    /// <returns></returns>
    public FuLiTeHuiLiBaoAwardVO GetChongZhiVOByID(int ID) {
        // ContainsKey is checked first, so an unknown ID returns null instead of indexing a
        // missing key.
        if (this.AllItemVO.ContainsKey(ID)) {
            return (FuLiTeHuiLiBaoAwardVO)AllItemVO[ID];
        }
        return null;
    }
}

/* 特惠礼包 */
public class FuLiTeHuiLiBaoAwardVO : TableVO {

   
    public int cost;//消费元余额
    /// <summary>
    /// ZhiGouID starts at -1 and the string fields at string.Empty before CopyFrom runs; CopyFrom
    /// never reads btnState.
    /// </summary>
    public int ZhiGouID=-1;
    public string ChongZhiID = string.Empty;
    public int ZhanShiJia;//显示价格
    public int btnState;
    public string mName = string.Empty;//道具名字
    public string GoodsOne = string.Empty;//物品
    public string GoodsTwo = string.Empty;//物品（职业）
    public string Model = string.Empty;//显示模型
    public string effect = string.Empty;//特效

    public FuLiTeHuiLiBaoAwardVO() {

    }

    public override void CopyFrom(XElement xml) {
        xml.ParseInt("ID", ref ID);
        xml.ParseInt("CostYuanBao", ref cost); //消费元余额
        xml.ParseInt("ZhiGouID", ref ZhiGouID);
        xml.ParseStr("ChongZhiID", ref ChongZhiID);
        xml.ParseInt("ZhanShiJia", ref ZhanShiJia);//显示价格
        xml.ParseStr("Name", ref mName);
        xml.ParseStr("GoodsOne", ref GoodsOne);
        xml.ParseStr("GoodsTwo", ref GoodsTwo);
        xml.ParseStr("Model", ref Model);
        xml.ParseStr("Effect", ref effect);
    }

    /// <summary>
    /// 获取道具
    /// </summary>
    /// <returns></returns>
    public DictionaryView<int, Server.Data.GoodsData> GetGoodsList() {
        // An empty GoodsOne skips parsing and starts from a new empty dictionary. Otherwise the
        // parsed GoodsOne dictionary is the base that GoodsTwo entries are added into.
        DictionaryView<int, Server.Data.GoodsData> list = (GoodsOne == string.Empty) ? new DictionaryView<int, Server.Data.GoodsData>() : GoodsManager.ParseArray(GoodsOne);
        //两套职业共有时添加
        if (GoodsTwo != string.Empty) {
            DictionaryView<int, Server.Data.GoodsData> _dictGoodsData = GoodsManager.ParseArray(GoodsTwo);
            // The role's occupation is reduced to its original occupation before it is compared
            // with each item's ToOccupation.
            int roleOccupationID = (int)Global.CalcOriginalOccupationID(Global.Data.roleData.Occupation);
            DictionaryView<int, Server.Data.GoodsData>.Enumerator it = _dictGoodsData.GetEnumerator();
            while (it.MoveNext()) {
                Server.Data.GoodsData data = it.Current.Value;
                if (data == null) continue;
                // Entries with no GoodVO config are skipped, since their occupation and sex cannot
                // be checked.
                GoodVO tempVO = ConfigVO<GoodVO>.Instance.GetData(data.GoodsID);
                if (tempVO == null) continue;

                int OccupationID = (int)tempVO.ToOccupation;
                int Sex = tempVO.ToSex;
                // -1 in ToOccupation or ToSex means any. For a role of original occupation 1 and
                // sex 0, an item with occupation 1 and sex -1 is kept, one with occupation -1 and
                // sex 0 is kept, and one with occupation 2 or sex 1 is dropped.
                if (OccupationID == -1 && Sex == -1) //通用装备
                {
                    // Keys are GoodsID, so a GoodsTwo entry replaces a GoodsOne entry for the same
                    // item instead of adding a second one.
                    if (list.ContainsKey(data.GoodsID))
                        list[data.GoodsID] = data;
                    else
                        list.Add(data.GoodsID, data);
                }
                else if ((roleOccupationID == OccupationID && Global.Data.roleData.RoleSex == Sex)
                    || (roleOccupationID == OccupationID && Sex == -1)
                    || (OccupationID == -1 && Global.Data.roleData.RoleSex == Sex)) //只通用性别时
                {
                    if (list.ContainsKey(data.GoodsID))
                        list[data.GoodsID] = data;
                    else
                        list.Add(data.GoodsID, data);
                }
            }
            it.Dispose();
        }
        return list;
    }
}
