/*
 * Turns broadcast messages into localized text and posts them. Callers reach a lazily created
 * single instance. Each public method asks a private builder for text from a message type and a
 * colon-separated argument string. It then hands the text to the game info display, and AddMsgInof
 * also posts it to the system chat channel. The second builder also yields a display sort value,
 * 10000 by default, which callers pass on. An empty result makes them post nothing.
 */
using System;
using UnityEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Common;

public class ISystemBroadCast
{
    private static ISystemBroadCast _instance;

    /// <summary>
    /// Created on first access and kept afterwards.
    /// </summary>
    public static ISystemBroadCast instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ISystemBroadCast();
            }

            return _instance;
        }
    }

    public void AddMsgInof(MsgWithGoodsType _type, string _str)
    {
        string _msgInfo = GetBroadStrByTypeAndString(_type, _str);
        // Posted with the fixed sort value 10000, the same default the other builder starts from.
        GGameInfocs.AddGameInfoMessage(GameInfoTypeIndexes.Error, ShowGameInfoTypes.SysHintAndChatBox, _msgInfo, 0, -1, -1, 0, 10000);
        ChatUILogic.AddSystemChatMessage(_msgInfo, AldaRix.GameEngine.ENUM_ChatChannel.System);
    }

    private string GetBroadStrByTypeAndString(MsgWithGoodsType _type, string _str)
    {
        string tip = string.Empty;
        // Cases index up to three fields, so the string must hold that many colon-separated parts
        // or indexing throws.
        string[] _info = _str.Split(new char[] { ':' });

        // A type with no case leaves tip empty, and that empty string is still passed to
        // Global.GetLang.
        switch (_type)
        {
            case MsgWithGoodsType.BattleKilling:
                tip = string.Format(Localization.Get("STR_ZHENGZAIZHANLUTOUJIAO243"), _info[0]);
                break;
            case MsgWithGoodsType.OverBattleKilling:
                tip = string.Format(Localization.Get("STR_ZHONGJIELIAODELIANSHENG244"), _info[0], _info[1]);
                break;
            case MsgWithGoodsType.JingJiChangConWin:
                tip = string.Format(Localization.Get("STR_ZAIJINGJICHANGHUODE4787"), _info[0], _info[1]);
                break;
            case MsgWithGoodsType.JingJiChangOverWin:
                tip = string.Format(Localization.Get("STR_ZHONGJIELIAODELIANSHENG4788"), _info[0], _info[1], _info[2]);
                break;
            case MsgWithGoodsType.JingJiChangTenChange:
                tip = string.Format(Localization.Get("STR_GONGXIWANJIAZAIJING4789"), _info[0], _info[1], _info[2]);
                break;
            case MsgWithGoodsType.ZhanShenTaTenChange:
                tip = string.Format(Localization.Get("STR_CHAOYUELIAOBAZHANLIAO4790"), _info[0], _info[1], _info[2]);
                break;
        }
        return Global.GetLang(tip);
    }

    public void AddNewMsgGongGaoInfo(MsgWithGoodsType index, string _str)
    {
        int _index = 0;
        string _msgInfo = GetShengMoBroadStrByTypeAndString(index, _str, out _index);
        // Empty text means the type, kill count or config id matched no message, so nothing is
        // posted.
        if (_msgInfo == string.Empty)
        {
            return;
        }

        GGameInfocs.AddGameInfoMessage(GameInfoTypeIndexes.Error, ShowGameInfoTypes.SysHintAndChatBox, _msgInfo, 0, -1, -1, 0, _index);
    }

    public void AddShengMoMsgInof(MsgWithGoodsType index, string _str)
    {
        int index1 = 0;
        string _msgInfo = GetShengMoBroadStrByTypeAndString(index, _str, out index1);
        if (_msgInfo == string.Empty)
        {
            return;
        }

        // Like AddNewMsgGongGaoInfo, this posts only to the info display, not to the chat channel,
        // using the builder's sort value.
        GGameInfocs.AddGameInfoMessage(GameInfoTypeIndexes.Error, ShowGameInfoTypes.SysHintAndChatBox, _msgInfo, 0, -1, -1, 0, index1);
    }

    private string GetShengMoBroadStrByTypeAndString(MsgWithGoodsType _type, string _str, out int _sort)
    {
        string tip = string.Empty;
        string[] _info = _str.Split(new char[] { ':' });
        // Default sort, kept unless a config row supplies its own value.
        _sort = 10000;
        if (_type == MsgWithGoodsType.BattleKilling)
        {
            // Field 1 is the kill count and field 0 the player name. Only exact counts of 5, 10,
            // 15, 20, 25 and 30 get text. For example, "A:15" formats A into the third template,
            // while "A:16" returns empty.
            int n = Global.SafeConvertToInt32(_info[1]);
            switch (n)
            {
                case 5:
                    tip = string.Format(Localization.Get("STR_ZHENGZAIZHANLUTOUJIAO245"), _info[0]);
                    break;
                case 10:
                    tip = string.Format(Localization.Get("STR_YIJINGBAOZOU4792"), _info[0]);
                    break;
                case 15:
                    tip = string.Format(Localization.Get("STR_YIJINGWURENNENGDI4793"), _info[0]);
                    break;
                case 20:
                    tip = string.Format(Localization.Get("STR_YIZHUZAILIAOZHANCHANG4794"), _info[0]);
                    break;
                case 25:
                    tip = string.Format(Localization.Get("STR_YIJIEJINSHENLIAO4795"), _info[0]);
                    break;
                case 30:
                    tip = string.Format(Localization.Get("STR_YICHAOYUESHENLIAO4796"), _info[0]);
                    break;
            }
        }
        else if (_type == MsgWithGoodsType.BroadcastInfos)
        {
            // Here the whole string, not a field, is the config id, and int.Parse throws if it is
            // not an integer. A missing row leaves tip empty and the sort at 10000.
            BroadcastInfosVO _vo = ConfigVO<BroadcastInfosVO>.Instance.GetData(int.Parse(_str));
            if (_vo != null)
            {
                tip = _vo.Text;
                _sort = _vo.Sort;
            }
        }
        else
        {
            // Any other type reads fields 0 and 3, so it needs at least four fields.
            tip = string.Format(Localization.Get("STR_ZHONGJIELIAODELIANSHENG246"), _info[0], _info[3]);
        }
        return tip;
    }
}
