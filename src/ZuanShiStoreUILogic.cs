using Game.Data;
using GameFramework;
using GameFramework.Procedure;
using UnityEngine;
using UnityGameFramework.Runtime;

/// <summary>
/// Empty class; it declares no members or behaviour of its own.
/// </summary>
public class ZuanShiStoreUILogic
{

}
