/*
 * Signature for handlers receiving a sender and SpriteChangeActionEventArgs.
 */
namespace AldaRix.GameEngine.Logic
{
    public delegate void SpriteChangeActionEventHandler(object sender, SpriteChangeActionEventArgs e);
}
