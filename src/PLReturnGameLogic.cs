/*
 * Opens a parent-level return-game window. Once loaded, it activates the main game's NewStage
 * object and hides the main button UI, the offline earnings UI and the mini task UI if they are
 * visible. Only the windows found visible at load time are recorded, and Close makes exactly those
 * visible again, so windows hidden beforehand stay hidden.
 */
using UnityEngine;
using AldaRix.UIEngine;
using System.Collections.Generic;
using AldaRix.GameEngine;
using AldaRix.GameFramework.Logic;
using Server.Data;
using AldaRix.Common;
public class PLReturnGameLogic :FuLiPartReturnGameLogic
{
    protected const string n_CloseBtn = "CloseBtn";
    protected TMButton butClose;
    /// <summary>
    /// 主产品UI集合
    /// </summary>
    private List<SelroRel> lisCurrentVibibleUI;

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindow_PLReturnGame;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_Parent;
    }

    /// <summary>
    /// The close button is wired before the base class initializes the rest of the window.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        butClose = GetTMButton(n_CloseBtn);
        butClose.MouseLeftButtonUp = (UnityEngine.GameObject e) =>
        {
            Close();
        };
        base.InitializeComponent(bSuccess);
    }

    public override void Open()
    {
        RunParentOpen();
        LoadUIByPath(UIConst.UI_PLReturnGame);
        OpenForm();
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        base.OnUILoadFinish(bSuccess);
        GameAppRoot.m_MainGame.NewStage.gameObject.SetActive(true);

        addNeedCloseOtherUI();
		runNeedCloseOtherUI(true);     
    }
    /// <summary>
    /// Rebuilds the list on each load, so a second load doesn't add duplicates.
    /// </summary>
    private void addNeedCloseOtherUI()
    {
        if (lisCurrentVibibleUI == null)
        {
            lisCurrentVibibleUI = new List<SelroRel>();
        }
        else
        {
            lisCurrentVibibleUI.Clear();
        }

        //主按钮UI
        SelroRel mt = GameUIFrameLogic.GetInstance().m_MainUILogic;
        if (mt != null && mt.bSetVisible)
        {
            lisCurrentVibibleUI.Add(mt);
        }
        //离线按钮UI
        mt = LiXianShouYiUILogic.Instance;
        if (mt != null && mt.bSetVisible)
        {
            lisCurrentVibibleUI.Add(mt);
        }
		mt = GameUIFrameLogic.GetInstance ().m_TaskBoxMiniUILogic;
		if(mt != null && mt.bSetVisible)
		{
			lisCurrentVibibleUI.Add(mt);
		}
    }
    private void runNeedCloseOtherUI(bool isCloseOtherUI)
    {
        //隐藏二级UI
        if (lisCurrentVibibleUI == null || lisCurrentVibibleUI.Count == 0) return;
        for (int i = 0; i < lisCurrentVibibleUI.Count; i++)
        {
            lisCurrentVibibleUI[i].bSetVisible = !isCloseOtherUI;
        }
    }
    public override void Close()
    {
        base.Close();
        // Visibility is restored before the list is cleared below, because the list is the only
        // record of which windows were hidden.
        runNeedCloseOtherUI(false);
        butClose = null;
        if (lisCurrentVibibleUI != null)
        {
            lisCurrentVibibleUI.Clear();
            lisCurrentVibibleUI =null;
        }
        
    }   
}
