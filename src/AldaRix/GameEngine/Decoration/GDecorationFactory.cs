/*
 * Declares an event-handler signature that takes a sender object and EventArgs.
 */
using System;
using AldaRix.Drawing;
using UnityEngine;

namespace AldaRix.GameEngine.Decoration
{
	public delegate void DecorationDestroyNotifyHandler(object sender, EventArgs e);
}
