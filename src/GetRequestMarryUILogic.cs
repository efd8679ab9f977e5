/*
 * Opens the marriage request window as a full-screen UI from its own layout path, closing any open
 * instance first. InitUI and OnUILoadFinish do nothing, so the window shows only what its layout
 * holds.
 */
using AldaRix.UIEngine;

/// <summary>
/// 婚缘申请界面
/// </summary>
public class GetRequestMarryUILogic : AldaRix.UIEngine.SelroRel {
    #region 控件ss

    bool isRefuse = false;
    #endregion

    #region 继承的方法
    public override E_UIWindows_Type UIWinowsType() {
        return E_UIWindows_Type.E_UIWindows_GetRequestMarryListUI;
    }

    public override E_UIWindow_Level UIWindowLevel() {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);

    }

    public override void Open() {
        if (isOpen()) {
            Close();
        }
        // Sets the full-screen flag before base.Open runs, in line with the full-screen level
        // returned above.
        this.m_bIsFullScreenUI = true;
        base.Open();
        LoadUIByPath(UIConst.UI_MARRY_YUANFEN_PATH);
        OpenForm();

        InitUI();
    }

    void InitUI()
    {

    }

    //关闭该窗口的方法
    public override void Close() {
        base.Close();
    }
    #endregion

    #region 继承的处理UI界面事件侦听的方法


    protected override void OnUILoadFinish(bool bSuccess) {
    }
    #endregion


}
