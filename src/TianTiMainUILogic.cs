/*
 * Sets up a full-screen window with labels, buttons and two Modal3DShow model slots under Mine and
 * Enemy. Open closes an already open instance, marks the window full-screen, loads the prefab,
 * runs LoadStaticInfo, opens the form, and plays an opening sound. InitializeComponent caches the
 * controls by child name, OnUILoadFinish calls RefreshStaticUI, and Close runs Reset before the
 * base close.
 */
using UnityEngine;


using AldaRix.UIEngine;

public class TianTiMainUILogic : SelroRel {
    #region 组件定义
    /// <summary>
    /// Child object names inside the loaded prefab. GetComponent looks each control up by these
    /// strings, so they must match the prefab's hierarchy.
    /// </summary>
    private const string Adapter_Button = "Adapter_Button";
    private const string TopCenterLabel = "TopCenterLabel";
    private const string LoadSprite = "LoadSprite";
    private const string Mine = "Mine";
    private const string Enemy = "Enemy";
    private const string MineModel = "MineModel";
    private const string EnemyModel = "EnemyModel";
    private const string KuaFu_Name = "KuaFu_Name";
    private const string KuaFu_Icon = "KuaFu_Icon";
    private const string MyRankLabel = "MyRankLabel";
    private const string MyScoreLabel = "MyScoreLabel";
    private const string MyWinLabel = "MyWinLabel";
    private const string MyLongWinLabel = "MyLongWinLabel";
    private const string MyGetHonerCiShuLabel = "MyGetHonerCiShuLabel";
    private const string Award_Button = "Award_Button";
    private const string ZhanBao_Button = "ZhanBao_Button";
    private const string GameStore_Button = "GameStore_Button";
    private const string TopLeftLabel = "TopLeftLabel";
    private const string TopRightLabel = "TopRightLabel";
    private UILabel m_TopRightLabel;
    private TMButton m_Adapter_Button;
    private UILabel m_TopCenterLabel;
    private GameObject m_LoadSprite;
    private GameObject m_Mine;
    private GameObject m_Enemy;
    private Modal3DShow m_MineModel;
    private Modal3DShow m_EnemyModel;
    private UILabel m_KuaFu_Name;
    private UISprite m_KuaFu_Icon;

    private UILabel m_MyRankLabel;
    private UILabel m_MyScoreLabel;
    private UILabel m_MyWinLabel;
    private UILabel m_MyLongWinLabel;
    private UILabel m_MyGetHonerCiShuLabel;
    private TMButton m_Award_Button;
    private TMButton m_ZhanBao_Button;
    private TMButton m_GameStore_Button;
    private UILabel m_TopLeftLabel;
    #endregion

    #region 基础
    public override E_UIWindows_Type UIWinowsType() {
        return E_UIWindows_Type.E_UIWindows_TianTIMain;
    }
    public override E_UIWindow_Level UIWindowLevel() {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }
    public override void Open() {
        if (isOpen()) {
            Close();
        }
        m_bIsFullScreenUI = true;                       // 通常的全屏显示类界面窗口均设置为 true
        base.Open();
        // LoadStaticInfo runs after the prefab load is requested but before OpenForm.
        LoadUIByPath(UIConst.UI_TIANTIMAIN_PATH);
        LoadStaticInfo();
        OpenForm();

        RalroTia.RalroTiaManager.Instance.PlaySound("INTERFACE_Window_OpenTreasure");              // 播放打开界面的音效
    }
    protected override void InitializeComponent(bool bSuccess) {
        base.InitializeComponent(bSuccess);

        GetComponent();
    }
    protected override void OnUILoadFinish(bool bSuccess) {
        // Runs regardless of bSuccess.
        RefreshStaticUI();
    }

    public override void Close() {
        // Reset runs before base.Close, while the cached controls are still assigned.
        Reset();

        base.Close();
    }
    #endregion

    #region 界面元素处理
    #region 静态信息处理
    /// <summary>
    /// 加载静态配置数据
    /// </summary>
    private void LoadStaticInfo() {
        
    }

    private void GetComponent() {
        m_TopRightLabel = GetLabel(TopRightLabel);
        m_TopLeftLabel = GetLabel(TopLeftLabel);
        m_Adapter_Button = GetTMButton(Adapter_Button);
        m_TopCenterLabel = GetLabel(TopCenterLabel);
        m_LoadSprite = GetGameObject(LoadSprite);
        m_Mine = GetGameObject(Mine);
        m_Enemy = GetGameObject(Enemy);
        // Both model slots take the Modal3DShow component from their looked-up objects rather than
        // being used as plain GameObjects.
        m_MineModel = GetGameObject(MineModel).GetComponent<Modal3DShow>();
        m_EnemyModel = GetGameObject(EnemyModel).GetComponent<Modal3DShow>();
        m_KuaFu_Name = GetLabel(KuaFu_Name);
        m_KuaFu_Icon = GetSprite(KuaFu_Icon);

        m_MyRankLabel = GetLabel(MyRankLabel);
        m_MyScoreLabel = GetLabel(MyScoreLabel);
        m_MyWinLabel = GetLabel(MyWinLabel);
        m_MyLongWinLabel = GetLabel(MyLongWinLabel);
        m_MyGetHonerCiShuLabel = GetLabel(MyGetHonerCiShuLabel);
        m_Award_Button = GetTMButton(Award_Button);
        m_ZhanBao_Button = GetTMButton(ZhanBao_Button);
        m_GameStore_Button = GetTMButton(GameStore_Button);
    }

    #region 动态信息处理
    /// <summary>
    /// Called from OnUILoadFinish each time the prefab finishes loading.
    /// </summary>
    private void RefreshStaticUI() {
        
    }
    #endregion
    #endregion

    #endregion

    /// <summary>
    /// Called at the start of every Close.
    /// </summary>
    private void Reset() {
        
    }
}
