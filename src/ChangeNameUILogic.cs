/*
 * Drives the role rename window. On submit it checks the scene, then renames either with the item
 * in SelectItemID or, after a confirm box, by spending RenameCost of money type 40.
 * CreateRoleNow_MouseLeftButtonUp throttles clicks, strips reserved characters and validates the
 * name. SendCrateRoleCmdToHttpServer then either sends the name straight to the game server or
 * first posts it with a CRC to a web server, whose reply is parsed by
 * GetCreateRoleCmdFromHttpServerResult. SelectItemID is public and static, and Close resets it to
 * 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;

public class ChangeNameUILogic : SelroRel
{
    protected const string n_SubmitBtn = "SubmitBtn";
    protected const string n_CloseBtn = "CloseBtn";
    protected const string n_InputLb = "InputLb";
    protected const string n_DeleteBtnLb = "DeleteBtnLb";
    protected const string n_Num = "Num";
    protected const string n_ReduceNeedAttr = "ReduceNeedAttr";
    protected const string n_Input = "Input";

    protected TMButton m_SubmitBtn;
    protected TMButton m_CloseBtn;
    protected UILabel m_RoleNameLb;
    protected UILabel m_DeleteBtnLb;
    protected UILabel m_Num;
    protected GameObject m_ReduceNeedAttr;
    protected UIInput m_Input;

    bool IS_ENABLE_HTTP_SERVER = false;

    public static long SelectItemID = 0;
    /// <summary>
    /// RenameCost is loaded from the RenameCost system parameter in InitializeComponent. lastTime
    /// holds the last accepted click time used for throttling.
    /// </summary>
    long RenameCost = 0;
    long lastTime = 0;

    // 改名所需的货币类型
    const int RenameMoneyType = 40;

    /// <summary>
    /// Both paths end in CreateRoleNow_MouseLeftButtonUp, and the paid path reaches it only through
    /// the confirm callback. If the balance is below RenameCost, the window closes and the
    /// NeedYuanBao guide opens instead.
    /// </summary>
    void OnSubmitBtnClick(GameObject go)
    {
        if (Global.GetMapSceneUIClass(-1) != SceneUIClasses.Normal)
        {
            Super.HintMainText(Localization.Get("STR_DANGQIANCHANGJINGBUZHI150"), 0, MainHintLogic.HintIconType.Goods);
            return;
        }

        // 如果指定了物品，则不需要花元宝重命名
        if (SelectItemID > 0 && GoodsManager.GetGoodsDataByDbID(SelectItemID) != null)
        {
            CreateRoleNow_MouseLeftButtonUp(go);
        }
        else
        {
            // 提示用户需要花费的元宝数
            if (Global.GetRoleOwnNumByMoneyType(RenameMoneyType) >= RenameCost)
            {
                TMUITool.MessageBoxCanSelect(string.Format(Localization.Get("STR_SHIFOUQUERENHUAFEI321"), RenameCost), (GameObject ss) =>
                {
                    CreateRoleNow_MouseLeftButtonUp(go);
                }, null, MsgBoxUILogic.MsgBoxBtnType.IsBuyGood, RenameMoneyType);
            }
            else
            {
                Close();
                Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedYuanBao, null,string.Empty,string.Empty);
            }
        }
    }

    void OnCloseBtnClick(GameObject go)
    {
        Close();
    }

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_ChangeNameUI;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalTop;
    }

    static ChangeNameUILogic() { }

    /// <summary>
    /// If the window is already open it is closed first, and through Close that also resets
    /// SelectItemID to 0.
    /// </summary>
    public override void Open()
    {
        if (this.isOpen())
        {
            Close();
        }

        //功能开关
        if (ConfigSystemParam.GetSystemParamIntByName("EnableChangeRoleName") != 1)
        {
            Super.HintMainText(Localization.Get("STR_GONGNENGSHANGWEIKAIFANG322"), 0, MainHintLogic.HintIconType.Goods);
        }

        base.Open();

        LoadUIByPath(UIConst.UI_CHANGENAME_PATH);
        OpenForm();
    }

    /// <summary>
    /// Binds the controls by their name constants; CloseBtn2 is optional and is wired only if
    /// found. The 12-character input limit matches the length check before sending. A valid
    /// selected item hides the cost panel; otherwise the panel shows RenameCost.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);
        m_SubmitBtn = (TMButton)GetTMButton(n_SubmitBtn);
        m_CloseBtn = (TMButton)GetTMButton(n_CloseBtn);
        m_RoleNameLb = GetLabel(n_InputLb);
        m_DeleteBtnLb = GetLabel(n_DeleteBtnLb);
        m_Num = GetLabel(n_Num);
        m_ReduceNeedAttr = GetGameObject(n_ReduceNeedAttr);
        m_Input = (UIInput)GetUIInput(n_Input);
        // 名字不超过12个字符
        m_Input.characterLimit = 12;

        m_SubmitBtn.MouseLeftButtonUp = OnSubmitBtnClick;
        m_CloseBtn.MouseLeftButtonUp = OnCloseBtnClick;
        if (GetTMButton("CloseBtn2") != null)
        {
            ((TMButton)GetTMButton("CloseBtn2")).MouseLeftButtonUp = OnCloseBtnClick;
        }

        RenameCost = ConfigSystemParam.GetSystemParamIntByName("RenameCost");
        if (SelectItemID > 0 && GoodsManager.GetGoodsDataByDbID(SelectItemID) != null)
        {
            m_ReduceNeedAttr.SetActive(false);
        }
        else
        {
            m_ReduceNeedAttr.SetActive(true);
            m_Num.text = RenameCost.ToString();
        }
    }

    /// <summary>
    /// Resetting SelectItemID means the next opening defaults to the paid rename unless the item ID
    /// is set again.
    /// </summary>
    public override void Close()
    {
        base.Close();

        SelectItemID = 0;
    }

    private void CreateRoleNow_MouseLeftButtonUp(System.Object sender)
    {
        RalroTia.RalroTiaManager.Instance.PlaySound("INTERFACE_Button_Entergame", 1, 0, false);

        long now = Global.GetCorrectLocalTime();
        // Clicks less than 3000 apart by Global.GetCorrectLocalTime are ignored. lastTime is
        // updated before validation, so even a rejected name starts a new wait, and the sound
        // still plays on ignored clicks.
        if (now - lastTime < 3000)
        {
            return;
        }

        lastTime = now;


        // 去掉单引号
        m_Input.value = Global.StringReplaceAll(m_Input.value, "'", string.Empty);
        // "$" is also the separator placed before the platform name when no web server URL exists,
        // so stripping it keeps that split unambiguous.
        m_Input.value = Global.StringReplaceAll(m_Input.value, "|", string.Empty);
        m_Input.value = Global.StringReplaceAll(m_Input.value, "$", string.Empty);
        // 带有分隔符的同样不行
        m_Input.value = Global.StringReplaceAll(m_Input.value, ":", string.Empty);

        // This runs after stripping, so a name made only of removed characters or spaces counts as
        // empty.
        if (string.IsNullOrEmpty(m_Input.value) || m_Input.value.Trim() == string.Empty)
        {
            TMUITool.MessageBoxStyle1Copy(Localization.Get("STR_BAOQIANQINGSHURUYAO436"), null);
            return;
        }

        if (m_Input.value.Contains("｛") || m_Input.value.Contains("｝"))
        {
            TMUITool.MessageBoxStyle1Copy(Localization.Get("STR_RoleManager_RoleInvalidNameChar"), null);
            return;
        }

        if (Global.IncludeReplaceFilterFileds(m_Input.value.Trim()))
        {
            TMUITool.MessageBoxStyle1Copy(Localization.Get("STR_RoleManager_RoleInvalidNameChar"), null);
            return;
        }

        if (Localization.Get("STR_RoleManager_LinShiRoleName") == m_Input.value)
        {
            TMUITool.MessageBoxStyle1Copy(Localization.Get("STR_BAOQIANQINGSHURUYAO436"), null);
            return;
        }

        // Length counts UTF-16 chars of the untrimmed value: "ab" passes, "a" fails, and anything
        // over 12 fails.
        if (m_Input.value.Length < 2)
        {
            //名字至少两个字符
            TMUITool.MessageBoxStyle1Copy(Localization.Get("STR_RoleManager_RoleNameError1"), null);
            return;
        }

        // 检查是否不超过12个字符
        if (m_Input.value.Length > 12)
        {
            TMUITool.MessageBoxStyle1Copy(Localization.Get("STR_RoleManager_RoleNameError2"), null);
            return;
        }

        // 检查是否带有空格
        if (m_Input.value.IndexOf(" ") != -1)
        {
            TMUITool.MessageBoxStyle1Copy(Localization.Get("STR_RoleManager_RoleNameError3"), null);
            return;
        }

        // 不能使用非法符号
        if (Global.IncludeReplaceFilterFileds(m_Input.value))
        {
            TMUITool.MessageBoxStyle1Copy(Localization.Get("STR_RoleManager_RoleNameError4"), null);
            return;
        }

        SendCrateRoleCmdToHttpServer();
    }

    /// <summary>
    /// With no URL, "Hero" is sent directly as "Hero$" plus PlatName with an empty CRC string.
    /// Otherwise the trimmed name and the CRCGetName value of its UTF-8 bytes are posted, and the
    /// game server is reached only from the reply handler.
    /// </summary>
    private void SendCrateRoleCmdToHttpServer()
    {
        // 向web server发送创建命令
        string url = CreateRoleUILogic.GetCreateRoleRequestURL();
        if (string.IsNullOrEmpty(url))
        {
            IS_ENABLE_HTTP_SERVER = false;
            string roleName = string.Format("{0}${1}", Global.StringTrim(m_Input.value), PlatSDKMgr.PlatName);

            string CrcValueString = string.Empty;

            SendCreateRoleCmdToGameServer(roleName, CrcValueString);

        }
        else
        {
            string roleName = Convert.ToString(Global.StringTrim(m_Input.value)).Trim();
            CRCGetName objCRC = new CRCGetName();

            byte[] szRoleName = System.Text.Encoding.UTF8.GetBytes(roleName);
            objCRC.update(szRoleName);
            int CrcValue = objCRC.getValue();
            Dictionary<string, string> rqParasName = new Dictionary<string, string>();
            rqParasName.Add("roleName", (roleName));
            rqParasName.Add("CrcName", (CrcValue).ToString());
            HttpRequestManager.Instance.HttpPost(url, rqParasName, null, GetCreateRoleCmdFromHttpServerResult, 10);
        }
    }

    /// <summary>
    /// Expects at least three comma-separated fields. Field 1 must convert to true; field 0 then
    /// becomes the name and field 2 the CRC forwarded with it. For example, "Hero,X,123" with X
    /// converting to true sends "Hero" and "123". Fewer fields or a false flag shows the
    /// rename-failed message.
    /// </summary>
    public void GetCreateRoleCmdFromHttpServerResult(WWW ret)
    {
        bool bRet = false;

        string[] ss = null;
        if (ret != null && string.IsNullOrEmpty(ret.error))
        {
            string s = ret.text;
            if (!string.IsNullOrEmpty(s))
            {
                ss = s.Split(',');
                if (ss.Length >= 3)
                {
                    string tmp = ss[1];
                    if (Global.SafeConvertToBoolean(tmp))
                    {
                        bRet = true;
                    }
                }
            }
        }
        else
        {
            MUDebug.Log("GetCreateRoleCmdFromHttpServerResult  fail");

            // A null reply only logs, while a reply carrying an error also shows the connection
            // message.
            if (ret != null)
            {
                TMUITool.MessageBoxStyle1Copy(Localization.Get("STR_SHANGWEILIANJIEDAOFU323"));
            }

            return;
        }

        if (bRet == true)
        {
            string roleName = String.Format("{0}", ss[0].Trim());
            SendCreateRoleCmdToGameServer(roleName,ss[2]);
        }
        else
        {
            TMUITool.MessageBoxStyle1Copy(Localization.Get("STR_GAIMINGSHIBAIJIAOSE463"));
        }
    }

    private void SendCreateRoleCmdToGameServer(string roleName,string CrcNameValue)
    {
        AldaRix.GameEngine.Network.GameInstance.Game.ChangeRoleName(roleName, CrcNameValue, SelectItemID);
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
    }
}
