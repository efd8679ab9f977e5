/*
 * An empty EventArgs subclass: raising the event carries no data beyond the notification itself.
 */
using System;

namespace AldaRix.GameEngine.Logic
{
    public class GoodsPackNotifyEventArgs : EventArgs
    {
    }
}
