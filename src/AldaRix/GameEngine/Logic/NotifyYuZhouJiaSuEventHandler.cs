/*
 * Signature for handlers of events carrying NotifyYuZhouJiaSuEventArgs and their sender.
 */
namespace AldaRix.GameEngine.Logic
{
    public delegate void NotifyYuZhouJiaSuEventHandler(object sender, NotifyYuZhouJiaSuEventArgs e);
}
