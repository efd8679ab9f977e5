/*
 * Full-screen information window for the merge-server businessman activity, showing its rule text
 * and activity time and a button that sends the player to an NPC. Open closes an open copy, then
 * loads the layout and opens the form. InitializeComponent binds the three widgets, and
 * OnUILoadFinish fills the text and hooks the button to OnGoNPC.
 */
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.UIEngine;
using Server.Tools;
using UnityEngine;
using AldaRix.GameFramework.Logic;
using Server.Data;
using AldaRix.Drawing;

public class HeFuHuoDongBusinessmanUILogic : SelroRel
{
    protected const string n_guizeLabeValue = "guizeLabeValue";
    protected const string n_Go_Btn = "Go_Btn";
    protected const string n_huodongshijianValue = "huodongshijianValue";

    protected UILabel m_guizeLabeValue;
    protected GameObject m_Go_Btn;
    protected UILabel m_huodongshijianValue;

    public override AldaRix.UIEngine.E_UIWindows_Type UIWinowsType() { return AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_HeFuHuoDong_Businessman; }
    public override AldaRix.UIEngine.E_UIWindow_Level UIWindowLevel() { return AldaRix.UIEngine.E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen; }

    public override void Open()
    {
        if (isOpen())
            Close();

        base.Open();

        //打開窗口
        LoadUIByPath(UIConst.UI_HeFuHuoDongBusinessUI_PATH);
        OpenForm();
    }

    protected override void InitializeComponent(bool bSuccess)
    {
        m_guizeLabeValue = GetLabel(n_guizeLabeValue);
        m_huodongshijianValue = GetLabel(n_huodongshijianValue);
        m_Go_Btn = GetGameObject(n_Go_Btn);
    }

    /// <summary>
    /// Literal backslash-n sequences in the localized rule text become line breaks.
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        //规则
        m_guizeLabeValue.text = Localization.Get("STR_HeFuHuoDong_BusinessmanDesc").Replace("\\n", "\n");
        //点击前往
        UIEventListener.Get(m_Go_Btn.gameObject).onClick = OnGoNPC;
        //活动时间
        m_huodongshijianValue.text = HeFuHuoDongDataManager.Instance.GetActivityStartAndEndTimeString(HeFuHuoDongType.FuBusinessStore);
    }
    /// <summary>
    /// 点击前往
    /// </summary>
    /// <param name="go"></param>
    void OnGoNPC(GameObject go)
    {
        // Does nothing but show a hint once the activity has ended. Otherwise the public top bar
        // is closed before pathfinding starts.
        if (!HeFuHuoDongDataManager.Instance.IsHeFuActivityOpen(HeFuHuoDongType.FuBusinessStore))
        {
            Super.HintMainText(Localization.Get("STR_HUODONGYIJIESHU521"), 0, MainHintLogic.HintIconType.Goods);
            return;
        }

        PublicTopUILogic piui = GameUIFrameLogic.GetInstance().m_iPublicTopUILogic;
        if (piui.isOpen())
            piui.Close();

        string[] npcInfo = ConfigSystemParam.GetHeFuBusinessmanNPCInfo();
        if (npcInfo == null)
        {
            return;
        }
        // npcInfo holds the level ID at index 0, the NPC ID at 1 and the target X and Y at 2 and
        // 3. A null result returns quietly.
        int levelID = int.Parse(npcInfo[0]);
        Point point = new Point(int.Parse(npcInfo[2]), int.Parse(npcInfo[3]));
        // A coordinate of -1 shows an error message instead of starting pathfinding.
        if (point.X == -1 || point.Y == -1)
        {
            GGameInfocs.AddGameInfoMessage(GameInfoTypeIndexes.Error, ShowGameInfoTypes.ErrAndBox, StringUtil.substitute(Localization.Get("STR_LUJINGXINXIGESHI2884")), 0, -1, -1, 0, 10000);
            return;
        }
        // The target NPC ID is stored before AutoFindRoad starts the walk with the NPC dialog
        // action.
        Global.Data.TargetNpcID = int.Parse(npcInfo[1]);
        Global.Data.GameScene.AutoFindRoad(levelID, point, 0, ExtActionTypes.EXTACTION_NPCDLG, -1, true);
    }

    public override void Close()
    {
        base.Close();
    }
}
