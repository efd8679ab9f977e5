/*
 * Drives one entry of the VIP FuBen list as a Unity component. The window fills its public fields,
 * then calls InitData. InitData renders the labels, button states, red point, preview image and
 * one reward icon per id in rewardGoods, and stores a callback that a click on the entry invokes.
 * Start wires the SaoDang and enter buttons to server requests and the entry's own click to that
 * callback. ShowInfoMsg plays the detail panel's TweenScale forward or back and flips currState.
 * Enter and SaoDang results come back through the two Notify methods, which query the entry's info
 * again and show a message for negative codes.
 */
using UnityEngine;
using AldaRix.Common;
using AldaRix.GameEngine.Logic;
using System;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework;
using AldaRix.GameFramework.Logic;
using AldaRix;

public class VIPFuBenItemLogic : MonoBehaviour
{
    /// <summary>
    /// ShowInfoMsg reads a TweenScale from this object.
    /// </summary>
    public GameObject FuBenInfoObj;
    public UILabel kaiQiTiaoJianValue;
    public UILabel SaoDangYaoqiuValue;
    public UILabel ZuiKuaiTongGuanValue;
    public UILabel ZuiKuaiTongGuanTimeValue;
    public UILabel MySpeedValue;
    public UILabel MySpeedTimeValue;
    public UIGrid RewardGrid;
    public TMButton SaoDangBtn;
    public TMButton EnterBtn;
    public UIToggle ChooseToggle;
    public GameObject OpenTiaoJianObj;
    public UILabel CopyName;
    public UILabel CopyOpenLabel;


    /// <summary>
    /// Null until InitData runs; until then a click on the entry does nothing.
    /// </summary>
    ClickVipFuBenItem callBack;
    /// <summary>
    /// True while the detail panel is expanded; only ShowInfoMsg changes it, and the window reads
    /// it to pick the scroll offset.
    /// </summary>
    public bool currState = false;
    /// <summary>
    /// 1-based list position set by the window; it selects the scroll target.
    /// </summary>
    public int index;
    public int copyID;

    [HideInInspector]
    public string kaiQiTiaoJian;
    [HideInInspector]
    public string SaoDangYaoqiu;
    [HideInInspector]
    public string MySpeed;
    /// <summary>
    /// -1 means no record; InitData then disables SaoDang and shows the None text.
    /// </summary>
    [HideInInspector]
    public int MySpeedTime;
    [HideInInspector]
    public string rewardGoods;
    [HideInInspector]
    public string TopName;
    [HideInInspector]
    public int TopTime;
    [HideInInspector]
    public int EnterNum;
    [HideInInspector]
    public int MaxEnterNum;
    [HideInInspector]
    public int FinishNum;
    [HideInInspector]
    public bool bIsOpen;
    /// <summary>
    /// Upper limit for MySpeedTime in the SaoDang click check.
    /// </summary>
    [HideInInspector]
    public int minSaoDangTime;
    [HideInInspector]
    public int MapCode;
    [HideInInspector]
    public int EnterGoods;
    [HideInInspector]
    public string ItemName;
    [HideInInspector]
    public int OpenVipNum;
    [HideInInspector]
    public string SprName;
    public GameObject redPoint;
    // Use this for initialization
    void Start()
    {
        if (SaoDangBtn != null)
        {
            SaoDangBtn.MouseLeftButtonUp = delegate(GameObject s)
            {
               
                // The request is refused only when MySpeedTime is strictly greater. With
                // minSaoDangTime 300, a value of 300 sends the request and 301 shows the message.
                // The toggle is sent as 1 or 0.
                if (MySpeedTime > minSaoDangTime)
                {
                    GGameInfocs.AddGameInfoMessage(GameInfoTypeIndexes.Error, ShowGameInfoTypes.ErrAndBox, TMUITool.GetStringByLocalization("STR_SAODANG_TIAOJIAN_INFO"), 0, -1, -1, 0, 10000);
                }
                else
                {
                    GameInstance.Game.SpriteSaoDangFuBen(MapCode, copyID, (ChooseToggle.value ? 1 : 0), 1);
                }
            
            };
           
        }

        if (EnterBtn != null)
        {
            EnterBtn.MouseLeftButtonUp = delegate(GameObject s)
            {
                GameInstance.Game.SpriteEnterFuBen(copyID, true);
            };
        }

        // A click on the entry itself calls the window's handler through OpenCurrFubenInfo.
        UIEventListener.Get(gameObject).onClick = OpenCurrFubenInfo;
    }
    

    void OpenCurrFubenInfo(GameObject obj)
    {
        if (callBack != null)
            callBack(this);
    }


    public void InitData(ClickVipFuBenItem back)
    {
        callBack = back;
        // Entry is disabled when the entry is locked or all entries are used; with MaxEnterNum 2
        // and EnterNum 2 the button is disabled.
        if (AldaRix.GameEngine.Logic.Global.Data.roleData.VIPLevel < OpenVipNum || EnterNum >= MaxEnterNum)
        {
            EnterBtn.isEnabled = false;
        }

        // Shown only when the entry is unlocked and entries remain.
        redPoint.SetActive(AldaRix.GameEngine.Logic.Global.Data.roleData.VIPLevel >= OpenVipNum && EnterNum < MaxEnterNum);

        if (AldaRix.GameEngine.Logic.Global.Data.roleData.VIPLevel >= OpenVipNum)
        {
            // The lock label's parent is hidden once the VIP level meets OpenVipNum.
            CopyOpenLabel.gameObject.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            CopyOpenLabel.gameObject.transform.parent.gameObject.SetActive(true);
        }

        // SaoDang needs a recorded time, entries left and an unlocked entry.
        if (MySpeedTime == -1 || EnterNum >= MaxEnterNum || AldaRix.GameEngine.Logic.Global.Data.roleData.VIPLevel < OpenVipNum)
        {
            SaoDangBtn.isEnabled = false;
        }
        if (CopyName != null)
        {
            CopyName.text = this.ItemName;
        }
        if (this.CopyOpenLabel != null)
        {
            this.CopyOpenLabel.text = string.Format(TMUITool.GetStringByLocalization("STR_VIPFUBEN_OPENLEVEL"), OpenVipNum);
        }
        if (kaiQiTiaoJianValue != null)
        {
            this.kaiQiTiaoJianValue.text = this.kaiQiTiaoJian;
        }
        if (SaoDangYaoqiuValue != null)
        {
            this.SaoDangYaoqiuValue.text = this.SaoDangYaoqiu;
        }
        if (ZuiKuaiTongGuanValue != null)
        {
            if (this.TopName.Equals(string.Empty))
            {
                this.ZuiKuaiTongGuanValue.text = TMUITool.GetStringByLocalization("STR_Common_None");
            }
            else
            {
                this.ZuiKuaiTongGuanValue.text = this.TopName;
            }
        }
        if (ZuiKuaiTongGuanTimeValue != null)
        {
            if (this.TopTime.Equals(string.Empty) || this.TopTime == -1)
            {
                this.ZuiKuaiTongGuanTimeValue.text = TMUITool.GetStringByLocalization("STR_Common_None");
            }
            else
            {
                this.ZuiKuaiTongGuanTimeValue.text = string.Format(TMUITool.GetStringByLocalization("STR_VIPFUBEN_TIME"), TopTime);
            }
        }
        if (MySpeedValue != null)
        {
            // A non-empty MySpeed shows the role's own name, not MySpeed itself.
            if (this.MySpeed.Equals(string.Empty))
            {
                this.MySpeedValue.text = TMUITool.GetStringByLocalization("STR_Common_None");
            }
            else
            {
                this.MySpeedValue.text = AldaRix.GameEngine.Logic.Global.Data.roleData.RoleName;
            }
        }
        if (MySpeedTimeValue != null)
        {
            if (this.MySpeedTime == -1)
            {
                this.MySpeedTimeValue.text = TMUITool.GetStringByLocalization("STR_Common_None");
            }
            else
            {
                this.MySpeedTimeValue.text = string.Format(TMUITool.GetStringByLocalization("STR_VIPFUBEN_TIME"), MySpeedTime);
            }
        }
        if (SprName != null)
        {
            // ShowNetImage and UITexture must both be on this GameObject.
            gameObject.GetComponent<ShowNetImage>().URL = SprName;
            gameObject.GetComponent<UITexture>().MakePixelPerfect();
        }
        // Each '|'-separated part goes through int.Parse, which throws on an empty or non-numeric
        // part; "101|205" adds two icons.
        string[] goodsList = this.rewardGoods.Split('|');
        for (int i = 0; i < goodsList.Length; i++)
        {
            AddGoodsObj(int.Parse(goodsList[i]), 1, true);
        }


    }

    /// <summary>
    /// The icon's GoodsData holds only the id, so its tip is built from the id alone. RewardGrid
    /// repositions after each icon is added.
    /// </summary>
    public void AddGoodsObj(int goodId, int num, bool bind)
    {
        GoodsIcon item = GoodIconManager.GetGoodsIcon();
        item.SetPartent(this.RewardGrid.transform);
        
        Server.Data.GoodsData gd = new Server.Data.GoodsData();
        gd.GoodsID = goodId;
        item.goodsData = gd;
        item.OnMouseButtonUp = delegate(GameObject s)
        {
            TMTools.ShowTip(item, TipTypes.GoodsText, GoodsOwnerTypes.OtherRole, gd, true, null, true, true);
        };
        RewardGrid.Reposition();
    }


    public void ShowInfoMsg(bool state)
    {
        // A call that matches the current state does nothing, so the tween is not replayed.
        if (state == this.currState)
        {
            return;
        }
        if (state)
        {
            // The tween is enabled before it plays in either direction.
            FuBenInfoObj.GetComponent<TweenScale>().enabled = true;
            FuBenInfoObj.GetComponent<TweenScale>().PlayForward();   
        }
        else
        {
            FuBenInfoObj.GetComponent<TweenScale>().enabled = true;
            FuBenInfoObj.GetComponent<TweenScale>().PlayReverse();
            
        }
        this.currState = !currState;
    }


    //进入副本的回调函数
    public void NotifyEnterCopyMapCmdResult(int roleID, int retCode)
    {
        // The waiting indicator is hidden for every result; the SaoDang handler below does not do
        // this.
        Super.HideNetWaiting();
        string name = string.Empty;
        if (null != this)
        {
            name = this.ItemName;
            // The info query is sent for every result, success or failure, so the entry refreshes
            // its counts.
            GameInstance.Game.SpriteQureyFuBenInfo(MapCode, this.copyID);
        }
        // Zero and positive codes show nothing.
        if (retCode >= 0)
        {
            return;
        }
        // -5, -50, -6 and -1111 each show their own message; any other negative code shows a
        // generic message with the code.
        if (retCode == -5)
        {
            GGameInfocs.AddGameInfoMessage(GameInfoTypeIndexes.Error, ShowGameInfoTypes.ErrAndBox, string.Format(TMUITool.GetStringByLocalization("STR_COPYENTER_LEVEL"),name), 0, -1, -1, 0, 10000);
        }
        else if (retCode == -50)
        {
            GGameInfocs.AddGameInfoMessage(GameInfoTypeIndexes.Error, ShowGameInfoTypes.ErrAndBox, string.Format(TMUITool.GetStringByLocalization("STR_COPYENTER_ZHUANSHENGLEVEL"),name), 0, -1, -1, 0, 10000);
        }
        else if (retCode == -6)
        {
            GGameInfocs.AddGameInfoMessage(GameInfoTypeIndexes.Error, ShowGameInfoTypes.ErrAndBox, string.Format(TMUITool.GetStringByLocalization("STR_ENTER_COPY_NUM"), name), 0, -1, -1, 0, 10000);
        }
        else if (retCode == -1111)
            GGameInfocs.AddGameInfoMessage(GameInfoTypeIndexes.Error, ShowGameInfoTypes.ErrAndBox, TMUITool.GetStringByLocalization("STR_WAITY_ENTER_COPY"), 0, -1, -1, 0, 10000);
        else
        {
            GGameInfocs.AddGameInfoMessage(GameInfoTypeIndexes.Error, ShowGameInfoTypes.ErrAndBox, string.Format(TMUITool.GetStringByLocalization("STR_ENTER_COPY_ERROR"), retCode), 0, -1, -1, 0, 10000);
        }

    }

    //扫荡副本的回调函数
    public void NotifySaoDangFuBenCmdResult(int roleID, int retCode)
    {
        string name = string.Empty;
        if (null != this)
        {
            name = this.ItemName;
            // The query is sent again before checking the code, as in the entry handler.
            GameInstance.Game.SpriteQureyFuBenInfo(MapCode, this.copyID);
        }
        if (retCode >= 0)
        {
            return;
        }
        // -1 and -2 show messages with the entry name, -4 shows nothing, -1111 has its own
        // message, and other negative codes show the generic message with the code.
        if (retCode == -1)
        {
            GGameInfocs.AddGameInfoMessage(GameInfoTypeIndexes.Error, ShowGameInfoTypes.ErrAndBox, string.Format(TMUITool.GetStringByLocalization("STR_SAODANG_TIME_YAOQIU"),name), 0, -1, -1, 0, 10000);

        }
        else if (retCode == -2)
        {
            GGameInfocs.AddGameInfoMessage(GameInfoTypeIndexes.Error, ShowGameInfoTypes.ErrAndBox, string.Format(TMUITool.GetStringByLocalization("STR_ENTER_COPY_COUNT_SAODANG"),name), 0, -1, -1, 0, 10000);
        }
        else if (retCode == -4)
        {
        }
        else if (retCode == -1111)
            GGameInfocs.AddGameInfoMessage(GameInfoTypeIndexes.Error, ShowGameInfoTypes.ErrAndBox, TMUITool.GetStringByLocalization("STR_WAITY_ENTER_COPY"), 0, -1, -1, 0, 10000);
        else
        {
            GGameInfocs.AddGameInfoMessage(GameInfoTypeIndexes.Error, ShowGameInfoTypes.ErrAndBox, string.Format(TMUITool.GetStringByLocalization("STR_ENTER_COPY_ERROR"), retCode), 0, -1, -1, 0, 10000);
        }
    }
}
