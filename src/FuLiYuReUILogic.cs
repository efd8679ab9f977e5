/*
 * Shows a welfare panel for a timed event with a rules text, the event's date range and a go
 * button. After the prefab loads, OnUILoadFinish fills the text from localization and the
 * MoJianZhiFengOpenTime parameter. It then shows either the active or the inactive button based on
 * role level and ActivityTipManager.FuliMojianZhiFentState. Both buttons run OnBtnGoClick, which
 * repeats those checks with a hint for each failure and, when they pass, closes the top bar and
 * starts pathing to the configured NPC.
 */
using UnityEngine;
using Server.Data;
using Server.Tools;
using AldaRix.Drawing;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine; 

public class FuLiYuReUILogic : SelroRel
{
    #region 控件
    protected const string n_BtnGo = "BtnGo";
    protected const string n_BtnGoNo = "BtnGoNo";
    protected const string n_guizeLabeValue = "guizeLabeValue";
    protected const string n_huodongshijianValue = "huodongshijianValue";
    protected const string n_HuoDongTipIcon = "HuoDongTipIcon";

    protected TMButton m_BtnGo;
    protected TMButton m_BtnGoNo;
    protected UILabel m_guizeLabeValue;
    protected UILabel m_huodongshijianValue;
    protected GameObject m_HuoDongTipIcon;
    #endregion
    #region 方法
    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindow_FuLiYuRe;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    public override void Open()
    {
        // An open panel is closed before the prefab is loaded again.
        if (isOpen())
        {
            Close();
        }
        base.Open();
        LoadUIByPath(UIConst.UI_FULIYURE_PATH);
        OpenForm();
    }

    protected override void InitializeComponent(bool bSuccess)
    {
        m_BtnGo = GetTMButton(n_BtnGo);
        m_guizeLabeValue = GetLabel(n_guizeLabeValue);
        m_huodongshijianValue = GetLabel(n_huodongshijianValue);
        m_HuoDongTipIcon = GetGameObject(n_HuoDongTipIcon);
        m_BtnGoNo = GetTMButton(n_BtnGoNo);

        m_BtnGo.MouseLeftButtonUp = OnBtnGoClick;
        m_BtnGoNo.MouseLeftButtonUp = OnBtnGoClick;
        base.InitializeComponent(bSuccess);
    }

    /// <summary>
    /// Checks in order that the event is still open, the role level against MoBaiOpen, and that
    /// today's state is not 0. Only then is the NPC entry read as scene ID, NPC ID, x and y.
    /// </summary>
    void OnBtnGoClick(GameObject go)
    {
        if (!ConfigSystemParam.IsMoBaiYuReOpen())//魔坚之峰时间到结束
        {
            Super.HintMainText(Localization.Get("STR_HUODONGYIJIESHU521"));
            return;
        }

        if (Global.Data.roleData != null && Global.Data.roleData.Level < ConfigSystemParam.GetSystemParamIntByName("MoBaiOpen"))
        {
            string level = string.Format(Localization.Get("STR_MOBAIGONGNENGKAIQI135"), Global.SetLevel((int)ConfigSystemParam.GetSystemParamIntByName("MoBaiOpen")));
            MsgBoxUILogic.MsgBoxStyle msgBoxStyle = new MsgBoxUILogic.MsgBoxStyle();
            msgBoxStyle.BtnType = MsgBoxUILogic.MsgBoxBtnType.YesOnly;
            TMUITool.MessageBox(level, null, null, msgBoxStyle, string.Empty, string.Empty, true);
        }
        else if (ActivityTipManager.FuliMojianZhiFentState == 0)
        {
            Super.HintMainText(Localization.Get("STR_JINRIYIMOBAI359"));
        }
        else
        {
            PublicTopUILogic publicTopUILogic = GameUIFrameLogic.GetInstance().m_iPublicTopUILogic;
            if (publicTopUILogic.isOpen())
            {
                publicTopUILogic.Close();
            }
            string[] moBaiNPCInfo = ConfigSystemParam.GetMoBaiYuReNPCInfo();
            if (moBaiNPCInfo == null)
            {
                return;
            }
            // int.Parse throws on a field that is not a number.
            int sceneID = int.Parse(moBaiNPCInfo[0]);
            int toX = int.Parse(moBaiNPCInfo[2]);
            int toY = int.Parse(moBaiNPCInfo[3]);

            Point point = new Point(toX, toY);
            if (point.X == -1 || point.Y == -1)//找不到有效的坐标
            {
                GGameInfocs.AddGameInfoMessage(GameInfoTypeIndexes.Error,
                                                ShowGameInfoTypes.ErrAndBox,
                                                StringUtil.substitute(Localization.Get("STR_LUJINGXINXIGESHI2884")), 0);
            }
            else
            {
                // The target NPC is set before AutoFindRoad is called with EXTACTION_NPCDLG as the
                // action.
                Global.Data.TargetNpcID = int.Parse(moBaiNPCInfo[1]);
                Global.Data.GameScene.AutoFindRoad(sceneID, point, 0, ExtActionTypes.EXTACTION_NPCDLG, -1);
            }
        }//end 魔坚之峰
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        // Localization stores line breaks as a backslash followed by n, and these are turned into
        // real newlines.
        m_guizeLabeValue.text = Localization.Get("STR_MoJianZhiFeng_FuLi_Des").Replace("\\n", "\n");
        string timeStr = ConfigSystemParam.GetSystemParamByName("MoJianZhiFengOpenTime");
        if (!string.IsNullOrEmpty(timeStr))
        {
            string[] timeArr = timeStr.Split(',');
            // The parameter must be exactly two comma-separated dates; each goes through
            // DateTime.Parse and is formatted with the localized date pattern, joined by a hyphen.
            if (timeArr != null && timeArr.Length == 2)
            {
                System.DateTime startTime = System.DateTime.Parse(timeArr[0]);
                System.DateTime endTime = System.DateTime.Parse(timeArr[1]);
                m_huodongshijianValue.text = startTime.ToString(Localization.Get("STR_NIANYUERI6780"))+"-"+endTime.ToString(Localization.Get("STR_NIANYUERI6780"));
            }
        }
        // The button choice mirrors the level and daily-state checks of OnBtnGoClick, but not its
        // event-open check.
        if (Global.Data.roleData != null && Global.Data.roleData.Level >= ConfigSystemParam.GetSystemParamIntByName("MoBaiOpen") &&
            ActivityTipManager.FuliMojianZhiFentState != 0)
        {
            m_BtnGo.gameObject.SetActive(true);
            m_BtnGoNo.gameObject.SetActive(false);
        }
        else
        {
            m_BtnGo.gameObject.SetActive(false);
            m_BtnGoNo.gameObject.SetActive(true);
        }
    }
    public override void Close()
    {
        base.Close();
    }


    #endregion

}
