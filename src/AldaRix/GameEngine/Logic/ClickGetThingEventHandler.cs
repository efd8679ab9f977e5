using GSprite = AldaRix.GameEngine.GameCore.GSprite;

namespace AldaRix.GameEngine.Logic
{
    /// <summary>
    /// 拾取时触发的事件
    /// </summary>
    public delegate void ClickGetThingNotifyEventHandler(object sender, ClickGetThingEventArgs e);
    /// <summary>
    /// The delegate takes the sprite alone, without a sender or event args, unlike the other
    /// handlers here.
    /// </summary>
    public delegate void CoordinateEventHandler(GSprite sprite);//引导时确定坐标的方法
}
