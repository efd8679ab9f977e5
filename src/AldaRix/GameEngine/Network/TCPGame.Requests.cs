/*
 * Each public method builds one request: it picks a TCPGameServerCmds command and passes its
 * fields, in wire order, to SendRequest. Most put CurrentSession.RoleID first, read at call time;
 * the two pay-activity methods take the role id from their caller instead. SendRequest checks
 * Global.Data.PlayGame, turns the fields into one text and hands a packet to tcpClient.SendData.
 * No method waits for or reads any reply.
 */
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network.Protocol;
using AldaRix.GameFramework.Logic;

namespace AldaRix.GameEngine.Network
{
    /// <summary>
    /// The requests the windows send that the other pieces do not hold, in their form: the role id
    /// and the arguments joined by ':', sent only in the game.
    /// </summary>
    public partial class TCPGame
    {
        /// <summary>
        /// 冥想获得的物品
        /// </summary>
        public void CMD_SPR_GET_MEDITATE_GOODS_Request()
        {
            // Sends the role id alone, so the text is just that id, e.g. '1001'.
            SendRequest(TCPGameServerCmds.CMD_SPR_GET_MEDITATE_GOODS, CurrentSession.RoleID);
        }

        /// <summary>
        /// 冥想时间信息
        /// </summary>
        public void SpriteGetMeditateTimeInfoCmd()
        {
            // Same shape as the meditate goods request, with only the role id.
            SendRequest(TCPGameServerCmds.CMD_SPR_GETMEDITATETIMEINFO, CurrentSession.RoleID);
        }

        /// <summary>
        /// 领取 multi 倍冥想经验
        /// </summary>
        public void SpriteGetMeditateExpCmd(int multi)
        {
            // multi goes after the role id as given, with no range check: role 1001 and multi 2
            // send '1001:2'.
            SendRequest(TCPGameServerCmds.CMD_SPR_GETMEDITATEEXP, CurrentSession.RoleID, multi);
        }

        /// <summary>
        /// 开始(1)或停止(0)冥想
        /// </summary>
        public void SpriteStartMeditateCmd(int start)
        {
            // start is sent unchecked, so values other than 1 and 0 go out too.
            SendRequest(TCPGameServerCmds.CMD_SPR_STARTMEDITATE, CurrentSession.RoleID, start);
        }

        /// <summary>
        /// 充值活动信息
        /// </summary>
        public void QueryPayActiveInfo(int roleID, int activityType)
        {
            // Here the role id comes from the caller, not CurrentSession, and is sent first,
            // followed by activityType.
            SendRequest(TCPGameServerCmds.CMD_SPR_QUERY_PAYACTIVE_INFO, roleID, activityType);
        }

        /// <summary>
        /// 领取充值活动奖励
        /// </summary>
        public void GetChongZhiJiangLi(int roleID, int activityType, int index)
        {
            // The fields go out in the order roleID, activityType, index.
            SendRequest(TCPGameServerCmds.CMD_SPR_GET_PAYACTIVE_AWARD, roleID, activityType, index);
        }

        /// <summary>
        /// 婚戒信息
        /// </summary>
        public void GetHunJieInfo()
        {
            SendRequest(TCPGameServerCmds.CMD_SPR_HUNJIE_INFO, CurrentSession.RoleID);
        }

        /// <summary>
        /// 婚戒提升, useZuanShi 为 1 时以钻石补足道具
        /// </summary>
        public void UpGradeOrHeart(int useZuanShi)
        {
            // useZuanShi is sent as a plain int after the role id.
            SendRequest(TCPGameServerCmds.CMD_SPR_HUNJIE_UPGRADE, CurrentSession.RoleID, useZuanShi);
        }

        /// <summary>
        /// 修行信息
        /// </summary>
        public void RequestXiuXingInfoCmd()
        {
            SendRequest(TCPGameServerCmds.CMD_SPR_XIUXING_INFO, CurrentSession.RoleID);
        }

        /// <summary>
        /// 领取修行奖励
        /// </summary>
        public void RequestXiuXingGetAwardCmd(int index)
        {
            // index is passed on without a bounds check.
            SendRequest(TCPGameServerCmds.CMD_SPR_XIUXING_GET_AWARD, CurrentSession.RoleID, index);
        }

        /// <summary>
        /// 天使神殿信息
        /// </summary>
        public void SpriteGetAngelTempleInfoCmd()
        {
            SendRequest(TCPGameServerCmds.CMD_SPR_GETANGELTEMPLEINFO, CurrentSession.RoleID);
        }

        /// <summary>
        /// 天使神殿鼓舞, type 为 1 时用钻石
        /// </summary>
        public void SpriteAngelTempleGuLiInfoCmd(int type)
        {
            // type is sent as given after the role id.
            SendRequest(TCPGameServerCmds.CMD_SPR_ANGELTEMPLE_GULI, CurrentSession.RoleID, type);
        }

        /// <summary>
        /// 摆摊日志
        /// </summary>
        public void SpriteGetBaiTanLogCmd(int pageIndex)
        {
            // pageIndex is sent unchanged; no paging state is kept here.
            SendRequest(TCPGameServerCmds.CMD_SPR_GETBAITANLOG, CurrentSession.RoleID, pageIndex);
        }

        /// <summary>
        /// 领取摆摊收益
        /// </summary>
        public void SpriteGetAwardCmd()
        {
            SendRequest(TCPGameServerCmds.CMD_SPR_GETMARKETPROFITMONEY, CurrentSession.RoleID);
        }

        /// <summary>
        /// 出售金币
        /// </summary>
        public void SpriteMarketSaleMoneyCmd2(int num, int price)
        {
            // num and then price follow the role id: '1001:num:price'.
            SendRequest(TCPGameServerCmds.CMD_SPR_MARKETSALEMONEY2, CurrentSession.RoleID, num, price);
        }

        /// <summary>
        /// 领取血色城堡奖励
        /// </summary>
        public void SpriteGetBloodcastleAwardCmd(int state)
        {
            // state is sent on unchecked after the role id.
            SendRequest(TCPGameServerCmds.CMD_SPR_GETBLOODCASTLEAWARD, CurrentSession.RoleID, state);
        }

        /// <summary>
        /// 领取恶魔广场奖励
        /// </summary>
        public void SpriteGetDaimonSquareAwardCmd(int state)
        {
            SendRequest(TCPGameServerCmds.CMD_SPR_GETDAIMONSQUAREAWARD, CurrentSession.RoleID, state);
        }

        /// <summary>
        /// PK之王活动信息
        /// </summary>
        public void SpriteGetTheKingOfPKActivityInfoCmd()
        {
            SendRequest(TCPGameServerCmds.CMD_SPR_GETTHEKINGOFPKINFO, CurrentSession.RoleID);
        }

        /// <summary>
        /// 累计登录信息
        /// </summary>
        public void SpriteQueryTotalLoginInfoCmd()
        {
            SendRequest(TCPGameServerCmds.CMD_SPR_QUERYTOTALLOGININFO, CurrentSession.RoleID);
        }

        /// <summary>
        /// 领取累计登录奖励
        /// </summary>
        public void SpriteGetTotalLoginInfoCmd(int awardID)
        {
            // awardID follows the role id unchanged.
            SendRequest(TCPGameServerCmds.CMD_SPR_GETTOTALLOGINAWARD, CurrentSession.RoleID, awardID);
        }

        /// <summary>
        /// 领取VIP等级奖励
        /// </summary>
        public void SpriteGetVipLeveLaward(int vipLevel)
        {
            // vipLevel is sent as given; nothing here checks it against the role's own level.
            SendRequest(TCPGameServerCmds.CMD_SPR_GETVIPLEVELAWARD, CurrentSession.RoleID, vipLevel);
        }

        /// <summary>
        /// 战盟事件
        /// </summary>
        public void SpriteGetZhanMengShiJianDetailCmd(int pageIndex)
        {
            SendRequest(TCPGameServerCmds.CMD_SPR_GETZHANMENGSHIJIAN, CurrentSession.RoleID, pageIndex);
        }

        /// <summary>
        /// 战盟建筑升到 level 级
        /// </summary>
        public void SpriteZhanMengBuildLevelUpCmd(int bhid, int level)
        {
            // Sends the role id, then bhid, then level, e.g. '1001:3:5' for bhid 3 and level 5.
            SendRequest(TCPGameServerCmds.CMD_SPR_ZHANMENGBUILDUPLEVEL, CurrentSession.RoleID, bhid, level);
        }

        /// <summary>
        /// 竞技场信息
        /// </summary>
        public void SpriteJingJiDetailCmd(int type)
        {
            SendRequest(TCPGameServerCmds.CMD_SPR_JINGJI_DETAIL, CurrentSession.RoleID, type);
        }

        /// <summary>
        /// 经验副本信息
        /// </summary>
        public void SpriteQueryExperienceCopyMapInfoCmd()
        {
            SendRequest(TCPGameServerCmds.CMD_SPR_QUERYEXPERIENCECOPYMAPINFO, CurrentSession.RoleID);
        }

        /// <summary>
        /// 万魔塔信息
        /// </summary>
        public void SpriteQureyWanmotaInfo()
        {
            SendRequest(TCPGameServerCmds.CMD_SPR_QUERYWANMOTAINFO, CurrentSession.RoleID);
        }

        /// <summary>
        /// 自动加点, 1 开 0 关
        /// </summary>
        public void SpriteSetAutoAssignPropertyPointCmd(int autoAssign)
        {
            // autoAssign is sent unchecked after the role id.
            SendRequest(TCPGameServerCmds.CMD_SPR_SETAUTOASSIGNPROPERTYPOINT, CurrentSession.RoleID, autoAssign);
        }

        /// <summary>
        /// Each int argument is boxed into fields, and their order is the order of the text on the
        /// wire.
        /// </summary>
        private void SendRequest(TCPGameServerCmds cmd, params object[] fields)
        {
            // Outside play nothing is sent and the caller is not told, since the method returns
            // nothing.
            if (!Global.Data.PlayGame)
            {
                return;
            }
            // Joins the fields' text with ':' between them, the same shape for every request
            // above.
            string strcmd = TMTools.GetStringWithSplitStr(":", fields);
            // The command id goes into the packet as its int value next to the text; the packet is
            // built from tcpClient's OutPacketPool.
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)cmd));
        }
    }
}
