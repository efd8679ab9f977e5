using GSprite = AldaRix.GameEngine.GameCore.GSprite;

namespace AldaRix.GameEngine.Logic
{
    /// <summary>
    /// 拾取时触发的事件
    /// </summary>
    public delegate void ClickGetThingNotifyEventHandler(object sender, ClickGetThingEventArgs e);
}
