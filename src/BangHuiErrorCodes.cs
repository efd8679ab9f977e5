/// <summary>
/// Maps the guild server's numeric result codes to localized message text for display. The enum
/// names each known code. GetErrorMsg casts an incoming int to that enum and checks three switch
/// blocks in turn: the first two return only on a match, and the third ends in a default, so every
/// integer gets a string back.
/// </summary>
public class BangHuiErrorCodes
{
	
	/// <summary>
	/// The values are raw integer codes and are not contiguous. Each member has its own case in
	/// GetErrorMsg, and a member without one would fall through to the unknown-error text.
	/// </summary>
	public enum BangHuiErrorEnum
	{
		Success = 0 , 
		JinBiNotEnough = -10 , 
		ZuanShiNotEnough = -11 , 
		BangZuanNotEnough = -12 , 
		GoodsNotEnough = -50 , /// 物品数量不足
		ServerNetError	= -100 , /// 服务器网络错误
		AlreadyApplyBH	= -600 , /// 角色已申请加入帮会
		ManualApplyMaxLimit	= -601 , /// 手动申请达到上限
		OneKeyApplyMaxLimit	= -602 , /// 一键申请达到上限
		BHLvlIsFull	= -700 , /// 帮会已达等级上线
		BHLvlHadChanged	= -701 , /// 帮派等级消耗变化
		BHZiJinNotEnough	= -702 , /// 帮会资金不足
		
		JuanXianTimesFull	= -800 , ///每日的帮会资金捐献次数达到上线
		JuanXianValueNotEnough	= -801 , ///捐献的总帮会资金值太少
		AlreadyGetJuanXianAward = -802 , ///今日已领取捐献奖励
		BagNotEnough = -803 , ///背包已满
		
		ConfigError	= -998 , /// 配置错误
		DBError	= -999 , /// DB查询错误
		FactionNotExist	= -1001 , /// 帮会不存在
		RoleNotExist	= -1010 , /// 角色不存在
		AlreadyHasFaction	= -1020 , /// 已经有帮会
		
		NotInFaction	= -1021 , /// 没有帮会
		
		BHNameAlreadyExist	= -1031 , /// 帮会名已存在
		
		MemberNumFull	= -1060 , /// 帮会成员总数已满
		ZhiWuNumFull	= -1061 , /// 此帮会职位人数已满
		
		PlayerIsDelete = -1062, ///角色准备删除中
		
		HadNoPower	= -1070 , /// 没有权限
		
		QuitError_NeedChgMengZhu	= -400 , /// 离开帮派的时候必须转让帮主
		LinShiChengYuanUnableChgZhiWu	= -1201 , /// 临时成员不能变更职务
		OnlyFuMengZhuCanChgToMengZhu	= -1202 , /// 只有副帮主才能变更为帮主
		OtherHadCancelApply = -1200,//其他的人已经取消了盖帮申请
		
		ShouLingCannotQuit	= -2100 , /// 一号守卫不能退出(功能无关)
		
		CanNotExitBanghui= -1212,
		
		Error_ZhanMeng_Not_Allowed_Change_KFBaZhu = -1022,//申请加入的玩家为跨服霸主
		Error_ZhanMeng_Not_Allowed_Change_KFLuoLanChengZhu = -1023,
		
		Error_ZhanMeng_Not_Allowed_Change_LuoLanChengZhu		= -1006, /// 落兰城主的玩家不允许变更帮会职位
	}
	
	public static string GetErrorMsg(int code)
	{
		// Casting an int to an enum does not check that the value is defined, so a code such as -5
		// becomes an unnamed value that matches no case and reaches the default.
		BangHuiErrorEnum curCode = (BangHuiErrorEnum)code;
		// No member appears in more than one of the three switches, so a listed code returns from
		// the first switch that names it.
		switch(curCode)
		{
		case BangHuiErrorEnum.JuanXianTimesFull:
			return Localization.Get("STR_JINRIJUANXIANCISHU5718");//"今日捐献次数已达上限，请不要太贪心";
		case BangHuiErrorEnum.JuanXianValueNotEnough:
			// This case and AlreadyGetJuanXianAward return an empty string instead of localized
			// text, so a caller that shows the result directly shows nothing for them.
			return string.Empty;//"今天捐献值太少了，惠除一个吧。";
		case BangHuiErrorEnum.AlreadyGetJuanXianAward:
			return string.Empty;//"你已经领取了今天的捐献奖励。";
		case BangHuiErrorEnum.BagNotEnough:
			return Localization.Get("STR_BEIBAOYIMANQINGXIAN2697");//"背包已满，请先理清你的背包！";
		case BangHuiErrorEnum.ConfigError:
			return Localization.Get("STR_PEIZHICUOWU4388");//"配置错误";
		case BangHuiErrorEnum.DBError:
			return Localization.Get("STR_SHUJUKUCUOWU4381");//"数据库错误";
		case BangHuiErrorEnum.FactionNotExist:
			return Localization.Get("STR_ZHANMENGBUCUNZAI4341");//"帮会不存在";
		case BangHuiErrorEnum.AlreadyHasFaction:
			return Localization.Get("STR_ZHANMENGYICUNZAI5719");//"已经有帮会";
		case BangHuiErrorEnum.NotInFaction:
			return Localization.Get("STR_BUZAIZHANMENGZHONG5720");//"不在帮会中";
		case BangHuiErrorEnum.Error_ZhanMeng_Not_Allowed_Change_KFBaZhu:
			return Localization.Get("STR_SHENYUANBAZHUCHIYOU382");//"申请加入的成员为伸缘部落的霸主，没有权限让其调整职位";
		case BangHuiErrorEnum.Error_ZhanMeng_Not_Allowed_Change_KFLuoLanChengZhu:
			return Localization.Get("STR_SHENYUANLUOLANCHENGZHU357");//"申请加入的成员为伸缘部落的落兰城主，没有权限让其调整职位";
		}
		
		// Reached only for codes not listed in the first switch.
		switch(curCode)
		{
		case BangHuiErrorEnum.JinBiNotEnough:
			return Localization.Get("STR_ITEM_GOLD_NOTENOUGH");
		case BangHuiErrorEnum.ZuanShiNotEnough:
			return Localization.Get("STR_ZUANSHIBUZU2988");//"钻石不足";
		case BangHuiErrorEnum.BangZuanNotEnough:
			// The localized template is a format string whose placeholder is filled with the name
			// returned by UIHelper.getBindYuanBaoName.
			return string.Format(Localization.Get("STR_BUZU2689"),UIHelper.getBindYuanBaoName());//绑钻不足
		case BangHuiErrorEnum.AlreadyApplyBH:
			return Localization.Get("STR_SHENQINGCHENGGONGQINGNAI5713");//"您已经申请过帮会，请耐心等待帮主审核";
		case BangHuiErrorEnum.ManualApplyMaxLimit:
			return Localization.Get("STR_SHENQINGDETAIDUOLA5714");//"您申请的太多啦，先歇一歇再来吧！";
		case BangHuiErrorEnum.OneKeyApplyMaxLimit:
			// The manual and one-key apply limits share one localization key, so both show the
			// same text.
			return Localization.Get("STR_SHENQINGDETAIDUOLA5714");//"您申请的太多啦，先歇一歇再来吧！";
		case BangHuiErrorEnum.BHLvlIsFull:
			return Localization.Get("STR_ZHANMENGYIDADAOZUI5715");//"帮会已达最等级上限不可升级";
		case BangHuiErrorEnum.BHLvlHadChanged:
			return Localization.Get("STR_ZHANMENGSHENGJICHENGGONG5716");//"帮派升级成功";
		case BangHuiErrorEnum.BHZiJinNotEnough:
			return Localization.Get("STR_ZHANMENGZIJINBUZU5717");//"帮会资金不足不可操作";
		case BangHuiErrorEnum.MemberNumFull:
			return Localization.Get("STR_ZHANMENGCHENGYUANSHULIANG5722");//"帮会成员人数已满";
		case BangHuiErrorEnum.ZhiWuNumFull:
			return Localization.Get("STR_DANGQIANZHIWEIYIMAN5723");//"当前职位人数已满";
		case BangHuiErrorEnum.OtherHadCancelApply:
			return Localization.Get("STR_YIJINGQUXIAOGAISHEN333");//"已经取消盖帮申请，帮会操作失败";
		// The text the guild window itself gives a leader who would leave with members left.
		case BangHuiErrorEnum.QuitError_NeedChgMengZhu:
			return Localization.Get("STR_ZHISHENGMENGZHURENSHI5930");
		case BangHuiErrorEnum.LinShiChengYuanUnableChgZhiWu:
			return Localization.Get("STR_LINSHICHENGYUANBUNENG5727");//"临时成员不能变更职务";
		case BangHuiErrorEnum.OnlyFuMengZhuCanChgToMengZhu:
			return Localization.Get("STR_ZHIYOUFUMENGZHUCAI5728");//"只有副帮主才能变更为帮主";
		case BangHuiErrorEnum.PlayerIsDelete:
			return Localization.Get("STR_WANJIACHUYUSHANCHU367");//"该玩家已被冻结，无法进行操作";
		case BangHuiErrorEnum.ShouLingCannotQuit:
			return Localization.Get("STR_ZHANMENGHUANYOUQITA5726");//"帮会还有其他管理人员哦，不能任性解散帮会啊";
		case BangHuiErrorEnum.CanNotExitBanghui:
			return Localization.Get("STR_ZHANMENGZHANCHANGQIJIAN260");//"战盟战场期间，你不能退出战盟";
		}
		switch(curCode)
		{
		case BangHuiErrorEnum.HadNoPower:
			return Localization.Get("STR_MEIYOUGAIQUANXIAN362");//"没有改权限";
		case BangHuiErrorEnum.Error_ZhanMeng_Not_Allowed_Change_LuoLanChengZhu:
			return Localization.Get("STR_LUOLANCHENGZHUCHIYOU4647");//"落兰城主不允许变更职位";
		case BangHuiErrorEnum.BHNameAlreadyExist: 
			return Localization.Get("STR_ZHANMENGMINGCHENGYIJING5721");//"帮会名称已经存在，请换一个再试试";
		case BangHuiErrorEnum.RoleNotExist:
			return Localization.Get("STR_JIAOSEBUCUNZAI4756");//"角色不存在";
		case BangHuiErrorEnum.ServerNetError:
			return Localization.Get("STR_FUWUQIWANGLUOCUO332");//"服务器网络错误";
		case BangHuiErrorEnum.GoodsNotEnough:
			return Localization.Get("STR_CAILIAOBUZU241");//"材料不足";
		case BangHuiErrorEnum.Success:
			// Success also maps to a message, so callers get non-empty text even when nothing
			// failed.
			return Localization.Get("STR_JUANXIANCHENGGONG5711");//捐献成功
		default:
			// Undefined codes get the unknown-error text with the raw number appended, e.g. -5
			// yields that text followed by "-5".
			return Localization.Get("STR_WEIZHICUOWU5730") + code;//"未知错误"
		}
	}
}
