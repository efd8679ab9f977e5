/*
 * Declares global delegate signatures for mouse events, pet and reconnection events, goods
 * destruction notices, consume-goods dialogs and tween rotation callbacks; the using directives
 * supply the event and data types these signatures name.
 */
using AldaRix.GameEngine;
using AldaRix.GameFramework.Logic;

public delegate void MouseClickCallBack(object sender, MouseEvent e);

public delegate void MouseLeftButtonUpEventHandler(object sender, MouseEvent e);

public delegate void NotifyDestroyGoodsHandler();

public delegate void OnEndCallback();

public delegate void PetItemEventHandler(object sender, PetEventArgs args);

public delegate void ReconnectionEventHandler(object sender, ReconnectionEventArgs args);

public delegate void ShowConsumeGoodDialogAction(ActivityAllVO activityAllVo, byte actionEvent);

public delegate void TweenRotationBeginCallBack();

public delegate void TweenRotationEndCallBack(int fangxiang);
