using System;
using Game.Data;
using GameFramework;
using GameFramework.Procedure;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityGameFramework.Runtime;

/// <summary>
/// Holds only a close callback; nothing here invokes it.
/// </summary>
public class ShiLianStoreUILogic
{
    /// <summary>
    /// Left null until a caller assigns it, so any invoker must check for null first.
    /// </summary>
    public Action OnClosed;
}
