/*
 * Drives a timed progress-bar window for a gathering action. StartCaiJi resets state, reads the
 * target's label and optional delay from NPC or monster config, and derives TotalTicks from the
 * duration. Update then adds local clock deltas into the bar's fill. When the fill reaches 1, it
 * sends the completion request that fits the CaijiType, either at once or through a one-shot
 * delayed call. It then closes the window and sets the scene leader to stand. StartCaiJi must run
 * after InitializeComponent, because it writes to the components that GetComponent binds.
 */
using System;
using UnityEngine;
using AldaRix.Common;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.GameCore;
using AldaRix.GameEngine.Data;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using Server.Data;

public class CaiJiLogic : AldaRix.UIEngine.SelroRel
{
    /// <summary>
    /// Child object names that GetComponent resolves on the loaded prefab into the four component
    /// fields below.
    /// </summary>
    private const string Name = "Name";
    private const string Foreground = "Foreground";
    private const string Background = "Background";
    private const string n_Box = "Box";

    private UILabel m_Name;
    private UISprite m_Foreground;
    private UISprite m_Background;
    private GameObject m_Box;

    public DPSelectedItemEventHandler DPSelectedItem;

    private GSprite Leader;
	
    /// <summary>
    /// Read from the eighth NPC config field in StartCaiJi. Above zero, it defers completion by
    /// this amount through DelayInvokeOnlyOnce.
    /// </summary>
    private float DelayTime = 0;
    /// <summary>
    /// True only when NPC config has an entry for the target type. RequestCaiJi sends ClickNPC only
    /// when it is set.
    /// </summary>
    private bool isNpc = false;

    #region 进度条

    /// <summary>
    /// ElapsedNumTicks sums clock deltas since StartCaiJi, TotalTicks is the sum at which the bar
    /// is full, and LastTicks is the clock value seen by the previous Update.
    /// </summary>
    private double ElapsedNumTicks = 0;
    private double TotalTicks = 0;
    private double LastTicks = 0;

    /// <summary>
    /// Set by StartCaiJi and cleared only in InitializeComponent, so a loaded window accepts a
    /// single StartCaiJi.
    /// </summary>
    private bool isCaiJi = false;
    private bool isCaiJiFinish = false;
    /// <summary>
    /// Holds the targetId passed to StartCaiJi, not its roleID argument; every completion request
    /// sends this value.
    /// </summary>
    private int caiJiRoleId = -1;
    private int targetTypeId = -1;
    public int TargetTypeID
    {
        get
        {
            return targetTypeId;
        }
    }

    CaijiTypes CaijiType = CaijiTypes.None;

    #endregion

    public override AldaRix.UIEngine.E_UIWindows_Type UIWinowsType()
    {
        return AldaRix.UIEngine.E_UIWindows_Type.E_UIWindow_CaiJiTip;
    }

    public override AldaRix.UIEngine.E_UIWindow_Level UIWindowLevel()
    {
        return AldaRix.UIEngine.E_UIWindow_Level.E_UIWindow_Level_NormalTop;
    }


    /// <summary>
    /// An already open window is closed first, so the open starts again from a fresh state; the UI
    /// load and form open follow base.Open.
    /// </summary>
    public override void Open()
    {
        if (isOpen())
        {
            Close();
        }

        base.Open();

        TMTools.PlaySoundAudio(0x6c);

        LoadUIByPath(UIConst.UI_ACTIVITY_CaiJiTip_PATH);

        OpenForm();
    }


    /// <summary>
    /// Runs when the prefab has loaded. The components must be bound here before StartCaiJi writes
    /// to them, and the gathering guard is reset at the same time.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);

        GetComponent();

        isCaiJi = false;
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
    }

    public override void Close()
    {
        base.Close();
        // Clears the frame's reference, so the closed window is no longer reached through
        // m_CaiJiLogic.
        GameUIFrameLogic.GetInstance().m_CaiJiLogic = null;
    }


    /// <summary>
    /// 从预设体上得到组件
    /// </summary>
    private void GetComponent()
    {
        m_Name = GetLabel(Name);
        m_Foreground = GetSprite(Foreground);
        m_Background = GetSprite(Background);
        m_Box = GetGameObject(n_Box);

        // A click on the box only shows a hint; SetBoxVisible shows or hides the box.
        UIEventListener.Get(m_Box).onClick = OnClickTips;
    }

    private void OnClickTips(GameObject go)
    {
        Super.HintMainText(Localization.Get("STR_ZHONGZHIZHONGBUNENGZUO302"));
    }

    public void SetBoxVisible(bool visble)
    {
        if (m_Box != null)
        {
            m_Box.gameObject.SetActive(visble);
        }
    }

    public override void Update(float deltaTime)
    {
        // A full bar means completion has already run, so this early return keeps it from running
        // again on later frames.
        if (m_Foreground.fillAmount >= (double)1)
        {
            return;
        }

        double CurrTicks = Global.GetCorrectLocalTime();

        // Example: with TotalTicks 3000 and frames 16 apart, each frame adds 16, so the fill
        // passes 1 after about 188 frames.
        double elapsedTicks = CurrTicks - LastTicks;
        LastTicks = CurrTicks;

        ElapsedNumTicks += elapsedTicks;

        m_Foreground.fillAmount = (float)(ElapsedNumTicks / TotalTicks);
        if (m_Foreground.fillAmount >= (double)1)
        {

            // Set before any delayed call is scheduled, so IsCaiJiFinish already reports true
            // while the delay is still pending.
            isCaiJiFinish = true;

            // With a delay, every type is finished through a one-shot delayed call, and the Leader
            // is reset at once.
            if (DelayTime > 0)
            {
                if (CaijiType == CaijiTypes.ByTime)
                {
                    UIHelper.DelayInvokeOnlyOnce(DelayTime, delegate(object s, System.EventArgs e)
                   {
                       RequestCaiJi(CaijiType);
                       GameInstance.Game.SpriteFinishCaiji(caiJiRoleId);

                       Close();
                   });
                }
                else if (CaijiType == CaijiTypes.Plant)
                {

                    UIHelper.DelayInvokeOnlyOnce(DelayTime, delegate(object s, System.EventArgs e)
                   {
                       if (TeamUIManager.IsMeLeader)
                       {
                           YuanFenSkillData.FinishPlantCmd(caiJiRoleId);
                       }

                       Close();
                   });
                }
                else
                {
                    UIHelper.DelayInvokeOnlyOnce(DelayTime, delegate(object s, System.EventArgs e)
                   {
                       if (CaijiType == CaijiTypes.XunBao)
                       {
                           GameInstance.Game.CMD_SPR_END_TREASUREMAP_Request(Global.Data.CangBaoTuDBID);
                       }
                       else
                       {
                           GameInstance.Game.SpriteFinishCaiji(caiJiRoleId);
                       }
                       RequestCaiJi(CaijiType);

                       Close();
                   });
                }

                Leader.Action = GActions.Stand;
            }
            else
            {
                if (CaijiType == CaijiTypes.XunBao)
                {
                    GameInstance.Game.CMD_SPR_END_TREASUREMAP_Request(Global.Data.CangBaoTuDBID);
                }
                else if (CaijiType == CaijiTypes.Plant)
                {
                    if (TeamUIManager.IsMeLeader)
                    {
                        YuanFenSkillData.FinishPlantCmd(caiJiRoleId);
                    }
                }
                else
                {
                    GameInstance.Game.SpriteFinishCaiji(caiJiRoleId);
                }
				
                // Plant is finished only by FinishPlantCmd, and only when this client leads the
                // team; RequestCaiJi has no Plant case in any event.
                if(CaijiType != CaijiTypes.Plant) {
                    RequestCaiJi(CaijiType);
                }

                Close();
                Leader.Action = GActions.Stand;
            }
        }
    }
	
    public CaijiTypes GetCurType()
    {
        return CaijiType;
    }

    public bool IsCaiJiFinish
    {
        get { return isCaiJiFinish; }
    }

    /// <summary>
    /// Only ByLife and ByTime targets found in NPC config get ClickNPC with argument 1. Every other
    /// type, and any non-NPC target, sends nothing.
    /// </summary>
    private void RequestCaiJi(CaijiTypes caiType)
    {
        switch (caiType)
        {
            case CaijiTypes.ByLife:
                if (isNpc)
                {
                    PlayZone.GetInstance().ClickNPC(caiJiRoleId, 1);
                }
                break;
            case CaijiTypes.ByTime:
                if (isNpc)
                {
                    PlayZone.GetInstance().ClickNPC(caiJiRoleId, 1);
                }
                break;
        }
    }

    public void StartCaiJi(int roleID, long millisecond, int targetId, int targetTypeId, CaijiTypes type = CaijiTypes.ByLife)
    {
        // A repeated call is logged and ignored, leaving the running bar and its target untouched.
        if (isCaiJi)
        {
            MUDebug.LogError("他妈的  又进采集了。。。");
            return;
        }
        isCaiJi = true;
        isCaiJiFinish = false;

        Leader = PlayZone.GetInstance().scene.Leader;
		
        caiJiRoleId = targetId;
        this.targetTypeId = targetTypeId;

        m_Foreground.fillAmount = 0;
        ElapsedNumTicks = 0;

        CaijiType = type;
        isNpc = false;

        if (CaijiType != CaijiTypes.Plant)
        {

            NPCInfoVO npcInfo = ConfigVO<NPCInfoVO>.Instance.GetData(targetTypeId);
            if (npcInfo != null)
            {
                isNpc = true;

                // The NPC GatherCondition is comma separated and needs at least five fields. Field
                // 4 is the label, and an eighth field, if present, is the delay. With fewer than
                // eight fields, DelayTime keeps its current value.
                string[] collectCondition = npcInfo.GatherCondition.Split(',');
                m_Name.text = collectCondition[4];

                if (collectCondition.Length >= 8)
                {
                    DelayTime = float.Parse(collectCondition[7]);
                }
            }
            else
            {
                DelayTime = 0;
                m_Name.text = Localization.Get("STR_ZHENGZAICAIJI1088");
            }

            MonsterVO m = ConfigVO<MonsterVO>.Instance.GetData(targetTypeId);

            // Monster config is used only when no NPC entry matched. Its label is field 3, taken
            // only when there are more than three fields.
            if (!isNpc)
            {
                if (m != null)
                {
                    string[] b = m.GatherCondition.Split(',');

                    if (b != null && b.Length > 3)
                    {
                        m_Name.text = b[3];
                    }
                }
                else
                {
                    DelayTime = 0;
                    m_Name.text = Localization.Get("STR_ZHENGZAICAIJI1088");
                }
            }
		
        }
        // Default background; XunBao and Plant replace both it and the label in the switch below.
        m_Background.spriteName = "CaiJiDi";

        // TotalTicks is the duration scaled by 500 per second for ByLife and by 1000 for the other
        // types. It is floored at 1, so the fill division never divides by zero. Example: 3000 ms
        // gives 1500 for ByLife and 3000 otherwise, and 0 ms gives 1.
        float seconds = (float)((double)millisecond / (double)1000);
        switch (type)
        {
            case CaijiTypes.ByLife:
                TotalTicks = System.Math.Max(1, seconds * 500);
                break;
            case CaijiTypes.XunBao:
                m_Name.text = Localization.Get("STR_ZHENGZAIWABAO5147");
                m_Background.spriteName = "JD_BaoTu";
                TotalTicks = System.Math.Max(1, seconds * 1000);
                break;
            case CaijiTypes.Plant:
                m_Name.text = Localization.Get("STR_ZHENGZAIZHONGZHI303");
                m_Background.spriteName = "JD_BaoTu";
                TotalTicks = System.Math.Max(1, seconds * 1000);
                break;
            default:
                TotalTicks = System.Math.Max(1, seconds * 1000);
                break;
        }
        // Starting the clock here makes the first Update measure only the time since StartCaiJi,
        // not the time since an earlier gathering.
        LastTicks = Global.GetCorrectLocalTime();
    }
}
