using System.Collections.Generic;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using Server.Data;

/// <summary>
/// The guild wars' and the market's replies that no open window observes, handed to the first commit's code that
/// takes them: the guild battle's page, the league arena, the castle's holder, the goods the role has on sale and a
/// buy in the market.
/// </summary>
public partial class PlayZone
{
    private static void RegisterSocialEvents()
    {
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_KINGOFBATTLE_GET_PAGE_INFOR, delegate(MUSocketConnectEventArgs e)
        {
            FightTeamFightManager.FightTeamFightData = DataHelperEx.BytesToObject<KingOfBattlePageInfo>(e.bytesData, 0, e.bytesData.Length);
            ActivityFightTeamFightUILogic fight = Window(E_UIWindows_Type.E_UIWindows_ActivityFightTeamFightUI) as ActivityFightTeamFightUILogic;
            if (null != fight && fight.isOpen())
            {
                fight.SetData(FightTeamFightManager.FightTeamFightData);
            }
        });
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_LEAGUEARENA_PLAYER, delegate(MUSocketConnectEventArgs e)
        {
            if (null != FightTeamArenaUILogic.Instance)
            {
                FightTeamArenaUILogic.Instance.ShowLeagueArenaInfo(DataHelperEx.BytesToObject<LeagueArenaInfoPb>(e.bytesData, 0, e.bytesData.Length));
            }
        });
        // result:isTeam:startTime: matching from the start time.
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_LEAGUEARENA_SINGUP, delegate(MUSocketConnectEventArgs e)
        {
            int result = Global.SafeConvertToInt32(e.fields[0]);
            if (result < 0)
            {
                Super.HintMainText(BangHuiErrorCodes.GetErrorMsg(result), 0, MainHintLogic.HintIconType.Goods);
                return;
            }
            long startTime = Global.SafeConvertToInt64(e.fields[2]);
            if (null != FightTeamArenaUILogic.Instance)
            {
                FightTeamArenaUILogic.Instance.RefreshSignUpState(true, Global.SafeConvertToInt32(e.fields[1]) == 1, startTime);
            }
            else
            {
                FightTeamArenaUILogic.ProcessUnsignUp(true, startTime);
            }
        });
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_GETLUOLANCHENGZHUINFO, delegate(MUSocketConnectEventArgs e)
        {
            CastleWarUILogic castle = Window(E_UIWindows_Type.E_UIWindow_CastleWarUI) as CastleWarUILogic;
            if (null != castle && castle.isOpen())
            {
                castle.ShowCastleWarUI(DataHelperEx.BytesToObject<LuoLanChengZhuInfo>(e.bytesData, 0, e.bytesData.Length));
            }
        });
        // The goods of a sale changed: on sale (site -1) it is listed, taken back or bought out (count 0) it is not.
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_SELL, delegate(MUSocketConnectEventArgs e)
        {
            GoodsData gd = DataHelperEx.BytesToObject<GoodsData>(e.bytesData, 0, e.bytesData.Length);
            if (null == gd)
            {
                return;
            }
            GoodsManager.RemoveSaleGoodsData(GoodsManager.GetSaleGoodsDataByDbID(gd.Id));
            if (gd.GCount > 0 && gd.Site == (int)tg_equip_site.esite_null)
            {
                GoodsManager.AddSaleGoodsData(gd);
            }
            ShowSellingList();
        });
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_SELLGOODSLIST2, delegate(MUSocketConnectEventArgs e)
        {
            Global.Data.SaleGoodsDataList = DataHelperEx.BytesToObject<List<GoodsData>>(e.bytesData, 0, e.bytesData.Length) ?? new List<GoodsData>();
            ShowSellingList();
        });
        // result:goodsDbID: the market's page is asked again, without the goods bought.
        RegisterSocketEvent(TCPGameServerCmds.CMD_SPR_MARKETBUYGOODS2, delegate(MUSocketConnectEventArgs e)
        {
            BuyUILogic buy = BuyUILogic.Instance;
            if (null != buy && buy.isOpen())
            {
                buy.SendGoodsListRequest();
            }
        });
    }

    private static void ShowSellingList()
    {
        SellUILogic sell = SellUILogic.Instance;
        if (null != sell && sell.isOpen())
        {
            sell.ShowSellingList();
        }
    }
}
