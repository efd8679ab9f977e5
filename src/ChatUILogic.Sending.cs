/*
 * Validates and sends text typed into the chat window. SendMessage hands the input to the word
 * filter, and its callback passes the result to SendFilterMessage. SendFilterMessage swaps markers
 * in the text, runs dash-prefixed local commands, checks length, channel membership, per-channel
 * cooldowns and a global send interval, then calls SpriteSendChat. Cooldowns rely on static tick
 * fields shared across calls: the CanISend checks read them and SendFilterMessage writes them
 * after a check passes. isContainFunctionStr is set during SendFilterMessage and read afterwards
 * by the SendMessage callback. AddSystemChatMessage posts local-only messages into the chat
 * history and refreshes any open chat views.
 */
using System;
using UnityEngine;

public partial class ChatUILogic : AldaRix.UIEngine.SelroRel {
    /// <summary>
    /// Returns false and shows a hint unless the player is in a voice room of type MaiWang, then
    /// applies the cooldown. It only reads LastSendMaiWangMsgTicks; SendFilterMessage stores a new
    /// value after this check passes. A stored value of 0 means no earlier send, so the remaining
    /// time stays 0 and sending is allowed.
    /// </summary>
    public static bool CanISendMaiWangMsg() {
        if (MUVoiceManager.GetInstance() != null && MUVoiceManager.GetInstance().IsInRoom &&
            MUVoiceManager.GetInstance().realTimeRoomType == RealTimeRoomType.MaiWang) {
        } else {
            AldaRix.GameFramework.Logic.Super.HintMainText(
                Localization.Get("STR_SHOUTINGPINDAOCAINENG5555"),
                0,
                MainHintLogic.HintIconType.Goods);
            return false;
        }

        int curTime = AldaRix.GameEngine.Logic.U3DUtils.GetTimer();
        int minIntervalTime = GetMaiWangMinIntervalSecsForSend();

        int intervalTime = 0;
        if (LastSendMaiWangMsgTicks != 0) {
            // The tick difference is divided by 1000 with integer division and taken from a value
            // in seconds. Example: minimum 30, last 10000, now 25500 gives 30 - 15 = 15 seconds
            // still to wait.
            intervalTime = minIntervalTime - ((curTime - LastSendMaiWangMsgTicks) / 1000);
        }

        // 如果服务器的最小时间改变了, 修正客户端的限制时间
        if (intervalTime > minIntervalTime) {
            // This branch runs only when the current timer is at least 1000 below the stored
            // ticks. The wait is capped at the full minimum and the cooldown restarts from now, so
            // it can never exceed the minimum.
            intervalTime = minIntervalTime;
            LastSendMaiWangMsgTicks = curTime;
        }

        // 如果冷却时间大于0. 则禁止发送消息
        if (intervalTime > 0) {
            AldaRix.GameFramework.Logic.Super.HintMainText(
                Server.Tools.StringUtil.substitute(Localization.Get("STR_MIAOZHIHOUCAINENGFA5556"), intervalTime),
                0,
                MainHintLogic.HintIconType.Goods);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Same room check and cooldown arithmetic as CanISendMaiWangMsg, but for QiangMai rooms, using
    /// LastSendQiangMaiMsgTicks, the QiangMai interval and its own hint string.
    /// </summary>
    public static bool CanISendQiangMaiMsg() {
        if (MUVoiceManager.GetInstance() != null && MUVoiceManager.GetInstance().IsInRoom &&
            MUVoiceManager.GetInstance().realTimeRoomType == RealTimeRoomType.QiangMai) {
        } else {
            AldaRix.GameFramework.Logic.Super.HintMainText(
                Localization.Get("STR_SHOUTINGPINDAOCAINENG5555"),
                0,
                MainHintLogic.HintIconType.Goods);
            return false;
        }

        int curTime = AldaRix.GameEngine.Logic.U3DUtils.GetTimer();
        int minIntervalTime = GetQiangMaiMinIntervalSecsForSend();

        int intervalTime = 0;
        if (LastSendQiangMaiMsgTicks != 0) {
            intervalTime = minIntervalTime - ((curTime - LastSendQiangMaiMsgTicks) / 1000);
        }

        // 如果服务器的最小时间改变了, 修正客户端的限制时间
        if (intervalTime > minIntervalTime) {
            intervalTime = minIntervalTime;
            LastSendQiangMaiMsgTicks = curTime;
        }

        // 如果冷却时间大于0. 则禁止发送消息
        if (intervalTime > 0) {
            AldaRix.GameFramework.Logic.Super.HintMainText(
                Server.Tools.StringUtil.substitute(Localization.Get("STR_MIAOZHIHOUCAINENGFA5557"), intervalTime),
                0,
                MainHintLogic.HintIconType.Goods);
            return false;
        }

        return true;
    }
    /// <summary>
    /// The return value reflects only the private-recipient check. True is returned whatever the
    /// filter callback later does, so a filter error, a tag rejection or a failed send is reported
    /// only through hints shown inside the callback.
    /// </summary>
    private bool SendMessage() {
        if (CurENUM_ChatChannel == AldaRix.GameEngine.ENUM_ChatChannel.Private &&
            String.IsNullOrEmpty(curPrivateChatName)) {
            AldaRix.GameFramework.Logic.Super.HintMainText(
                Localization.Get("STR_QINGXUANZESILIAOWAN5558"),
                0,
                MainHintLogic.HintIconType.Goods);
            return false;
        }

        // When the loudspeaker panel is active, its input field is read and written instead of the
        // normal one. The same field is used throughout the callback.
        UIInput curentInput = !mLoudSpeakObj.activeSelf ? m_Input : m_TextInPut;
        AldaRix.GameFramework.Logic.WordsFilterMgr.ExecWordsFilter(curentInput.value, (content, result) => {
            // Filter a error -> return
            if (result.ret > 0) {
                // A positive ret is treated as a filter-service error, and its code and message
                // are shown instead of sending.
                AldaRix.GameFramework.Logic.Super.HintMainText(
                    Server.Tools.StringUtil.substitute(Localization.Get("STR_YUGUOLVCIFUWU2426"), result.ret, result.msg),
                    0,
                    MainHintLogic.HintIconType.Goods);
                return;
            }

            // If gm level >0, then not filter
            if (AldaRix.GameEngine.Logic.Global.Data.GMAuth <= 0) {
                // Only players with GMAuth of 0 or less get the filtered text written back into
                // the input. GM players send what they typed.
                curentInput.value = result.msg;
            }

            AldaRix.GameEngine.Logic.ChatTextItem chatTextItem = null;

            // 是否为包含合法的自定义标记
            if (AldaRix.GameEngine.Logic.Global.IsHaveHtmlLabel(curentInput.value)) {
                AldaRix.GameFramework.Logic.Super.HintMainText(
                    Localization.Get("STR_NISHURUDENEIRONG5559"),
                    0,
                    MainHintLogic.HintIconType.Goods);
                return;
            }

            // 发送消息，切换输入框
            SendFilterMessage(
                AldaRix.GameEngine.Logic.ChatType.TextOrSymbol,
                AldaRix.GameEngine.Logic.Global.StringTrim(curentInput.value.Trim()),
                ref chatTextItem);
            // Runs after every SendFilterMessage call, whether it sent, ran a command or rejected
            // the text.
            SetLockObj(false, true);

            // isContainFunctionStr was just set by SendFilterMessage. Text that had a coordinate
            // marker, custom tags or an isFunction flag is kept out of the chat record, which
            // otherwise stores the trimmed input regardless of SendFilterMessage's result.
            if(!isContainFunctionStr) 
            {
                AldaRix.GameEngine.ChatManager.GetInstance().AddChatRecord(curentInput.value.Trim());
            }
        });

        return true;
    }

    /// <summary>
    /// Only the first '『' and the first '』' are looked at. Text without both is returned unchanged.
    /// </summary>
    private string ParseZuoBiao(string text) {
        int startIndex = text.IndexOf('『');
        if (startIndex != -1) {
            int endIndex = text.IndexOf('』');
            if (endIndex != -1) {
                // Takes the span from the opening bracket through the closing one. For "go 『x』
                // now" that is start 3, end 5, giving "『x』". String.Replace then swaps every
                // occurrence of that exact span for zuoBiaoInfo.
                string replace = text.Substring(startIndex, endIndex - startIndex + 1);
                text = text.Replace(replace, zuoBiaoInfo);
            }
        }
        return text;
    }

    // 发送消息
    private bool SendFilterMessage(
        AldaRix.GameEngine.Logic.ChatType chatType,
        string text,
        ref AldaRix.GameEngine.Logic.ChatTextItem textItem,
        bool sendToServer = true,
        string VioceToWordstr = "",
        bool isFunction = false) {
        // The flag starts from the caller's isFunction and is switched on below if either
        // substitution changes the text. It stays set on the instance after this method returns.
        isContainFunctionStr = isFunction;
        string oldText = text;

        // 在发送消息时把坐标符号替换为坐标信息
        text = ParseZuoBiao(text);
        if (text != oldText) {
            isContainFunctionStr = true;
        }

        // 对聊天内容进行替换操作，替换自定义标记内容
        oldText = text;
        // If ChatStringIn throws, the message is only logged and text keeps the value from
        // ParseZuoBiao, so sending continues without tag substitution.
        try {
            text = AldaRix.GameEngine.Logic.Global.ChatStringIn(text, goodsList);
        } catch (Exception e) {
            MUDebug.Log(e.Message);
        }

        if (text != oldText && !isContainFunctionStr) {
            isContainFunctionStr = true;
        }

        #region 内部命令
        // Exact-match commands use CompareTo equal to 0 and return true without sending anything.
        // Prefix commands use IndexOf equal to 0, so they must appear at the very start of the
        // text.
        if (text.CompareTo("-sysinfo") == 0) {
            AddSystemChatMessage(Localization.Get("STR_BENJIDEYINGJIANXIN5560"),
              AldaRix.GameEngine.ENUM_ChatChannel.System);
            AddSystemChatMessage(AldaRix.GameEngine.Logic.SystemInformation.GetSystemInfo(),
              AldaRix.GameEngine.ENUM_ChatChannel.System);
            return true;
        }

        if (text.CompareTo("-ol") == 0) {
            AddSystemChatMessage(Localization.Get("STR_CHANGJINGDUIXIANGLIEBIAO5561"),
              AldaRix.GameEngine.ENUM_ChatChannel.System);
            AddSystemChatMessage(AldaRix.GameEngine.Logic.DebugHelper.ShowAllObjects(),
              AldaRix.GameEngine.ENUM_ChatChannel.System);
            return true;
        }

        if (text.CompareTo("-checkversionandupdate") == 0) {
            AddSystemChatMessage(AldaRix.GameEngine.Logic.Global.GetLang(Localization.Get("STR_GENGXINGONGNENGKAIQI308") +
                MainGame.IsUpdateEnabled),
              AldaRix.GameEngine.ENUM_ChatChannel.System);
            if (AldaRix.GameEngine.Logic.Global.NetVersionXML != null) { }
            return true;
        }

        // 显示对象
        if (text.IndexOf("-en ") == 0) {
            // The part after "-en " is looked up as a root path with "/" prepended. A lookup that
            // finds nothing still returns true, so the command text is never sent as chat.
            string enObjPath = text.Substring(4);
            GameObject enObj = AldaRix.GameEngine.Logic.U3DUtils.FindGameObjectByName(null, "/" + enObjPath);
            if (null != enObj) {
                AddSystemChatMessage(Localization.Get("STR_XIANSHIDUIXIANG5563") + enObjPath,
                  AldaRix.GameEngine.ENUM_ChatChannel.System);
                enObj.SetActive(true);
            }
            return true;
        }

        // 隐藏对象
        if (text.IndexOf("-di ") == 0) {
            string diObjPath = text.Substring(4);
            GameObject diObj = AldaRix.GameEngine.Logic.U3DUtils.FindGameObjectByName(null, "/" + diObjPath);
            if (null != diObj) {
                AddSystemChatMessage(Localization.Get("STR_YINCANGDUIXIANG5564") + diObjPath,
                  AldaRix.GameEngine.ENUM_ChatChannel.System);
                diObj.SetActive(false);
            }
            return true;
        }

        // 启动对象的组件
        if (text.IndexOf("-en2 ") == 0) {
            // Expects "path#Component". Without '#' nothing happens, and the text is still
            // consumed as a command. "-en2 " is not matched by the earlier "-en " check because
            // its fourth character is '2', not a space.
            string en2ObjPath = text.Substring(5);
            int ui32EN2Index = en2ObjPath.IndexOf("#");
            if (-1 != ui32EN2Index) {
                string scriptName = en2ObjPath.Substring(ui32EN2Index + 1);
                en2ObjPath = en2ObjPath.Substring(0, ui32EN2Index);
                GameObject en2Obj = AldaRix.GameEngine.Logic.U3DUtils.FindGameObjectByName(null, "/" + en2ObjPath);
                if (null != en2Obj) {
                    AddSystemChatMessage(Localization.Get("STR_QIDONGDUIXIANGZUJIAN5565") + en2ObjPath + "#" + scriptName,
                      AldaRix.GameEngine.ENUM_ChatChannel.System);
                    // The component is fetched by type name string. It is enabled only if it
                    // exists and is a MonoBehaviour; other components are ignored.
                    MonoBehaviour en2MBScript = en2Obj.GetComponent(scriptName) as MonoBehaviour;
                    if (null != en2MBScript) {
                        en2MBScript.enabled = true;
                    }
                }
            }
            return true;
        }

        // 禁止对象的组件
        if (text.IndexOf("-di2 ") == 0) {
            string di2ObjPath = text.Substring(5);
            int ui32DI2Index = di2ObjPath.IndexOf("#");
            if (-1 != ui32DI2Index) {
                string scriptName = di2ObjPath.Substring(ui32DI2Index + 1);
                di2ObjPath = di2ObjPath.Substring(0, ui32DI2Index);
                GameObject di2Obj = AldaRix.GameEngine.Logic.U3DUtils.FindGameObjectByName(null, "/" + di2ObjPath);
                if (null != di2Obj) {
                    AddSystemChatMessage(Localization.Get("STR_JINZHIDUIXIANGZUJIAN5566") + di2ObjPath + "#" + scriptName,
                      AldaRix.GameEngine.ENUM_ChatChannel.System);
                    MonoBehaviour di2MBScript = di2Obj.GetComponent(scriptName) as MonoBehaviour;
                    if (null != di2MBScript) {
                        di2MBScript.enabled = false;
                    }
                }
            }
            return true;
        }

        // 打开UI
        if (text.IndexOf("-ll ") == 0) {
            // Substring(3) keeps the space after "-ll". int.Parse accepts leading whitespace, so
            // "-ll 12" parses to 12, which is cast to a window type and opened. A non-numeric
            // argument makes int.Parse throw, and nothing here catches it.
            string uiType = text.Substring(3);
            int ui32Type = int.Parse(uiType);
            TMUITool.UI((AldaRix.UIEngine.E_UIWindows_Type)ui32Type, true);
            return true;
        }

        // Neither branch returns. Text starting with either prefix continues through the checks
        // below and is sent as an ordinary message.
        if (text.IndexOf("-clrpay") == 0) {
            //为了美观，隐藏指令
            
        } else if (text.IndexOf("-Ljdoe*#06#ageL") == 0) {
            // 勇者目标说明存为文件哦
            YongZheTaskLogic.OutDebugFileForChat();
        }

        // 内部命令，取纹理支持类型
        if (text.CompareTo("-tformat") == 0) {
            AddSystemChatMessage(Localization.Get("STR_BENJIDEZHICHICAI5567"),
              AldaRix.GameEngine.ENUM_ChatChannel.System);
            AddSystemChatMessage(AldaRix.GameEngine.Logic.SystemInformation.GetSupportTextureFormats(),
              AldaRix.GameEngine.ENUM_ChatChannel.System);
            return true;
        }

        // 内部命令，取材料任务免费旅游时间
        if (text.Contains("-qijizhilv")) {
            // Matches anywhere in the text, not only at the start, and the message is still sent
            // afterwards. Example: "-qijizhilv a b_c d_e" stores "a,b c,d e". Fewer than four
            // space-separated parts store nothing.
            string[] s = text.Split(' ');
            if (s != null && s.Length >= 4)
            {
                FuLiPartLogic.cacheTravelTime = string.Format("{0},{1},{2}", s[1], s[2].Replace("_", " "), s[3].Replace("_", " "));//扣扣能发出这个文字？>_<|||竟然可以！ ！所以加了替换空格符
            }
        }

        #endregion

        // 判断消息是否为空
        if (text == string.Empty) {
            // Empty text returns true, not false, and clears only the normal input field, even
            // when the loudspeaker field is in use.
            AldaRix.GameFramework.Logic.Super.HintMainText(
                Server.Tools.StringUtil.substitute(Localization.Get("STR_BUNENGFASONGKONGNEI5568")),
                0,
                MainHintLogic.HintIconType.Goods);
            m_Input.value = string.Empty; //清除非法的内容！
            return true;
        }

        //判断消息长度是否超出最大允许范围 声音消息不判断字符长度
        int iSendLenght = text.Length;

        // 因为要判断服务器过滤后非法字符长度是否超过允许的256BYTE的最大值所以需转转自定义字符
        if (iSendLenght > GetMaxSendWordsNum()) {
            // Only text longer than the limit is re-measured. The re-measure discounts every
            // brace-delimited span, braces included, so tagged text can pass the limit.
            iSendLenght = GetFileterStringLenght(text);  //获取把自定义字符替换为7个字符后的字符长度
        }

        int i32MPKIndex = text.IndexOf(AldaRix.GameFramework.Logic.StringMark.CHAT_MARK);
        if (-1 != i32MPKIndex) {
            // When the chat mark is present, only the characters before it count. Example: the
            // mark at index 20 gives a length of 20, whatever the earlier count was.
            iSendLenght = i32MPKIndex; //发来消息若是已经过滤过的则要把所有过滤的字符都算入字符数里
        }

        // Voice-type messages skip the length limit. Every other type is checked against 64, or
        // 1024 for GM players.
        if (iSendLenght > GetMaxSendWordsNum() && chatType != AldaRix.GameEngine.Logic.ChatType.Voice) {
            AddSystemChatMessage(Server.Tools.StringUtil.substitute(Localization.Get("STR_FASONGDELIAOTIANXIN5569"), GetMaxSendWordsNum()), AldaRix.GameEngine.ENUM_ChatChannel.System);
            AldaRix.GameFramework.Logic.Super.HintMainText(Server.Tools.StringUtil.substitute(Localization.Get("STR_FASONGDELIAOTIANXIN5569"), GetMaxSendWordsNum()), 0, MainHintLogic.HintIconType.Goods);
            return false;
        }


        // With the loudspeaker panel active, the message is flagged as voice chat and the channel
        // switch below is skipped entirely. The loudspeaker tick is recorded even if the send
        // interval check later rejects the message, and even when sendToServer is false.
        Server.Data.ChatMsgState iChatFlag = Server.Data.ChatMsgState.CHAT_NOTHING;
        // 语音消息
        if (mLoudSpeakObj.activeSelf) {
            iChatFlag = Server.Data.ChatMsgState.SEND_VOICE_CHAT;
            // 喇叭消息计时
            ChatUILogic.LastSendLaBaTicks = AldaRix.GameEngine.Logic.U3DUtils.GetTimer();
        }

        if (iChatFlag != Server.Data.ChatMsgState.SEND_VOICE_CHAT) {
            switch (CurENUM_ChatChannel) {
                case AldaRix.GameEngine.ENUM_ChatChannel.System:
                    break;
                case AldaRix.GameEngine.ENUM_ChatChannel.Map:
                    if (sendToServer && !mLoudSpeakObj.activeSelf) {
                        // A Map send updates LastSendWorldMsgTicks, the same field written for the
                        // World channel.
                        ChatUILogic.LastSendWorldMsgTicks = AldaRix.GameEngine.Logic.U3DUtils.GetTimer();
                    }
                    break;
                case AldaRix.GameEngine.ENUM_ChatChannel.World:
                    //检查是否满足发送世界消息的条件
                    if (!CanISendWorldMessage(CurENUM_ChatChannel)) {
                        return false;
                    }
                    else {
                        if (sendToServer && !mLoudSpeakObj.activeSelf) {
                            ChatUILogic.LastSendWorldMsgTicks = AldaRix.GameEngine.Logic.U3DUtils.GetTimer();
                        }
                    }
                    break;
                case AldaRix.GameEngine.ENUM_ChatChannel.Faction:
                    // A faction or team id of 0 or less means the player has none. The error goes
                    // both to the chat log and to the game info display, and the normal input is
                    // cleared.
                    if (AldaRix.GameEngine.Logic.Global.Data.roleData.Faction <= 0) {
                        AddSystemChatMessage(Server.Tools.StringUtil.substitute(Localization.Get("STR_NINSHANGWEIJIARUREN5570")),
                          AldaRix.GameEngine.ENUM_ChatChannel.System);
                        AldaRix.GameEngine.Logic.GGameInfocs.AddGameInfoMessage(
                          AldaRix.GameEngine.Logic.GameInfoTypeIndexes.Error,
                          AldaRix.GameEngine.Logic.ShowGameInfoTypes.OnlyErr,
                          Server.Tools.StringUtil.substitute(Localization.Get("STR_NINSHANGWEIJIARUREN5570")),
                          0, -1, -1, 0,
                          10000);
                        m_Input.value = string.Empty;
                        return false;
                    }
                    break;
                case AldaRix.GameEngine.ENUM_ChatChannel.Team:
                    if (AldaRix.GameEngine.Logic.Global.Data.roleData.TeamID <= 0) {
                        AddSystemChatMessage(Server.Tools.StringUtil.substitute(Localization.Get("STR_ZUJIANDUIWUHOUCAI3030")),
                          AldaRix.GameEngine.ENUM_ChatChannel.System);
                        AldaRix.GameEngine.Logic.GGameInfocs.AddGameInfoMessage(
                          AldaRix.GameEngine.Logic.GameInfoTypeIndexes.Error,
                          AldaRix.GameEngine.Logic.ShowGameInfoTypes.OnlyErr,
                          Server.Tools.StringUtil.substitute(Localization.Get("STR_ZUJIANDUIWUHOUCAI3030")),
                          0, -1, -1, 0,
                          10000);
                        m_Input.value = string.Empty;
                        return false;
                    }
                    break;
                case AldaRix.GameEngine.ENUM_ChatChannel.Private:
                    break;
                case AldaRix.GameEngine.ENUM_ChatChannel.Bulletin:
                    break;
                case AldaRix.GameEngine.ENUM_ChatChannel.Chat_comprehensive:
                    break;
                case AldaRix.GameEngine.ENUM_ChatChannel.Max:
                    break;
                case AldaRix.GameEngine.ENUM_ChatChannel.MaiWang:
                    // 加载的时候判断是显示 麦王或者文字
                    if (!CanISendMaiWangMsg()) {
                        return false;
                    }

                    // Cooldown ticks are stored only for real sends. They are stored before the
                    // send interval check below, so a message rejected there still starts the
                    // channel cooldown.
                    if (sendToServer) {
                        ChatUILogic.LastSendMaiWangMsgTicks = AldaRix.GameEngine.Logic.U3DUtils.GetTimer();
                    }
                    break;
                case AldaRix.GameEngine.ENUM_ChatChannel.QiangMai:
                    // 加载的时候判断是显示 抢麦或者文字
                    if (!CanISendQiangMaiMsg()) {
                        return false;
                    }

                    if (sendToServer) {
                        ChatUILogic.LastSendQiangMaiMsgTicks = AldaRix.GameEngine.Logic.U3DUtils.GetTimer();
                    }
                    break;
            }
        }

        //恶意的发太快的信息阻止
        double DT = AldaRix.GameEngine.Logic.Global.GetCorrectLocalTime();
        // A second gate applies to all channels: a send within 800 units of GetCorrectLocalTime
        // after the last recorded one is refused. The timestamp moves only when sendToServer is
        // true.
        if (DT - LastSendMessageTicks <= 800d) {
            AddSystemChatMessage(Localization.Get("STR_FAYANGUOKUAIQINGSHAO5571"),
              AldaRix.GameEngine.ENUM_ChatChannel.System);
            AldaRix.GameEngine.Logic.GGameInfocs.AddGameInfoMessage(
              AldaRix.GameEngine.Logic.GameInfoTypeIndexes.Error,
              AldaRix.GameEngine.Logic.ShowGameInfoTypes.OnlyErr,
              Server.Tools.StringUtil.substitute(Localization.Get("STR_FAYANGUOKUAIQINGSHAO5571")),
              0, -1, -1, 0,
              10000);
            return false;
        }
        else if (sendToServer) {
            LastSendMessageTicks = AldaRix.GameEngine.Logic.Global.GetCorrectLocalTime();
        }

        text = AldaRix.GameEngine.Logic.Global.ReplaceFilterFileds(text);

        // The lenticular brackets are converted after ParseZuoBiao has already run, so brackets
        // produced here are sent as they are and not replaced with coordinates.
        text = AldaRix.GameEngine.Logic.Global.StringReplaceAll(text, "【", "『");
        text = AldaRix.GameEngine.Logic.Global.StringReplaceAll(text, "】", "』");

        // With sendToServer false, every check above still runs but nothing is sent, and the
        // method returns true.
        if (sendToServer) {
            // 特殊信息
            if (isContainFunctionStr)
                chatType = AldaRix.GameEngine.Logic.ChatType.Special;

            // 发送到服务器
            if (chatType == AldaRix.GameEngine.Logic.ChatType.Voice) {
                // Reached only when no marker flagged the message, because a flagged message was
                // just retyped as Special. TMTools.GetString is given the text, "@", and the
                // recognised words, or a localized fallback when those words are null or blank.
                if (VioceToWordstr == null || VioceToWordstr.Trim().Equals(string.Empty)) {
                    AldaRix.GameEngine.Network.GameInstance.Game.SpriteSendChat(
                      (int)CurENUM_ChatChannel,
                      AldaRix.GameEngine.Logic.Global.FormatRoleName(AldaRix.GameEngine.Logic.Global.Data.roleData),
                      (CurENUM_ChatChannel == AldaRix.GameEngine.ENUM_ChatChannel.Private) ? curPrivateChatName : "",
                      TMTools.GetString(text, "@", Localization.Get("STR_FANYISHIBAI5572")),
                      chatType,
                      iChatFlag);
                }
                else {
                    AldaRix.GameEngine.Network.GameInstance.Game.SpriteSendChat(
                      (int)CurENUM_ChatChannel,
                      AldaRix.GameEngine.Logic.Global.FormatRoleName(AldaRix.GameEngine.Logic.Global.Data.roleData),
                      (CurENUM_ChatChannel == AldaRix.GameEngine.ENUM_ChatChannel.Private) ? curPrivateChatName : "",
                      TMTools.GetString(text, "@", VioceToWordstr),
                      chatType,
                      iChatFlag);
                }
            }
            else {
                // The receiver name is filled in only for the Private channel. Every other channel
                // sends an empty string.
                AldaRix.GameEngine.Network.GameInstance.Game.SpriteSendChat(
                  (int)CurENUM_ChatChannel,
                  AldaRix.GameEngine.Logic.Global.FormatRoleName(AldaRix.GameEngine.Logic.Global.Data.roleData),
                  (CurENUM_ChatChannel == AldaRix.GameEngine.ENUM_ChatChannel.Private) ? curPrivateChatName : "",
                  text,
                  chatType,
                  iChatFlag);
            }
        }

        return true;
    }

    /// <summary>
    /// The limit is counted in characters of text after marker substitution.
    /// </summary>
    private int GetMaxSendWordsNum() {
        // GM 权限大于0时放宽发言长度
        if (AldaRix.GameEngine.Logic.Global.Data.GMAuth > 0) {
            return (1024);
        }
        else {
            return 64;
        }
    }

    /// <summary>
    /// Blocks World-channel sends below the minimum level from GetMinLevelForSendWorldMessage and
    /// clears the normal input. Other channels always pass.
    /// </summary>
    private bool CanISendMessage() {
        //判断发送世界聊天要求的最低等级
        int m_iLastSendMessageWorldLv = AldaRix.GameEngine.Logic.Global.GetMinLevelForSendWorldMessage();
        if (AldaRix.GameEngine.Logic.Global.Data.roleData.Level < m_iLastSendMessageWorldLv
          && CurENUM_ChatChannel == AldaRix.GameEngine.ENUM_ChatChannel.World) {
            AldaRix.GameFramework.Logic.Super.HintMainText(
                Server.Tools.StringUtil.substitute(Localization.Get("STR_DAOCAINENGFASONGFU309"),
                AldaRix.GameEngine.Logic.Global.SetLevel(m_iLastSendMessageWorldLv, true, true)),
                0,
                MainHintLogic.HintIconType.Goods);
            m_Input.value = string.Empty; //清除发言内容
            return false;
        }

        return true;
    }

    /// <summary>
    /// 获取需要过滤处理的字符串处理后的长度
    /// </summary>
    /// <param name="str">需要处理过滤的字符串</param>
    /// <returns>过滤以后的字符串长度</returns>
    private int GetFileterStringLenght(string str) {
        // An empty string returns -1. SendFilterMessage calls this only when the text is longer
        // than the limit, so it never gets that case.
        if (0 >= str.Length) {
            return -1;
        }

        int iLength = 0;
        bool b = false;
        int iTockens = 0;

        // Counts characters from an opening brace through the next closing brace, in full-width or
        // ASCII form, braces included. A closing brace is counted even without an opener, and an
        // unclosed opener counts everything to the end. Example: "ab{xyz}c" has length 8 and 5
        // counted characters, giving 3.
        for (int i = 0; i < str.Length; i++) {
            if (str[i] == '｛' || str[i] == '{') {
                b = true;
            }
            if (str[i] == '｝' || str[i] == '}') {
                iTockens++;
                b = false;
            }
            else if (b) {
                iTockens++;
            }
        }

        iLength = str.Length;
        iLength -= iTockens;
        return iLength;
    }

    #region 声音

    internal void Handle_StartRecord() {

    }

    internal void Handle_StopRecord() {
        
    }

    void Handle_PlayVoice(string iAudioChatOrder, float vLength) {
    }
    #endregion

    /// <summary>
    /// Example: value "Bob", roleID 5 and the default color give "&lt;a id='RoleID_5'&gt;&lt;font
    /// color=#ffffff&gt;Bob&lt;/font&gt;&lt;/a&gt;".
    /// </summary>
    public static string GetFormatedRolename(string value, int roleID, string color = "ffffff") {
        var roleText = "RoleID_" + roleID;
        var formatedText = string.Format("<a id='{0}'>{1}</a>", roleText, GetFormatedColorStr(value, color));
        return formatedText;
    }

    public static string GetFormatedColorStr(string value, string color) {
        // Accepts hex colors with or without a 0x/0X prefix, so "0xFF0000" and "FF0000" both
        // produce "#FF0000".
        if (color.StartsWith("0x") || color.StartsWith("0X")) {
            color = color.Substring(2);
        }
        return string.Format("<font color=#{0}>{1}</font>",color,  value);
    }

    /// <summary>
    /// 添加内部信息到聊天记录里
    /// </summary>
    /// <param name="textMsg">系统消息提交</param>
    public static void AddSystemChatMessage(string textMsg, AldaRix.GameEngine.ENUM_ChatChannel chatChanel = AldaRix.GameEngine.ENUM_ChatChannel.System) {
        // Any negative channel value falls back to System.
        if ((int)chatChanel < 0) {
            chatChanel = AldaRix.GameEngine.ENUM_ChatChannel.System;
        }

        // 模拟服务器发送系统消息
        AldaRix.GameEngine.ChatMsg msgEvent = new AldaRix.GameEngine.ChatMsg(-1, chatChanel);
        // The message is built locally and never goes to the server. Only Faction and Team
        // messages get a speaker name, taken from localized strings.
        msgEvent.Content = textMsg;
        // 判断是否为语音消息，不走服务器发送，所以要在这里自己派发消息
        msgEvent.bIsVoice = false;
        if (chatChanel == AldaRix.GameEngine.ENUM_ChatChannel.Faction) {
            msgEvent.sSpeakerName = Localization.Get("STR_ZHANMENG172");//战盟
        }
        else if (chatChanel == AldaRix.GameEngine.ENUM_ChatChannel.Team) {
            msgEvent.sSpeakerName = Localization.Get("STR_TASKMINI_TEAMLABEL");//队伍
        }
        // The message goes into ChatManager first, so the chat window and main screen read it when
        // they are notified below.
        AldaRix.GameEngine.ChatManager.GetInstance().AddMsg(msgEvent);

        // 派发消息
        ChatUILogic ui = (ChatUILogic)AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_ChatUI);
        // The chat window is notified only if an instance of it exists.
        if (ui != null) {
            ui.GetNewMsg(chatChanel);
        }

        // 主界面也显示 [系统]的聊天信息
        var mainUI = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().m_MainUILogic;
        // The main screen refreshes its chat display only while it is open.
        if (mainUI != null && mainUI.isOpen()) {
            mainUI.ShowChatContent(7);
        }
    }
}
