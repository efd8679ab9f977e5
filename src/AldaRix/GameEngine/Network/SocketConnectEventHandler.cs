/*
 * Signature for socket-connect handlers, taking a sender and MUSocketConnectEventArgs.
 */
namespace AldaRix.GameEngine.Network
{
    public delegate void SocketConnectEventHandler(object sender, MUSocketConnectEventArgs e);
}
