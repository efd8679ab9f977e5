/*
 * Sends client requests to the game server, one public method per request, and handles none of the
 * replies. Each method first checks Global.Data.PlayGame and returns silently when play is not
 * active. It then builds a payload that usually starts with CurrentSession.RoleID and sends it
 * through tcpClient under one TCPGameServerCmds command id. The packet comes from
 * tcpClient.OutPacketPool. A few methods differ: SpriteHeart sends a serialized binary object,
 * GetDressList goes through GameUIFrameLogic, and SpriteEnterFuBen can wait on a map-change check,
 * a bag-space prompt and a transfer step before it sends.
 */
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network.Protocol;
using Server.Data;
using Server.Tools;

using AldaRix.GameEngine.Network.Tools;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;


namespace AldaRix.GameEngine.Network
{
	public partial class TCPGame : InterfaceNet
	{
        /**
         * 精灵精灵幻化幻魔技能
         */
        public void SpriteUpSkillAwake(int skillID)
        {
            // When Global.Data.PlayGame is false the method returns before building anything, so
            // the request is dropped with no error and no retry. Every public method in this class
            // starts with this same guard, directly or through the method it forwards to.
            if (false == Global.Data.PlayGame) { return; }

            string strcmd = "";

            // The network-waiting indicator is shown before the packet goes out. Most other plain
            // senders in this class do not call ShowNetWaiting, so the UI shows no waiting state
            // for their replies.
            Super.ShowNetWaiting();

            // The payload is the role ID followed by skillID, joined with the ':' separator passed
            // as the first argument. For example, role 1001 with skill 30 gives "1001:30".
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, skillID);

            // MakeTCPOutPacket pairs the string with the command id using a packet from
            // tcpClient.OutPacketPool, and SendData hands it off. The method returns without
            // waiting for any answer.
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, (string)strcmd, (int)TCPGameServerCmds.CMD_SPR_UPSKILLAWAKE));
        }

        /// <summary>
        /// 精灵出售物品（直接执行）
        /// </summary>
        public void SpriteSaleGoods(long goodsDbID, int site, int saleMoney1, int saleYuanBao, int saleYinPiao, int saleGoodsCount = -1)
        {
            // Forwards every argument unchanged, including the default saleGoodsCount of -1, so
            // both entry points produce the same packet.
            SpriteSaleGoods2(goodsDbID, site, saleMoney1, saleYuanBao, saleYinPiao, saleGoodsCount);
        }

        /// <summary>
        /// 精灵出售物品（直接执行）
        /// </summary>
        public void SpriteSaleGoods2(long goodsDbID, int site, int saleMoney1, int saleYuanBao, int saleYinPiao, int saleGoodsCount = -1)
        {
            if (false == Global.Data.PlayGame) { return; }

            string strcmd = "";

            // Field order on the wire is role ID, goodsDbID, site, the three sale amounts, then
            // saleGoodsCount. When the caller omits the count, the last field is -1.
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, goodsDbID, site, saleMoney1,
                saleYuanBao, saleYinPiao, saleGoodsCount);

            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, (string)strcmd, (int)TCPGameServerCmds.CMD_SPR_SELL));
        }

        public void SpriteSelfSaleGoodsList()
        {
            if (false == Global.Data.PlayGame) { return; }

            string strcmd = "";
            // The request carries only the role ID. The command id alone tells the server which
            // list to return.
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, (string)strcmd, (int)TCPGameServerCmds.CMD_SPR_SELFSELLGOODSLIST));
        }

        public void SpriteGuildHelp(int shengYuanNum, int roleId, long curTime)
        {
            if (false == Global.Data.PlayGame) { return; }
            string strcmd = "";
            // The payload order differs from the parameter order: roleId is sent before
            // shengYuanNum, then curTime. A caller passing (5, 2002, t) sends "self:2002:5:t".
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, roleId, shengYuanNum, curTime);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_GUILD_HELP));
        }

        /// <summary>
        /// 请求生元数量
        /// </summary>
        public void RequestShengYuan()
        {
            if (false == Global.Data.PlayGame) { return; }
            string strcmd = "";
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_GUILD_HELP_SHENGYUAN));
        }

         /// <summary>
        /// 取消仙盟捐赠
        /// </summary>
        public void CancelGuildHelp()
        {
            if (false == Global.Data.PlayGame) { return; }
            string strcmd = "";
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID);
            // Carries only the role ID, so the server must pick which pending help entry to cancel
            // from the role alone.
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_GUILD_HELP_CANCEL));
        }

		/**
		 * 拉取出售商品列表(新)
		 */
		public void SpriteSelfSaleGoodsList2()
		{
			if (false == Global.Data.PlayGame) { return; }
			
			string strcmd = "";
            // Same payload as SpriteSelfSaleGoodsList; only the command id CMD_SPR_SELLGOODSLIST2
            // differs.
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, (string)strcmd, (int)TCPGameServerCmds.CMD_SPR_SELLGOODSLIST2));
		}
		
		
		/**
		 * 拉取其它玩家出售商品列表
		 */
		public void SpriteOtherSaleGoodsList(int otherRoleID)
		{
			if (false == Global.Data.PlayGame) { return; }
			
			string strcmd = "";
            // Sends the caller's own role ID first and the role being viewed second.
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, otherRoleID);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, (string)strcmd, (int)TCPGameServerCmds.CMD_SPR_OTHERSELLGOODSLIST));
		}
		
		
        /// <summary>
        /// 交易市场的玩家列表
        /// </summary>
        public void SpriteMarketRoleList()
        {
            if (false == Global.Data.PlayGame) { return; }
			
			string strcmd = "";
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, (string)strcmd, (int)TCPGameServerCmds.CMD_SPR_MARKETROLELIST));
        }
		
		
		/**
		 * 交易市场物品列表
		 */
		public void SpriteMarketGoodsList(int marketSearchType, string marketSearchText)
		{
			if (false == Global.Data.PlayGame) { return; }
			
			string strcmd = "";
            // The search text is placed last and sent without removing ':' characters, unlike the
            // role-name searches below.
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, marketSearchType, marketSearchText);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, (string)strcmd, (int)TCPGameServerCmds.CMD_SPR_MARKETGOODSLIST));
		}

        /// <summary>
        /// 交易市场物品列表
        /// </summary>
        public void SpriteMarketGoodsList2(int marketSearchType, string marketSearchText, int startIndex = 0, int maxCount = 4)
        {
            if (false == Global.Data.PlayGame) { return; }

            string strcmd = "";
            // Paging values sit between the search type and the text. For example,
            // SpriteMarketGoodsList2(2, "ring") with the defaults sends role ID, 2, 0, 4, "ring",
            // in that order.
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, marketSearchType, startIndex, maxCount, marketSearchText);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, (string)strcmd, (int)TCPGameServerCmds.CMD_SPR_MARKETGOODSLIST2));
        }
		
		
		/**
		 * 从交易市场购买物品
		 */
		public void SpriteMarketBuyGoods(long goodsDbID, int goodsID)
		{
			if (false == Global.Data.PlayGame) { return; }
			
			string strcmd = "";
            // The payload has two item identifiers: goodsDbID, the stored item row, and goodsID,
            // the item kind.
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, goodsDbID, goodsID);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, (string)strcmd, (int)TCPGameServerCmds.CMD_SPR_MARKETBUYGOODS));
		}


        /**
		 * 从交易市场购买物品(新)
		 */
        public void SpriteMarketBuyGoods2(long goodsDbID, int goodsID, int moneyType, int salePrice, int num = 1)
        {
            if (false == Global.Data.PlayGame) { return; }

            string strcmd = "";
            // Price fields and the quantity follow the two item identifiers. num defaults to 1, so
            // a single-item purchase sends ":1" as the last field.
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, goodsDbID, goodsID, moneyType, salePrice, num);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, (string)strcmd, (int)TCPGameServerCmds.CMD_SPR_MARKETBUYGOODS2));
        }

        /// <summary>
		/// 增加对等级的校验
		/// </summary>
        public void SpriteUpdateChengJiuLevel()
        {
            if (false == Global.Data.PlayGame) { return; }

            string strcmd = "";
            // The second field is the fixed value -1, not a caller value, so this request always
            // sends the same payload for a given role.
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, -1);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, (string)strcmd, (int)TCPGameServerCmds.CMD_SPR_UPDATECHENGJIULEVEL));
        }

		/// <summary>
		/// 请求服务器发送个人的时装数据
		/// </summary>
		public void GetDressList()
		{
			if (false == Global.Data.PlayGame) { return; }
			
			// The role ID here comes from Global.Data.roleData, not CurrentSession as in the other
			// requests.
			string strcmd = TMTools.GetStringWithSplitStr(":",Global.Data.roleData.RoleID);
			// Sent through GameUIFrameLogic.SendMessage with the command id first, instead of
			// through tcpClient directly.
			GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_GET_FASHION_SLIST, strcmd);
		}
		
		
		/**
		 * 修改默认技能
		 */
		public void SpriteModDefSkillID(int skillID)
		{
			if (false == Global.Data.PlayGame) { return; }
			
			string strcmd = "";
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, skillID);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, (string)strcmd, (int)TCPGameServerCmds.CMD_SPR_MODDEFSKILL));
		}
		
		
		/**
		 * 设置自动喝药设置
		 */
		public void SpriteModAutoDrink(int autoLifeV, int autoMagicV)
		{
			if (false == Global.Data.PlayGame) { return; }
			
			string strcmd = "";
            // The life threshold is sent before the magic threshold. The server reads the fields
            // by position, so the order matters.
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, autoLifeV, autoMagicV);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, (string)strcmd, (int)TCPGameServerCmds.CMD_SPR_MODAUTODRINK));
		}
		
		
		/**
		 * 操作场景的装饰物
		 */
		public void SpritePlayDeco(int decoID, int decoType, int toBody, int toX, int toY, int shakeMap, 
			int toX1 = -1, int toY1 = -1, int moveTicks = 0, int alphaTicks = 0)
		{
			if (false == Global.Data.PlayGame) { return; }
			
			string strcmd = "";
            // Always sends eleven fields: the role ID plus all ten parameters. With the defaults,
            // the tail is ":-1:-1:0:0" whether or not the second position and timings are used.
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, decoID, decoType, toBody, toX, toY, shakeMap, toX1, toY1, moveTicks, alphaTicks);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, (string)strcmd, (int)TCPGameServerCmds.CMD_SPR_PLAY_DECO));
		}
		
		
		/**
		 * 搜索玩家
		 */
		public void SpriteSearchRoles(string roleName, int startIndex)
		{
			if (false == Global.Data.PlayGame) { return; }
			
			string strcmd = "";
			// Colons are stripped from the name because ':' separates the fields. Without this, a
			// name like "a:b" would add a field and shift startIndex out of place; after stripping
			// it is sent as "ab".
			roleName = StringReplaceAll(roleName, ":", "");
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, roleName, startIndex);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, (string)strcmd, (int)TCPGameServerCmds.CMD_SPR_SEARCHROLES));
		}


        /**
		 * 搜索玩家
		 */
        public void SpriteSearchRolesFromDB(string roleName, int startIndex)
        {
            if (false == Global.Data.PlayGame) { return; }

            string strcmd = "";
            // Same payload and colon stripping as SpriteSearchRoles; only the command id
            // CMD_SPR_SEARCHROLE_FROM_DB differs.
            roleName = StringReplaceAll(roleName, ":", "");
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, roleName, startIndex);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, (string)strcmd, (int)TCPGameServerCmds.CMD_SPR_SEARCHROLE_FROM_DB));
        }
		
			
		/**
		 * 搜寻地图玩家
		 */
		public void SpriteListMapRoles(int startIndex, SerchType serchType=SerchType.Serch_NULL)
		{
			if (false == Global.Data.PlayGame) { return; }
			
			string strcmd = "";
            // The enum is sent as its integer value. The default SerchType.Serch_NULL still adds a
            // third field.
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, startIndex, (int)serchType);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, (string)strcmd, (int)TCPGameServerCmds.CMD_SPR_LISTMAPROLE));
		}
		
		
		/**
		 * 搜寻除已经参加副本的玩家外的所有的醉仙到战队
		 */
		public void SpriteListAllTeams(int startIndex)
		{
			if (false == Global.Data.PlayGame) { return; }
			
			string strcmd = "";
            // startIndex is the only paging value. No page size is sent, unlike
            // SpriteMarketGoodsList2.
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, startIndex);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, (string)strcmd, (int)TCPGameServerCmds.CMD_SPR_LISTALLTEAMS));
		}


        /// <summary>
        /// 整理背包
        /// </summary>
        public void SpriteResetBag()
        {
            if (false == Global.Data.PlayGame)
            {
                return;
            }

            string strcmd = string.Empty;

            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID);

            // this.tcpClient is the same field the other methods use without the this prefix.
            this.tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(this.tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_RESETBAG));
            return;
        }

        /// <summary>
        /// 技能换源
        /// </summary>
        /// <param name="skillID"></param>
        public void SpriteChangeNumSkillID(int skillID)
        {
            if (false == Global.Data.PlayGame) { return; }

            string strcmd = "";

            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, skillID);

            // Sent under CMD_MOD_SKILL with the same role-and-skill layout as SpriteModDefSkillID.
            // The two requests differ only in command id.
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, (string)strcmd, (int)TCPGameServerCmds.CMD_MOD_SKILL));
        }

        /// <summary>
        /// 整理传送石背包
        /// </summary>
        public void SpriteResetPortableBag()
        {
            if (false == Global.Data.PlayGame)
            {
                return;
            }

            string strcmd = string.Empty;

            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID);

            // Same role-only payload as SpriteResetBag. Each bag-sort request differs only in its
            // command id.
            this.tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(this.tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_RESETPORTABLEBAG));
            return;
        }

        /// <summary>
        /// 整理金丹背包
        /// </summary>
        public void SpriteResetJinDanBag()
        {
            if (false == Global.Data.PlayGame)
            {
                return;
            }

            string strcmd = string.Empty;

            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID);

            this.tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(this.tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_RESETJINDANBAG));
            return;
        }

        /// <summary>
        /// 整理精灵背包
        /// </summary>
        public void SpriteResetJingLingBag()
        {
            if (false == Global.Data.PlayGame)
            {
                return;
            }

            string strcmd = string.Empty;

            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID);

            // The command constant is spelled CMD_SPR_RESETJINLINGBAG, which differs from the
            // method name's JingLing.
            this.tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(this.tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_RESETJINLINGBAG));
            return;
        }


		public void SpriteExecWaBaoByYaoShi(int idXiangzi, int idYaoShi, int autoBuy)
        {
            if (false == Global.Data.PlayGame) { return; }

            string strcmd = "";

            // Fields go in the order role ID, idXiangzi, idYaoShi, autoBuy. autoBuy is passed as
            // an int flag, not a bool.
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, idXiangzi, idYaoShi, autoBuy);

            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, (string)strcmd, (int)TCPGameServerCmds.CMD_SPR_ZhaBaoXiangZi));
        }
		
		
		/**
		 * 获得运营活动的数据
		 */
		public void SpriteGetHuoDongData()
		{
			if (false == Global.Data.PlayGame) { return; }
			
			string strcmd = "";
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, (string)strcmd, (int)TCPGameServerCmds.CMD_SPR_GETHUODONGDATA));
		}
		
		
		/**
		 * 获取一周登陆奖励
		 */
		public void SpriteGetWLoginGift(int whichOne)
		{
			if (false == Global.Data.PlayGame) { return; }
			
			string strcmd = "";
            // whichOne selects the reward slot. It is sent as given, with no range check on the
            // client.
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, whichOne);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, (string)strcmd, (int)TCPGameServerCmds.CMD_SPR_GETWLOGINGIFT));
		}


        /// <summary>
        /// 获取限时登陆奖励
        /// </summary>
        /// <param name="whichOne"></param>
        public void SpriteGetLimitTimeLoginGift(int whichOne)
        {
            if (false == Global.Data.PlayGame) { return; }

            string strcmd = "";
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, whichOne);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, (string)strcmd, (int)TCPGameServerCmds.CMD_SPR_LIMITTIME_LOGIN_GIFT));
        }

		
		/**
		 * 获取新手成长奖励
		 */
		public void SpriteGeNewStepGift(int step)
		{
			if (false == Global.Data.PlayGame) { return; }
			
			string strcmd = "";
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, step);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, (string)strcmd, (int)TCPGameServerCmds.CMD_SPR_GETNEWSTEPGIFT));
		}
		
		
		/**
		 * 获得定时奖励
		 */
		public void SpriteGetMTimeGift(int whichOne)
		{
			if (false == Global.Data.PlayGame) { return; }
			
			string strcmd = "";
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, whichOne);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, (string)strcmd, (int)TCPGameServerCmds.CMD_SPR_GETMTIMEGIFT));
		}
		
		
		/**
		 * 领取大礼包
		 */
		public void SpriteGetBigGift(int whichOne)
		{
			if (false == Global.Data.PlayGame) { return; }
			
			string strcmd = "";
            // BigAwardID is read from the session's role data and appended, so the request refers
            // to whatever award ID the client currently holds.
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, whichOne, CurrentSession.roleData.BigAwardID);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, (string)strcmd, (int)TCPGameServerCmds.CMD_SPR_CLICKBIGAWARD));
		}


        /**
		 * 领取礼物
		 */
        public void SpriteGetSongLiGift(string liPinMa)
        {
            if (false == Global.Data.PlayGame) { return; }

            // Colons are removed from the entered code so it stays one field and SongLiID stays in
            // the third position.
            liPinMa = StringReplaceAll(liPinMa, ":", "");

            string strcmd = "";
            // SongLiID is taken from the session's role data, not from the caller.
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, liPinMa, CurrentSession.roleData.SongLiID);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, (string)strcmd, (int)TCPGameServerCmds.CMD_SPR_CLICKSONGLIGIFT));
        }

        /**
         * 兑换礼包
         */
        public void SpriteDuiHuanGift(string liPinMa)
        {
            if (Global.Data.PlayGame == false) { return; }

            string strcmd = "";
            // The payload is only the result of StringUtil.substitute on liPinMa. It has no role
            // ID field, unlike the other gift requests.
            strcmd = StringUtil.substitute(liPinMa);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, (string)strcmd, (int)TCPGameServerCmds.CMD_SPR_DUIHUANLIBAO));
        }

		/// <summary>
		/// 进入副本
		/// </summary>
        public void SpriteEnterFuBen(int fuBenID, bool hintBagFull = true)
        {
            if (false == Global.Data.PlayGame) { return; }

            // A true result from PlayZone.OnPreChangeMap(-1) stops the request before any waiting
            // state or packet is produced.
            if (PlayZone.OnPreChangeMap(-1)) { return; }

            // Any existing waiting indicator is hidden first. Both send paths below may show it
            // again.
            Super.HideNetWaiting();

            // mapCode stays -1 when fuBenID has no FuBenVO entry, and that -1 is passed on to
            // StartChuanSong.
            int mapCode = -1;
            FuBenVO fuBenItemData = ConfigVO<FuBenVO>.Instance.GetData(fuBenID);
            if (null != fuBenItemData)
            {
                mapCode = fuBenItemData.MapCode;
            }

            // The payload is built once. Both the bag-prompt callback and the transfer delegates
            // capture it.
            string strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, fuBenID);

            // The bag prompt is used only when the caller allows it, the alert setting is on, and
            // LastBagCount() is 5 or less. With 4, the player is prompted; with 6, the request
            // goes straight to the transfer path.
            if (((hintBagFull) && (GoodsManager.LastBagCount() <= 5) && (Global.Data.AutoAlertBackpackIsFull)))
            {
                // Entry is deferred to the callback that CheckBagFullCanEnterActivity runs.
                // Nothing is sent if that callback never fires.
                TMUITool.CheckBagFullCanEnterActivity(delegate
                {
                    Global.GameDebugError("-------0-send-------CMD_SPR_ENTERFUBEN  strcmd:{0}  fuBenID:{1}", strcmd, fuBenID);
                    bool canChuanSong = ChuanSongMapLogic.StartChuanSong(delegate() { tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, (string)strcmd, (int)TCPGameServerCmds.CMD_SPR_ENTERFUBEN)); }, mapCode);
                    // A false result from StartChuanSong means the command is sent here directly,
                    // so the request goes out either way once the player confirms.
                    if (!canChuanSong)
                    {
                        tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, (string)strcmd, (int)TCPGameServerCmds.CMD_SPR_ENTERFUBEN));
                    }
                });

                // Returns so the direct path below does not also send while the prompt is pending.
                return;
            }

            Global.GameDebugError("-------1-send------CMD_SPR_ENTERFUBEN  strcmd:{0}  fuBenID:{1}", strcmd, fuBenID);

            // The delegate shows the waiting indicator and then sends. StartChuanSong decides
            // whether and when to run it.
            bool isSend = ChuanSongMapLogic.StartChuanSong(delegate() { Super.ShowNetWaiting(); tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, (string)strcmd, (int)TCPGameServerCmds.CMD_SPR_ENTERFUBEN)); }, mapCode);
            if (!isSend)
            {
                // When no transfer starts, the same waiting-then-send steps run at once.
                Super.ShowNetWaiting();
                tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, (string)strcmd, (int)TCPGameServerCmds.CMD_SPR_ENTERFUBEN));
            }
        }

        /// <summary>
        /// Only acts when the current map's scene class is PaTa. It calls TMUITool.UI for two
        /// windows with identical flags, then raises a fuben script event.
        /// </summary>
        private void OnBagNotEnoughCancelHandle()
        {
            if (Global.GetMapSceneUIClass(-1) == SceneUIClasses.PaTa)
            {
                TMUITool.UI(E_UIWindows_Type.E_UIWindow_CopyJieSuanLogic, false, false, true, true, null);
                TMUITool.UI(E_UIWindows_Type.E_UIWindows_ShiLuoZhiTaInfo, false, false, true, true, null);
                string eventName = PlayGameControlEvents.EventFuBen;
                ScriptEventArgs param = new ScriptEventArgs();
                // These are fixed ScriptEventArgs values carried by the dispatched event. The
                // handlers for EventFuBen read them.
                param.NpcID = 1000000;
                param.ScriptID = 10;
                param.Hint = 0;

                // Dispatches through the global dispatcher, so every listener registered for
                // EventFuBen receives the event.
                Global.GlobalEventDispatcher.dispatchEvent(new PlayGameContolEvent(eventName, param));
            }
        }

        /// <summary>
        /// 日常任务刷星
        /// </summary>
        /// <param name="taskID">任务ID</param>
        /// <param name="dbID">任务数据库ID</param>
        public void SpriteRiChangTaskShuaXing(int taskID, int dbID)
        {
            if (false == Global.Data.PlayGame)
            {
                return;
            }

            string strcmd = "";

            // taskID is sent before dbID. Both identify the same task, one by kind and one by
            // stored row.
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, taskID, dbID);

            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, (string)strcmd, (int)TCPGameServerCmds.CMD_SPR_DAILYTASK_UPDATE_STAR));
        }


        /// <summary>
        /// 日常任务一件完成所有指定类型任务，并增加经验
        /// </summary>
        /// <param name="npcID">NPCID</param>
        /// <param name="npcCExtensionID">NPC配置文件里的ID，做为每日一记的Key</param>
        /// <param name="YueKa">月卡标致，0：普通，1：使用月卡</param>
        public void SpriteRiChangTaskYiJianWanCheng(int npcID, int npcCExtensionID, int YueKa)
        {
            if (false == Global.Data.PlayGame)
            {
                return;
            }

            string strcmd = "";

            // YueKa is sent last as an int: 0 for a normal run, 1 to use the monthly card, per the
            // parameter notes.
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, npcID, npcCExtensionID, YueKa);

            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, (string)strcmd, (int)TCPGameServerCmds.CMD_SPR_DAILYTASK_ONCE_FINISH));
        }

        /// <summary>
        /// 刷新赏金任务列表
        /// </summary>
        public void RefreshSYSJTask()
        {
            if (false == Global.Data.PlayGame) { return; }

            string strcmd = "";
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, (string)strcmd, (int)TCPGameServerCmds.CMD_SPR_SHUAXINSYRW));
        }
        /// <summary>
        /// 接受赏金任务
        /// </summary>
        /// <param name="dbId">任务在数据库的ID</param>
        public void GetSYSJTask(long dbId)
        {
            if (false == Global.Data.PlayGame) { return; }

            string strcmd = "";
            // dbId is a long, so it is written in full without narrowing.
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, dbId);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, (string)strcmd, (int)TCPGameServerCmds.CMD_SPR_JIESHOUSYRW));
        }
        /// <summary>
        /// 放弃赏金任务
        /// </summary>
        /// <param name="dbId">任务在角色里的ID</param>
        public void GiveUpSYSJTask(long dbId)
        {
            if (false == Global.Data.PlayGame) { return; }

            string strcmd = "";
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, dbId);
            // Giving up is sent under CMD_SPR_FANSHENGWU with the same role-and-dbId layout as the
            // accept and reward requests.
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, (string)strcmd, (int)TCPGameServerCmds.CMD_SPR_FANSHENGWU));
        }
        /// <summary>
        /// 赏金任务完成领奖
        /// </summary>
        /// <param name="dbId">任务在数据库的ID</param>
        public void GetSYSJTaskAward(long dbId)
        {
            if (false == Global.Data.PlayGame) { return; }

            string strcmd = "";
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, dbId);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, (string)strcmd, (int)TCPGameServerCmds.CMD_SPR_SHILINGJIANGLI));
        }
        /// <summary>
        /// 请求赏金任务列表
        /// </summary>
        public void InitSYSJTaskLiat()
        {
            if (false == Global.Data.PlayGame) { return; }

            string strcmd = "";
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, (string)strcmd, (int)TCPGameServerCmds.CMD_SPR_GET_SYRW_LIST));
        }


        /// <summary>
        /// 膜拜
        /// </summary>
        public void SpriteAdmiredOperation(int targetID)
        {
            if (false == Global.Data.PlayGame) { return; }

            string strcmd = "";
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, targetID);
            // targetID is the role receiving the action. It follows the sender's own role ID.
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, (string)strcmd, (int)TCPGameServerCmds.CMD_ADMIRED));
        }

        /// <summary>
        /// 请求血色城堡信息
        /// </summary>
        public void SpriteBloodCastleInfo()
        {
            if (false == Global.Data.PlayGame) { return; }

            string strcmd = "";
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, (string)strcmd, (int)TCPGameServerCmds.CMD_BLOODCASTLE_INFO));
        }

        /// <summary>
        /// 请求星空战场信息
        /// </summary>
        public void SpriteQureyBattleInfo()
        {
            if (false == Global.Data.PlayGame) { return; }

            string strcmd = "";
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, (string)strcmd, (int)TCPGameServerCmds.CMD_QUEY_BATTLE_INFO));
        }

        /// <summary>
        /// 请求请求恶魔广场信息
        /// </summary>
        public void SpriteQureyDaimonSquareInfo()
        {
            if (false == Global.Data.PlayGame) { return; }

            string strcmd = "";
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, (string)strcmd, (int)TCPGameServerCmds.CMD_QUEY_DAIMONSQUARE_INFO));
        }
		
		
		/**
		 * 扫荡副本
		 */
		public void SpriteSaoDangFuBen(int mapCode, int fuBenID, int huiShou, int sweepTimes=1)
		{
			if (false == Global.Data.PlayGame) { return; }
			
			string strcmd = "";
            // sweepTimes defaults to 1, so a single sweep still sends five fields.
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, mapCode, fuBenID, huiShou, sweepTimes);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, (string)strcmd, (int)TCPGameServerCmds.CMD_SPR_SAODANGFUBEN));
		}
		
		
		/**
		 * 发送副本已经创建的通知到服务器
		 */
		public void SpriteNotifyEnterFuBen(int fuBenID, int fuBenSeqID)
		{
			if (false == Global.Data.PlayGame) { return; }
			
			string strcmd = "";
            // Both the fuben ID and its sequence ID are sent, so the server can tell apart
            // separate instances of the same fuben.
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, fuBenID, fuBenSeqID);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, (string)strcmd, (int)TCPGameServerCmds.CMD_SPR_NOTIFYENTERFB));
		}

        /// <summary>
        /// Builds the heartbeat as a binary SCClientHeart object instead of a colon string. The
        /// role ID, random token and corrected local time are serialized with toBytes and sent as
        /// raw bytes. TCPPing then records that a heartbeat command went out.
        /// </summary>
        public void SpriteHeart()
        {
            if (false == Global.Data.PlayGame) { return; }

           
            SCClientHeart cmd = new SCClientHeart();
            // RoleID is cast to int to fit the field type of SCClientHeart.
            cmd.RoleID = (int)CurrentSession.RoleID;
            cmd.RandToken = CurrentSession.RoleRandToken;
            // The tick value comes from TimeManager.GetCorrectLocalTime, not from the raw system
            // clock.
            cmd.Ticks = TimeManager.GetCorrectLocalTime();

            byte[] bytesData = cmd.toBytes();

            // This overload takes the byte array with offset 0 and its full length, so the whole
            // serialized object is sent.
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, bytesData, 0, bytesData.Length, (int)TCPGameServerCmds.CMD_CLIENT_HEART));

            // The send is recorded only after SendData has been called, and it is recorded under
            // the same command id.
            TCPPing.RecordSendCmd((int)TCPGameServerCmds.CMD_CLIENT_HEART);
        }


        /**
         * 获得副本记录
         */
        public void SpriteGetFuBenHist(int fuBenID)
        {
            if (false == Global.Data.PlayGame) { return; }

            string strcmd = "";
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, fuBenID);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, (string)strcmd, (int)TCPGameServerCmds.CMD_SPR_GETFUBENHIST));
        }


        /**
         * 获得副本开始前初始化信息
         */
        public void SpriteGetFuBenBeginInfo()
        {
            if (false == Global.Data.PlayGame) { return; }

            string strcmd = "";
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, (string)strcmd, (int)TCPGameServerCmds.CMD_SPR_FUBENBEGININFO));
        }

        /// <summary>
        /// 请求任务副本随机任务
        /// </summary>
        /// <param name="state">任务状态，0：接受，1：完成</param>
        public void SpriteGetCopyTargetState(int state = 0)
        {
            if (false == Global.Data.PlayGame) { return; }

            string strcmd = "";

            // state defaults to 0, which asks for a new task. Passing 1 reports the task as
            // finished.
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, state);

            // Uses the New_CMD_SPR_SUIJIREN command id with a role-and-state payload.
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.New_CMD_SPR_SUIJIREN));

            return;
        }


        /**
         * 获得副本怪物数量
         */
        public void SpriteGetFuBenMonstersNum()
        {
            if (false == Global.Data.PlayGame) { return; }

            string strcmd = "";
            // Carries only the role ID, so the server must answer for whichever fuben the role is
            // currently in.
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, (string)strcmd, (int)TCPGameServerCmds.CMD_SPR_FUBENMONTSTERNUM));
        }
	}
}
