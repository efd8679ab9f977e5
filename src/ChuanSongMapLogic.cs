/*
 * Shows a teleport progress bar that fills over a configured time and then runs a callback,
 * cancelling if the player moves the joystick or dies. Callers use the static StartChuanSong,
 * which may first ask the player to leave a team. ChuanSong then creates or reuses the single
 * instance held in GameUIFrameLogic.chuanSongLogic, opens it, and calls ShowMapChuanSongTip to
 * record the start time, callback and target map. Update calls UpdateMapChuanSongTip each frame,
 * which compares elapsed time with ChuanTime. The static curMapCode holds the pending target so
 * repeat requests can be detected, and it returns to -1 on reset.
 */
using UnityEngine;
using Server.Data;
using AldaRix.GameFramework;
using AldaRix.UIEngine;
using System;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;
/// <summary>
/// 传送进度显示
/// </summary>
public class ChuanSongMapLogic : SelroRel
{
    private const string forground = "forground";
    private const string ChuanSongMap = "ChuanSongMap";
    private const string tip = "tip";

    private UISprite m_forground;
    private GameObject m_ChuanSongMap;
    private UILabel m_tip;

    private float curTime = 0;
    /// <summary>
    /// Default of 5 seconds, replaced by the MapTransfer system parameter when LoadStaticInfo finds
    /// one.
    /// </summary>
    private float ChuanTime = 5;//传送5秒

    /// <summary>
    /// Static, so HasEnterMap and ChuanSong can read it without an instance; -1 means no pending
    /// target.
    /// </summary>
    public static int curMapCode = -1;
    private Action mapBack;
    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindow_ChuanSongMapTip;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_MsgBox;
    }
    public override void Open()
    {
        if (isOpen())
        {
            Close();
        }
        LoadStaticInfo();
        base.Open();

        LoadUIByPath(UIConst.UI_CHUANGSONGMAP_PATH);
        OpenForm();
        // Raises the depth assigned during opening by 10.
        WindowDepth = WindowDepth + 10;
    }

    private void LoadStaticInfo()
    {
        string time = ConfigSystemParam.GetSystemParamByName("MapTransfer", true);
        if (!string.IsNullOrEmpty(time))
            ChuanTime = float.Parse(time);
    }

    protected override void InitializeComponent(bool bSuccess)
    {

        base.InitializeComponent(bSuccess);
        GetComponent();
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
    }
    public override void Close()
    {
        ResetMapChunSong();
        base.Close();
        // Clearing the shared reference makes the next ChuanSong call create a fresh instance.
        AldaRix.GameEngine.GameUIFrameLogic.GetInstance().chuanSongLogic = null;
    }
    private void GetComponent()
    {
        m_forground = GetSprite(forground);
        m_ChuanSongMap = GetGameObject(ChuanSongMap);
        m_tip = GetLabel(tip);
    }
    /// <summary>
    /// 显示传送提示
    /// </summary>
    /// <param name="callback"></param>
    /// <param name="mapCode">传送地图,-1为当前地图（不为-1时，会显示传送地图Name)</param>
    public void ShowMapChuanSongTip(Action callback, int mapCode = -1)
    {
        // Outside an InitScene-class map or a KuaFu map this returns before the bar is activated.
        // UpdateMapChuanSongTip then does nothing and the callback is never run.
        if (AldaRix.GameEngine.Logic.Global.GetMapSceneUIClass() != SceneUIClasses.InitScene
            && !AldaRix.GameEngine.Logic.Global.isKuaFuMap())  //只能在非战斗地图传送
        {
            return;
        }
        mapBack = callback;
        // Elapsed time in UpdateMapChuanSongTip is measured from this Time.time value.
        curTime = Time.time;
        if (m_forground != null)
        {
            m_forground.fillAmount = 0;
        }
        if (m_ChuanSongMap != null)
        {
            m_ChuanSongMap.SetActive(true);
        }
        m_tip.text = string.Empty;
        curMapCode = mapCode;
        if (mapCode >= 0)
        {
            SettingMapVO mapData = ConfigVO<SettingMapVO>.Instance.GetData(mapCode);
            if (mapData != null)
            {
                m_tip.text = string.Format(Localization.Get("STR_ZHENGZAIQIANWANG6416"), mapData.Name);
            }
        }

    }
    private void ResetMapChunSong()
    {
        curTime = 0;
        if (m_forground != null)
        {
            m_forground.fillAmount = 0;
        }
        if (m_ChuanSongMap != null)
        {
            m_ChuanSongMap.SetActive(false);
        }
        mapBack = null;
        curMapCode = -1;
    }
    private void UpdateMapChuanSongTip()
    {
        // The bar is active only after ShowMapChuanSongTip, so no timing happens before a teleport
        // starts.
        if (m_ChuanSongMap == null || !m_ChuanSongMap.activeSelf) //传送显示计时框为激活状态才走后面逻辑
        {
            return;
        }
        // A reset timer (curTime 0) or a dead role cancels the teleport.
        if (IsInterppt())
        {
            CloseChuanSong();
            curMapCode = -1;
            return;
        }
        //摇杆移动，传送取消
        JoystickLogic joyLogic = GameUIFrameLogic.GetInstance().m_JoystickLogic;
        if (joyLogic != null && joyLogic.isOpen())
        {
            Vector2 vinput = Vector2.zero;
            joyLogic.GetInputDirection(out vinput);
            if (vinput != Vector2.zero)
            {
                CloseChuanSong();
                curMapCode = -1;
                return;
            }
        }
        //倒计时结束前玩家没有发生中断性操作   视为可以传送
        float curTime = Time.time;
        float passTime = curTime - this.curTime;
        // With ChuanTime 5 and 2 seconds elapsed, the fill is 0.4. At 5 seconds the fill is 1 and
        // the callback runs.
        if (passTime >= ChuanTime)
        {
            if (m_forground != null)
            {
                m_forground.fillAmount = 1;
            }
            if (mapBack != null)
            {
                // The callback runs before the close, so curMapCode still holds the target while
                // it executes.
                mapBack();
            }
            CloseChuanSong();       //如果是从这里传送的关闭后需要重置计时
            ResetMapChunSong();
        }
        else
        {
            if (m_forground != null)
            {
                m_forground.fillAmount = passTime / ChuanTime;
            }
        }
    }
    /// <summary>
    /// 是否中断
    /// </summary>
    /// <returns></returns>
    private bool IsInterppt()
    {
        //玩家死亡   中断
        if (curTime <= 0)   //未开始
        {
            return true;
        }
        if (Global.Data.roleData != null && Global.Data.roleData.NewLifeV <= 0)
        {
            return true;
        }
        return false;
    }
    public override void Update(float deltaTime)
    {
        UpdateMapChuanSongTip();
    }

    /// <summary>
    /// 开始传送地图
    /// </summary>
    /// <param name="mapCode"></param>
    public static bool StartChuanSong(Action callBack, int mapCode = -1)
    {
        // The team check applies only to a real target map. When the player is in a copy team, a
        // dialog asks them to leave. Confirming leaves the team and teleports, and if ChuanSong
        // refuses, the callback is run directly. The method returns true at once while the dialog
        // is still open.
        if (mapCode >= 0 && AldaRix.GameEngine.Logic.Global.NeedLeavelTeam(mapCode))
        {
            bool bInTeam = TeamUIManager.IsPlayerInCopyTeam(AldaRix.GameEngine.Logic.Global.Data.roleData.RoleID);
            if (bInTeam)//在队伍中请求离队
            {
                TMUITool.MessageBox(Localization.Get("STR_DANGQIANWEIZUDUIZHUANG1948"), delegate(GameObject e) {
                    TeamUIManager.RequestLeaveTeam(false);
                    if (!ChuanSong(callBack, mapCode) && callBack != null)
                    {
                        callBack();
                    }
                }, null, null, Localization.Get("STR_TUIDUIBINGJINRU1949"), Localization.Get("STR_Common_Cancel"));
                return true;
            }
        }
        return ChuanSong(callBack, mapCode);
    }

    private static bool ChuanSong(Action callBack, int mapCode = -1)
    {
        // Teleporting to the map the role is already on is refused.
        if (mapCode >= 0 && AldaRix.GameEngine.Logic.Global.Data.roleData.MapCode == mapCode )
        {
            return false;
        }
        //不能在副本传送
        if (AldaRix.GameEngine.Logic.Global.GetMapSceneUIClass(mapCode) == SceneUIClasses.BaBieTa
            || AldaRix.GameEngine.Logic.Global.GetMapSceneUIClass(mapCode) == SceneUIClasses.ElementPracticeMap)
        {
            return false;
        }
        if (AldaRix.GameEngine.Logic.Global.GetMapSceneUIClass() != SceneUIClasses.InitScene
            && !AldaRix.GameEngine.Logic.Global.isKuaFuMap())
        {
            return false;
        }
        // The instance is created lazily and kept in GameUIFrameLogic until Close clears it.
        if (GameUIFrameLogic.GetInstance().chuanSongLogic == null)
            GameUIFrameLogic.GetInstance().chuanSongLogic = new ChuanSongMapLogic();  
        if (!GameUIFrameLogic.GetInstance().chuanSongLogic.isOpen())
        {
            GameUIFrameLogic.GetInstance().chuanSongLogic.Open();
            GameUIFrameLogic.GetInstance().CloseOtherUI(GameUIFrameLogic.GetInstance().chuanSongLogic.UIWindowLevel());
        }
        //停止自动寻路
        if (null != PlayZone.GetInstance().autoFindRoad)
            PlayZone.GetInstance().autoFindRoad.gameObject.SetActive(false);

        if (AldaRix.GameEngine.Logic.Global.Data.AutoRoadItemsList != null)
        {
            AldaRix.GameEngine.Logic.Global.Data.AutoRoadItemsList = null;
        }
        StoryBoard.RemoveStoryBoard(AldaRix.GameEngine.Logic.Global.Data.roleData.RoleID);//清空待机自动传送
        
        if (GameUIFrameLogic.GetInstance().chuanSongLogic.isOpen())
        {
            // A repeat request for the pending target returns false without restarting the timer.
            // Auto pathing and the queued storyboard have already been cleared by this point.
            if (mapCode >= 0 && mapCode == curMapCode)
            {
                return false;
            }
            MUDebug.LogError("tomapcode:" + mapCode);
            GameUIFrameLogic.GetInstance().chuanSongLogic.ShowMapChuanSongTip(callBack, mapCode);
        }
        // True means the teleport was started.
        return true;	//能传送
    }
    public static void CloseChuanSong()
    {
        ChuanSongMapLogic logic = GameUIFrameLogic.GetInstance().chuanSongLogic;
        if (logic != null && logic.isOpen())
        {
            logic.Close();
            logic.mapBack = null;       //避免了缓存当前地图回调的bug   现在是一个最保险的处理方式
        }
    }
    /// <summary>
    /// Returns true only while the bar is open and its pending target equals mapCode.
    /// </summary>
    public static bool HasEnterMap(int mapCode)
    {
        if (GameUIFrameLogic.GetInstance().chuanSongLogic != null && GameUIFrameLogic.GetInstance().chuanSongLogic.isOpen())
        {
            int curCode = ChuanSongMapLogic.curMapCode;
            if (curCode >= 0 && curCode == mapCode)
            {
                return true;
            }
        }
        return false;
    }

}
