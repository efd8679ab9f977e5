/// <summary>
/// None is -1, so 0 is TeamInvite and not "none".
/// </summary>
public enum TeamInviteUIPanelType
{
    None = -1,// 没有组队邀请
    TeamInvite = 0,//组队邀请面板
    TeamUI = TeamInvite,
    FlowerChooseTarget = 1, // 鲜花榜选择玩家送花
    QiuHunUI = 2,//求婚界面
    RequestMarryList = 3 //伴侣申请列表
}
