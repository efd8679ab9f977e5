/*
 * Declares a callback that receives one GSprite.
 */
using AldaRix.GameEngine.Interface;
using UnityEngine;

namespace AldaRix.GameEngine.GameCore
{
	public delegate void CoordinateEventHandler(GSprite sprite);
}
