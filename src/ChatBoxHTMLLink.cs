/*
 * Turns clicks on links in HTML chat text into game actions. Start points the HTML engine's link
 * callback at onLinkClicked and sets how links look when hovered and pressed. On each click the
 * handler reads the clicked NGUILinkText's text and picks a branch by the keyword it contains. It
 * then splits the text on '_' into fields and passes them to a scene, network or UI call. Text
 * with no known keyword is treated as a goods link, which can be resolved from the ShowGoods list
 * or sets the static CurLinkTips to record which kind of goods request was made.
 */
using Server.Data;
using System;
using UnityEngine;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using System.Collections.Generic;
using HTMLEngine;
using Server.Tools;

public class ChatBoxHTMLLink : MonoBehaviour
{
    /// <summary>
    /// Shared by every instance. Goods clicks set it: Normal for a plain tip request and Sell for a
    /// sell lookup. The ask path leaves it as it was.
    /// </summary>
    public static EnumLinkTips CurLinkTips = EnumLinkTips.Normal;

    /// <summary>
    /// Goods already known on the client. A goods link whose id matches an entry here shows that
    /// data directly instead of asking the server.
    /// </summary>
    public List<GoodsData> ShowGoods;
    public enum EnumLinkTips
    {
        Normal,
        Sell,
        Ask,
    }
    // Use this for initialization
    void Start()
    {
        HtEngine.LinkHoverColor = HtColor.Parse("#FF4444");
        HtEngine.LinkPressedFactor = 0.5f;
        // This string must match the name of onLinkClicked below, so renaming one means renaming
        // the other.
        HtEngine.LinkFunctionName = "onLinkClicked";
    }

    /// <summary>
    /// Branches are tested top to bottom with IndexOf, so the first keyword found anywhere in the
    /// text wins. Text with none of the keywords falls through to the goods branch at the end.
    /// </summary>
    public void onLinkClicked(GameObject senderGo)
    {
        NGUILinkText nl = senderGo.GetComponent<NGUILinkText>();
        if (nl != null && !string.IsNullOrEmpty(nl.linkText))
        {
            #region RoleID
            //RoleID
            var str = nl.linkText;
            string[] arr = null;
            if (str.IndexOf("RoleID") != -1)
            {
                // The voice item component sits two levels above the clicked label. The click ends
                // here whether or not that component is found.
                var cur = senderGo.transform.parent.parent.gameObject;
                if (cur != null)
                {
                    ChatBoxVoiceItemEx cbIvi = cur.GetComponent<ChatBoxVoiceItemEx>();
                    if (cbIvi != null)
                    {
                        cbIvi.ShowItemList();
                        return;
                    }
                }
                return;

            }
            #endregion

            #region Map
            //Map
            else if (str.IndexOf("Map") != -1)
            {
                // Expected shape is "Map_map|x|y". For example, "Map_3|100|200" gives map 3 and
                // point (100, 200).
                arr = str.Split('_');

                //easy move to map 
                var arr2 = arr[1].Split('|');
                AldaRix.Drawing.Point pt = new AldaRix.Drawing.Point();
                pt.X = Convert.ToInt32(arr2[1]);
                pt.Y = Convert.ToInt32(arr2[2]);

                Global.Data.GameScene.AutoFindRoad(Convert.ToInt32(arr2[0]), pt, 0, ExtActionTypes.EXTACTION_NONE, -1);
            }
            #endregion

            #region Team
            else if (str.IndexOf("CallTeam") != -1)
            {
                arr = str.Split('_');
                // Only the first comma-separated value of the second field is used, as the team
                // id.
                var temp = arr[1].Split(',');
                var teamId = long.Parse(temp[0]);
                // The join request is sent only when the player is not already in a copy team and
                // the current map (argument -1) is not a JinBiFuBen or JingYanFuBen scene.
                // Otherwise a hint is shown.
                if (TeamUIManager.IsPlayerInCopyTeam(Global.Data.RoleID))
                {
                    Super.HintMainText(Localization.Get("STR_YIJINGZAIDUIWUZHONG2373"), 0, MainHintLogic.HintIconType.Goods);
                }
                else
                {
                    SceneUIClasses copySceneClass = Global.GetMapSceneUIClass(-1);
                    if (copySceneClass == SceneUIClasses.JinBiFuBen || copySceneClass == SceneUIClasses.JingYanFuBen)
                    {
                        Super.HintMainText(Localization.Get("STR_GERENFUBENZHONGWU2374"), 0, MainHintLogic.HintIconType.Goods);
                    }
                    else
                        TeamUIManager.RequestJoinTeam(teamId);
                }
            }
            #endregion

            #region FightTeam
            else if (str.IndexOf("CallFightTeam") != -1)
            {
                if (Global.IsHavingBangHui())
                {
                    Super.HintMainText(Localization.Get("STR_YIJINGZAIZHANMENGZHONG2375"), 0, MainHintLogic.HintIconType.Goods);
                }
                else
                {
                    // Fields are "…_id_name". The guild id and name are read only after the player
                    // is confirmed to have no guild.
                    arr = str.Split('_');
                    int nBangHuiID = System.Convert.ToInt32(arr[1]);
                    var strBangHuiName = arr[2];
                    GameInstance.Game.SpriteApplyToBHMember(nBangHuiID, strBangHuiName);

                }
            }
            #endregion

            #region Task
            else if (str.IndexOf("HelpRefeshTask") != -1)
            {
                arr = str.Split('_');
                int otherRoleId = System.Convert.ToInt32(arr[1]);
                int taskId = System.Convert.ToInt32(arr[2]);
                // Clicking one's own task link only shows a hint. Any other role id triggers the
                // refresh request.
                if (Global.Data.RoleID == otherRoleId)
                {
                    Super.HintMainText(Localization.Get("STR_WUFADUIZIJIDE2376"), 0, MainHintLogic.HintIconType.Goods);
                }
                else
                {
                    GameInstance.Game.SpriteRefreshHuZhuTask(otherRoleId, taskId);
                }
            }
            #endregion
            #region KillerId

            else if (str.IndexOf("KillerID") != -1)
            {
                if (str.IndexOf("KillerID") != -1)
                {
                    // Field 1 is the role id and field 3 is the map code. Attributes are requested
                    // only when the map code is 0 and the role is not the player's own.
                    arr = str.Split('_');
                    var MapCode = Convert.ToInt32(arr[3]);
                    var otherRoleId = Convert.ToInt32(arr[1]);
                    if (MapCode == 0 && otherRoleId != Global.Data.roleData.RoleID)
                    {
                        GameInstance.Game.SpriteGetOtherAttrib(otherRoleId, false);
                    }
                    return;
                }
            }
            #endregion
            #region Guild Asking for Help

            else if (str.IndexOf("HelpShengYuan") != -1)
            {
                // Fields are user id, guild id and apply id. The apply id is parsed as a long,
                // unlike the other two.
                arr = str.Split('_');
                int userId = System.Convert.ToInt32(arr[1]);
                int guildId = System.Convert.ToInt32(arr[2]);
                long guildApplyId = long.Parse(arr[3]);
                if (Global.Data.RoleID == userId)
                {
                    Super.HintMainText(Localization.Get("STR_ZIJIBUNENGSHENGYUAN2377"), 0, MainHintLogic.HintIconType.Goods);
                }
                else
                {
                    GameInstance.Game.SpriteGuildHelp(guildId, userId, guildApplyId);
                }
            }
            #endregion
            #region BangHuiShengYuanPos

            else if (str.IndexOf("BangHuiShengYuan") != -1)
            {
                // Expected shape is "…_mapCode_x:y". The position is used only if it is non-empty
                // and splits on ':' into exactly two parts.
                arr = str.Split('_');
                var mapCode = Convert.ToInt32(arr[1]);
                var pos = arr[2];
                if (!string.IsNullOrEmpty(pos))
                {
                    var posArr = pos.Split(':');
                    if (posArr != null && posArr.Length == 2)
                    {
                        AldaRix.Drawing.Point pt = new AldaRix.Drawing.Point(int.Parse(posArr[0]), int.Parse(posArr[1]));
                        var isCanMoveMap = true;
                        ActivityAllVO huodongData = null;
                        // Only BossFamily maps get the activity checks. Other maps go straight to
                        // the pathfinding at the end.
                        if (Global.GetMapSceneUIClass(mapCode) == SceneUIClasses.BossFamily)
                        {
                            // Each activity entry whose map equals the target map demands a VIP
                            // level. An entry that matches is kept in huodongData even when the
                            // VIP check fails.
                            var data = ActivityAllVO.GetDataByTeamType(1014);
                            if (data != null && data.HuoDongMap == mapCode)
                            {
                                if (Global.Data.roleData.VIPLevel < data.NeedVip)
                                {
                                    Super.HintMainText(string.Format(Localization.Get("STR_XUYAODADAOCAIKE2378"), data.NeedVip), 0, MainHintLogic.HintIconType.Goods);
                                    isCanMoveMap = false;
                                }
                                huodongData = data;
                            }

                            if (isCanMoveMap)
                            {
                                // The second entry is checked only when the first did not already
                                // block movement. If both match, the second one's data is used.
                                var data2 = ActivityAllVO.GetDataByTeamType(1020);
                                if (data2 != null && data2.HuoDongMap == mapCode)
                                {
                                    if (Global.Data.roleData.VIPLevel < data2.NeedVip)
                                    {
                                        Super.HintMainText(string.Format(Localization.Get("STR_XUYAODADAOCAIKE2378"), data2.NeedVip), 0, MainHintLogic.HintIconType.Goods);
                                        isCanMoveMap = false;
                                    }
                                    huodongData = data2;
                                }
                            }
                            if (isCanMoveMap && huodongData != null)
                            {
                                // When the player is already on the target map, it just walks
                                // there, with no dialog and no cost.
                                if (Global.Data.roleData.MapCode == mapCode)
                                {
                                    Global.Data.GameScene.AutoFindRoad(mapCode, pt, 0, ExtActionTypes.EXTACTION_NONE, -1);
                                }
                                else
                                {
                                    // The cost comes from the activity's NeedGoods value and is
                                    // shown in the confirmation box.
                                    var cost = Global.SafeConvertToInt32(huodongData.NeedGoods);
                                    TMUITool.MessageBoxCanSelect(Localization.Get("STR_NINQUEDINGYAOJINRU2379"),
                                                        (go) =>
                                                        {
                                                            // Money is checked when the player confirms, not
                                                            // when the box opens. This means a balance change
                                                            // while the box is open counts.
                                                            if (Global.Data.roleData.UserMoney < cost)
                                                            {
                                                                Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedYuanBao);
                                                            }
                                                            else
                                                            {
                                                                // The target point and map are stored in the globals
                                                                // before the script request is sent.
                                                                Global.destination = pt;
                                                                Global.destinationMapCode = mapCode;
                                                                GameInstance.Game.SpriteRunNPCScript(mapCode, 600);
                                                            }
                                                        }, null, MsgBoxUILogic.MsgBoxBtnType.All, 40, cost);
                                }
                                // A BossFamily map matched by an activity never reaches the
                                // generic pathfinding below, whether or not movement was allowed.
                                return;
                            }
                        }
                        // Reached by non-BossFamily maps and by BossFamily maps that matched no
                        // activity entry. In both cases isCanMoveMap is still true.
                        if (isCanMoveMap)
                        {
                            Global.Data.GameScene.AutoFindRoad(mapCode, pt, 0, ExtActionTypes.EXTACTION_NONE, -1);
                        }
                    }
                }
            }
            #endregion
            #region Goods

            //Goods
            else
            {
                // Goods links have the shape "tid_id_owner". They may add a fourth hint field
                // ("sell" or "ask"), or equipment fields from index 3 onward.
                arr = str.Split('_');

                var tid = arr[0];
                // A template id of "-1" makes the link inert.
                if (tid == "-1")
                {
                    return;
                }
                string id = arr[1];
                string owner = arr[2];
                string hintType = null;
                // The hint is read only when there are exactly four fields. Equipment links with
                // more fields keep hintType null and take the plain tip path.
                if (arr.Length == 4)
                    hintType = arr[3];
                // Cleared on every goods click so equipment data from an earlier click is not
                // shown with this one.
                UIGlobal.ChatEquipData = null;
                //点击装备的时候   显示装备属性
                if (arr.Length > 4)
                {
                    // Equipment fields are: owner at 2, forge level at 3, byZhuling_lv at 4,
                    // category at 5, and the enchant list at 6.
                    var equipProperty = new RoleEquipData();
                    equipProperty.nRoleID = int.Parse(owner);
                    equipProperty.byForge_lv = byte.Parse(arr[3]);
                    equipProperty.byZhuling_lv = byte.Parse(arr[4]);
                    //装备类别
                    equipProperty.nCategory = int.Parse(arr[5]);
                    // "0" means no enchants. Otherwise the list is '|'-separated "key,value"
                    // pairs. For example, "5,12.5|7,3" gives {5: 12.5, 7: 3}.
                    if (arr[6] != "0")
                    {
                        var enchants = arr[6].Split('|');
                        for (int i = 0; i < enchants.Length; i++)
                        {
                            if (enchants[i] == string.Empty)
                                continue;
                            var attr = enchants[i].Split(',');
                            if (equipProperty.enchant_props == null)
                            {
                                equipProperty.enchant_props = new Dictionary<int, double>();
                            }
                            // A repeated key overwrites the earlier value instead of throwing.
                            // Empty entries, such as from a trailing '|', are skipped above.
                            if (equipProperty.enchant_props.ContainsKey(int.Parse(attr[0])))
                                equipProperty.enchant_props[int.Parse(attr[0])] = double.Parse(attr[1]);
                            else
                                equipProperty.enchant_props.Add(int.Parse(attr[0]), double.Parse(attr[1]));
                        }
                    }
                    UIGlobal.ChatEquipData = equipProperty;

                }
                GoodsData temtempGoodsData = null;
                if (ShowGoods != null)
                {
                    long tGoodsid = Global.SafeConvertToInt64(id);
                    // The loop does not stop at the first match, so if ids repeat, the last
                    // matching entry is used.
                    for (int i = 0; i < ShowGoods.Count; i++)
                    {
                        if (ShowGoods[i].Id == tGoodsid)
                            temtempGoodsData = ShowGoods[i];
                    }
                }
                // Local data takes priority over any hint type. Sell and ask requests are skipped
                // when the goods are in ShowGoods.
                if (temtempGoodsData != null)
                {
                    TMTools.ShowTip(null, TipTypes.GoodsText, GoodsOwnerTypes.ChatGoods, temtempGoodsData, true);
                }
                else
                    if (hintType == null)
                    {
                        long dbId = -1;
                        // An id that does not parse is logged and sent as -1, so a tip is still
                        // requested.
                        if (!long.TryParse(id, out dbId))
                        {
                            dbId = -1;
                            Global.GameDebugError(Localization.Get("STR_XUYAOFUWUQITONG2380"), id, str);
                        }
                        TMTools.ShowTip(null, TipTypes.GoodsText, GoodsOwnerTypes.ChatGoods, GoodsPriceUnitTypes.Jinbi, 0, System.Convert.ToInt32(tid), dbId, System.Convert.ToInt32(owner), true);
                        CurLinkTips = EnumLinkTips.Normal;
                    }
                    else if (hintType == "sell")
                    {
                        CurLinkTips = EnumLinkTips.Sell;
                        GameInstance.Game.SpriteGetGoodsByDbID(int.Parse(owner), long.Parse(id));
                        // After a sell lookup, an open goods tip window is marked as waiting. It
                        // can then be updated when the server reply arrives.
                        GoodIconTip GoodTipUIInstance = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_GoodIconTip) as GoodIconTip;
                        if (GoodTipUIInstance != null && GoodTipUIInstance.isOpen())
                        {
                            GoodTipUIInstance.IsWaitting = true;
                        }
                    }
                    else if (hintType == "ask")
                    {
                        //请求 Ask面板
                        var cdata = new CMD_SPR_REQUESTBUY_GET_SALEGOODS_C2S();
                        // The ask request carries the goods db id and owner role id, serialized
                        // into the server command. Hint values other than "sell" or "ask" do
                        // nothing.
                        cdata.nDBID = long.Parse(id);
                        cdata.nRoleID = int.Parse(owner);
                        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_REQUESTBUY_GET_SALEGOODS, DataHelperEx.ObjectToBytes(cdata));
                    }
            }
            #endregion
        }
    }
}
