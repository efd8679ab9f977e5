/*
 * Drives the main welfare window: it opens the welfare layout and decides which tabs appear.
 * InitBtnType walks the tab config and drops tabs whose Switch is 0 or less. Group 0 tabs then
 * pass per-tab checks such as system param switches, cross-server maps and time windows parsed by
 * IsHappyDaybtn. Activity-group tabs are filtered only by XinChunActivityLogic.CanShowBtn.
 * Surviving IDs go to BtnType, and also to BtnRecommand when marked recommand; tab captions come
 * from the tab config or, failing that, from ActivityTabData.
 */
using AldaRix.Common;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using Server.Data;
using System;
using System.Collections.Generic;
using RalroTia;
using UnityEngine;

/// <summary>
/// 功能：福利系统第2版代码
/// 日期：2015/11/30 17:54:44
/// </summary>
public class FuLiPartLogic : FuLiBaseLogic
{
    /// <summary>
    /// Time window for tab 502, in the format IsHappyDaybtn reads. When it is not empty it is used
    /// instead of the QiJiZhiLvTime system param.
    /// </summary>
    public static string cacheTravelTime = String.Empty;
    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }
    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindow_FuLiLogic;
    }
    /// <summary>
    /// 打开欢乐日
    /// </summary>
    public void OpenHappyDay()
    {
        // Selects the tab whose ID equals the happy-day window type.
        ClickButtonByIndex(E_UIWindows_Type.E_UIWindow_FuLiItemHappyDay);
    }
    public override void Open()
    {
        this.m_bIsFullScreenUI = true;
        // An open instance is closed before it reopens, and the open sound plays after the form is
        // shown.
        if (this.isOpen())
        {
            Close();
        }

        base.Open();
        LoadUIByPath(UIConst.UI_FULI_PATH);
        OpenForm();
        RalroTiaManager.Instance.PlaySound("INTERFACE_Window_OpenWelfare");
    }
    //初始化按钮显示否
    public override void InitBtnType()
    {
        // Both lists are rebuilt from scratch on each call.
        BtnType.Clear();
        BtnRecommand.Clear();
        // For each of these switch params, a value of 0 or less turns the matching tab off.
        int freeFlow = ConfigSystemParam.GetSystemParamIntNumByName("FuLiFreeFlowSwitch");
        int tehuiOpen = ConfigSystemParam.GetSystemParamIntNumByName("FuLiTeHuiSwitch");
        int maiwangOpen = ConfigSystemParam.GetSystemParamIntNumByName("FuLiMaiWangSwitch");
        int touziOpen = ConfigSystemParam.GetSystemParamIntNumByName("FuLiTouZiSwitch");
        DictionaryView<int, FuLiTabVO> tab = ConfigVO<FuLiTabVO>.Instance.GetData();
        if (tab != null)
        {
            var tor = tab.GetEnumerator();
            while (tor.MoveNext())
            {
                KeyValuePair<int, FuLiTabVO> k = tor.Current;
                // Keys are compared as short against window type IDs, so a tab key matches the
                // window it opens.
                short i = (short)k.Key;
                FuLiTabVO j = tor.Current.Value;
                // A tab with Switch 0 or less is skipped without touching its activity tip.
                if (j.Switch <= 0)
                    continue;
                if (j.group == 0)
                {
                    // Each switched-off tab in this chain hides its activity tip entry and never
                    // reaches BtnType, since only the final else adds tabs.
                    if (i == 409 && freeFlow <= 0)//流量砸金蛋 Freeflow.Egg
                    {
                        ActivityTipManager.SetActivityTipItemActive(FuLiTabVO.GetAvtivityTipIndex(i), false);
                    }
                    else if (i == 766 && !ConfigSystemParam.IsMoBaiYuReOpen())//1.8.1,活动摸白玉开关
                    {
                        ActivityTipManager.FuliMojianZhiFentState = 0;
                        ActivityTipManager.SetActivityTipItemActive(FuLiTabVO.GetAvtivityTipIndex(i), false);
                    }
                    else if (i == (short)E_UIWindows_Type.E_UIWindow_FuLiItemTehuiLiBao && tehuiOpen <= 0)
                    {
                        ActivityTipManager.SetActivityTipItemActive(FuLiTabVO.GetAvtivityTipIndex(i), false);
                    }
                    else if (i == (short)E_UIWindows_Type.E_UIWindow_FuLiItemMaiWang && maiwangOpen <= 0)
                    {
                        ActivityTipManager.SetActivityTipItemActive(FuLiTabVO.GetAvtivityTipIndex(i), false);
                    }
                    else if (i == (short)E_UIWindows_Type.E_UIWindow_FuLiItemTouZi && touziOpen <= 0)
                    {
                        ActivityTipManager.SetActivityTipItemActive(FuLiTabVO.GetAvtivityTipIndex(i), false);
                    }
                    else
                    {
                        // These two tabs are skipped outright, and their tips are left as they
                        // are.
                        if (i == (short)E_UIWindows_Type.E_UIWindow_FuLiBangGongActivity && !BangGongFuLiUILogic.IsBangGongFuLiOpen())
                        {
                            continue;
                        }
                        if (i == (short)E_UIWindows_Type.E_UIWindow_FuLiSDZG && !ShengDaoZhiGuangUILogic.IsShengDaoZhiGuangOpen())
                        {
                            continue;
                        }
                        // On a cross-server map, each tab other than E_UIWindow_PVPXingHunZhiDi
                        // hides its tip and is not listed.
                        if (Global.isKuaFuMap(-1, true) && i != (short)E_UIWindows_Type.E_UIWindow_PVPXingHunZhiDi)
                        {
                            ActivityTipManager.SetActivityTipItemActive(FuLiTabVO.GetAvtivityTipIndex(i), false);
                        }
                        else
                        {
                            if (i == 333)//欢乐日,只有欢乐日开服才打开
                            {
                                // Tab 333 takes its time window from OpenTimeClass.openTime.
                                string timeStr = OpenTimeClass.openTime;
                                if (IsHappyDaybtn(timeStr) == false)
                                {
                                    ActivityTipManager.SetActivityTipItemActive(FuLiTabVO.GetAvtivityTipIndex(i), false);
                                    continue;
                                }
                            }
                            else if (i == 502)//七季之旅  2015/12/26 11:18:33
                            {
                                string timeStr = ConfigSystemParam.GetSystemParamByName("QiJiZhiLvTime");
                                // A cached time string is used in place of the system param.
                                if (!String.IsNullOrEmpty(cacheTravelTime))
                                {
                                    timeStr = cacheTravelTime;
                                }
                                if (IsHappyDaybtn(timeStr) == false)
                                {
                                    ActivityTipManager.SetActivityTipItemActive(FuLiTabVO.GetAvtivityTipIndex(i), false);
                                    continue;
                                }
                            }
                            else if (i == (short)E_UIWindows_Type.E_UIWindow_UIReturnGameAward)//回归好礼
                            {
                                if (Global.isShowReturnGameAwardUI == false)
                                {
                                    ActivityTipManager.SetActivityTipItemActive(FuLiTabVO.GetAvtivityTipIndex(i), false);
                                    continue;
                                }
                            }
                            else if (i == 270 && FuLiTotalLoginLogic.IsActivityEnd)
                            {
                                ActivityTipManager.SetActivityTipItemActive(FuLiTabVO.GetAvtivityTipIndex(i), false);
                                continue;
                            }
                            else if (i == (short)E_UIWindows_Type.E_UIWindow_FuLiItemZhiGou && (!FuLiPartZhiGouLogic.IsZhiGouOpen || Context.IsAPPVerify))
                            {
                                ActivityTipManager.SetActivityTipItemActive(FuLiTabVO.GetAvtivityTipIndex(i), false);
                                continue;
                            }
                            else if ((i == (short)E_UIWindows_Type.E_UIWindow_FuLiItemZhongShenKa || i == (short)E_UIWindows_Type.E_UIWindow_FuLiItemYueKa) && (Context.IsHaiwai && Context.IsAPPVerify))
                            {
                                continue;
                            }

                            BtnType.Add((int)i);
                            if (j.recommand)
                            {
                                BtnRecommand.Add((int)i);
                            }
                        }
                    }
                }
                else if(j.group == (int)FuLiTabVO.TYPE_FULITAB.Activity)
                {
                    // Activity-group tabs are checked only by CanShowBtn, so the switch params and
                    // cross-server rule above do not apply to them.
                    if(!XinChunActivityLogic.CanShowBtn(i))
                    {
                        continue;
                    }
                    BtnType.Add((int)i);
                    if(j.recommand)
                    {
                        BtnRecommand.Add((int)i);
                    }
                }
            }
            tor.Dispose();
        }
    }
    //注册主界面活动提示图标
    public override void RegistActivityTip()
    {
        base.RegistActivityTip();
    }
    //清除界面活动提示图标
    public override void ClearActivityTip()
    {
        base.ClearActivityTip();
    }
    //Name声明改为string类型
    public override string GetUINameByIndex(int index)
    {
        // Config captions store line breaks as a backslash followed by n, which Replace turns into
        // real newlines. An ID found in neither source gives an empty string.
        string name = string.Empty;
        FuLiTabVO tab = ConfigVO<FuLiTabVO>.Instance.GetData(index);
        if (tab != null)
        {
            name = tab.name.Replace("\\n", "\n");             
        }
        else
        {
            var n = ActivityTabData.GetDataByID(index);
            if(n != null)
            {
                name = n.Name.Replace("\\n", "\n");
            }
        }
        return name;
    }
    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        base.OnUILoadFinish(bSuccess);
    }

    public override void Close()
    {
        base.Close();
    }
    bool zhongshenka;
    bool yueka;

    #region 欢乐日
    /// <summary>
    /// Reads "type,start,end". With type 1, start and end are day counts from the server start
    /// time, so "1,3,7" is open from start plus 3 days to start plus 7 days. With type 2 they are
    /// date-time strings. Empty input, any other type, or type 1 without exactly three parts give
    /// false, and the Parse calls throw on values they cannot read.
    /// </summary>
    private bool IsHappyDaybtn(string activityTime)
    {

        if (!string.IsNullOrEmpty(activityTime))
        {
            string[] datas = activityTime.Split(',');
            if (datas != null && datas.Length > 0)
            {
                if (Global.SafeConvertToInt32(datas[0]) == 1)  //开服计算
                {
                    if (datas.Length == 3)
                    {
                        int startTime = int.Parse(datas[1]);  //开服后
                        int endTime = int.Parse(datas[2]);  //开服后
                        DateTime st = Global.GetServerStartTime(); //当前服务器开始时间
                        st = st.AddDays(startTime);   //开始时间
                        DateTime et = Global.GetServerStartTime(); //当前服务器开始时间
                        et = et.AddDays(endTime);     //结束时间
                        // Both ends are inclusive and are checked against GetCorrectDateTime.
                        if (DateTime.Compare(Global.GetCorrectDateTime(),st) >= 0 && DateTime.Compare(Global.GetCorrectDateTime(),et) <= 0)
                            return true;
                        else
                            return false;
                    }
                }
                else if (Global.SafeConvertToInt32(datas[0]) == 2) //时间段
                {
                    DateTime startTime = DateTime.Parse(datas[1]);
                    DateTime endTime = DateTime.Parse(datas[2]);
                    if (DateTime.Compare(Global.GetCorrectDateTime(),startTime) >= 0 && DateTime.Compare(Global.GetCorrectDateTime(),endTime) <= 0)
                        return true;
                    else
                        return false;
                }
            }
        }
        else
            return false;
        return false;
    }
    #endregion 欢乐日
    #region 1.9.4新春

    /*
    1.9.4新春添加新标签
    */
    public override FuLiTabVO.TYPE_FULITAB ActivityGroup()
    {
        // Puts this window in the FULI tab group.
        return FuLiTabVO.TYPE_FULITAB.FULI;
    }
    #endregion
}
