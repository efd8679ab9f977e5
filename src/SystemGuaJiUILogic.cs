/*
 * Edits a private copy of the global auto-fight settings through one window, and writes that copy
 * back to global data when the window closes or its pick-list panel is hidden. Open loads the
 * layout. InitializeComponent looks up each control by name, then InitState attaches change
 * handlers, and InitPartSize takes the fresh copy, fills the controls from it and attaches the
 * radius handlers. All handlers write into CopyAutoFightData, which only exists after InitPartSize
 * has run. SaveSettings pulls control values into the copy, replaces Global.Data.AutoFightData
 * with it, persists the settings and sends them on. The static NotifyResult, CollectItems and
 * LoadAllEquip read the saved global settings, not the copy, to pick bag equipment for a
 * quick-sale request.
 */
using System;
using System.Collections.Generic;
using System.Timers;
using UnityEngine;
using AldaRix.UIEngine;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Data;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using AldaRix.Drawing;
using Server.Data;
using Server.Tools;

/// <summary>
/// 系统-挂机
/// </summary>
public class SystemGuaJiUILogic : SelroRel
{

    /// <summary>
    /// Radius tiers, one for each range toggle: 5 goes with setpoint, 10 with currScreen and 15
    /// with currMap. UpdateData(false) snaps any stored radius onto one of these three values.
    /// </summary>
    public const int FightRadiu0 = 5;
    public const int FightRadiu1 = 10;
    public const int FightRadiu2 = 15;

    /// <summary>
    /// Working copy that every handler writes into. It replaces Global.Data.AutoFightData only in
    /// SaveSettings, and InitPartSize takes a new copy from the global data each time it runs.
    /// </summary>
    private LocalAutoFightData CopyAutoFightData;

    /// <summary>
    /// Raised at the end of SaveSettings with ID and IDType both 0; it is skipped when nothing is
    /// subscribed.
    /// </summary>
    public DPSelectedItemEventHandler DPSelectedItem;

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_SystemGuaJiUI;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    /// <summary>
    /// If the window is already open it is closed first, and that close saves the settings through
    /// the Close override before the layout is loaded again.
    /// </summary>
    public override void Open()
    {
        m_bIsFullScreenUI = true;
        if (isOpen())
        {
            Close();
        }
        base.Open();

        LoadUIByPath(UIConst.UI_SYSTEGUAJI_PATH);
        OpenForm();
    }

    public override void Close()
    {
        // Saving comes before the base close, so every close pushes the copy's edits into global
        // data, including the close made at the start of Open.
        SaveSettings();
        base.Close();
    }

    //滚动条
    #region slider
    private const string attr1 = "attr1";
    /// <summary>
    /// Like every constant in these two regions, this is an object name passed to the Get* lookups
    /// in InitializeComponent, so it must match a name in the loaded layout.
    /// </summary>
    private const string attr2 = "attr2";
    #endregion
    //一些控件
    #region  toggle checkbox
    //恢复
    private const string AutoRealive = "AutoRealive";
    private const string DontAttackBigBoss = "DontAttackBigBoss";
    private const string AutoAntiAttack = "AutoAntiAttack";
    private const string AutoZhaohuanShenshou = "AutoZhaohuanShenshou";
    //攻击范围
    private const string setpoint = "setpoint";
    private const string currMap = "currMap";
    private const string currScreen = "currScreen";
    //自动捡物
    private const string white = "white";
    private const string green = "green";
    private const string blue = "blue";
    private const string purse = "purse";
    private const string autobuy = "autobuy";
    //拾取装备
    private const string yaopin = "yaopin";
    private const string cailiao = "cailiao";
    private const string tujiansuipian = "tujiansuipian";
    private const string Chkblue = "Chkblue";
    private const string Chkpurse = "Chkpurse";
    private const string Chkorange = "Chkorange";
    private const string qita = "qita";
    //选择拾取物品面板
    private const string SelectPickListPart = "SelectPickListPart";
    //滚动条
    private const string Slider1 = "Slider1";
    private const string Slider2 = "Slider2";
    //拾取背包装备
    private const string authpack = "authpack";
    //关闭按钮
    private const string HideBtn = "HideBtn";
    //选择拾取物品按钮
    private const string packCheckIcon = "packCheckIcon";
    #endregion
    #region  toggle checkbox
    /// <summary>
    /// These two labels show the slider thresholds as "N%" text; the slider handlers and
    /// InitPartSize keep them in step with the copy.
    /// </summary>
    private UILabel m_attr1;
    private UILabel m_attr2;
    //恢复
    private UIToggle m_AutoRealive;
    private UIToggle m_DontAttackBigBoss;
    private UIToggle m_AutoAntiAttack;
    private UIToggle m_AutoZhaohuanShenshou;
    //攻击范围
    private UIToggle m_setpoint;
    private UIToggle m_currMap;
    private UIToggle m_currScreen;
    //自动捡物
    private UIToggle m_white;
    private UIToggle m_green;
    private UIToggle m_blue;
    private UIToggle m_purse;
    private UIToggle m_autobuy;
    //拾取装备
    private UIToggle m_yaopin;
    private UIToggle m_cailiao;
    private UIToggle m_tujiansuipian;
    private UIToggle m_Chkblue;
    private UIToggle m_Chkpurse;
    private UIToggle m_Chkorange;
    private UIToggle m_qita;
    //选择拾取物品面板
    private GameObject m_SelectPickListPart;
    //滚动条
    private UISlider m_Slider1;
    private UISlider m_Slider2;
    //拾取背包装备
    private UIToggle m_authpack;
    //关闭按钮
    private TMButton m_HideBtn;
    //选择拾取物品按钮
    private GameObject m_packCheckIcon;
    #endregion

    /// <summary>
    /// 初始化UI组件
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        m_attr1 = GetLabel(attr1);
        m_attr2 = GetLabel(attr2);
        //恢复
        m_AutoRealive = GetToggle(AutoRealive);
        m_DontAttackBigBoss = GetToggle(DontAttackBigBoss);
        m_AutoAntiAttack = GetToggle(AutoAntiAttack);
        m_AutoZhaohuanShenshou = GetToggle(AutoZhaohuanShenshou);
        //攻击范围
        m_setpoint = GetToggle(setpoint);
        m_currScreen = GetToggle(currScreen);
        m_currMap = GetToggle(currMap);
        //自动捡物
        m_white = GetToggle(white);
        m_green = GetToggle(green);
        m_blue = GetToggle(blue);
        m_purse = GetToggle(purse);
        m_autobuy = GetToggle(autobuy);
        //拾取装备
        m_yaopin = GetToggle(yaopin);
        m_cailiao = GetToggle(cailiao);
        m_tujiansuipian = GetToggle(tujiansuipian);

        m_Chkblue = GetToggle(Chkblue);
        m_Chkpurse = GetToggle(Chkpurse);
        m_Chkorange = GetToggle(Chkorange);
        m_qita = GetToggle(qita);
        //选择拾取物品面板
        m_SelectPickListPart = GetGameObject(SelectPickListPart);
        //滚动条
        m_Slider1 = GetSlider(Slider1);
        m_Slider2 = GetSlider(Slider2);
        //拾取背包装备
        m_authpack = GetToggle(authpack);
        //关闭按钮
        m_HideBtn = GetTMButton(HideBtn);
        //选择拾取物品按钮
        m_packCheckIcon = GetGameObject(packCheckIcon);

        InitState();
        InitPartSize(0, 0);
    }

    /// <summary>
    /// Attaches handlers that copy each pick-list and recovery toggle straight into
    /// CopyAutoFightData as it changes. It runs before InitPartSize creates the copy, so the
    /// handlers depend on InitPartSize following it, as InitializeComponent does.
    /// </summary>
    private void InitState()
    {
        // Opening the panel reloads its toggles from the copy, so they show the copy's current
        // values and not whatever they held when the panel was last hidden.
        UIEventListener.Get(m_packCheckIcon).onClick = delegate(GameObject go)
        {
            m_SelectPickListPart.SetActive(true);
            m_yaopin.value = CopyAutoFightData.YaoPin;
            m_cailiao.value = CopyAutoFightData.CaiLiao;
            m_tujiansuipian.value = CopyAutoFightData.TuJianSuiPian;
            m_Chkblue.value = CopyAutoFightData.Color_Lan;
            m_Chkpurse.value = CopyAutoFightData.Color_Zi;
            m_Chkorange.value = CopyAutoFightData.Color_Cheng;
            m_qita.value = CopyAutoFightData.QiTaDaoJu;
            m_authpack.value = CopyAutoFightData.AutoPickUp;
        };

        // Hiding the pick panel saves the whole copy to global data, not only the pick choices.
        m_HideBtn.MouseLeftButtonUp = delegate(GameObject s)
        {
            SaveSettings();
            m_SelectPickListPart.SetActive(false);
        };

        // A control missing from the layout gets no handler here; its value is then still read
        // directly by UpdateData.
        if (null != m_authpack)
        {
            EventDelegate.Add(m_authpack.onChange, delegate()
            {
                CopyAutoFightData.AutoPickUp = m_authpack.value;
            });

        }

        //yaopin   AutoFightPickFlagList;
        if (null != m_yaopin)
        {
            EventDelegate.Add(m_yaopin.onChange, delegate()
            {
                CopyAutoFightData.YaoPin = m_yaopin.value;
            });
        }

        //cailiao   AutoFightPickFlagList;
        if (null != m_cailiao)
        {
            EventDelegate.Add(m_cailiao.onChange, delegate()
            {
                CopyAutoFightData.CaiLiao = m_cailiao.value;
            });
        }

        //tujiansuipian 图鉴碎片  自动捡取
        if (null != m_tujiansuipian)
        {
            EventDelegate.Add(m_tujiansuipian.onChange, delegate()
            {
                CopyAutoFightData.TuJianSuiPian = m_tujiansuipian.value;
            });
        }

        //Chkblue
        if (null != m_Chkblue)
        {
            EventDelegate.Add(m_Chkblue.onChange, delegate()
            {
                CopyAutoFightData.Color_Lan = m_Chkblue.value;
            });
        }

        //Chkpurse
        if (null != m_Chkpurse)
        {
            EventDelegate.Add(m_Chkpurse.onChange, delegate()
            {
                CopyAutoFightData.Color_Zi = m_Chkpurse.value;
            });
        }

        //Chkorange
        if (null != m_Chkorange)
        {
            EventDelegate.Add(m_Chkorange.onChange, delegate()
            {
                CopyAutoFightData.Color_Cheng = m_Chkorange.value;
            });
        }

        //qita
        if (null != m_qita)
        {
            EventDelegate.Add(m_qita.onChange, delegate()
            {
                CopyAutoFightData.QiTaDaoJu = m_qita.value;
            });
        }


        if (null != m_AutoRealive)
        {
            EventDelegate.Add(m_AutoRealive.onChange, delegate()
            {
                CopyAutoFightData.AutoRealive = m_AutoRealive.value;
            });
        }
        if (null != m_DontAttackBigBoss)
        {
            EventDelegate.Add(m_DontAttackBigBoss.onChange, delegate()
            {
                CopyAutoFightData.DontAttackBigBoss = m_DontAttackBigBoss.value;
            });
        }
        if (null != m_AutoAntiAttack)
        {
            EventDelegate.Add(m_AutoAntiAttack.onChange, delegate()
            {
                CopyAutoFightData.AutoAntiAttack = m_AutoAntiAttack.value;
            });
        }
        if (null != m_AutoZhaohuanShenshou)
        {
            EventDelegate.Add(m_AutoZhaohuanShenshou.onChange, delegate()
            {
                CopyAutoFightData.AutoZhaohuanShenshou = m_AutoZhaohuanShenshou.value;
            });
        }


        // The quality and buy toggles do not write to the copy here. CheckChange applies the VIP
        // limits, and UpdateData(true) copies the surviving values when saving.
        if (null != m_white)
        {
            EventDelegate.Add(m_white.onChange, delegate()
            {
                CheckChange();
            });
        }
        if (null != m_green)
        {
            EventDelegate.Add(m_green.onChange, delegate()
            {
                CheckChange();
            });
        }
        if (null != m_blue)
        {
            EventDelegate.Add(m_blue.onChange, delegate()
            {
                CheckChange();
            });
        }
        if (null != m_purse)
        {
            EventDelegate.Add(m_purse.onChange, delegate()
            {
                CheckChange();
            });
        }
        if (null != m_autobuy)
        {
            EventDelegate.Add(m_autobuy.onChange, delegate()
            {
                CheckChange();
            });
        }

        //hp
        if (null != m_Slider1)
        {
            // Each move of the slider recomputes the life threshold and its label.
            EventDelegate.Add(m_Slider1.onChange, delegate()
            {
                _LifeLessThanXScrollonChange();
            });
        }

        //mp
        if (null != m_Slider2)
        {
            EventDelegate.Add(m_Slider2.onChange, delegate()
            {
                _MagicLessThanXScrollonChange();
            });
        }

    }

    //vip判断
    public void CheckChange()
    {
        if (Global.Data.roleData.VIPLevel < 2)
        {
            if (m_white.value == true)
            {
                m_white.value = false;
                Super.HintMainText(Localization.Get("STR_YISHANGKEYISHIYONG6737"), 0, MainHintLogic.HintIconType.Goods);
            }
            if (m_blue.value == true)
            {
                m_blue.value = false;
                Super.HintMainText(Localization.Get("STR_YISHANGKEYISHIYONG6737"), 0, MainHintLogic.HintIconType.Goods);
            }
            if (m_green.value == true)
            {
                m_green.value = false;
                Super.HintMainText(Localization.Get("STR_YISHANGKEYISHIYONG6737"), 0, MainHintLogic.HintIconType.Goods);
            }
            if (m_purse.value == true)
            {
                m_purse.value = false;
                Super.HintMainText(Localization.Get("STR_YISHANGKEYISHIYONG6737"), 0, MainHintLogic.HintIconType.Goods);
            }
        }
        if (Global.Data.roleData.VIPLevel < 3)
        {
            if (m_autobuy.value == true)
            {
                m_autobuy.value = false;
                Super.HintMainText(Localization.Get("STR_YISHANGKEYISHIYONG6738"), 0, MainHintLogic.HintIconType.Goods);
            }
        }
    }

    //滚动条hp
    public void _LifeLessThanXScrollonChange()
    {
        // Maps the slider's 0..1 range to a whole percent from 0 to 99. Example: 0.3 * 99 = 29.7,
        // which rounds to 30 and shows as "30%". InitPartSize does the reverse by dividing by 99.
        UISlider tTrackbar = m_Slider1;
        this.CopyAutoFightData.LifeLessThanX = Mathf.RoundToInt(tTrackbar.value * 99);
        m_attr1.text = CopyAutoFightData.LifeLessThanX + "%";
    }

    //滚动条mp
    public void _MagicLessThanXScrollonChange()
    {
        UISlider tTrackbar = m_Slider2;
        // Same mapping as the life slider, for the magic threshold.
        this.CopyAutoFightData.MagicLessThanX = Mathf.RoundToInt(tTrackbar.value * 99f);
        m_attr2.text = CopyAutoFightData.MagicLessThanX + "%";
    }

    public Brush BodyBackground
    {
        set
        {
        }
    }

    /// <summary>
    /// Clamps the typed number into the range from 1 to max_value, then writes it back. max_value
    /// is 1000, or 500 when the "country" parameter is "korea". Examples: "1500" becomes 1000, "0"
    /// becomes 1, and text that is not a number is logged and becomes 1.
    /// </summary>
    private void TextBox_TextChanged(object sender, object e)
    {
        TextBox textbox = sender as TextBox;
        if (null == textbox)
        {
            return;
        }

        int max_value = 1000;
        string country = Super.GetXapParamByName("country", string.Empty);
        if ("korea" == country)
        {
            max_value = 500;
        }

        int enteredValue = 0;
        try
        {
            enteredValue = Convert.ToInt32(textbox.Text);
            if (enteredValue >= max_value)
            {
                enteredValue = max_value;
            }

            if (enteredValue <= 1)
            {
                enteredValue = 1;
            }

        }
        catch (Exception ex)
        {
            MUDebug.LogException(ex);
            enteredValue = 1;
        }
        textbox.Text = enteredValue.ToString();
    }



    /// <summary>
    /// Same clamping as TextBox_TextChanged, but the upper bound is 9999 unless the country is
    /// "korea", where it is 500.
    /// </summary>
    private void TextBox_TextChanged2(object sender, object e)
    {
        TextBox textbox = sender as TextBox;
        if (null == textbox)
        {
            return;
        }

        int max_value = 9999;
        string country = Super.GetXapParamByName("country", string.Empty);
        if ("korea" == country)
        {
            max_value = 500;
        }

        int enteredValue = 0;
        try
        {
            enteredValue = Convert.ToInt32(textbox.Text);
            if (enteredValue >= max_value)
            {
                enteredValue = max_value;
            }

            if (enteredValue <= 1)
            {
                enteredValue = 1;
            }

        }
        catch (Exception ex)
        {
            MUDebug.LogException(ex);
            enteredValue = 1;
        }
        textbox.Text = enteredValue.ToString();
    }


    public void AutoFightNotify(int fighting)
    {
    }

    /// <summary>
    /// The steps run in a fixed order. First UpdateData(true) fills the copy from the controls and
    /// sends the pick flags. Next the radius check runs, then the copy replaces the global data and
    /// both settings stores are saved. After that the drink thresholds are sent and DPSelectedItem
    /// is raised.
    /// </summary>
    public void SaveSettings()
    {
        if (Global.IsAutoFighting()) //马上就生效需要改变数据
        {

        }

        UpdateData(true);

        // This compares against the old global radius, so it must run before the assignment below.
        // Example: global radius 15, new radius 5, auto-fighting on. FightPoint is then set to the
        // leader's current coordinates.
        if (Global.Data.AutoFightData.FightRadius > CopyAutoFightData.FightRadius &&
            Global.IsAutoFighting())
        {
            CopyAutoFightData.FightPoint = new Point(Global.Data.GameScene.Leader.Coordinate.X, Global.Data.GameScene.Leader.Coordinate.Y);
        }

        Global.Data.AutoFightData = CopyAutoFightData;
        Global.SaveAutoFightSettings();
        Global.SaveSystemSettings();

        // Sends the 0..99 life and magic thresholds set by the sliders.
        GameInstance.Game.SpriteModAutoDrink(CopyAutoFightData.LifeLessThanX, CopyAutoFightData.MagicLessThanX);

        if (null != DPSelectedItem)
        {
            DPSelectedItem(this, new DPSelectedItemEventArgs()
            {
                ID = 0,
                IDType = 0
            });
        }
    }

    //更新数据到游戏逻辑
    public void UpdateData(bool save = false)
    {
        //如果是保存到游戏逻辑，往回跟新CopyAutoFightData
        if (save)
        {
            CopyAutoFightData.YaoPin = m_yaopin.value;
            CopyAutoFightData.QiTaDaoJu = m_qita.value;
            CopyAutoFightData.CaiLiao = m_cailiao.value;
            CopyAutoFightData.TuJianSuiPian = m_tujiansuipian.value;
            CopyAutoFightData.AutoPickUp = m_authpack.value;
            CopyAutoFightData.Color_Lan = m_Chkblue.value;
            CopyAutoFightData.Color_Zi = m_Chkpurse.value;
            CopyAutoFightData.Color_Cheng = m_Chkorange.value;
            // These three pick fields have no control on this window, so every save sets them to
            // true.
            CopyAutoFightData.BaoShi = true;
            CopyAutoFightData.YuMao = true;
            CopyAutoFightData.MenPiaoCaiLiao = true;
            CopyAutoFightData.AutoCollectWhite = m_white.value;
            CopyAutoFightData.AutoCollectGreen = m_green.value;
            CopyAutoFightData.AutoCollectBlue = m_blue.value;
            CopyAutoFightData.AutoCollectPurple = m_purse.value;
            CopyAutoFightData.AutoBuyDrug = m_autobuy.value;
            // The flag value is built from the copy after all the assignments above, so moving
            // this call earlier would send stale choices.
            int tAutoPickThingValues = Global.GetAutoGetThingsFlag(CopyAutoFightData);
            GameInstance.Game.SpriteUpdateGetThingFlagCmd(tAutoPickThingValues);

            CopyAutoFightData.FightRadius = FightRadius;
        }
        else //否则 是跟新UI
        {
            // Called with the copy's own AutoPickThingFlags before the pick fields are read, so
            // whatever it derives from those flags shows up in the toggles below.
            Global.SetAutoGetThingsValus(CopyAutoFightData, CopyAutoFightData.AutoPickThingFlags);

            m_yaopin.value = CopyAutoFightData.YaoPin;
            m_qita.value = CopyAutoFightData.QiTaDaoJu;
            m_cailiao.value = CopyAutoFightData.CaiLiao;
            m_tujiansuipian.value = CopyAutoFightData.TuJianSuiPian;
            m_authpack.value = CopyAutoFightData.AutoPickUp;
            m_Chkblue.value = CopyAutoFightData.Color_Lan;
            m_Chkpurse.value = CopyAutoFightData.Color_Zi;
            m_Chkorange.value = CopyAutoFightData.Color_Cheng;
            FightRadius = CopyAutoFightData.FightRadius;
            // Snaps to a tier and turns on that tier's toggle. Examples: a stored 7 becomes 10
            // with currScreen on, a stored 0 becomes 5 with setpoint on, and a stored 20 becomes
            // 15 with currMap on.
            if (FightRadius <= FightRadiu0)
            {
                CopyAutoFightData.FightRadius = FightRadiu0;
                m_setpoint.value = true;
            }
            else if (FightRadius <= FightRadiu1)
            {
                CopyAutoFightData.FightRadius = FightRadiu1;
                m_currScreen.value = true;
            }
            else
            {
                CopyAutoFightData.FightRadius = FightRadiu2;
                m_currMap.value = true;
            }
            // Setting these toggles can run CheckChange through their handlers, so loaded quality
            // or buy settings above the player's VIP level are switched back off.
            m_white.value = CopyAutoFightData.AutoCollectWhite;
            m_green.value = CopyAutoFightData.AutoCollectGreen;
            m_blue.value = CopyAutoFightData.AutoCollectBlue;
            m_purse.value = CopyAutoFightData.AutoCollectPurple;
            m_autobuy.value = CopyAutoFightData.AutoBuyDrug;
        }
    }

    //攻击范围
    private int FightRadius = FightRadiu2;

    /// <summary>
    /// Prepares the window state in this order: take a fresh copy, set the recovery toggles and
    /// sliders, attach the radius handlers, fix up the skill, then call UpdateData(false) to fill
    /// the remaining controls.
    /// </summary>
    public void InitPartSize(int width, int height)
    {
        
        // From here on, every handler edits this copy; the global data stays untouched until
        // SaveSettings.
        CopyAutoFightData = Global.CopyAutoFight(Global.Data.AutoFightData);
        m_AutoZhaohuanShenshou.value = CopyAutoFightData.AutoZhaohuanShenshou;
        m_AutoRealive.value = CopyAutoFightData.AutoRealive;
        m_AutoAntiAttack.value = CopyAutoFightData.AutoAntiAttack;
        m_DontAttackBigBoss.value = CopyAutoFightData.DontAttackBigBoss;

        string country = Super.GetXapParamByName("country", string.Empty);
        if ("korea" == country)
        {
           
        }

        if (null != m_attr1 && null != m_Slider1)
        {
            m_attr1.text = CopyAutoFightData.LifeLessThanX.ToString() + "%";
            // The reverse of the slider mapping. Example: 30 / 99 ≈ 0.303, which the slider
            // handler turns back into 30.
            float fValue = CopyAutoFightData.LifeLessThanX / 99f;
            m_Slider1.value = fValue;
        }
        //监测2个值，如果UL都存在，
        if (null != m_attr2 && null != m_Slider2)
        {
            m_attr2.text = CopyAutoFightData.MagicLessThanX.ToString() + "%";
            float fValue = CopyAutoFightData.MagicLessThanX / 99f;
            m_Slider2.value = fValue;
        }


        // Each radius handler acts only when its toggle turns on; a toggle turning off leaves
        // FightRadius unchanged.
        if (null != m_setpoint)
        {
            EventDelegate.Add(m_setpoint.onChange, delegate()
            {
                if (m_setpoint.value == true)
                {
                    FightRadius = FightRadiu0;
                }
            });
        }

        if (null != m_currScreen)
        {
            EventDelegate.Add(m_currScreen.onChange, delegate()
            {
                if (m_currScreen.value == true)
                {
                    FightRadius = FightRadiu1;
                }
            });
        }
        if (null != m_currMap)
        {
            EventDelegate.Add(m_currMap.onChange, delegate()
            {
                if (m_currMap.value == true)
                {
                    FightRadius = FightRadiu2;
                }
            });
        }

        // Runs before UpdateData(false), so any replaced SkillID is in the copy before the
        // controls are filled.
        RefreshSkillIcon();

        UpdateData(false);
        //系统设置icon上的提示
        SystemHelpMgr.OnAction(UIObjIDs.AutoPart, HelpStateEvents.Actived, 1);
    }
    /// <summary>
    /// Replaces the copy's SkillID with SkillManager's auto-fight skill when the current one does
    /// not qualify, then makes it the scene's default skill right away. The copy itself only
    /// reaches global data on save.
    /// </summary>
    private void RefreshSkillIcon()
    {
        if (!SkillManager.IsAutoFightSkill(CopyAutoFightData.SkillID))
        {
            CopyAutoFightData.SkillID = SkillManager.GetAutoFightSkillID();
        }
        MagicInfoVO magicVO = ConfigVO<MagicInfoVO>.Instance.GetData(304);
        int icon = magicVO == null ? -1 : magicVO.MagicIcon;
        Global.Data.GameScene.SetDefaultSkillID(CopyAutoFightData.SkillID);
    }

    /// <summary>
    /// Turns a result code from 0 to 4 into a hot message. Only code 0 inserts the message argument
    /// into its text. Code 3 first tries CollectItems and shows its message only when that returns
    /// false. Any other code does nothing.
    /// </summary>
    public static void NotifyResult( int type, string message ,params string[] param0)
    {
        switch(type)
        {
            case 0:
                GGameInfocs.AddGameInfoMessage( GameInfoTypeIndexes.Hot, ShowGameInfoTypes.ErrAndBox, StringUtil.substitute( Localization.Get("STR_NINBEIJIBAIQINGLI505"), message), 0, -1, -1, 0, 10000);
                break;
            case 1:
                GGameInfocs.AddGameInfoMessage( GameInfoTypeIndexes.Hot, ShowGameInfoTypes.ErrAndBox, StringUtil.substitute( Localization.Get("STR_LIXIANGUAJISHIJIAN447")), 0, -1, -1, 0, 10000);
                break;
            case 2:
                GGameInfocs.AddGameInfoMessage( GameInfoTypeIndexes.Hot, ShowGameInfoTypes.ErrAndBox, StringUtil.substitute( Localization.Get("STR_LIXIANGUAJIJINGYAN448")), 0, -1, -1, 0, 10000);
                break;
            case 3:
                if( CollectItems() )
                {
                }
                else
                {
                    GGameInfocs.AddGameInfoMessage( GameInfoTypeIndexes.Hot, ShowGameInfoTypes.ErrAndBox, StringUtil.substitute( Localization.Get("STR_NINDEBEIBAOYIMAN6742")), 0, -1, -1, 0, 10000);
                }
                break;
            case 4:
                GGameInfocs.AddGameInfoMessage( GameInfoTypeIndexes.Hot, ShowGameInfoTypes.ErrAndBox, StringUtil.substitute( Localization.Get("STR_SHIYONGLIXIANGUAJI449")), 0, -1, -1, 0, 10000);
                break;
        }
    }

    /// <summary>
    /// Returns true only after a sale request is sent. That needs auto-fighting to be on, the bag
    /// to be full and LoadAllEquip to return items. Otherwise it returns false, and NotifyResult
    /// then shows its message.
    /// </summary>
    public static bool CollectItems()
    {
        if (!Global.IsAutoFighting())
        {
            return false;
        }

        if(!GoodsManager.IsBagFull())
        {
            return false;
        }
        //过滤出所有装备
        var tGoodsDataLst = LoadAllEquip();
        if (tGoodsDataLst.Count <= 0)
        {
            return false;
        }
        bool tIsWhiteAdd = false;    
        int categoriy = 0;
        string tId = string.Empty;
        for (int i = 0; i < tGoodsDataLst.Count; i++)
        {
            GoodsData gd = tGoodsDataLst[i];
            if (null == gd)
            {
                continue;
            }
            // Puts commas only between entries. Example: ids 11 and 12 give "11,12".
            if (tId.Length > 0)
            {
                tId += ",";
            }
            tId += gd.Id;

            GoodVO tPropVo = ConfigVO<GoodVO>.Instance.GetData(gd.GoodsID);
            // Each pass overwrites categoriy, so the sale type chosen below follows the last
            // non-null entry in the list.
            categoriy = GoodVOLogic.GetCategoriyByGoodsID(gd.GoodsID);
        }

        if (tId != string.Empty)
        {
            if (tIsWhiteAdd)
            {
            }
            else
            {
                // Categories 9 and 10 use sale type 3; all other categories use type 2.
                if (categoriy == 9 || categoriy == 10)
                {
                    GameInstance.Game.SpriteOneKeyQuickSaleOut(3, tId, 1);
                }
                else
                {
                    GameInstance.Game.SpriteOneKeyQuickSaleOut(2, tId, 1);
                }

                tGoodsDataLst.Clear();
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Builds the sale candidates from the role's goods list. It skips entries that are null, have
    /// a count of 0 or less, cannot be sold, have a category outside 0..32 or equal to 9 or 10, are
    /// in use, or have no GoodVO config. The quality flags come from the saved global settings.
    /// </summary>
    private static List<GoodsData> LoadAllEquip()
    {
        List<GoodsData> tEquipLst = new List<GoodsData>();
        GoodsData gd = null;
        int categoriy = -1;
        if (Global.Data.roleData.GoodsDataList != null)
        {
            if (Global.Data.roleData.GoodsDataList == null)
            {
                return tEquipLst;
            }
            for (int i = 0; i < Global.Data.roleData.GoodsDataList.Count; i++)
            {
                gd = Global.Data.roleData.GoodsDataList[i];
                if (null == gd)
                {
                    continue;
                }
                if (gd.GCount <= 0)
                {
                    continue;
                }
            categoriy = GoodVOLogic.GetCategoriyByGoodsID(gd.GoodsID);
            if (!Super.CanSaleOutGoods(gd))
            {
                continue;
            }
            //掉入不为空 --------排除装备类型
            if (categoriy >= 0 && categoriy < 33 && categoriy != 9
                && categoriy != 10
               )
             {
                if (gd.Using > 0)
                {
                    continue;
                }

                GoodVO propVo = null;
                if ((propVo = ConfigVO<GoodVO>.Instance.GetData(gd.GoodsID)) == null)
                {
                    continue;
                }
                //过滤物品
                if (Global.Data.AutoFightData.AutoCollectWhite &&
                    EquipManager.GetZhuoyueAttributeCount(gd.ExcellenceDic) == 0)
                {
                    tEquipLst.Add(gd);
                }

                int number = EquipManager.GetZhuoyueAttributeCount(gd);
                if (Global.Data.AutoFightData.AutoCollectGreen &&
                    number >0 && number < 3)
                {
                    tEquipLst.Add(gd);
                }

                if (Global.Data.AutoFightData.AutoCollectBlue &&
                    number >= 3 && number < 5)
                {
                    tEquipLst.Add(gd);
                }

                if (Global.Data.AutoFightData.AutoCollectPurple&&
                    number >=5  )
                {
                    tEquipLst.Add(gd);
                }
            }
            }
        }

        return tEquipLst;
    }

    /// <summary>
    /// Only a state of 0 or less has an effect: it hides the help mask. A positive state matches no
    /// action for any id.
    /// </summary>
    public void ShowHelpAnim(int id, int state = 0)
    {
        if (state > 0)
        {
            switch (id)
            {
                case 0:
                    break;
                case 1:
                    break;
                case 2:
                    break;
                default:
                    break;
            }
        }
        else
        {
            SystemHelpPart.HideMask();
        }
    }

    //----------------------------------------------------------------------------------
    protected override void OnUILoadFinish(bool bSuccess)
    {
        
    }
}
