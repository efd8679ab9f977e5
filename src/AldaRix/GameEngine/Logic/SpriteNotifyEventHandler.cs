/*
 * Signature for handlers receiving a sender and SpriteNotifyEventArgs.
 */
namespace AldaRix.GameEngine.Logic
{
    public delegate void SpriteNotifyEventHandler(object sender, SpriteNotifyEventArgs e);
}
