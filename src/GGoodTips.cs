using System.Collections.Generic;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using Server.Data;
using UnityEngine;

/// <summary>
/// The tip of an item that is not equipment: picture, name in its quality colour, level, the
/// description and the price. A click on the background (AddBak) raises DPCloseTipsPart. The
/// bottom buttons (Menus, each named after its TipsOperationTypes) are those the owner's handler
/// takes; a click raises the operation and closes the tip.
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
    public GameObject Menus;
    public ShowNetImage GoodsImg;
    public UILabel GoodsName;
    public UILabel GoodsLevel;
    public UILabel GoodsDesc;
    public UILabel GoodsPrice;
    public TMButton BtnClose;

    public GoodsData ShowData;

    private GoodsOwnerTypes m_Owner;

    /// <summary>
    /// The batch use button's name under Menus; it opens the batch use part for a stack.
    /// </summary>
    private const string PiLiangShiYong = "PiLiangShiYong";

    /// <summary>
    /// The buttons' labels by operation.
    /// </summary>
    private static readonly Dictionary<TipsOperationTypes, string> s_Labels = new Dictionary<TipsOperationTypes, string>
    {
        { TipsOperationTypes.Peidai, TMStrConfig.STR_Tips_PeiDai },
        { TipsOperationTypes.Xiexia, TMStrConfig.STR_Tips_XieXia },
        { TipsOperationTypes.Chushou, TMStrConfig.STR_Tips_ChuShou },
        { TipsOperationTypes.Fangru, TMStrConfig.STR_Tips_FangRu },
        { TipsOperationTypes.Quhui, TMStrConfig.STR_Tips_QuHui },
        { TipsOperationTypes.Shiyong, TMStrConfig.STR_Tips_ShiYong },
        { TipsOperationTypes.Goumai, TMStrConfig.STR_Tips_Buy },
        { TipsOperationTypes.Caifen, TMStrConfig.STR_Tips_ChaiFen },
        { TipsOperationTypes.ShangJia, TMStrConfig.STR_Tips_ShangJia },
        { TipsOperationTypes.JiaoYiShuoGouMai, TMStrConfig.STR_Tips_Buy },
        { TipsOperationTypes.UsePet, TMStrConfig.STR_Tips_ShiYong },
    };

    /// <summary>
    /// The operations the owner's handler takes for these goods: the own bag's (CommonBackPackUILogic) wear or
    /// use (the element guard box's wear of a guard or soul stone), sell and split, the pet bag for a pet, and put in while the bag serves the warehouse or a trade; take
    /// off for a worn piece; take back for the trade's own goods, the warehouse side and the furnace slots; put in
    /// for the furnace's list; buy in the market and the stores; put on sale from the stall's bag; select or
    /// cancel for the soul weapon; the star chart's marks, placed from its bag or taken off the chart. A tip with no
    /// sender (the worn piece compared) has none, and the other operations raised to the sender need its handler.
    /// </summary>
    public static List<TipsOperationTypes> GetOperations(GoodsOwnerTypes goodsOwner, GoodsData data, bool selfBagOnly, IGoodTipSender icon, bool isEquip)
    {
        List<TipsOperationTypes> ops = new List<TipsOperationTypes>();
        if (icon == null || data == null)
        {
            return ops;
        }
        if (goodsOwner == GoodsOwnerTypes.SelfStall)
        {
            ops.Add(TipsOperationTypes.ShangJia);
            return ops;
        }
        if (goodsOwner == GoodsOwnerTypes.HunQi)
        {
            GoodsIcon goodsIcon = icon as GoodsIcon;
            if (isEquip)
            {
                ops.Add(goodsIcon != null && goodsIcon.SelectSprite != null && goodsIcon.SelectSprite.gameObject.activeSelf ? TipsOperationTypes.CheXiao : TipsOperationTypes.XuanZhong);
            }
            return ops;
        }
        if (goodsOwner == GoodsOwnerTypes.XingHenRight || goodsOwner == GoodsOwnerTypes.XingHenLeft)
        {
            ops.Add(goodsOwner == GoodsOwnerTypes.XingHenRight ? TipsOperationTypes.Peidai : TipsOperationTypes.Xiexia);
            return ops;
        }
        if (icon.TipOperationHandler == null)
        {
            return ops;
        }
        switch (goodsOwner)
        {
            case GoodsOwnerTypes.SelfBag:
                List<GoodsData> traded = null;
                CommonBackPackUILogic bag = CommonBackPackUILogic.CommonBackInstance;
                GoodVO vo = ConfigVO<GoodVO>.Instance.GetData(data.GoodsID);
                if (data.Using > 0)
                {
                    ops.Add(TipsOperationTypes.Xiexia);
                }
                else if (Global.Data.ExchangeDataItem != null && Global.Data.ExchangeDataItem.GoodsDict != null &&
                    Global.Data.ExchangeDataItem.GoodsDict.TryGetValue(Global.Data.roleData.RoleID, out traded) && traded != null && traded.Contains(data))
                {
                    ops.Add(TipsOperationTypes.Quhui);
                }
                else if (bag != null && bag.isOpen() && (bag.iBaoGuoMode == BaoGuoMode.CangKu || bag.iBaoGuoMode == BaoGuoMode.JiaoYi))
                {
                    ops.Add(TipsOperationTypes.Fangru);
                }
                else
                {
                    if (isEquip || (vo != null && vo.Categoriy >= 1000 && vo.Categoriy <= 1002 && IsGuardBoxOpen()))
                    {
                        ops.Add(TipsOperationTypes.Peidai);
                    }
                    else if (vo != null && vo.Categoriy == 33)
                    {
                        ops.Add(TipsOperationTypes.UsePet);
                    }
                    else if (GoodsManager.CanDirectUseGoods(data.GoodsID, false))
                    {
                        ops.Add(TipsOperationTypes.Shiyong);
                    }
                    if (icon.GoodCanSell || Super.CanSaleOutGoods(data))
                    {
                        ops.Add(TipsOperationTypes.Chushou);
                    }
                    if (data.GCount > 1)
                    {
                        ops.Add(TipsOperationTypes.Caifen);
                    }
                }
                break;
            case GoodsOwnerTypes.SelfPet:
                if (!selfBagOnly)
                {
                    ops.Add(TipsOperationTypes.Quhui);
                }
                break;
            case GoodsOwnerTypes.DaTianShi:
            case GoodsOwnerTypes.LianLuChuanChen:
                ops.Add(TipsOperationTypes.Quhui);
                break;
            case GoodsOwnerTypes.Lianlu:
                ops.Add(TipsOperationTypes.Fangru);
                break;
            case GoodsOwnerTypes.JiaoYiShuo:
                ops.Add(TipsOperationTypes.JiaoYiShuoGouMai);
                break;
            case GoodsOwnerTypes.mallSale:
                ops.Add(TipsOperationTypes.Goumai);
                break;
        }
        return ops;
    }

    /// <summary>
    /// The element guard's box lists the guards and soul stones of the bag, which its tips wear (EnumSourceInType).
    /// </summary>
    private static bool IsGuardBoxOpen()
    {
        SelroRel box = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_YSGUARDBOX);
        return box != null && box.isOpen();
    }

    /// <summary>
    /// Raises the operation: to the sender's TipOperationHandler, or, for putting on sale (DPSelectedItemType.ID12,
    /// the goods as Tag) and the soul weapon's select and cancel, to the part's own DPSelectedItem; a star mark's wear
    /// or take-off as the star chart's moves (XingHenDataManager), whatever handler a pooled icon kept. A split takes
    /// half the stack, a store buy one, a market buy the listing at the tip's price (the icon's Tag its row).
    /// </summary>
    public static void RaiseOperation(System.Action<DPSelectedItemEventArgs> raisePart, IGoodTipSender icon, TipsOperationTypes op, GoodsData data, string priceInfo)
    {
        DPSelectedItemEventArgs args = new DPSelectedItemEventArgs() { IDType = (int)op };
        switch (op)
        {
            case TipsOperationTypes.Caifen:
                args.ID = Mathf.Max(1, data.GCount / 2);
                break;
            case TipsOperationTypes.Goumai:
                args.ID = 1;
                break;
            case TipsOperationTypes.JiaoYiShuoGouMai:
                if (!string.IsNullOrEmpty(priceInfo) && priceInfo.Contains(","))
                {
                    args.NeedYuanBao = Global.SafeConvertToInt32(priceInfo.Substring(priceInfo.IndexOf(',') + 1));
                }
                GoodsIcon goodsIcon = icon as GoodsIcon;
                args.Tag = goodsIcon != null ? goodsIcon.Tag : null;
                break;
            case TipsOperationTypes.ShangJia:
                args.Tag = data;
                break;
        }
        if (op == TipsOperationTypes.ShangJia || op == TipsOperationTypes.XuanZhong || op == TipsOperationTypes.CheXiao)
        {
            raisePart(args);
        }
        else if ((op == TipsOperationTypes.Peidai || op == TipsOperationTypes.Xiexia) && XingHenJiChuVO.GetXingHenJiChuVOById(data.GoodsID) != null)
        {
            if (op == TipsOperationTypes.Peidai)
            {
                XingHenDataManager.RequestGalaxyStoneLoad(data.Id);
            }
            else
            {
                XingHenDataManager.RequestGalaxyStoneUnLoad(data.Id);
            }
        }
        else if (icon != null && icon.TipOperationHandler != null)
        {
            icon.TipOperationHandler(icon, args);
        }
    }

    /// <summary>
    /// Shows the named button under menus, if the view has it, with its label and click.
    /// </summary>
    public static void ShowButton(GameObject menus, string name, string labelKey, ButtonUpEventHandler click)
    {
        Transform button = menus.transform.Find(name);
        TMButton tmButton = button != null ? button.GetComponent<TMButton>() : null;
        if (tmButton == null)
        {
            return;
        }
        if (labelKey != null)
        {
            tmButton.Text = Localization.Get(labelKey);
        }
        tmButton.MouseLeftButtonUp = click;
        button.gameObject.SetActive(true);
    }

    /// <summary>
    /// Shows the operations' buttons under menus, each raising its operation and then closing, the others hidden.
    /// </summary>
    public static void ShowOperations(GameObject menus, List<TipsOperationTypes> ops, System.Action<DPSelectedItemEventArgs> raisePart,
        System.Action close, IGoodTipSender icon, GoodsData data, string priceInfo)
    {
        for (int i = 0; i < menus.transform.childCount; i++)
        {
            menus.transform.GetChild(i).gameObject.SetActive(false);
        }
        foreach (TipsOperationTypes op in ops)
        {
            TipsOperationTypes raised = op;
            string labelKey;
            s_Labels.TryGetValue(op, out labelKey);
            ShowButton(menus, op.ToString(), labelKey, go =>
            {
                RaiseOperation(raisePart, icon, raised, data, priceInfo);
                close();
            });
        }
        UIGrid grid = menus.GetComponent<UIGrid>();
        if (grid != null)
        {
            grid.Reposition();
        }
    }

    /// <summary>
    /// The goods' buttons; a stack that is used gets the batch use too, which opens the batch use part (or uses
    /// the one left and closes the tip).
    /// </summary>
    private void ShowMenus(GoodsOwnerTypes goodsOwner, GoodsData data, bool selfBagOnly, string priceInfo, IGoodTipSender icon)
    {
        if (Menus == null)
        {
            return;
        }
        List<TipsOperationTypes> ops = GetOperations(goodsOwner, data, selfBagOnly, icon, false);
        ShowOperations(Menus, ops, RaiseSelected, RaiseClose, icon, data, priceInfo);
        if (ops.Contains(TipsOperationTypes.Shiyong) && data.GCount > 1)
        {
            ShowButton(Menus, PiLiangShiYong, TMStrConfig.STR_Tips_PiLiangShiYong, go => GoodsManager.ToUseGoods(data, true, true, used =>
            {
                if (used)
                {
                    RaiseClose();
                }
            }));
            UIGrid grid = Menus.GetComponent<UIGrid>();
            if (grid != null)
            {
                grid.Reposition();
            }
        }
    }

    private void RaiseSelected(DPSelectedItemEventArgs args)
    {
        if (DPSelectedItem != null)
        {
            DPSelectedItem(this, args);
        }
    }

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
        ShowMenus(goodsOwner, data, selfBagOnly, priceInfo, icon);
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
