/*
 * Pairs an integer quality with a name string and has no behavior.
 */
using AldaRix.GameEngine.Logic;
using ProtoBuf;
using ProtoBuf.Meta;
using UnityEngine;

public class PinZhiUIData
{
	public int quality;

	public string Name;
}
