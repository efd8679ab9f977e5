/*
 * Callback signature reporting a control bar type and a button id.
 */
using AldaRix.GameFramework.Logic;

public delegate void UICtrlBarNotifyHandler(UICtrlBarTypes uiCtrlBarType, int buttonID);
