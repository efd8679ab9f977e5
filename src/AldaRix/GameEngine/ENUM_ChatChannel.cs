namespace AldaRix.GameEngine
{
    /// <summary>
    /// System through MaiWang run 0 to 8; QiangMai jumps to 11, so 9 and 10 are unused and Max is
    /// 12.
    /// </summary>
    public enum ENUM_ChatChannel
    {
        System = 0,            		//系统
        Map,		           		//当前地图
        World,						//世界
        Faction,              		//阵营
        Team,                 		//队伍
        Private,              		//私聊
        Bulletin,             		//喇叭
        Chat_comprehensive,    		//综合频道
        MaiWang,                	//拍卖
        QiangMai = 11,             	//拍卖2015.4.11新添加 
        Max,
    }
}
