/*
 * Declares two handler signatures for BaseEventArgs, one of which also takes a sender.
 */
namespace AldaRix.GameEngine.Logic
{
    public delegate void BaseEventHandler(BaseEventArgs e);
    public delegate void BaseEventHandler2(object sender, BaseEventArgs e);
}
