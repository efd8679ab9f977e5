/*
 * Client-side logic for a cross-server castle activity: it sends requests to submit tokens and to
 * fetch the token rank, and handles the server replies by refreshing the token window and showing
 * a hint. It also turns activity broadcasts into hot game-info messages. It asks the server to
 * toggle the "is_using" flag of the exterior item named by the "KFLuoLanAward" parameter, then
 * applies the returned updates to the local role's exterior list, or another role's, and redraws
 * wings. The two token request methods are instance methods that return early outside play. The
 * other handlers are static and read shared state from Global.Data and the open UI windows.
 * CalculateRubiksCubeTime works out the activity phase from the first siege config row and the
 * corrected clock.
 */
using System;
using System.Collections.Generic;
using Server.Data;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.Common;
using Server.Tools;
using System.Text;
using AldaRix.UIEngine;
using AldaRix.GameEngine;
using AldaRix.GameEngine.GameCore;
using AldaRix.GameFramework.Logic;

/// <summary>
/// Only the token requests and CommandSignId need an instance. The reply handlers, broadcast
/// handlers, phase calculation and error hints are static, so network dispatch can call them
/// without a manager object.
/// </summary>
public class RubiksCubeManager : IDisposable
{
    //游戏活动一区的ID
    public static readonly int RubiksCubeNpcId = 328;  

    //令牌道具id
    public int CommandSignId
    {
        get 
        {
            // The item id is read again from the "LuoLanLingPai" system parameter on every get. If
            // the parameter is missing or not numeric, TryParse leaves 0, so callers get 0 as the
            // token item id.
            int nItemId = 0;
            int.TryParse(ConfigSystemParam.GetSystemParamByName("LuoLanLingPai", true), out nItemId);
            return nItemId;
        }
        // The setter discards its value, so the id always comes from the system parameter.
        private set{}
    }

    /// <summary>
    /// 上缴令牌
    /// </summary>
    /// <param name="nCommandSignCount">上缴数量</param>
    public void CMD_SPR_KF_LUOLANCHENG_SUBMITTOKENS_UpMsg(int nCommandSignCount)
    {
        // Outside play nothing is sent, and no reply will reach the submit handler below.
        if (!Global.Data.PlayGame)
            return;
        string str = string.Empty;
        //格式 key1 = roleid ， key2  = 上交数量
        str = TMTools.GetStringWithSplitStr(":", Global.Data.roleData.RoleID, nCommandSignCount);
        // The server's answer to this request is handled by
        // CMD_SPR_KF_LUOLANCHENG_SUBMITTOKENS_DownMsg.
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_KF_LUOLANCHENG_SUBMITTOKENS, str);
    }

    public static void CMD_SPR_KF_LUOLANCHENG_SUBMITTOKENS_DownMsg(MUSocketConnectEventArgs e)
    {
        // A reply with no fields returns silently and shows no hint at all.
        if (e == null || e.fields == null || e.fields.Length == 0)
            return;
        if (e.fields.Length > 0)
        {
            // The first field is read as the result code, and 0 means the submit succeeded.
            int nErrorCode = Global.SafeConvertToInt32(e.fields[0]);
            //成功
            if (nErrorCode == 0) 
            {
                // The token count is refreshed only when the token window exists and is open, so a
                // closed window gets no refresh from this reply.
                CommandSignUILogic CommandSignUILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_RubiksCube_CommandSign) as CommandSignUILogic;
                if (CommandSignUILogic != null && CommandSignUILogic.isOpen())
                {
                    CommandSignUILogic.RefreshCommandSignNum();
                }
            }
            // ShowErrorMsg is called for every code, success included. A code without a case there
            // shows nothing.
            ShowErrorMsg((KF_LuoLanErrorCode)nErrorCode);
        }
    }

    /// <summary>
    /// 令牌排名请求UP
    /// </summary>
    //返回值MsgDataParser.LuoLanTokensRank
    public void CMD_SPR_KF_LUOLANCHENG_RANK_UpMsg()
    {
        // Same play guard as the submit request. Only the role id is sent, and the reply is
        // handled by CMD_SPR_KF_LUOLANCHENG_RANK_DownMsg.
        if (!Global.Data.PlayGame)
            return;
        string str = string.Empty;
        str = TMTools.GetStringWithSplitStr(":", Global.Data.roleData.RoleID);
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_KF_LUOLANCHENG_RANK, str);
    }

    public static void CMD_SPR_KF_LUOLANCHENG_RANK_DownMsg(MUSocketConnectEventArgs e)
    {
        LuoLanTokensRank _data = DataHelperEx.BytesToObject<LuoLanTokensRank>(e.bytesData, 0, e.bytesData.Length);
        // An empty rank object stands in for unreadable data, so an open window is refreshed to an
        // empty rank instead of keeping its old contents.
        if (_data == null)
            _data = new LuoLanTokensRank();
        CommandSignUILogic CommandSignUILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_RubiksCube_CommandSign) as CommandSignUILogic;
        if (CommandSignUILogic != null && CommandSignUILogic.isOpen())
        {
            CommandSignUILogic.RefreshRankData(_data);
        }
    }

    //广播通知协议。抢位置，抢战盟，落阑城主任期满
    public static void CMD_SPR_KF_LUOLAN_NOTIFY_CONFIG_DownMsg(MUSocketConnectEventArgs e)
    {
        // A broadcast that does not deserialize is dropped. Types other than 0, 1 and 2 are also
        // ignored.
        LuoLanCastMsg _data = DataHelperEx.BytesToObject<LuoLanCastMsg>(e.bytesData, 0, e.bytesData.Length);
        if (_data != null)
        {
            //1：抢位置（【XX服-XXXX】、【XX服-XXXX】、【XX服-XXXX】、【XX服-XXXX】、【XX服-XXXX】、【XX服-XXXX】）得胜利，获得了落阑城活动奖金的胜利！
            if (_data.MsgTypes == 1)
            {
                StringBuilder builder = new StringBuilder();
                builder.Append(Localization.Get("STR_GONGXI435"));
                // Type 1 info is a '|' list of winners, and each winner is a ',' list with the
                // server id at index 0 and the name at index 2; index 1 is not used. For example,
                // "3,77,AAA|5,88,BBB" appends "【<server 3 name>-AAA】、【<server 5 name>-BBB】"
                // between the two localized texts. RemoveEmptyEntries keeps "||" from producing
                // blank winners.
                string[] attrList = _data.MsgInfo.Split("|".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                if (attrList != null)
                {
                    for (int i = 0; i < attrList.Length; i++)
                    {
                        // The separator goes before every entry except the first, so no trailing
                        // separator is left.
                        if(i != 0)
                            builder.Append("、");
                        string[] roleList = attrList[i].Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                        if (roleList != null)
                        {
                            int serverId = 0;
                            if (roleList.Length > 0)
                            {
                                int.TryParse(roleList[0], out serverId);
                                // For a server id that is unknown or fails to parse, the opening
                                // "【" and server name are skipped, but the name and closing "】"
                                // are still appended.
                                BuffServerInfo serverInfo = Global.Data.ServerData.GetServerInfo(serverId);
                                if (serverInfo != null)
                                {
                                    builder.Append("【");
                                    builder.Append(serverInfo.strServerName);
                                    builder.Append("-");
                                }
                            }
                            // An entry needs at least three fields for its name. A two-field entry
                            // adds only the server prefix.
                            if (roleList.Length > 2)
                            {
                                builder.Append(roleList[2]);
                                builder.Append("】");
                            }
                        }
                    }
                    builder.Append(Localization.Get("STR_HUODELIAOCANJIABEN436"));
                    // The assembled text is passed through Global.GetLang and
                    // StringUtil.substitute before display, unlike the type 2 text below.
                    GGameInfocs.AddGameInfoMessage(GameInfoTypeIndexes.Hot, ShowGameInfoTypes.HintAndBox, StringUtil.substitute(Global.GetLang(builder.ToString())), 0);
                    builder.Remove(0, builder.Length);
                }
            }
            //2：占战盟(【XX服-XXXXXX】战盟
            else if (_data.MsgTypes == 2)
            {
                // Type 2 info is "serverId|name", and anything shorter than two parts shows
                // nothing. For example, "4|CCC" gives "【<server 4 name>-CCC】" between the
                // localized texts.
                string[] roleList = _data.MsgInfo.Split("|".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                if (roleList != null && roleList.Length >= 2)
                {
                    StringBuilder builder = new StringBuilder();
                    builder.Append(Localization.Get("STR_GONGXI435"));
                    int serverId = 0;
                    int.TryParse(roleList[0], out serverId);
                    BuffServerInfo serverInfo = Global.Data.ServerData.GetServerInfo(serverId);
                    if (serverInfo != null)
                    {
                        builder.Append("【");
                        builder.Append(serverInfo.strServerName);
                        builder.Append("-");
                    }
                    builder.Append(roleList[1]);
                    builder.Append("】");
                    builder.Append(Localization.Get("STR_ZHANMENGHUODEBENCI437"));
                    // The same text goes both to the hot message area and to the system chat
                    // channel.
                    GGameInfocs.AddGameInfoMessage(GameInfoTypeIndexes.Hot, ShowGameInfoTypes.HintAndBox, builder.ToString(), 0);
                    ChatUILogic.AddSystemChatMessage(builder.ToString(), ENUM_ChatChannel.System);
                    builder.Remove(0, builder.Length);
                }
            }
            //0：城主任期满
            else if (_data.MsgTypes == 0)
            {
                // For type 0 the server text is used whole, only passed through GetLang and
                // substitute.
                GGameInfocs.AddGameInfoMessage(GameInfoTypeIndexes.Hot, ShowGameInfoTypes.HintAndBox, StringUtil.substitute(Global.GetLang(_data.MsgInfo)), 0);
            }
        }
    }

    //光环刷新
    public static void CMD_SPR_BAG_REFRESH_GOODS_REQ_UpMsg(OperationType nRefreshValue)
    {
        //外装ID
        int[] nIds = ConfigSystemParam.GetSystemParamIntArrayByName("KFLuoLanAward", ',');
        //光环ID
        ExteriorVO exteriorVO = ExteriorVO.GetDataByID(nIds[0]);
        //光环DBID
        long dbid = 0;
        // An empty or null exterior list shows the same "not owned" hint as a failed search.
        if (Global.Data.roleData.ExteriorGoodsList != null && Global.Data.roleData.ExteriorGoodsList.Count != 0)
        {
            // The first owned item with a matching GoodsID supplies the database id sent to the
            // server. A dbid still at 0 after the loop means no such item.
            for (int i = 0; i < Global.Data.roleData.ExteriorGoodsList.Count; i++)
            {
                if (Global.Data.roleData.ExteriorGoodsList[i].GoodsID == exteriorVO.GoodsID)
                {
                    dbid = Global.Data.roleData.ExteriorGoodsList[i].Id;
                    break;
                }
            }
            if (dbid == 0)
            {
                Super.HintMainText(Localization.Get("STR_SHENYUANLUOLANCHENGZHU438"));
                return;
            }
            MsgBagGoodsRefreshRsq sendMsg = new MsgBagGoodsRefreshRsq();
            sendMsg.m_dbid = dbid;
            // Source type 1006 tags this request. The reply handler acts only on responses that
            // carry the same tag.
            sendMsg.m_src_type = 1006;
            int nOperationType = (int)nRefreshValue;
            // The operation value is sent as the new "is_using" value in string form.
            sendMsg.UpdateDic = new Dictionary<string, string>() { { "is_using", nOperationType.ToString() } };
            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_BAG_REFRESH_GOODS_REQ, DataHelperEx.ObjectToBytes(sendMsg));
        }
        else
        {
            Super.HintMainText(Localization.Get("STR_SHENYUANLUOLANCHENGZHU438"));
        }
    }

    public static void CMD_SPR_BAG_REFRESH_GOODS_REQ_DownMsg(MUSocketConnectEventArgs e)
    {
        MsgBagGoodsRefreshRsp msgBagRefresh = DataHelperEx.BytesToObject<MsgBagGoodsRefreshRsp>(e.bytesData, 0, e.bytesData.Length);
        if (msgBagRefresh != null)
        {
            // Replies that carry an error or another source type are ignored entirely, including
            // the window refresh at the end.
            if (msgBagRefresh.m_errorCode == 0 && msgBagRefresh.m_src_type == 1006)
            {
                // Only the first exterior item whose database id matches the reply is updated. The
                // loop stops after it.
                for (int i = 0; i < Global.Data.roleData.ExteriorGoodsList.Count; i++)
				{
                    //刷新/脱装
                    if (Global.Data.roleData.ExteriorGoodsList[i].Id == msgBagRefresh.m_goodsDbId)
                    {
                        if (msgBagRefresh.UpdateDic != null && msgBagRefresh.UpdateDic.Count > 0)
                        {
                            Dictionary<string, string>.Enumerator iter = msgBagRefresh.UpdateDic.GetEnumerator();
                            while (iter.MoveNext())
                            {
                                 int nValue = 0;                                
                                // A value that fails to parse becomes 0.
                                int.TryParse(iter.Current.Value, out nValue);
                                // "is_using" is the only key applied; other keys in the update
                                // dictionary are skipped.
                                switch (iter.Current.Key.ToString())
								{
                                    case "is_using":
                                    {
                                        Global.Data.roleData.ExteriorGoodsList[i].Using = nValue;
                                        RoleSpriteBase roleSpriteBase = PlayZone.GetInstance().scene.Leader;
                                        if (roleSpriteBase != null)
                                        {
                                            // 光环
                                            roleSpriteBase.HideWing();
                                            roleSpriteBase.ShowWing();
                                        }
                                    }
                                        break;
									default:
									break;
								}
                            }
							// The dictionary enumerator is a struct and is disposed explicitly
							// once all keys are read.
							iter.Dispose();
                        }
                        break;
                    }
                }
                // The open castle-war window is refreshed after any successful tagged reply, even
                // if no item matched. It first re-requests the castle lord info, then calls
                // TakeOnWing.
                KuaFuCastleWarUILogic castleWarUILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_RubiksCube_CastleWarUI) as KuaFuCastleWarUILogic;
                if (castleWarUILogic != null && castleWarUILogic.isOpen())
                {
                    GameInstance.Game.GetLuoLanChengZhuInfo(LuoLanActivityTypes.OnlyCastleLord);
                    castleWarUILogic.TakeOnWing();
                }
            }
        }
    }

    //穿上落阑城主外装成功广播
    public static void CMD_SPR_BAG_REFRESH_GOODS_DownMsg(MUSocketConnectEventArgs e)
    {
        ExteriorGoodsData _data = DataHelperEx.BytesToObject<ExteriorGoodsData>(e.bytesData, 0, e.bytesData.Length);
        if (_data != null)
        {
            //自己的
            if (_data.RoleID == Global.Data.roleData.RoleID)
            {
                for (int i = 0; i < Global.Data.roleData.ExteriorGoodsList.Count; i++)
                {
                    if (Global.Data.roleData.ExteriorGoodsList[i].Id == _data.ExteriorDatas.Id)
                    {
                        Global.Data.roleData.ExteriorGoodsList[i] = _data.ExteriorDatas;
                        break;
                    }
                }
            }
            //别人的
            else
            {
                RoleData roleData = null;
                // Another role's cached data is updated only if that role is known locally.
                if (Global.Data.OtherRoles.TryGetValue(_data.RoleID, out roleData))
                {
                    for (int i = 0; i < roleData.ExteriorGoodsList.Count; i++)
                    {
                        if (roleData.ExteriorGoodsList[i].Id == _data.ExteriorDatas.Id)
                        {
                            roleData.ExteriorGoodsList[i] = _data.ExteriorDatas;
                            break;
                        }
                    }
                }
                // The sprite's wing is redrawn even when no cached role data was found, as long as
                // the sprite is present.
                OtherRoleSprite otherRoleSprite = ObjectsManager.FindSprite(_data.RoleID) as OtherRoleSprite;
                if (otherRoleSprite != null)
                {
                    otherRoleSprite.HideWing();
                    otherRoleSprite.ShowWing();
                }
            }
        }
    }

    /// <summary>
    /// 计算神殿状态
    /// </summary>
    /// <returns></returns>
    public static RubiksCubeState CalculateRubiksCubeTime(out int nStartCountDown)
    {
        nStartCountDown = 0;
        RubiksCubeState nType = RubiksCubeState.None;
        DictionaryView<int, KuaFuSiegeWarfareVO> configData = ConfigVO<KuaFuSiegeWarfareVO>.Instance.GetData();
        if (configData != null && configData.Count > 0)
        {
            // Only the config row with key 1 is used.
            KuaFuSiegeWarfareVO siegeWarfare = configData[1];
            string[] weekType = siegeWarfare.WeekPoints.Split(',');                 //抢夺时间（星期）
            string[] times = siegeWarfare.TimePoints.Split(':');                   //战斗开始时间
            int nBeginHour = int.Parse(times[0]);                                   //战斗开始小时
            int nBeginMinute = int.Parse(times[1]);                                 //战斗开始分钟
            string[] endtimes = siegeWarfare.TimeEnd.Split(':');                    //战斗结束时间
            int nEndHour = int.Parse(endtimes[0]);                                  //战斗结束小时
            int nEndMinute = int.Parse(endtimes[1]);                                 //战斗结束分钟
            // The whole WeekPoints string is later parsed as a single day number and compared with
            // DayOfWeek, where Sunday is 0.
            string nDay = siegeWarfare.WeekPoints;                                  //抢夺时间(天):
            int nSubmitBeginDay = 0;
            int nSubmitBeginHour = 0;
            int nSubmitBeginMin = 0;                               
            int nSubmitEndDay = 0;
            int nSubmitEndHour = 0;
            int nSubmitEndMin = 0;
            // Submit times use the form "day|HH:mm", for example "3|12:00". Any other shape leaves
            // the day, hour and minute at 0.
            string[] timeStr = siegeWarfare.SubmitBeginTime.Split("|".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            if (timeStr != null && timeStr.Length == 2)
            {
                int.TryParse(timeStr[0], out nSubmitBeginDay);
                string[] timeArr = timeStr[1].Split(":".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                if (timeArr != null && timeArr.Length == 2)
                {
                    int.TryParse(timeArr[0], out nSubmitBeginHour);
                    int.TryParse(timeArr[1], out nSubmitBeginMin);
                }
            }

           
            string[] endTimeStr = siegeWarfare.SubmitEndTime.Split("|".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            if (endTimeStr != null && endTimeStr.Length == 2)
            {
                int.TryParse(endTimeStr[0], out nSubmitEndDay);
                string[] timeArr = endTimeStr[1].Split(":".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                if (timeArr != null && timeArr.Length == 2)
                {
                    int.TryParse(timeArr[0], out nSubmitEndHour);
                    int.TryParse(timeArr[1], out nSubmitEndMin);
                }
            }

            // Every comparison below uses this one time value, so the phase cannot change in the
            // middle of the calculation.
            DateTime now = Global.GetCorrectDateTime();
            //正在战斗
            if ((int)now.DayOfWeek == int.Parse(nDay))
            {
                string nowDate = now.ToShortDateString();
                DateTime startDate = Convert.ToDateTime(Convert.ToDateTime(nowDate + " " + configData[1].TimePoints));
                DateTime endDate = Convert.ToDateTime(Convert.ToDateTime(nowDate + " " + configData[1].TimeEnd));
                // Battle runs from the begin time through the end time, compared as minutes of
                // the day.
                // Example with begin 20:00 and end 21:30: 20:45 and 21:10 pass, and 21:45 fails.
                int nNowMinutes = now.Hour * 60 + now.Minute;
                if (nNowMinutes >= nBeginHour * 60 + nBeginMinute &&
                    nNowMinutes <= nEndHour * 60 + nEndMinute)
                {
                    nType = RubiksCubeState.EnterBattle;
                }
            }
            //未到上缴间内
            if (nType != RubiksCubeState.EnterBattle)
            {
                //in计算时间值(小时分钟跨天)
                bool bReachSubmitBegin = false;
                // The submit start counts as reached on a later weekday, or on the same weekday at
                // or after HH:mm. With start "3|12:00", Wednesday 11:59 is false, Wednesday 12:00
                // is true, Thursday is true and Sunday is false.
                if ((int)now.DayOfWeek == nSubmitBeginDay)
                {
                    if (now.Hour == nSubmitBeginHour)
                        bReachSubmitBegin = now.Minute >= nSubmitBeginMin;
                    else
                        bReachSubmitBegin = now.Hour > nSubmitBeginHour;
                }
                else
                {
                    bReachSubmitBegin = (int)now.DayOfWeek > nSubmitBeginDay;
                }
                if (bReachSubmitBegin)
                {
                    bool bReachSubmitEnd = false;
                    // The end check works the same way but also counts the exact end minute. With
                    // end "4|20:00", Thursday 19:30 gives None, Thursday 20:00 gives
                    // CommandSignIn, and Friday gives CommandSignIn.
                    if ((int)now.DayOfWeek == nSubmitEndDay)
                    {
                        if (now.Hour == nSubmitEndHour)
                            bReachSubmitEnd = now.Minute >= nSubmitEndMin;
                        else
                            bReachSubmitEnd = now.Hour >= nSubmitEndHour;
                    }
                    else
                    {
                        bReachSubmitEnd = (int)now.DayOfWeek >= nSubmitEndDay;
                    }
                    nType = bReachSubmitEnd ? RubiksCubeState.CommandSignIn : RubiksCubeState.None;
                }
                else
                {
                    // Before the submit start, the phase is OverHandIn.
                    nType = RubiksCubeState.OverHandIn;
                }
            }
            //是否结束,准备开始
            if (nType == RubiksCubeState.OverHandIn || nType == RubiksCubeState.None)
            {
                // A countdown is set only on the submit end day. It is the absolute number of
                // seconds between now and the end time. With end 20:00 (72000 s) and now 19:30:15
                // (70215 s), the result is 1785. After 20:00 it counts the elapsed seconds
                // instead.
                if ((int)now.DayOfWeek == nSubmitEndDay)
                {
                    float nowTime = (float)(now.Hour * 60 * 60 + now.Minute * 60 + now.Second);      //今日时间（时分秒）
                    float preBeginTime = (float)(nSubmitEndHour * 60 * 60 + nSubmitEndMin * 60);     //上缴结束时分毫秒
                    nStartCountDown = Math.Abs((int)(preBeginTime - nowTime));
                }
            }
        }
        return nType;
    }

    /// <summary>
    /// Maps each known server error code to a localized hint. Codes not listed, success among them
    /// unless it equals a listed member, show nothing.
    /// </summary>
    public static void ShowErrorMsg(KF_LuoLanErrorCode eErrorCode)
    {
        switch (eErrorCode)
        {
            case KF_LuoLanErrorCode.LUOLANCHNEG_BUSY:
                Super.HintMainText(Localization.Get("STR_BUZAIKUAFUBUNENG444"));
                break;
            case KF_LuoLanErrorCode.LUOLANCHNEG_BUY_COUNT_CUT:
                Super.HintMainText(Localization.Get("STR_CAOZUOGUOYUPINFAN4737"));
                break;
            case KF_LuoLanErrorCode.LUOLANCHNEG_BUY_ERROR:
                Super.HintMainText(Localization.Get("STR_QINGSHURUHESHIDE443"));
                break;
            case KF_LuoLanErrorCode.LUOLANCHNEG_ITEM_ENOUGH:
                Super.HintMainText(Localization.Get("STR_LINGPAISHUBUZU442"));
                break;
            case KF_LuoLanErrorCode.LUOLANCHNEG_NOT_QIANGBA:
                Super.HintMainText(Localization.Get("STR_SUOZAIZHANMENGBUSHI441"));
                break;
            case KF_LuoLanErrorCode.LUOLANCHNEG_NO_FIGHT:
                Super.HintMainText(Localization.Get("STR_NINDANGQIANMEIYOUZHAN440"));
                break;
            case KF_LuoLanErrorCode.LUOLANCHNEG_NO_START:
                Super.HintMainText(Localization.Get("STR_GONGNENGWEIKAIQI2611"));
                break;
            case KF_LuoLanErrorCode.LUOLANCHNEG_UNKNOW:
                Super.HintMainText(Localization.Get("STR_CAOZUOYICHANGSHIBAI439"));
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// The manager holds no resources, so Dispose has nothing to release.
    /// </summary>
    public void Dispose()
    {
    }
}
