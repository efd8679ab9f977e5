/*
 * Shows a boss name image that closes itself after CloseTime seconds or when its close widget is
 * clicked. The static CloseBossTexie and the instance SetBossTexieName both act on the window
 * instance registered for the BossTexie type, not necessarily on the object they are called on.
 * Every close also calls SetNewStageHide when CgCtrl reports a nonzero count.
 */
using UnityEngine;
using System;

using AldaRix.UIEngine;
using AldaRix.GameEngine;
using AldaRix.GameFramework.Logic;

public class BossTexieUILogic : SelroRel {
    const string bossName = "bossName";//Boss名字
    const string closeWidget = "closeWidget";//关闭
    UITexture m_bossName;
    GameObject m_closeWidget;

    /// <summary>
    /// Shared by all instances and copied into flipTime during InitializeComponent, so a change
    /// only affects windows initialized afterwards.
    /// </summary>
    public static float CloseTime = 3;
    float flipTime = 0;

    /// <summary>
    /// Forwards to the registered instance and does nothing if none exists.
    /// </summary>
    public void SetBossTexieName(string fileName) {
        BossTexieUILogic AP = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_BossTexie) as BossTexieUILogic;
        if (AP != null)
        {
            AP.SetBossName(fileName);
        }
    }
    public static void CloseBossTexie() {
        BossTexieUILogic AP = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_BossTexie) as BossTexieUILogic;
        if (AP != null)
        {
            AP.Close();
        }
    }
    #region 获取UI窗口类型
    public override E_UIWindows_Type UIWinowsType() {
        return E_UIWindows_Type.E_UIWindows_BossTexie;
    }
    #endregion
    public override E_UIWindow_Level UIWindowLevel() {
        return E_UIWindow_Level.E_UIWindow_Level_Parent;
    }

    #region 响应UI窗体加载完成
    protected override void OnUILoadFinish(Boolean bSuccess) {
    }
    #endregion
    //初始化组件
    protected override void InitializeComponent(Boolean bSuccess) {
        m_bossName = GetUITexture(bossName);
        m_closeWidget = GetGameObject(closeWidget);
        flipTime = CloseTime;
        UIEventListener.Get(m_closeWidget).onClick = (go) => {
            Close();
        };
    }

    public override void Close() {
        base.Close();
        int n= AldaRix.GameFramework.Logic.Super.CgCtrl.GetCount();
        if (n != 0) {
            SetNewStageHide();
        }
    }

    public override void Open() {
        // Reopening first runs the Close override, including the SetNewStageHide check, before the
        // UI loads again.
        if (isOpen()) {
            Close();
        }
        base.Open();
        LoadUIByPath(UIConst.UI_BossTexie_PATH);
        OpenForm();
    }

    /// <summary>
    /// flipTime must drop below zero. With CloseTime 3, the window closes on the first frame after
    /// more than 3 seconds of deltaTime have accumulated.
    /// </summary>
    public override void Update(float deltaTime) {
        flipTime -= deltaTime;
        if (flipTime < 0) {
            Close();
        }

    }
    void SetBossName(string fileName) {
        ShowNetImage s = m_bossName.GetComponent<ShowNetImage>();
        s.MakePixelPerfect = true;
        s.URL = string.Format("NetImages/GameRes/MU2Images/BossName/{0}.png", fileName);
    }
}
