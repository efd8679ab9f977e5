/*
 * Declares ShiLianStoreUILogic, whose only member is a public OnClosed callback field.
 */
using System;
using UnityEngine;

public class ShiLianStoreUILogic
{
    public Action OnClosed;
}
