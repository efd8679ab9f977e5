
/*
 * Window kinds numbered implicitly: NpcDummy 0, MapPosRecord 1, CountDownWindow 2.
 */
namespace AldaRix.GameFramework.Logic
{
    public enum ServerNotifyOpenWindowTypes
    {
        NpcDummy = 0,                   ///<划界NPC对话
        MapPosRecord,                   ///<地图位置记录
        CountDownWindow,                ///<带倒计时窗口
    }
}
