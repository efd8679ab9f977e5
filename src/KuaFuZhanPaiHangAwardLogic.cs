/*
 * Builds the reward list for the ranking window. Awake loads every DuanWeiPaiHangVO row. Start
 * then clones G_Item under G_GridItem once per row, writes the row's rank-range label and fills
 * its goods grid through SetAwardGoods. The goods icons are linked to the outer scroll view, so
 * dragging over them scrolls the whole list.
 */
using System.Collections.Generic;
using UnityEngine;
using AldaRix.Common;

public class KuaFuZhanPaiHangAwardLogic : MonoBehaviour 
{
    public GameObject G_Item;
    public UIGrid G_GridItem;
    public UIPanel G_ItemScrollView;
    private ListView<DuanWeiPaiHangVO> ListDuanWeiPaiHangVO;
    void Awake()
    {
        ListDuanWeiPaiHangVO = DuanWeiPaiHangVO.GetAllData();
    }

    void Start()
    {
        for(int i=0;i<ListDuanWeiPaiHangVO.Count;i++)
        {

            GameObject go = NGUITools.AddChild(G_GridItem.gameObject, G_Item);
            go.SetActive(true);
            PaiHangBangAwardItem awardItem = go.GetComponent<PaiHangBangAwardItem>();
            awardItem.G_MinCiIcon.spriteName = string.Empty;
            SetAwardGoods(awardItem, ListDuanWeiPaiHangVO[i].Award);
            // Branch order matters here: equal start and end is tested before -1, so a row whose
            // StarRank and EndRank are both -1 takes the first branch. A range such as 4 to 10
            // shows as the prefix, then "4-10", then the suffix.
            if (ListDuanWeiPaiHangVO[i].StarRank == ListDuanWeiPaiHangVO[i].EndRank)
            {
                awardItem.G_MingCiLabel.text = Localization.Get("STR_DI628") + ListDuanWeiPaiHangVO[i].StarRank + Localization.Get("STR_MING6147");
            }
            else if (ListDuanWeiPaiHangVO[i].EndRank == -1)
            {
                awardItem.G_MingCiLabel.text = Localization.Get("STR_DI628") + ListDuanWeiPaiHangVO[i].StarRank + Localization.Get("STR_MINGYIXIA6284");
            }
            else
            {
                awardItem.G_MingCiLabel.text = Localization.Get("STR_DI628") + ListDuanWeiPaiHangVO[i].StarRank + "-" + ListDuanWeiPaiHangVO[i].EndRank + Localization.Get("STR_MING6147");
            }
        }
    }

    private void SetAwardGoods(PaiHangBangAwardItem paiHangBangAwardItem, string awardGoodsString)
    {
        List<Server.Data.GoodsData> goodsDatas = UIHelper.ParseRewardGoodsList(awardGoodsString, 0, int.MaxValue);
        for (int i = 0; i < goodsDatas.Count; i++)
        {
            GoodsIcon icon = GoodIconManager.GetGoodsIcon();
            icon.SetGoodsIcon(goodsDatas[i]);
            GoodsIcon gi = icon;
            gi.SetIconParent(paiHangBangAwardItem.G_AwardGoodsGrid.transform);
            gi.gameObject.AddComponent<UIDragScrollView>();
            gi.gameObject.GetComponent<UIDragScrollView>().scrollView = G_ItemScrollView.GetComponent<UIScrollView>();
            // Each loop pass declares its own gi, so every click handler shows the tip for the
            // icon it was attached to.
            gi.OnMouseButtonUp = delegate(GameObject s) 
            { 
                TMTools.ShowTip(gi, AldaRix.GameFramework.Logic.TipTypes.GoodsText,
                               AldaRix.GameFramework.Logic.GoodsOwnerTypes.SysGifts, gi.goodsData);
            };

        }
    }
}
