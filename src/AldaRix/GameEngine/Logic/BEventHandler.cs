/*
 * Declares a handler that takes a sender and EventArgs and returns a bool.
 */
using System;

namespace AldaRix.GameEngine.Logic
{
    public delegate bool BEventHandler(object sender, EventArgs e);
}
