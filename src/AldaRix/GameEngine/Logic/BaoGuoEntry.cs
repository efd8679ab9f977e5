using AldaRix.GameEngine.Network;
using UnityEngine;

namespace AldaRix.GameEngine.Logic
{
	/// <summary>
	/// Values are explicit, 0 to 5.
	/// </summary>
	public enum BaoGongNeng
	{
		ZhengLi=0,//整理背包
		HuiShou=1,//回收背包
		SuiShenCangKu=2,//随身仓库
		SuiShenShangDian=3,//随身商店
		KuoZhan=4,//+背包
		SendToLiaoTian=5,//发送给聊天
		
	}
	
	public enum BaoGuoMode
	{
		None 	= 0,
		/// <summary>
		/// Values after None are implicit and match the numbers in the comments; inserting a member
		/// shifts every later mode.
		/// </summary>
		ChuShou             , //1 出售――>Npc有出售功能。甩卖两个功能项
        CangKu              , //2 仓库――> 包含仓库功能（宠物可穿戴物品）	方案1：在角色信息界面打开增加仓库button
        JiaoYi              , //3 交易，拍卖――服务器接口不同。可以买卖绑定物品，可选择帐号或角色物品
        NpcGouMai           , //4 NPC购买―>Npc有出售功能。
        JiFenDuiHuan        , //5 积分兑换――> Npc特殊商城兑换界面。 兑换和购买是共用一个
        JinDanCangKu        , //6 金蛋仓库――>背包图标上“+”功能  +背包的弹框
        StallState          , //7 摆摊状态直接摆摊出售界面
        StallNewState       , //8 换了摊位摆摊界面
        JingLingCangKu      , //9 精灵仓库――>可购买背包扩展页以及背包扩展格，图标特殊。ICON从+背包转换过来
        BackPack            , //10 背包
        LiaoTian            ,//11 发送给聊天
        NoneAll             ,//12 都没打开状态下的背包
        SuiShenShop         ,//13 随身仓库
        LianLu              ,//14 联合交易
		ZhanMeng			,//15 战盟
		MountEquip			,//16 坐骑装备
		ZhongShenCangKu		,//17 仲神装备
		DivineCangKu		,//18 神力仓库
		OccupationChangeCangKu,//19 转职仓库
	}
}
