/*
 * Event arguments type that adds no data to EventArgs.
 */
using System;

namespace AldaRix.GameEngine.Logic
{
    public class ClickGetThingEventArgs : EventArgs
    {
    }
}
