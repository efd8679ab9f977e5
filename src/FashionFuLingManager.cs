/*
 * Drives the outfit fuling flow on the client, and turns fuling property lists into display text,
 * per-property totals and a fight-power bonus. ClientRunFashionFuLingAction reads the cost row for
 * the item's quality and picks one of three paths: spend owned goods, buy with currency, or open a
 * guide window. The confirm callback on the first two paths sends the request through
 * RequestFashionFuLing. RespondFashionFuLing parses the server reply, stores the new properties on
 * the local GoodsData, refreshes tips and fires the one-shot FulingRespondAction. The list helpers
 * look each entry up in FuLingSuiJiVO and skip null entries.
 */
using System;
using System.Collections.Generic;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using Server.Data;
using UnityEngine;

using System.Text;

public class FashionFuLingManager
{
    /// <summary>
    /// One-shot listener. RespondFashionFuLing calls it after a successful reply whose goods is
    /// found locally, then clears it, so a caller must assign it again before each request it wants
    /// to hear about.
    /// </summary>
    public static Action<GoodsData> FulingRespondAction;
    /// <summary>
    /// Shows nothing and sends nothing when the goods, its goods config or its cost row is missing;
    /// the two config misses are logged first.
    /// </summary>
    public static void ClientRunFashionFuLingAction(GoodsData _goodsData)
    {
        if (_goodsData == null)
        {
            return;
        }
        int goodsId = _goodsData.GoodsID;
        GoodVO _goods = ConfigVO<GoodVO>.Instance.GetData(goodsId);
        if (_goods == null)
        {
            MUDebug.LogError("goods.xml表没有找到 goodsId=" + goodsId + "物品");
            return;
        }
        FuLingCostVO fuLingCostData = FuLingCostVO.GetDataByQuality(_goods.GoodsQuality);
        if (fuLingCostData == null)
        {
            MUDebug.LogError("FuLingCost.xml表没有找到 Quality=" + _goods.GoodsQuality);
            return;
        }
        // Filled by BackPackIsEnough and used only on the buy path, where it multiplies the shop
        // unit price.
        int needTotalCount = 0;
        if (fuLingCostData.BackPackIsEnough(out needTotalCount))
        {
            // Owned goods cover the cost, so the UseGood page gets the needed goods ID and
            // NeedTotalCount. ShowUI may run the callback at once, without a dialog, when that
            // page is switched off.
            FashionFuLingUILogic.ShowUI(FashionFuLingUILogic.PageType.UseGood, string.Format(Localization.Get("STR_SHIFOUXIAOHAOJINXING376"), GoodVOLogic.GetGoodsNameByID(fuLingCostData.NeedGoodsId)), fuLingCostData.NeedGoodsId,
                fuLingCostData.NeedTotalCount, 134, () =>
                {
                    // The callback re-checks the captured goods before sending its database ID.
                    if (_goodsData != null)
                    {
                        RequestFashionFuLing(_goodsData.Id);
                    }
                });
        }
        else
        {
            bool isEnoughGold = false;
            int price = 0;
            int moneyType = 0;
            // Buy path: with no shop entry for the goods, isEnoughGold stays false and the guide
            // window opens.
            ShopGoodsInfoMini shopsalesInfoMini = GameStore.instance.GetFrequentlyUseGoods(fuLingCostData.NeedGoodsId, fuLingCostData.NeedGoodSalesID);
            if (shopsalesInfoMini != null)
            {
                // The total is the unit price times needTotalCount, e.g. 20 per unit and 3 needed
                // gives 60. It is compared against the balance for the shop's currency.
                price = shopsalesInfoMini.Price * needTotalCount;
                moneyType = shopsalesInfoMini.MoneyType;
                // A money type not listed here leaves isEnoughGold false.
                switch ((MoneyTypes)moneyType)
                {
                    case MoneyTypes.YuanBao:
                        isEnoughGold = Global.Data.roleData.UserMoney >= price;
                        break;
                    case MoneyTypes.BindYuanBao:
                        isEnoughGold = Global.Data.roleData.Gold >= price;
                        break;
                    case MoneyTypes.TongQian:
                    case MoneyTypes.YinLiang:
                        isEnoughGold = Global.Data.roleData.Money1 >= price;
                        break;
                }
            }
            if (isEnoughGold)
            {
                // The BuyGood page receives -1 as goods ID, the total price and the shop's
                // currency type.
                FashionFuLingUILogic.ShowUI(FashionFuLingUILogic.PageType.BuyGood, string.Format(Localization.Get("STR_BUZUSHIFOUHUAFEI377"), GoodVOLogic.GetGoodsNameByID(fuLingCostData.NeedGoodsId), price), -1,
                    price, moneyType, () =>
                    {
                        if (_goodsData != null)
                        {
                            RequestFashionFuLing(_goodsData.Id);
                        }
                    });
            }
            else
            {
                // Neither enough goods nor enough currency, so the guide window opens for the
                // needed goods.
                Super.ShowGuideWindow(fuLingCostData.NeedGoodsId, null, string.Empty, string.Empty);
            }
        }
    }

    /// <summary>
    /// 获取附灵属性字符串
    /// </summary>
    /// <param name="surfaceFuLing"></param>
    /// <returns></returns>
    public static string GetFuLingPropertyStr(List<RandomOutProp> _surfaceFuLing, bool isNeedPropertyColor = true)
    {
        // A null list yields null, and an empty list yields an empty string.
        if (_surfaceFuLing == null || _surfaceFuLing.Count < 0)
        {
            return null;
        }
        StringBuilder stringBuilder = new StringBuilder();
        int paziCount = 0;//2条字符串 加一个换行
        for (int i = 0; i < _surfaceFuLing.Count; i++)
        {

            RandomOutProp _fuLingProp = _surfaceFuLing[i];
            if (_fuLingProp == null)
            {
                continue;
            }

            // A negative ID marks a passive skill held in value. Its text is appended, followed by
            // a newline whenever the list has more than one entry, whatever its position.
            if (_fuLingProp.ID < 0)
            {
                stringBuilder.Append(string.Format("{0}", BeiDongJiNengVO.GetText((int)_fuLingProp.value)));
                if (_surfaceFuLing.Count > 1)
                {
                    stringBuilder.Append("\n");
                }
            }
            else
            {
                // Configured entries are laid out two per row: a two-space gap after each
                // odd-numbered property, a newline after each even one, and nothing after the last
                // index. For example, A, B and C give A, two spaces, B, a newline, then C.
                FuLingSuiJiVO data = FuLingSuiJiVO.GetDataByID(_fuLingProp.ID);
                if (data != null)
                {
                    paziCount++;
                    if (isNeedPropertyColor)
                    {
                        // With colour on, each property is wrapped in a colour tag chosen from the
                        // entry's quality and closed by [-].
                        stringBuilder.Append(string.Format("[{0}]{1} +{2}[-]", GoodsManager.GetGoodsQualityColor(_fuLingProp.quality), data.GetPropertyKey(), data.GetPropertyValue(_fuLingProp.value)));
                    }
                    else
                    {
                        stringBuilder.Append(string.Format("{0} +{1}", data.GetPropertyKey(), data.GetPropertyValue(_fuLingProp.value)));
                    }

                    if (i != _surfaceFuLing.Count - 1)
                    {
                        if (paziCount % 2 == 1)
                        {
                            stringBuilder.Append("  ");
                        }
                        else
                        {
                            stringBuilder.Append("\n");
                        }
                    }
                }
                else
                {
                    // Unknown IDs are logged and skipped without advancing paziCount.
                    MUDebug.LogError("FuLingSuiJi.xml 没有找到ID=" + _fuLingProp.ID);
                }
            }
        }

        string strResult = stringBuilder.ToString();
        stringBuilder = null;
        return strResult;
    }

    /// <summary>
    /// 获取附灵属性 key=属性Id,value=属性值
    /// </summary>
    /// <param name="surfaceFuLing"></param>
    /// <returns></returns>
    public static Dictionary<int, double> GetFuLingProperty(List<RandomOutProp> _surfaceFuLing)
    {
        // A null list yields null; an entry with no config row is logged and left out.
        if (_surfaceFuLing == null || _surfaceFuLing.Count < 0)
        {
            return null;
        }

        Dictionary<int, double> dictProps = new Dictionary<int, double>();

        for (int i = 0; i < _surfaceFuLing.Count; i++)
        {
            RandomOutProp _fuLingProp = _surfaceFuLing[i];
            if (_fuLingProp == null)
            {
                continue;
            }

            FuLingSuiJiVO data = FuLingSuiJiVO.GetDataByID(_fuLingProp.ID);
            if (data != null)
            {
                // Values of entries that share a property ID are summed. TryGetValue leaves
                // hisValue at 0 for a new key, so values 10 and 15 for property 5 give {5: 25}.
                int proId = data.GetPropertyId();
                double proValue = _fuLingProp.value;
                double hisValue = 0.0;
                dictProps.TryGetValue(proId, out hisValue);

                hisValue += proValue;

                dictProps[proId] = hisValue;
            }
            else
            {
                MUDebug.LogError("FuLingSuiJi.xml 没有找到ID=" + _fuLingProp.ID);
            }
        }

        return dictProps;
    }


    /// <summary>
    /// Returns null for null goods, otherwise the totals for its SurfaceFuLing list.
    /// </summary>
    public static Dictionary<int, double> GetFuLingProperty(GoodsData goodsData)
    {
        if (goodsData == null)
        {
            return null;
        }
        return GetFuLingProperty(goodsData.SurfaceFuLing);
    }


    /// <summary>
    /// 获取战斗力
    /// </summary>
    /// <param name="_surfaceFuLing"></param>
    /// <returns></returns>
    public static float GetFuLingAddFight(List<RandomOutProp> _surfaceFuLing, int goodsId)
    {
        float fightAdd = 0;
        if (_surfaceFuLing == null || _surfaceFuLing.Count < 0)
        {
            return fightAdd;
        }

        for (int i = 0; i < _surfaceFuLing.Count; i++)
        {
            RandomOutProp fuLingProp = _surfaceFuLing[i];
            if (fuLingProp == null)
            {
                continue;
            }
            // A configured entry adds Zhanli times value, e.g. Zhanli 2 and value 30 add 60.
            FuLingSuiJiVO _fuLingSuiJiVO = FuLingSuiJiVO.GetDataByID(fuLingProp.ID);
            if (_fuLingSuiJiVO != null)
            {
                float fuLingFightAdd = (float)(_fuLingSuiJiVO.Zhanli * fuLingProp.value);
                fightAdd += fuLingFightAdd;
            }
            else
            {
                // An entry without a config row adds the outfit's JiNengPower for goodsId, once
                // for each such entry and only when that power is positive.
                OutFitVO _outFitVO = OutFitVO.GetOutFitVOByGoodID(goodsId);
                if (_outFitVO != null)
                {
                    int skillZhanLiAdd = _outFitVO.JiNengPower;
                    if (skillZhanLiAdd > 0)
                    {
                        fightAdd += skillZhanLiAdd;
                    }
                }
            }
        }
        return fightAdd;
    }
    /// <summary>
    /// Null goods give 0.
    /// </summary>
    public static float GetFuLingAddFight(GoodsData goodsData)
    {
        float fightAdd = 0;
        if (goodsData == null)
        {
            return fightAdd;
        }
        return GetFuLingAddFight(goodsData.SurfaceFuLing, goodsData.GoodsID);
    }


    /// <summary>
    /// 外观赋能
    /// </summary>
    /// <param name="goodsDbId"></param>
    public static bool RequestFashionFuLing(long goodsDbId)
    {
        // Nothing is sent outside active play, and false is returned just as for a failed send.
        if (!Global.Data.PlayGame)
        {
            return false;
        }
        // Builds the payload by passing ':' as the separator with the role ID and the goods
        // database ID.
        string content = TMTools.GetStringWithSplitStr(":", Global.Data.RoleID, goodsDbId);
        // Returns what SendMessage reports; the reply is handled later in RespondFashionFuLing.
        bool ret = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SURFACE_FULING, content);
        return ret;
    }
    /// <summary>
    /// 外观赋能返回
    /// </summary>
    /// <param name="e"></param>
    public static void RespondFashionFuLing(MUSocketConnectEventArgs e)
    {
        // Deserializes the whole byte buffer; a null result is logged and dropped.
        SurfaceFuLing _resData = DataHelperEx.BytesToObject<SurfaceFuLing>(e.bytesData, 0, e.bytesData.Length);
        if (_resData == null)
        {
            MUDebug.LogError("RespondFashionFuLing 参数错误");
            return;
        }
        // Zero errorCode is success: a hint is shown, then the local goods' fuling list is
        // replaced with the server's.
        if (_resData.errorCode == 0)
        {
            Super.HintMainText(Localization.Get("STR_FULINGCHENGGONG378"));
            GoodsData goodsData = GoodsManager.GetGoodsDataByDbID(_resData.dbid);
            if (goodsData != null)
            {
                goodsData.SurfaceFuLing = _resData.fulingProps;
                GGoodTips.UpdateFashionFuLingUI(goodsData);
                // The listener is skipped when the goods is not found locally and is cleared after
                // its one call.
                if (FulingRespondAction != null)
                {
                    FulingRespondAction(goodsData);
                    FulingRespondAction = null;
                }
            }
        }
        else
        {
            // Any other code is mapped to hint text, and an empty mapping shows nothing.
            string errorTips = PlayZone.GetSurfaceErrorStr(_resData.errorCode);
            if (!string.IsNullOrEmpty(errorTips))
            {
                Super.HintMainText(errorTips);
            }
        }
    }
}
