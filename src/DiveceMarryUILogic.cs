/*
 * Drives the divorce confirmation window. On setup it wires the buttons and reads a diamond cost
 * and a coin cost from system parameters. It shows each cost on its option and turns it red when
 * the role can't afford it. Clicking an option stores its divorce type, lights that option's icon
 * and runs the OK handler at once. The OK handler checks the current scene and the role's funds
 * for the stored type. It then confirms and sends a divorce command carrying the role ID and type,
 * closing the window afterwards.
 */
using UnityEngine;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;

public class DiveceMarryUILogic : AldaRix.UIEngine.SelroRel {
    protected const string n_CancelBtn = "CancelBtn";
    protected const string n_Cancel = "Cancel";
    protected const string n_OK = "OK";
    protected const string n_FreeItem = "FreeItem";
    protected const string n_ForceItem = "ForceItem";

    protected const string n_LblItemName = "LblItemName";
    protected const string n_LblItemInfo = "LblItemInfo";
    protected const string n_CostLabel = "CostLabel";
    protected const string n_LightIcon = "LightIcon";

    protected TMButton m_CancelBtn;
    protected TMButton m_Cancel;
    protected TMButton m_OK;
    protected GameObject m_FreeItem;
    protected GameObject m_ForceItem;

    protected UILabel m_LblItemName;
    protected UILabel m_LblItemInfo;
    protected UILabel m_CostLabel;
    protected GameObject m_LightIcon;
    protected GameObject m_LightIcon2;
    protected UILabel m_AttribLabel;

    /// <summary>
    /// Chosen divorce type. It starts as the free option, so OK pressed before any option is
    /// clicked takes the coin-cost path.
    /// </summary>
    MarrySystemUIManager.MarryDivorceType curType = MarrySystemUIManager.MarryDivorceType.DivorceFree;
    /// <summary>
    /// Diamond cost of a forced divorce, compared against UserMoney.
    /// </summary>
    int mCostDiamondNum;
    /// <summary>
    /// Coin cost of a free divorce, compared against Money1.
    /// </summary>
    int mCostJinBiNum;
    #region 

    private void OnCancelBtnClick(GameObject go) {
        Close();
    }

    private void OnCancelClick(GameObject go) {
        Close();
    }

    private void OnOKClick(GameObject go) {
        // Forced divorce is refused outside the two allowed scene classes and opens the top-up
        // guide when diamonds fall short. Otherwise it shows a confirmation box with the diamond
        // cost and returns, so the shared step further down is skipped.
        if (curType == MarrySystemUIManager.MarryDivorceType.DivorceForce)
        {
            if (Global.GetMapSceneUIClass() != AldaRix.GameFramework.Logic.SceneUIClasses.UIMap &&
                Global.GetMapSceneUIClass() != AldaRix.GameFramework.Logic.SceneUIClasses.ZhanMengLingDi )
            {
                Super.HintMainText(Localization.Get("STR_TESHUCHANGJINGZHONGWU473"), 0, MainHintLogic.HintIconType.Goods);
                return;
            }
            if (Global.Data.roleData.UserMoney < mCostDiamondNum)
            {
                Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedYuanBao, (sender, obj) =>
                {
                    Close();
                });
                return;
            }
            TMUITool.MessageBoxCanSelect(Localization.Get("STR_SHIFOUXIAOHAOZUANSHI474"), sender =>
            {
                // The payload is "roleID:type"; for example, role 1001 with a type value of 2
                // gives "1001:2".
                string msg = string.Format("{0}:{1}", Global.Data.roleData.RoleID, (int)curType);
                GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_MARRY_DIVORCE, msg);
                Close();
            }, null, MsgBoxUILogic.MsgBoxBtnType.All, 40, mCostDiamondNum);
            return;
        }
        else if(curType == MarrySystemUIManager.MarryDivorceType.DivorceFree)
        {
            if (Global.GetMapSceneUIClass() != AldaRix.GameFramework.Logic.SceneUIClasses.UIMap &&
                Global.GetMapSceneUIClass() != AldaRix.GameFramework.Logic.SceneUIClasses.ZhanMengLingDi)
            {
                Super.HintMainText(Localization.Get("STR_TESHUCHANGJINGZHONGWU473"), 0, MainHintLogic.HintIconType.Goods);
                return;
            }
            // A free divorce spends Money1; a shortfall opens the coin guide, which closes this
            // window, and stops here.
            if (Global.Data.roleData.Money1 < mCostJinBiNum)
            {
                Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedJinbi, (sender, obj) =>
                {
                    Close();
                });
                return;
            }            
        }

        // Only the free type, or a type matching neither branch above, gets this far. The free
        // type first warns and sends only once that box is answered, while any other type is sent
        // at once.
        if (curType == MarrySystemUIManager.MarryDivorceType.DivorceFree)
        {
            TMUITool.MessageBox(Global.GetLang(Localization.Get("STR_XUDUIFANGTONGYIHOU475") +
                Localization.Get("STR_LIHUNSHIBAIBUFAN476")), g =>
                {
                    string msg = string.Format("{0}:{1}", Global.Data.roleData.RoleID, (int)curType);
                    GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_MARRY_DIVORCE, msg);
                    Close();
                });
        }
        else
        {
            string msg = string.Format("{0}:{1}", Global.Data.roleData.RoleID, (int)curType);
            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_MARRY_DIVORCE, msg);
            Close();
        }
    }

    #endregion

    #region 继承的方法
    public override E_UIWindows_Type UIWinowsType() {
        return E_UIWindows_Type.E_UIWindows_DiveceMarryUI;
    }

    public override E_UIWindow_Level UIWindowLevel() {
        return E_UIWindow_Level.E_UIWindow_Level_NormalTop;
    }

    /// <summary>
    /// Closes an instance that is already open before loading the layout again and showing the
    /// form.
    /// </summary>
    public override void Open() {
        if (isOpen()) {
            Close();
        }
        base.Open();
        LoadUIByPath(UIConst.UI_DIVECEMARRY_PATH);
        OpenForm();
        
    }

    //关闭该窗口的方法
    public override void Close() {
        // Stops the panel's coroutines, if a panel exists, before the base close runs.
        if (this.aTmUIPanel != null)
        {
            this.aTmUIPanel.StopAllCoroutines();
        }
        base.Close();
    }
    #endregion

    #region 继承的处理UI界面事件侦听的方法

    /// <summary>
    /// The option handlers set at the end rely on m_LightIcon and m_LightIcon2, which are looked up
    /// as children of each option.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess) {
        if (!bSuccess) {
            Close();
            return;
        }
        
        m_CancelBtn = GetTMButton(n_CancelBtn);
        m_Cancel = GetTMButton(n_Cancel);
        m_OK = GetTMButton(n_OK);
        m_FreeItem = GetGameObject(n_FreeItem);
        m_ForceItem = GetGameObject(n_ForceItem);

        m_CancelBtn.MouseLeftButtonUp = OnCancelBtnClick;
        m_Cancel.MouseLeftButtonUp = OnCancelClick;
        m_OK.MouseLeftButtonUp = OnOKClick;

        mCostDiamondNum = ConfigSystemParam.GetSystemParamIntNumByName("DivorceZuanShiCost");
        mCostJinBiNum = ConfigSystemParam.GetSystemParamIntNumByName("DivorceJinBiCost");

        InitItem(m_ForceItem, mCostDiamondNum, true);
        InitItem(m_FreeItem, mCostJinBiNum, false);


        m_LightIcon = GetGameObject(n_LightIcon, m_FreeItem);
        m_LightIcon2 = GetGameObject(n_LightIcon, m_ForceItem);

        m_AttribLabel = GetLabel("AttribLabel");

        m_LightIcon.SetActive(false);
        m_LightIcon2.SetActive(false);

        if (m_AttribLabel != null)
            m_AttribLabel.text = Localization.Get("Marry_DiveceAttrib");

        UIEventListener.Get(m_FreeItem).onClick = s =>
        {
            curType = MarrySystemUIManager.MarryDivorceType.DivorceFree;
            m_LightIcon.SetActive(true);
            m_LightIcon2.SetActive(false);

            OnOKClick(null);
        };
        UIEventListener.Get(m_ForceItem).onClick = s =>
        {
            curType = MarrySystemUIManager.MarryDivorceType.DivorceForce;
            m_LightIcon.SetActive(false);
            m_LightIcon2.SetActive(true); ;
            OnOKClick(null);
        };
      
    }

    /// <summary>
    /// Writes the cost into the option's CostLabel and checks it against the matching currency:
    /// UserMoney for diamonds, Money1 for coins.
    /// </summary>
    void InitItem(GameObject parent,  int costNum, bool isdiamond)
    {
        m_CostLabel = GetLabel(n_CostLabel, parent);
        m_CostLabel.text = costNum.ToString();
        if (isdiamond)
        {
            if (Global.Data.roleData.UserMoney < costNum)
            {
                // For example, a cost of 500 with 300 in hand turns the label red, while an equal
                // amount leaves the colour unchanged.
                m_CostLabel.color = Color.red;
            }
        }
        else
        {
            if (Global.Data.roleData.Money1 < costNum)
            {
                m_CostLabel.color = Color.red;
            }
        }
    }

    protected override void OnUILoadFinish(bool bSuccess) {
        
    }
    #endregion
}
