/*
 * Declares two distinct delegate types with the same NetworkState signature, and neither converts
 * to the other.
 */
namespace GCloud
{
    public delegate void NetworkStateChanged(NetworkState state);

    public delegate void NetworkStateChangedNotify(NetworkState state);
}
