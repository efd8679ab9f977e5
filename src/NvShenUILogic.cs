/*
 * Runs the prayer window, which has three reward kinds: ZhiHui, CaiFu and MoFa. Each kind shows a
 * reward amount taken from config, a free or paid button state, and a countdown until it is free
 * again. Open reads config and the role level. InitializeComponent fetches the controls and asks
 * the server for the current timers, which arrive through HandleBlessFlush and are stored in
 * flushData. OnUILoadFinish draws the static parts and starts a one-second tick that recomputes
 * every countdown and button state from those timers. A click sends a praise request. The server's
 * answer goes to HandleGoddessParise, which updates that kind's timer and opens the result panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.Logic;
using AldaRix;
using AldaRix.GameFramework.Logic;
using AldaRix.Common;
using AldaRix.UIEngine;

public class NvShenUILogic : SelroRel
{
    /// <summary>
    /// 注册网络通信处理函数: the answer to a prayer (type:count:baoji:free:time) reach the window while it is
    /// open.
    /// </summary>
    protected override void RegisterSocketEvent()
    {
        base.RegisterSocketEvent();
        // The first four fields go through SafeConvertToInt32, and the fourth becomes a bool by
        // comparing it to 1. The fifth field is parsed with Convert.ToInt64, which throws on text
        // that is not a number.
        RegisterObserver((int)TCPGameServerCmd.CMD_NVSHEN_PRAIS_BLESS_REQUEST, e => HandleGoddessParise(Global.SafeConvertToInt32(e.fields[0]), Global.SafeConvertToInt32(e.fields[1]), Global.SafeConvertToInt32(e.fields[2]), Global.SafeConvertToInt32(e.fields[3]) == 1, Convert.ToInt64(e.fields[4])));
    }


    #region string
    private const string modelName = "Venus";
    //*********控件名称*************
    private const string ExpBtn = "ExpBtn";                        //经验按钮
    private const string CoinBtn = "CoinBtn";                   //铜钱按钮
    private const string MoFaBtn = "MoFaBtn";                   //魔法界晶按钮
    private const string ExpCount = "ExpCount";                    //经验
    private const string CoinCount = "CoinCount";                   //铜钱
    private const string MoFaCount = "MoFaCount";                 //魔法界晶
    private const string ExpBtnTip = "ExpBtnTip";                  //经验按钮提示
    private const string CoinBtnTip = "CoinBtnTip";                 //铜钱按钮提示
    private const string MoFaBtnTip = "MoFaBtnTip";                //魔法界晶按钮提示
    private const string ExpTimeCount = "ExpTimeCount";                //经验时间
    private const string CoinTimeCount = "CoinTimeCount";                //铜钱时间
    private const string MoFaTimeCount = "MoFaTimeCount";                //魔法界晶时间
    private const string ExpSprite = "ExpSprite";
    private const string CoinSprite = "CoinSprite";
    private const string MoFaSprite = "MoFaSprite";
    private const string back = "back";
    private const string Center = "Center";
    private const string RewardTypeSprte = "RewardTypeSprte";
    private const string RewardCount = "RewardCount";
    private const string Confirm = "Confirm";
    private const string Role3DModal = "Role3DModal";
    private const string ExpHongDian = "ExpHongDian";
    private const string CoinHongDian = "CoinHongDian";
    private const string MoFaHongDian = "MoFaHongDian";
    //背景图片
    private const string backURL = "NetImages/GameRes/MU2Images/NvShenUI/Nvshen_Peitu.jpg";

    //图标
    private const string ZhiHuiImage = "exp";
    private const string CaiFuImage = "Gold";
    private const string MoFaImage = "Mofajiejing";
    #endregion

    #region 字段
    //**********控件变量*************
    private TMButton m_ExpBtn = null;      //经验按钮
    private TMButton m_CoinBtn = null;              //铜钱按钮
    private TMButton m_MoFaBtn = null;            //魔法界晶按钮
    private UILabel m_ExpCount = null;             //经验
    private UILabel m_CoinCount = null;						//铜钱
    private UILabel m_MoFaCount = null;                      //魔法界晶
    private UILabel m_ExpBtnTip = null;                //经验按钮提示
    private UILabel m_CoinBtnTip = null;                 //铜钱按钮提示
    private UILabel m_MoFaBtnTip = null;               //魔法界晶按钮提示
    private UILabel m_ExpTimeCount = null;                //经验时间
    private UILabel m_CoinTimeCount = null;                    //铜钱时间
    private UILabel m_MoFaTimeCount = null;
    private GameObject m_ExpSprite = null;
    private GameObject m_CoinSprite = null;
    private GameObject m_MoFaSprite = null;
    private ShowNetImage backImage = null;
    private Modal3DShow RoleModal = null;
    private GameObject m_Center = null;
    private UISprite m_RewardTypeSprite = null;
    private UILabel m_RewardCount = null;
    private TMButton m_Confirm = null;
    private GameObject m_ExpHongDian = null;
    private GameObject m_CoinHongDian = null;
    private GameObject m_MoFaHongDian = null;
    /// <summary>
    /// nvShenType and addCount keep the last result so that ShowEndUI can draw it later from a
    /// coroutine. A nvShenType of 0 means no result has arrived yet.
    /// </summary>
    private int nvShenType = 0;
    private int addCount = 0;
    private DictionaryView<int, BlissVO> staticBlissDir = null;
    private DictionaryView<int, BlissRewardVO> staticBlissRewardDir = null;
    /// <summary>
    /// Keyed by the BlissType value. It stays null until the first HandleBlessFlush and is set back
    /// to null by Reset on close.
    /// </summary>
    private DictionaryView<int, NvShenUILogic.BlessFlushData> flushData = null;
    private int roleLevel = 0;
    #endregion

    #region 枚举
    /// <summary>
    /// The values 1 to 3 are the keys into staticBlissDir and flushData, and they are also the type
    /// sent in SendRequestPraise.
    /// </summary>
    public enum BlissType
    {
        ZhiHui = 1,
        CaiFu = 2,
        MoFa = 3
    }
    #endregion

    #region 方法

    #region 重写方法
    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_NvShen;
    }
    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    public override void Open()
    {
        m_bIsFullScreenUI = true;
        if (isOpen())
        {
            Close();
        }
        base.Open();
        LoadUIByPath(UIConst.UI_NvShenCiFu_PATH);
        LoadStaticInfo();
        OpenForm();
    }

    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);
        GetComponent();
        RequestNvShenInfo();
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        RefreshStaticUI();

        StartCoroutine(TickProc(), "NvShenUILogic.TickProc", false);
    }
    public override void Close()
    {
        Reset();
        base.Close();
    }
    #endregion

    #region 照ui逻辑思路抽离出来的方法

    /// <summary>
    /// The role level is read once per Open, so the reward amounts drawn by RefreshStaticUI use the
    /// level the role had when the window opened.
    /// </summary>
    private void LoadStaticInfo()
    {
        staticBlissDir = ConfigVO<BlissVO>.Instance.GetData();
        staticBlissRewardDir = ConfigVO<BlissRewardVO>.Instance.GetData();
        roleLevel = Global.Data.roleData.Level;
    }

    /// <summary>
    /// RoleModal is read from the Role3DModal object without a null check, so that object must
    /// carry a Modal3DShow component.
    /// </summary>
    private void GetComponent()
    {
        m_ExpBtn = GetTMButton(ExpBtn);
        m_CoinBtn = GetTMButton(CoinBtn);
        m_MoFaBtn = GetTMButton(MoFaBtn);
        m_ExpCount = GetLabel(ExpCount);
        m_CoinCount = GetLabel(CoinCount);
        m_MoFaCount = GetLabel(MoFaCount);
        m_ExpBtnTip = GetLabel(ExpBtnTip);
        m_CoinBtnTip = GetLabel(CoinBtnTip);
        m_MoFaBtnTip = GetLabel(MoFaBtnTip);
        m_ExpTimeCount = GetLabel(ExpTimeCount);
        m_CoinTimeCount = GetLabel(CoinTimeCount);
        m_MoFaTimeCount = GetLabel(MoFaTimeCount);
        m_ExpSprite = GetGameObject(ExpSprite);
        m_CoinSprite = GetGameObject(CoinSprite);
        m_MoFaSprite = GetGameObject(MoFaSprite);
        m_Confirm = GetTMButton(Confirm);
        m_ExpBtn.MouseLeftButtonUp = OnClickExp;
        m_CoinBtn.MouseLeftButtonUp = OnClickCoin;
        m_MoFaBtn.MouseLeftButtonUp = OnClickMoFa;
        m_Confirm.MouseLeftButtonUp = OnClickConfirm;
        backImage = GetNetImage(back);
        RoleModal = GetGameObject(Role3DModal).GetComponent<Modal3DShow>();
        m_Center = GetGameObject(Center);
        m_RewardTypeSprite = GetSprite(RewardTypeSprte);
        m_RewardCount = GetLabel(RewardCount);
        RoleModal.LoadCompleteCallBack = OnLoadCompleted;
        m_ExpHongDian = GetGameObject(ExpHongDian);
        m_CoinHongDian = GetGameObject(CoinHongDian);
        m_MoFaHongDian = GetGameObject(MoFaHongDian);
    }

    /// <summary>
    /// When the 3D model finishes loading after a result has already come in, the result panel is
    /// shown after the same one-second delay that DelayShowEnd uses.
    /// </summary>
    private void OnLoadCompleted(object sender, DPSelectedItemEventArgs args)
    {
        RoleModal.Show = true;
        if (nvShenType != 0)
            StartCoroutine(DelayShowEnd(), "NvShenUILogic.DelayShowEnd", false);
    }

    /// <summary>
    /// Setting flushData to null makes every later SetTimeOver call return early. Stopping the
    /// coroutines on aTmUIPanel is what ends work that was started with StartCoroutine.
    /// </summary>
    private void Reset()
    {
        if (flushData != null)
        {
            flushData.Clear();
            flushData = null;
        }

        aTmUIPanel.StopAllCoroutines();
    }

    /// <summary>
    /// This needs the controls fetched in GetComponent, because it uses m_Center, backImage and the
    /// labels without null checks.
    /// </summary>
    private void RefreshStaticUI()
    {
        m_Center.SetActive(false);
        backImage.URL = backURL;

        BlissRewardVO vo = BlissRewardVO.GetRewardVoByLevel(roleLevel);
        if (vo != null)
        {
            // The multiplier is the second comma field of the first '|' entry in Award. For
            // example, an Award starting "x,3|" with vo.EXP 100 shows 300. A shorter or
            // non-numeric Award throws here.
            m_ExpCount.text = vo.EXP * (int.Parse(staticBlissDir[(int)NvShenUILogic.BlissType.ZhiHui].Award.Split('|')[0].Split(',')[1])) + string.Empty;
            m_CoinCount.text = vo.BangGold * (int.Parse(staticBlissDir[(int)NvShenUILogic.BlissType.CaiFu].Award.Split('|')[0].Split(',')[1])) + string.Empty;
            m_MoFaCount.text = vo.MoJing * (int.Parse(staticBlissDir[(int)NvShenUILogic.BlissType.MoFa].Award.Split('|')[0].Split(',')[1])) + string.Empty;
        }

        // The countdown labels start hidden. The first tick of TickProc shows any that still have
        // time left.
        m_CoinTimeCount.gameObject.SetActive(false);
        m_MoFaTimeCount.gameObject.SetActive(false);
        m_ExpTimeCount.gameObject.SetActive(false);
    }

    private void RequestNvShenInfo()
    {
        GameInstance.Game.SendRequestBlessFlush();
    }

    private void OnClickExp(GameObject ga)
    {
        GameInstance.Game.SendRequestPraise((int)NvShenUILogic.BlissType.ZhiHui);
    }

    private void OnClickCoin(GameObject ga)
    {
        GameInstance.Game.SendRequestPraise((int)NvShenUILogic.BlissType.CaiFu);
    }

    private void OnClickMoFa(GameObject ga)
    {
        GameInstance.Game.SendRequestPraise((int)NvShenUILogic.BlissType.MoFa);
    }

    private void OnClickConfirm(GameObject ga)
    {
        m_Center.SetActive(false);
    }

    /// <summary>
    /// In the paid state the label is formatted with the config CostZuanShi as its argument, the
    /// sprite is shown and the red dot is hidden. In the free state this is reversed, and the label
    /// is moved from x 64 to x 55.
    /// </summary>
    private void SetBtnState(NvShenUILogic.BlissType blissType, bool isFree)
    {
        switch (blissType)
        {
            case BlissType.ZhiHui:
                m_ExpBtnTip.text = !isFree ? string.Format(TMUITool.GetStringByLocalization("STR_NVSHEN_ZANMEI2"), staticBlissDir[(int)blissType].CostZuanShi) : TMUITool.GetStringByLocalization("STR_NVSHEN_ZANMEI1");
                m_ExpSprite.SetActive(!isFree);
                m_ExpHongDian.SetActive(isFree);
                m_ExpBtnTip.transform.localPosition = !isFree ? new Vector3(64, -41, 0) : new Vector3(55, -41, 0);
                break;
            case BlissType.CaiFu:
                m_CoinBtnTip.text = !isFree ? string.Format(TMUITool.GetStringByLocalization("STR_NVSHEN_ZANMEI2"), staticBlissDir[(int)blissType].CostZuanShi) : TMUITool.GetStringByLocalization("STR_NVSHEN_ZANMEI1");
                m_CoinSprite.SetActive(!isFree);
                m_CoinHongDian.SetActive(isFree);
                m_CoinBtnTip.transform.localPosition = !isFree ? new Vector3(64, -41, 0) : new Vector3(55, -41, 0);
                break;
            case BlissType.MoFa:
                m_MoFaBtnTip.text = !isFree ? string.Format(TMUITool.GetStringByLocalization("STR_NVSHEN_ZANMEI2"), staticBlissDir[(int)blissType].CostZuanShi) : TMUITool.GetStringByLocalization("STR_NVSHEN_ZANMEI1");
                m_MoFaSprite.SetActive(!isFree);
                m_MoFaHongDian.SetActive(isFree);
                m_MoFaBtnTip.transform.localPosition = !isFree ? new Vector3(64, -41, 0) : new Vector3(55, -41, 0);
                break;
        }
    }

    private void SetTimeOver(NvShenUILogic.BlissType blissType)
    {
        if (flushData == null)
        {
            return;
        }

        if (!flushData.ContainsKey((int)blissType))
            return;

        UILabel label = null;

        switch (blissType)
        {
            case BlissType.CaiFu:
                label = m_CoinTimeCount;
                break;
            case BlissType.MoFa:
                label = m_MoFaTimeCount;
                break;
            case BlissType.ZhiHui:
                label = m_ExpTimeCount;
                break;
        }

        long currentTime = Global.GetCorrectLocalTime();
        // The arithmetic treats CountDown as seconds and timeCount and the current time as
        // milliseconds. For example, with CountDown 600 and timeCount 120000 ms ago, the result is
        // (600000 - 120000) / 1000 = 480 s. Integer division truncates, so 999 ms left gives 0 and
        // the kind already counts as free.
        long time = (staticBlissDir[(int)blissType].CountDown * 1000 + flushData[(int)blissType].timeCount - currentTime) / 1000;

        string s = string.Empty;

        // Once the time runs out, the label is hidden and the button switches to free. On every
        // tick the state is recomputed from the timestamps, so it does not depend on freeCount.
        if (time <= 0)
        {
            if (label.isActiveAndEnabled)
            {
                label.gameObject.SetActive(false);
            }

            SetBtnState(blissType, true);

            return;
        }
        else if (time < 3600)
        {
            s = UIHelper.FormatSecsMS(time, "00:00");
        }
        else
        {
            s = UIHelper.FormatSecs2(time, "01:00:00");
        }

        SetBtnState(blissType, false);

        label.text = string.Format(TMUITool.GetStringByLocalization("STR_NVSHEN_FREE"), s);
        label.gameObject.SetActive(time > 0);
    }

    private void RefreshEndUI(int nvShenType, int addCount, int isBaoji)
    {
        this.nvShenType = nvShenType;
        this.addCount = addCount;

        // A value of 1 or 2 shows the result after a one-second delay, and a value of 0 or below
        // shows it at once. Any other positive value shows nothing here.
        if (isBaoji > 0)
        {//zhi
            if (isBaoji == (int)NvShenUILogic.BlissType.ZhiHui)
            {
                PlayBaoJiEffect();
            }//cai
            else if (isBaoji == (int)NvShenUILogic.BlissType.CaiFu)
            {
                PlayBaoJiEffect();
            }
        }
        else
        { //不暴击
            ShowEndUI();
        }
    }

    private void PlayBaoJiEffect(int index = 0)
    {
        StartCoroutine(DelayShowEnd(), "NvShenUILogic.DelayShowEnd", false);
    }

    /// <summary>
    /// A type that is not 1, 2 or 3 leaves the sprite name empty. MakePixelPerfect then resizes the
    /// sprite to the native size of whichever sprite was chosen.
    /// </summary>
    private void ShowEndUI()
    {
        m_Center.SetActive(true);
        string name = string.Empty;
        if (nvShenType == (int)NvShenUILogic.BlissType.ZhiHui)
        {
            name = ZhiHuiImage;
        }
        else if (nvShenType == (int)NvShenUILogic.BlissType.CaiFu)
        {
            name = CaiFuImage;
        }
        else if (nvShenType == (int)NvShenUILogic.BlissType.MoFa)
        {
            name = MoFaImage;
        }
        m_RewardTypeSprite.spriteName = name;
        m_RewardTypeSprite.MakePixelPerfect();
        m_RewardCount.text = addCount + string.Empty;
    }

    private IEnumerator DelayShowEnd()
    {
        yield return new WaitForSeconds(1f);
        ShowEndUI();
    }

    /// <summary>
    /// The loop has no exit condition of its own. It keeps refreshing all three countdowns once per
    /// second until its coroutine is stopped.
    /// </summary>
    private IEnumerator TickProc()
    {
        while (true)
        {
            SetTimeOver(BlissType.CaiFu);
            SetTimeOver(BlissType.MoFa);
            SetTimeOver(BlissType.ZhiHui);
            yield return new WaitForSeconds(1f);
        }
    }

    private void RefreshDynamicUI()
    {
        if (flushData != null)
        {
            foreach (var pair in flushData)
            {
                // Only a freeCount of exactly 1 counts as free. Any other value shows the paid
                // state until the next tick recomputes it from the timer.
                SetBtnState((NvShenUILogic.BlissType)pair.Key, pair.Value.freeCount == 1 ? true : false);
            }
        }
    }
    #endregion

    /// <summary>
    /// msgInfo must hold at least three entries, in the order ZhiHui, CaiFu, MoFa. Each entry is
    /// "timeCount,freeCount,zuanShiCount", and malformed numbers throw in long.Parse or int.Parse.
    /// </summary>
    public void HandleBlessFlush(string[] msgInfo)
    {
        if (msgInfo != null)
        {
            string[] zhiHuiFields = msgInfo[0].Split(',');
            string[] caiFuFields = msgInfo[1].Split(',');
            string[] moFaFields = msgInfo[2].Split(',');

            if (flushData == null)
            {
                flushData = new DictionaryView<int, NvShenUILogic.BlessFlushData>();
            }
            NvShenUILogic.BlessFlushData one = new NvShenUILogic.BlessFlushData
            {
                blissType = NvShenUILogic.BlissType.ZhiHui,
                timeCount = long.Parse(zhiHuiFields[0]),
                freeCount = int.Parse(zhiHuiFields[1]),
                zuanShiCount = int.Parse(zhiHuiFields[2])
            };
            NvShenUILogic.BlessFlushData two = new NvShenUILogic.BlessFlushData
            {
                blissType = NvShenUILogic.BlissType.CaiFu,
                timeCount = long.Parse(caiFuFields[0]),
                freeCount = int.Parse(caiFuFields[1]),
                zuanShiCount = int.Parse(caiFuFields[2])
            };
            NvShenUILogic.BlessFlushData third = new NvShenUILogic.BlessFlushData
            {
                blissType = NvShenUILogic.BlissType.MoFa,
                timeCount = long.Parse(moFaFields[0]),
                freeCount = int.Parse(moFaFields[1]),
                zuanShiCount = int.Parse(moFaFields[2])
            };
            // The entries are added, not assigned by index, so flushData must not already hold
            // these keys.
            flushData.Add((int)one.blissType, one);
            flushData.Add((int)two.blissType, two);
            flushData.Add((int)third.blissType, third);

            RefreshDynamicUI();
        }
    }


    /// <summary>
    /// Storing the new timeCount restarts that kind's countdown on the next tick. The button is set
    /// to the paid state straight away, before the tick runs.
    /// </summary>
    public void HandleGoddessParise(int nvShenType, int addCount, int isBaoji, bool isFree, long timeCount)
    {
        if (flushData != null && flushData.ContainsKey((int)nvShenType))
        {
            flushData[(int)nvShenType].timeCount = timeCount;
        }

        SetBtnState((NvShenUILogic.BlissType)nvShenType, false);
        RefreshEndUI(nvShenType, addCount, isBaoji);
    }

    /// <summary>
    /// Holds the server-side timer state for one reward kind. timeCount is the millisecond base of
    /// the countdown, and a freeCount of 1 marks the kind as free.
    /// </summary>
    public class BlessFlushData
    {
        public NvShenUILogic.BlissType blissType;
        public long timeCount;
        public int freeCount;
        public int zuanShiCount;
    }
    #endregion
}
