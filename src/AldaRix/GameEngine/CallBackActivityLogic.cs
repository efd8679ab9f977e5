/*
 * Runs the full-screen welfare window for the CallBack activity group. Open closes any open
 * instance, loads the UI, opens the form and plays a sound. InitBtnActivityType builds the tab
 * list from ActivityTabData: it keeps tabs whose Group matches tabIndex and which are open. The
 * CallBack shop and guide tabs must also have their server switch on and pass LimitCallBack's role
 * and time-window check. GetUINameByIndex supplies each tab's label.
 */
using Server.Data;
using System.Collections;
using System.Collections.Generic;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using UnityEngine;
using Server;
using System;
using AldaRix.UIEngine;

namespace AldaRix.GameEngine
{
    public class CallBackActivityLogic : FuLiBaseLogic
    {
        public CallBackActivityLogic()
        {
        }

        public override E_UIWindows_Type UIWinowsType()
        {
            return E_UIWindows_Type.E_UIWindow_CallBackActivityMainUI;
        }

        public override E_UIWindow_Level UIWindowLevel()
        {
            return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
        }

        public override void Open()
        {
            m_bIsFullScreenUI = true;
            // An already open window is closed first, so base.Open always starts from a closed
            // state.
            if (isOpen())
            {
                Close();
            }
            base.Open();

            m_nWindowAllColse = true;
            LoadUIByPath(UIConst.UI_CallBackActivityMainUI);
            OpenForm();

            RalroTia.RalroTiaManager.Instance.PlaySound("INTERFACE_Window_OpenWelfare", 1f, 0f, false);
        }

        public override void Close()
        {
            base.Close();
        }

        /// <summary>
        /// The 30-second SetTime loop is started on the panel before base initialization runs.
        /// </summary>
        protected override void InitializeComponent(bool bSuccess)
        {
            m_aTMPanel.StartCoroutine(SetTime());
            base.InitializeComponent(bSuccess);
        }

        /// <summary>
        /// Each run waits 30 seconds and then starts a fresh copy of itself on m_aTMPanel. This
        /// gives an endless 30-second loop that lasts while that panel keeps running coroutines.
        /// </summary>
        private IEnumerator SetTime(bool frist = false)
        {
            yield return new WaitForSeconds(30f);
            m_aTMPanel.StartCoroutine(SetTime());
        }

        protected override void OnUILoadFinish(bool bSuccess)
        {
            base.OnUILoadFinish(bSuccess);
        }

        public override void InitBtnActivityType()
        {
            // activityTabType is rebuilt on each call, but BtnType is not cleared here, so the IDs
            // are appended to whatever BtnType already holds.
            activityTabType = new List<int>();
            if (ActivityTabData.m_ActivityTab != null)
            {
                foreach (var item in ActivityTabData.m_ActivityTab)
                {
                    int key = item.Key;
                    MActivityTabItem activityTab = item.Value;
                    if (activityTab == null) continue;
                    // Only non-null tabs whose Group equals tabIndex cast to int are considered.
                    if (activityTab.Group == (int)tabIndex)
                    {
                        int uiid = activityTab.UIID;
                        var open = ActivityTabData.IsOpen(activityTab);
                        //回归有效时间特殊处理
                        if (activityTab.UIID == UIConst.ACTIVITY_CALLBACK_SHOP_WINDOW || activityTab.UIID == UIConst.ACTIVITY_CALLBACK_GUIDE_WINDOW)
                        {
                            //回归活动需要服务器开启
                            if (!activityTab.Switch) continue;

                            // For the shop and guide tabs, LimitCallBack decides in place of the
                            // plain open flag. The Contains check keeps each ActID from being
                            // added twice.
                            if (LimitCallBack(activityTab.UIID, open) && !activityTabType.Contains(activityTab.ActID))
                            {
                                Insert(activityTabType, activityTab.ActID, activityTab.Index);
                            }
                        }
                        else
                        {
                            // All other tabs in the group only need ActivityTabData.IsOpen to be
                            // true.
                            if (open && !activityTabType.Contains(activityTab.ActID))
                            {
                                Insert(activityTabType, activityTab.ActID, activityTab.Index); 
                            }
                        }
                    }
                }
            }
            if (activityTabType != null && activityTabType.Count > 0)
            {
                for (int i = 0; i < activityTabType.Count; i++)
                {
                    BtnType.Add(activityTabType[i]);
                }
            }
        }

        /// <summary>
        /// 回归限制相关模块
        /// </summary>
        /// <param name="uiid"></param>
        private bool LimitCallBack(int uiid, bool open)
        {
            // A role that is not a returning role always gets false. Otherwise, when both stored
            // times are positive, the tab is open only while server time lies within start..end
            // with both ends inclusive, so a server time equal to endTime still counts. A zero or
            // negative time, or a uiid other than the two handled ones, falls back to the passed
            // open flag.
            bool bOpen = true;
            if (!Global.Data.isCallBackRole)
            {
                bOpen = false;
            }
            else
            {
                DateTime serverTime = Global.GetCorrectDateTime();
                long nStartTime = 0;
                long nEndTime = 0;
                if (uiid == UIConst.ACTIVITY_CALLBACK_SHOP_WINDOW)
                {
                    nStartTime = CallBackShopData.StartTime;
                    nEndTime = CallBackShopData.EndTime;
                }
                else if (uiid == UIConst.ACTIVITY_CALLBACK_GUIDE_WINDOW)
                {
                    nStartTime = CallBackGuideData.StartTime;
                    nEndTime = CallBackGuideData.EndTime;
                }
                if (nStartTime > 0 && nEndTime > 0)
                {
                    // The stored longs are read as DateTime ticks, counted in 100-nanosecond units
                    // from midnight, 1 January 0001.
                    DateTime startTime = new DateTime(nStartTime);
                    DateTime endTime = new DateTime(nEndTime);
                    if (serverTime < startTime || serverTime > endTime)
                        bOpen = false;
                }
                else
                {
                    bOpen = open;
                }
            }
            return bOpen;
        }
         
        /// <summary>
        ///     初始化按钮类型id
        /// </summary>
        public override void InitBtnType()
        {
        }

        /// <summary>
        ///     获取按钮上的文本
        /// </summary>
        /// <param name="index">按钮icon的唯一标识</param>
        /// <returns></returns>
        public override string GetUINameByIndex(int index)
        {
            string name = string.Empty;
            MActivityTabItem activityTab = ActivityTabData.GetDataByID(index);
            if (activityTab != null)
            {
                // Literal backslash-n sequences in the configured name become real line breaks, so
                // a label can span two lines.
                name = activityTab.Name.Replace("\\n", "\n");
            }
            return name;
        }

        /// <summary>
        /// 获取不同活动的主类型
        /// </summary>
        /// <returns></returns>
        public override FuLiTabVO.TYPE_FULITAB ActivityGroup()
        {
            return FuLiTabVO.TYPE_FULITAB.CALLBACK;
        }

        #region -- 请求回归活动返回值枚举 --

        public enum ErrorCode
        {
            /// <summary>
            /// Success is the only positive code, and every failure code is negative.
            /// </summary>
            Success = 1,//请求成功
            Failed = -1, 		//领取失败
            BagFull = -3,		//背包已满
            GongnengNoOpen = -4, //功能未开启
            RepetGet = -5,    //点击领取重复
            NotInActivityTime = -8, //不在活动时间内
            LoginTimes = -9, //登录天数不足
            InvalidTotalZuanShi = -13 //领取失败,领取的总钻石非法
        }

        #endregion
    }
}
