/*
 * Declares a timer event-handler signature that takes a sender object and EventArgs.
 */
using System;

namespace AldaRix.GameEngine
{
	public delegate void DispatcherTimerEventHandler(object sender, EventArgs args);
}
