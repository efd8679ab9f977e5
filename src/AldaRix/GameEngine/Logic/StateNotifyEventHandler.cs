/*
 * Signature for handlers receiving a sender and StateNotifyEventArgs.
 */
namespace AldaRix.GameEngine.Logic
{
    public delegate void StateNotifyEventHandler(object sender, StateNotifyEventArgs e);
}
