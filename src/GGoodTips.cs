using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using Server.Data;
using UnityEngine;

/// <summary>
/// The tip of an item that is not equipment: picture, name in its quality colour, level, the
/// description and the price. A click on the background (AddBak) raises DPCloseTipsPart.
/// </summary>
public class GGoodTips : TMUIModulePanel
{
    /// <summary>
    /// Goods id of the item the last tip showed.
    /// </summary>
    public static int LastGoodsID;

    public DPSelectedItemEventHandler DPCloseTipsPart;
    public DPSelectedItemEventHandler DPSelectedItem;

    public GameObject Bak;
    public ShowNetImage GoodsImg;
    public UILabel GoodsName;
    public UILabel GoodsLevel;
    public UILabel GoodsDesc;
    public UILabel GoodsPrice;
    public TMButton BtnClose;
    public TMButton BtnBuy;

    public GoodsData ShowData;

    private GoodsOwnerTypes m_Owner;

    private void RaiseClose()
    {
        if (DPCloseTipsPart != null)
        {
            DPCloseTipsPart(this, new DPSelectedItemEventArgs());
        }
    }

    public void AddBak(bool show)
    {
        if (Bak != null)
        {
            Bak.SetActive(show);
            UIEventListener.Get(Bak).onClick = go => RaiseClose();
        }
    }

    public void CloseBak(bool hideTip)
    {
        AddBak(false);
        if (hideTip)
        {
            gameObject.SetActive(false);
        }
    }

    public void RenderTips(GoodsOwnerTypes goodsOwner, GoodsData data, bool selfBagOnly = true, string priceInfo = null, int maxBuyNum = 0, IGoodTipSender icon = null, bool IsBangDing = false)
    {
        if (data == null)
        {
            return;
        }
        m_Owner = goodsOwner;
        if (BtnClose != null)
        {
            BtnClose.MouseLeftButtonUp = go => RaiseClose();
        }
        ShowData = data;
        LastGoodsID = data.GoodsID;
        GoodVO vo = ConfigVO<GoodVO>.Instance.GetData(data.GoodsID);
        if (vo == null)
        {
            return;
        }
        if (GoodsImg != null)
        {
            GoodsImg.URL = GoodsManager.GetGoodsIconName(data.GoodsID);
        }
        if (GoodsName != null)
        {
            GoodsName.text = string.Format("[{0}]{1}[-]", GoodsManager.GetGoodsQualityColor(vo.GoodsQuality), vo.Title);
        }
        if (GoodsLevel != null)
        {
            GoodsLevel.text = vo.ToLevel.ToString();
            GoodsLevel.color = Global.Data.roleData.Level < vo.ToLevel ? TMUITool.HexToColorEx(UIConst.NewUI_UInt_Red) : Color.white;
        }
        if (GoodsDesc != null)
        {
            GoodsDesc.text = vo.Description;
        }
        if (GoodsPrice != null)
        {
            GoodsPrice.gameObject.SetActive(!string.IsNullOrEmpty(priceInfo));
            GoodsPrice.text = priceInfo;
        }
        if (BtnBuy != null)
        {
            // A shop's goods: the buy goes to the goods' icon as a buy of one (IDType 8, the count in ID).
            bool canBuy = goodsOwner == GoodsOwnerTypes.mallSale && icon != null && icon.TipOperationHandler != null;
            BtnBuy.gameObject.SetActive(canBuy);
            BtnBuy.MouseLeftButtonUp = go =>
            {
                if (canBuy)
                {
                    icon.TipOperationHandler(this, new DPSelectedItemEventArgs() { IDType = (int)DPSelectedItemType.GoodsSwitch, ID = 1 });
                }
                RaiseClose();
            };
        }
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Shows the open tip again when it is the fashion item whose attachments changed.
    /// </summary>
    public static void UpdateFashionFuLingUI(GoodsData goodsData)
    {
        GoodIconTip tip = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_GoodIconTip) as GoodIconTip;
        if (tip == null || !tip.isOpen() || goodsData == null)
        {
            return;
        }
        GGoodTips part = tip.GoodTipsPart;
        if (part != null && part.gameObject.activeSelf && part.ShowData != null && part.ShowData.Id == goodsData.Id)
        {
            part.RenderTips(part.m_Owner, goodsData);
        }
    }
}
