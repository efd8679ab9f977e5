using GameMain;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Logic.BaseUI;
using AldaRix.GameEngine.Network.TCPServiceData;
using AldaRix.Logic.Item;
using MUnityProtoBuf;
using PandoraLogger;
using ProtoBuf;
using ProtoBuf.Meta;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pairs a quality value with the name shown for it.
/// </summary>
public class PinZhiUIData
{
	public int quality;

	public string Name;
}
