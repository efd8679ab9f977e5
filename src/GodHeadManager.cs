/*
 * Keeps the client's copy of the player's god-head state and derives attribute tables from it. The
 * state covers the refined count for each attribute, the unsaved refining results, the main
 * attribute and the stage level. Requests for refining, saving, choosing the main attribute and
 * advancing are sent only while in game. Their reply handlers read a result code, update
 * GodHeadData, rebuild the derived dictionaries and then notify the god-head window if it is open.
 * Secondary attributes come from splitting DivinityVO.RoleProperty into "id,factor" pairs and
 * multiplying each factor by per-stage values or refined counts. The per-stage values come from
 * the refining or advance config row whose ID equals the role's GodHeadLevel. SetGodHeadData must
 * run before the secondary refresh, because it gives RefiningProps an entry for every DivinityVO
 * ID, and the refresh reads those entries by indexer.
 */
using System;
using System.Collections.Generic;
using AldaRix.Common;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.Logic;
using AldaRix.UIEngine;
using AldaRix.GameEngine.GameCore;
using AldaRix.GameFramework.Logic;
using UnityEngine;

/** 
神格管理类,用于处理神格系统相关操作和数据
*/
public class GodHeadManager : System.IDisposable
{
    #region 变量
    /// <summary>
    /// Single shared instance, created on first read of Instance. ClearData sets it back to null,
    /// so the next read builds a new manager with empty caches.
    /// </summary>
    private static GodHeadManager m_Instance = null;//静态单例对象

    /// <summary>
    /// Read through GodHeadData, which creates it on first access, so callers of the property never
    /// see null.
    /// </summary>
    private GodHeadsData godHeadData;//神格数据
    /// <summary>
    /// Secondary attribute ID to data built by RefreshSecondPropertise. The second constructor
    /// argument is the factor times the refining per-stage value, and the third is the factor times
    /// the refined count.
    /// </summary>
    private DictionaryView<int, GodHeadPropertyData> m_SecondRefiningProList = new DictionaryView<int, GodHeadPropertyData>();//二级属性列表
    /// <summary>
    /// Config caches; each property getter reloads its table whenever the cache is null or empty.
    /// </summary>
    private DictionaryView<int, GodheadRefiningVO> m_RefiningVODic = new DictionaryView<int, GodheadRefiningVO>();//锤炼配置表
    private DictionaryView<int, GodHeadAdvancedVO> m_AdvancedVODic = new DictionaryView<int, GodHeadAdvancedVO>();//升阶配置表
    private DictionaryView<int, DivinityVO> m_DivinityVODic = new DictionaryView<int, DivinityVO>();//神格属性配置表(特定阶段)
    /// <summary>
    /// Filled lazily by the SecondAdvanceProList getter for the current level; the advance handler
    /// clears it so the next read rebuilds for the new level.
    /// </summary>
    private DictionaryView<int, GodHeadPropertyData> m_SecondAdvanceProDic = new DictionaryView<int, GodHeadPropertyData>();//升阶二级属性列表
    /// <summary>
    /// Filled only by GetMaxStageRefiningDic; nothing else here writes to it.
    /// </summary>
    private DictionaryView<int, GodHeadPropertyData> m_MaxRefiningDic = new DictionaryView<int, GodHeadPropertyData>();//最大锤炼阶段属性数据
    /// <summary>
    /// Unsaved refining results expanded into secondary attributes; rebuilt by
    /// RefreshNotSaveSecondPropertise and cleared once results are saved.
    /// </summary>
    public DictionaryView<int, GodHeadPropertyData> SecondNotSaveProList = new DictionaryView<int, GodHeadPropertyData>();//锤炼未保存二级属性列表
    /// <summary>
    /// Filled by GetCurrentRefiningDic from the refining row of the current level; entries are
    /// overwritten or added but never removed, so IDs present only in an earlier level's row stay.
    /// </summary>
    public DictionaryView<int, GodHeadPropertyData> CurrentStageRefiningDic = new DictionaryView<int, GodHeadPropertyData>();//当前阶段锤炼属性数据
    #endregion
    /// <summary>
    /// Private so that all access goes through Instance.
    /// </summary>
    private GodHeadManager()
    {
    }
    #region 属性
    /// <summary>
    /// 神格信息单例对象
    /// </summary>
    public static GodHeadManager Instance
    {
        get
        {
            // Creates the manager on the first read and stores it, so later reads share the same
            // object until ClearData.
            GodHeadManager temInstance = m_Instance;
            if (temInstance == null) temInstance = new GodHeadManager();
            m_Instance = temInstance;
            return m_Instance;
        }
        private set { m_Instance = value; }
    }

    /// <summary>
    /// 神格数据
    /// </summary>
    public GodHeadsData GodHeadData
    {
        get 
        {
            GodHeadsData godHeadData = this.godHeadData;
            // Same lazy pattern as Instance: a missing data object is replaced by a new empty one
            // and kept.
            GodHeadsData tempGodHeadData = godHeadData ?? new GodHeadsData();
            GodHeadsData result = tempGodHeadData;
            this.godHeadData = tempGodHeadData;
            return result;
        }
        private set { godHeadData = value; }
    }

    /// <summary>
    /// 二级属性列表
    /// </summary>
    public DictionaryView<int, GodHeadPropertyData> SecondRefiningProList
    {
        get { return m_SecondRefiningProList; }
        private set { m_SecondRefiningProList = value; }
    }

    /// <summary>
    /// 升阶获得二级属性列表
    /// </summary>
    public DictionaryView<int, GodHeadPropertyData> SecondAdvanceProList
    {
        get
        {
            // Built only when the cache is empty, so an existing cache is returned as is even
            // after the level changes, unless someone clears it.
            if (m_SecondAdvanceProDic == null || m_SecondAdvanceProDic.Count == 0)
            {
                DictionaryView<int, DivinityVO>.Enumerator enumerator = DivinityVODic.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    DivinityVO divinityVO = enumerator.Current.Value;
                    // 升阶属性
                    GodHeadPropertyData advanceVO = GetAdvancePropertyById(divinityVO.ID);
                    // RoleProperty holds pairs such as "12,0.5;15,2"; empty pieces from doubled
                    // separators are dropped.
                    string[] proItemStrs = divinityVO.RoleProperty.Split(";".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                    foreach (string proitemStr in proItemStrs)
                    {
                        string[] strpros = proitemStr.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                        // 错误判断
                        if (strpros.Length != 2)
                        {
                            // A pair without exactly two parts is logged and skipped; the
                            // remaining pairs are still processed.
                            UtilityFunctions.ShowErrorLog(Localization.Get("STR_BIAOZHONGSHUXINGPEIZHI391"));
                        }
                        else
                        {
                            int nProId = 0;
                            float fPropertyValue = 0f;

                            // A value that fails to parse stays 0, so a bad ID becomes key 0 and a
                            // bad factor yields 0.
                            int.TryParse(strpros[0], out nProId);
                            float.TryParse(strpros[1], out fPropertyValue);
                            // Example: pair "12,0.5" with an advance PropertyValue of 4 stores
                            // (12, 2, 0); the third argument is always 0 here.
                            m_SecondAdvanceProDic.Add(nProId,
                                                      new GodHeadPropertyData(nProId,
                                                                              fPropertyValue * advanceVO.PropertyValue,
                                                                              0));
                        }
                    }
                }
                enumerator.Dispose();
            }
            return m_SecondAdvanceProDic;
        }
        private set { m_SecondAdvanceProDic = value; }
    }

    /// <summary>
    /// 锤炼配置表数据
    /// </summary>
    public DictionaryView<int, GodheadRefiningVO> RefiningVODic
    {
        get
        {
            if (m_RefiningVODic == null || m_RefiningVODic.Count == 0)
            {
                // Loads the whole table from the config loader; if it returns an empty table, the
                // load is tried again on every access.
                m_RefiningVODic = ConfigVO<GodheadRefiningVO>.Instance.GetData();
            }
            return m_RefiningVODic;
        }
        private set { m_RefiningVODic = value; }
    }

    /// <summary>
    /// 升阶配置表数据
    /// </summary>
    public DictionaryView<int, GodHeadAdvancedVO> AdvancedVODic
    {
        get
        {
            if (m_AdvancedVODic == null || m_AdvancedVODic.Count == 0)
            {
                m_AdvancedVODic = ConfigVO<GodHeadAdvancedVO>.Instance.GetData();
            }
            return m_AdvancedVODic;
        }
        private set { m_AdvancedVODic = value; }
    }

    /// <summary>
    /// 神格属性配置表数据
    /// </summary>
    public DictionaryView<int, DivinityVO> DivinityVODic
    {
        get
        {
            if (m_DivinityVODic == null || m_DivinityVODic.Count == 0)
            {
                m_DivinityVODic = ConfigVO<DivinityVO>.Instance.GetData();
            }
            return m_DivinityVODic;
        }
        private set { m_DivinityVODic = value; }
    }

    /// <summary>
    /// 最大锤炼阶段属性数据
    /// </summary>
    public DictionaryView<int, GodHeadPropertyData> MaxStageRefiningDic
    {
        get { return m_MaxRefiningDic; }
        private set { m_MaxRefiningDic = value; }
    }
    #endregion
    #region 方法
    /// <summary>
    /// 神格锤炼请求
    /// </summary>
    public void CMD_SHENGE_REFINING_UpMsg(EGodHeadUpgradeType eType)
    {
        // 判断是否已进入游戏
        if (!AldaRix.GameEngine.Logic.Global.Data.PlayGame)
        {
            return;
        }
        // Undefined is not a valid refining mode, so nothing is sent.
        if (eType == EGodHeadUpgradeType.Undefined)
        {
            return;
        }
        // The request carries only the refining mode and the role ID; the result comes back to
        // CMD_SHENGE_REFINING_DownMsg.
        ShengeRefiningProto req = new ShengeRefiningProto();
        req.type = (int)eType;
        req.roleid = AldaRix.GameEngine.Logic.Global.Data.roleData.RoleID;

        // 发送请求
        GameUIFrameLogic.GetInstance().SendMessage(AldaRix.GameEngine.Network.TCPGameServerCmds.CMD_SHENGE_REFINING, DataHelperEx.ObjectToBytes<ShengeRefiningProto>(req));
    }
    /// <summary>
    /// 神格锤炼返回处理
    /// </summary>
    public static void CMD_SHENGE_REFINING_DownMsg(AldaRix.GameEngine.Network.MUSocketConnectEventArgs e)
    {
        // The whole byte buffer is decoded into a result object; a null result means decoding
        // failed and is logged without touching any state.
        ShengeRefiningResult res = DataHelperEx.BytesToObject<ShengeRefiningResult>(e.bytesData, 0, e.bytesData.Length);
        if (res == null)
        {
            UtilityFunctions.ShowErrorLog(Localization.Get("STR_DENGLUSHIFUWUQI392"));
            return;
        }
        // Code 0 is success; any other code is turned into a hint by ShowErrorMsg.
        if (res.errorCode == 0)
        {
            // Stores the new unsaved values first, so that ExecuteSaveSuccessful below and the
            // window callback both see them.
            Instance.SetRefiningSuccessfulData(res.props);//根据服务端下发的锤炼成功后数值更新数据

            // An UpgradeAll result is treated as saved at once: the unsaved values are merged into
            // RefiningProps and the main ID is taken from the reply.
            if (res.refiningType == (int)EGodHeadUpgradeType.UpgradeAll)
            {
                Instance.ExecuteSaveSuccessful();
                Instance.GodHeadData.MainPersonalityId = res.mainID;
            }

            // The window is notified only when it exists and is open; state changes above happen
            // either way.
            GodHeadUILogic logic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_GodHeadUI) as GodHeadUILogic;
            if (logic != null)
            {
                if (logic.isOpen())
                {
                    logic.RefiningSuccessful(res.refiningType);
                }
            }

            // This clearing comes after the window callback, so RefiningSuccessful still sees the
            // unsaved lists filled.
            if (res.refiningType == (int)EGodHeadUpgradeType.UpgradeAll)//清空锤神预览数值
            {
                Instance.SecondNotSaveProList.Clear();
                Instance.GodHeadData.RefiningNoSaveProps.Clear();
            }
        }
        else
        {
            ShowErrorMsg((GodHead_ErrorCode)res.errorCode);
        }
    }
    /// <summary>
    /// 神格锤炼结果保存请求
    /// </summary>
    public void CMD_SHENGE_REFINING_SAVE_UpMsg()
    {
        if (!Global.Data.PlayGame)
        {
            return;
        }

        string strSend = string.Empty;
        // The payload is the role ID alone, formatted through the ":"-joining helper.
        strSend = TMTools.GetStringWithSplitStr(":",Global.Data.roleData.RoleID);
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SHENGE_REFINING_SAVE, strSend);
    }
    /// <summary>
    /// 神格锤炼结果保存返回处理
    /// </summary>
    public static void CMD_SHENGE_REFINING_SAVE_DownMsg(MUSocketConnectEventArgs e)
    {
        // Empty or missing replies are ignored without any hint.
        if (e == null || e.fields == null || e.fields.Length == 0)
        {
            return;
        }

        if (e.fields.Length > 0)
        {
            // Index 1 is read only when present; a one-field reply keeps the current main attribute.
            // Field 0 is the result code and field 1 the main attribute ID.
            int nNumber = e.fields.Length > 1 ? Global.SafeConvertToInt32(e.fields[1]) : -1;
            // Result code; 0 means the server saved the refining results.
            int nRet = Global.SafeConvertToInt32(e.fields[0]);
            if (nRet == 0)
            {
                // nNumber is -1 when the reply has no second field, which SaveSuccess treats as no
                // change of main attribute.
                Instance.SaveSuccess(nNumber);
            }
            else
            {
                ShowErrorMsg((GodHead_ErrorCode)nRet);
            }
        }
    }
    /// <summary>
    /// 锤炼保存更新
    /// </summary>
    /// <param name="nMainPersonalityId">主修神格Id</param>
    public void SaveSuccess(int nMainPersonalityId = -1)
    {
        // Merges the unsaved values before the window is refreshed, so SaveSuccessful shows the
        // merged totals.
        Instance.ExecuteSaveSuccessful();
        GodHeadUILogic logic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_GodHeadUI) as GodHeadUILogic;
        if (logic != null)
        {
            if (logic.isOpen())
            {
                // Example: reply main ID 5 with 3 stored sets 5 and calls
                // SetMainPersonalitySuccess; -1, 0 or the same ID leaves it alone. This sits
                // inside the open-window check, so with the window closed the stored main ID is
                // not changed here.
                if (nMainPersonalityId > 0 && nMainPersonalityId != Instance.GodHeadData.MainPersonalityId)
                {
                    Instance.GodHeadData.MainPersonalityId = nMainPersonalityId;
                    logic.SetMainPersonalitySuccess();
                }
                logic.SaveSuccessful();
            }
        }
        // Clears unsaved state after merging, so a later save reply does not add the same values a
        // second time.
        Instance.GodHeadData.RefiningNoSaveProps.Clear();
        SecondNotSaveProList.Clear();
    }
    /// <summary>
    /// 神格数据返回处理
    /// </summary>
    public static void CMD_SHENGE_DATA_DownMsg(MUSocketConnectEventArgs e)
    {
        // Full god-head snapshot from the server, decoded from the whole buffer.
        ShengeData res = DataHelperEx.BytesToObject<ShengeData>(e.bytesData, 0, e.bytesData.Length);
        if (res == null)
        {
            UtilityFunctions.ShowErrorLog(Localization.Get("STR_GONGNENGKAIQISHIFU393"));
            return;
        }
        // Runs first because the button refresh and DetectionRedPoint below read the data it sets.
        Instance.SetGodHeadData(res);//设置神格数据

        //主界面神格按钮状态刷新
        MainUILogic mainUILogic = GameUIFrameLogic.GetInstance().m_MainUILogic;
        if (mainUILogic != null)
        {
            if (mainUILogic.isOpen())
            {
                mainUILogic.RefreshShenGeJueXingBtnState();
            }
        }

        Instance.DetectionRedPoint();//检测更新等级红点提示
        // The shared timer is set to 0 when no equipment awaken effect is active and to -1 when
        // one is.
        bool awakenEffect = GoodsManager.EquipIsAwakenEffect();
        if (!awakenEffect)
        {
            MainUILogic.curShowAwakenEquipTime = 0.0f;
        }
        else
        {
            MainUILogic.curShowAwakenEquipTime = -1.0f;
        }
    }
    /// <summary>
    /// 设置神格主修属性请求
    /// </summary>
    public void CMD_SHENGE_SET_MAIN_UpMsg(int nPersonalityId)
    {
        if (!Global.Data.PlayGame)
        {
            return;
        }
        string strSend = string.Empty;
        // Payload is the role ID and the chosen attribute ID joined by ":".
        strSend = TMTools.GetStringWithSplitStr(":",Global.Data.roleData.RoleID, nPersonalityId);
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SHENGE_SET_MAIN, strSend);
    }
    /// <summary>
    /// 设置神格主修属性返回处理
    /// </summary>
    public void CMD_SHENGE_SET_MAIN_DownMsg(MUSocketConnectEventArgs e)
    {
        // Empty or missing replies are ignored.
        if (e == null || e.fields == null || e.fields.Length == 0)
        {
            return;
        }
        if (e.fields.Length > 0)
        {
            int nRet = Global.SafeConvertToInt32(e.fields[0]);
            if (nRet == 0)
            {
                // On success the second field carries the new main attribute ID.
                int nNumber = Global.SafeConvertToInt32(e.fields[1]);
                Instance.GodHeadData.MainPersonalityId = nNumber;
                // The stored maximum follows the refined count of the new main attribute, read
                // from RefiningProps by indexer.
                Instance.GodHeadData.MaxPersonalityValue =
                    Instance.GodHeadData.RefiningProps[Instance.GodHeadData.MainPersonalityId];
                GodHeadUILogic logic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_GodHeadUI) as GodHeadUILogic;
                if (logic != null)
                {
                    if (logic.isOpen())
                    {
                        logic.SetMainPersonalitySuccess();
                    }
                }
                // Confirms the switch to the player whether or not the window is open.
                Super.HintMainText(Localization.Get("STR_YICHENGGONGQIEHUANQING394"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
            }
            else
            {
                ShowErrorMsg((GodHead_ErrorCode)nRet);
            }
        }
    }
    /// <summary>
    /// 神格升阶请求
    /// </summary>
    public void CMD_SHENGE_ADVANCE_UpMsg()
    {
        if (!Global.Data.PlayGame)
        {
            return;
        }
        string strSend = string.Empty;
        strSend = TMTools.GetStringWithSplitStr(":",Global.Data.roleData.RoleID);
        // Payload is the role ID only; the new level comes back in the reply.
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SHENGE_ADVANCE, strSend);
    }
    /// <summary>
    /// 神格升阶返回处理
    /// </summary>
    public void CMD_SHENGE_ADVANCE_DownMsg(MUSocketConnectEventArgs e)
    {
        if (e == null || e.fields == null || e.fields.Length == 0)
        {
            return;
        }
        if (e.fields.Length > 0)
        {
            int nRet = Global.SafeConvertToInt32(e.fields[0]);
            if (nRet == 0)
            {
                // The success effect is shown before state changes; SetAdvanceSuccessful is called
                // later, after the data is refreshed.
                GodHeadUILogic logic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_GodHeadUI) as GodHeadUILogic;
                if (logic != null)
                {
                    if (logic.isOpen())
                    {
                        logic.ShowAdvanceSuccessEffect();
                    }
                }

                // Runs while GodHeadLevel still holds the old level, so the gains from the advance
                // row of the level being left are added to RefiningProps. Moving it after the
                // level update would read the next level's row instead.
                RefreshAdvanceProList();
                // Emptying the cache makes the next read of SecondAdvanceProList rebuild it for
                // the new level.
                SecondAdvanceProList.Clear();

                // Second field is the new level; it is written to role data and the leader sprite
                // so both agree.
                int nHeadLev = Global.SafeConvertToInt32(e.fields[1]);
                Global.Data.roleData.GodHeadLevel = nHeadLev;

                LeaderSprite lead = PlayZone.GetInstance().scene.Leader;
                lead.GodHead = nHeadLev;

                // These steps depend on the new level: the current-stage table, the refining row
                // looked up by level, the full-stage flag and the secondary attributes.
                GetCurrentRefiningDic();
                GodHeadData.RefiningVo = RefiningVODic[Global.Data.roleData.GodHeadLevel];
                // Full stage means the level has reached or passed GodheadRefiningVO.MaxStep.
                GodHeadData.WhetherFullStage = Global.Data.roleData.GodHeadLevel >= GodheadRefiningVO.MaxStep;
                RefreshSecondPropertise();
                JudgeWheterAllReachLimit();

                // The awaken red dot is refreshed only when the new level equals the "JueXingOpen"
                // system parameter exactly, that is on the advance that opens the feature.
                int nOpenStep = ConfigSystemParam.GetSystemParamIntNumByName("JueXingOpen");
                if (Global.Data.roleData.GodHeadLevel == nOpenStep)
                {
                    ShenGeJueXingManager.RefreshShenGeJueXingRedPoint();
                }

                if (logic != null)
                {
                    if (logic.isOpen())
                    {
                        logic.SetAdvanceSuccessful();
                    }
                }

                // Same awaken-effect timer rule as in CMD_SHENGE_DATA_DownMsg.
                bool awakenEffect = GoodsManager.EquipIsAwakenEffect();
                if (!awakenEffect)
                {
                    MainUILogic.curShowAwakenEquipTime = 0.0f;
                }
                else
                {
                    MainUILogic.curShowAwakenEquipTime = -1.0f;
                }

                //刷新大神格红点
                Dictionary<int, bool> tips = null;
                // Tips for tab 23 are recomputed and pushed to the activity tabs.
                ActivityTabData.GetListTips(ref tips, 23, true);
                ActivityTabData.RefreshTips(tips);
            }
            else
            {
                ShowErrorMsg((GodHead_ErrorCode)nRet);
            }
        }
    }
    /// <summary>
    /// 设置神格数据
    /// </summary>
    /// <param name="vData">神格数据</param>
    public void SetGodHeadData(ShengeData vData)
    {
        // The level is stored first because the refining, advance and divinity lookups all read
        // GodHeadLevel.
        Global.Data.roleData.GodHeadLevel = vData.level;

        LeaderSprite lead = PlayZone.GetInstance().scene.Leader;
        lead.GodHead = vData.level ;

        // The refining row is fetched by level through the indexer, so the config must hold a row
        // keyed by every level the server sends.
        GodHeadData.RefiningVo = RefiningVODic[Global.Data.roleData.GodHeadLevel];

        //重置属性
        DictionaryView<int, DivinityVO>.Enumerator enumerator = DivinityVODic.GetEnumerator();

        // Every DivinityVO ID gets an entry, with 0 when the server omits it. This guarantees the
        // indexer reads in RefiningProps that the secondary refresh performs. Keys already present
        // but not in the config are kept as they were.
        while (enumerator.MoveNext())
        {
            DivinityVO divinityVO = enumerator.Current.Value;
            if (!GodHeadData.RefiningProps.ContainsKey(divinityVO.ID))
            {
                GodHeadData.RefiningProps.Add(divinityVO.ID,
                                              !vData.totalProps.ContainsKey(divinityVO.ID)
                                                  ? 0
                                                  : vData.totalProps[divinityVO.ID]);
            }
            else
            {
                GodHeadData.RefiningProps[divinityVO.ID] = !vData.totalProps.ContainsKey(divinityVO.ID)
                                                   ? 0
                                                   : vData.totalProps[divinityVO.ID];
            }
        }

        // Takes the server's dictionary object itself as the unsaved values, then expands it into
        // SecondNotSaveProList.
        GodHeadData.RefiningNoSaveProps = vData.noSaveProps;
        RefreshNotSaveSecondPropertise();

        GodHeadData.MainPersonalityId = vData.mainID;
        // The maximum is the refined count of the main attribute, or 0 when the main ID has no
        // entry.
        GodHeadData.MaxPersonalityValue = !GodHeadData.RefiningProps.ContainsKey(GodHeadData.MainPersonalityId)
                                              ? 0
                                              : GodHeadData.RefiningProps[GodHeadData.MainPersonalityId];
        // Both totals are reset here because the loop below rebuilds them from scratch over
        // RefiningProps.
        GodHeadData.FightingForce = 0f;
        GodHeadData.PersonalityCount = 0;

        GodHeadData.WhetherFullStage = Global.Data.roleData.GodHeadLevel >= GodheadRefiningVO.MaxStep;
        RefreshSecondPropertise();
        JudgeWheterAllReachLimit();

        Dictionary<int, int>.Enumerator iter = GodHeadData.RefiningProps.GetEnumerator();
        while (iter.MoveNext())
        {
            // Example: counts {1:3, 2:5} with BattleForce 10 for ID 1 and 4 for ID 2 give
            // FightingForce 3×10+5×4=50 and PersonalityCount 8.
            GodHeadData.FightingForce += iter.Current.Value * GetRefiningPropertyById(iter.Current.Key).BattleForce;
            GodHeadData.PersonalityCount += iter.Current.Value;
        }
        iter.Dispose();

        // The current-stage table is refreshed last, after the level and props are in place.
        GetCurrentRefiningDic();
    }
    /// <summary>
    /// 设置神格锤炼成功更新数据
    /// </summary>
    /// <param name="vNotSaveProps">锤炼未保存属性数据</param>
    public void SetRefiningSuccessfulData(Dictionary<int, int> vNotSaveProps)
    {
        // Clear empties the previous dictionary object before the field is pointed at the new one
        // from the server.
        GodHeadData.RefiningNoSaveProps.Clear();
        GodHeadData.RefiningNoSaveProps = vNotSaveProps;
        RefreshNotSaveSecondPropertise();
    }
    /// <summary>
    /// 保存神格锤炼结果
    /// </summary>
    public void ExecuteSaveSuccessful()
    {
        // Adds each unsaved count to the saved one and grows the totals by the same amounts.
        if (GodHeadData.RefiningNoSaveProps.Count > 0)
        {
            var iter = GodHeadData.RefiningNoSaveProps.GetEnumerator();
            while (iter.MoveNext())
            {
                // Unsaved keys with no saved entry are skipped.
                if (GodHeadData.RefiningProps.ContainsKey(iter.Current.Key))
                {
                    // Example: saved 3 plus unsaved 2 becomes 5; FightingForce grows by
                    // 2×BattleForce and PersonalityCount by 2.
                    GodHeadData.RefiningProps[iter.Current.Key] = GodHeadData.RefiningProps[iter.Current.Key] +
                                                                  iter.Current.Value;
                    GodHeadData.FightingForce += iter.Current.Value * GetRefiningPropertyById(iter.Current.Key).BattleForce;
                    GodHeadData.PersonalityCount += iter.Current.Value;
                }
            }
            iter.Dispose();
        }
        // The derived tables and the reach-limit flag are recomputed even when there was nothing
        // to merge.
        RefreshSecondPropertise();
        JudgeWheterAllReachLimit();
    }
    /// <summary>
    /// 根据属性Id获取锤炼属性
    /// </summary>
    /// <param name="nRefiningProId">属性Id</param>
    /// <returns></returns>
    public GodHeadPropertyData GetRefiningPropertyById(int nRefiningProId)
    {
        int nPropertyId = 0;
        float fStep = 0.0f;
        float fPropertyValue = 0.0f;

        DictionaryView<int, GodheadRefiningVO>.Enumerator enumerator = RefiningVODic.GetEnumerator();
        GodheadRefiningVO tempVO = null;
        while (enumerator.MoveNext())
        {
            if (Global.Data.roleData.GodHeadLevel == enumerator.Current.Value.ID)
            {
                tempVO = enumerator.Current.Value;
                break;
            }
        }
        enumerator.Dispose();

        if (tempVO != null && tempVO.JinBiShuXing.Length > 0)
        {
            string[] proItemStrs = tempVO.JinBiShuXing.Split(";".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < proItemStrs.Length; i++)
            {
                if (proItemStrs[i].Length > 0)
                {
                    string[] proItems = proItemStrs[i].Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                    if (proItems.Length >= 5)
                    {
                        // The match is textual, so an entry written as "07" would not match ID 7.
                        if (nRefiningProId.ToString() == proItems[0])
                        {
                            nPropertyId = nRefiningProId;
                            float.TryParse(proItems[3], out fStep);
                            float.TryParse(proItems[4], out fPropertyValue);
                            break;
                        }
                    }
                }
            }
        }

        // Example: entry "3,1,1,2,50" requested with ID 3 returns (3, 2, 50).
        return new GodHeadPropertyData(nPropertyId,
                                       fStep,
                                       fPropertyValue );
    }

    /// <summary>
    /// 根据属性Id获取升阶属性
    /// </summary>
    /// <param name="nAdvanceProId">属性Id</param>
    /// <returns></returns>
    public GodHeadPropertyData GetAdvancePropertyById(int nAdvanceProId)
    {
        int nPropertyId = 0;
        float fStep = 0;
        float fPropertyValue = 0.0f;

        DictionaryView<int, GodHeadAdvancedVO>.Enumerator enumerator = AdvancedVODic.GetEnumerator();
        GodHeadAdvancedVO tempVO = null;
        while (enumerator.MoveNext())
        {
            if (Global.Data.roleData.GodHeadLevel == enumerator.Current.Value.ID)
            {
                tempVO = enumerator.Current.Value;
                break;
            }
        }
        enumerator.Dispose();

        if (tempVO != null && tempVO.ShuXing.Length > 0)
        {
            string[] proItemStrs = tempVO.ShuXing.Split(";".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < proItemStrs.Length; i++)
            {
                if (proItemStrs[i].Length > 0)
                {
                    string[] proItems = proItemStrs[i].Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                    if (proItems.Length >= 3)
                    {
                        if (nAdvanceProId.ToString() == proItems[0])
                        {
                            nPropertyId = nAdvanceProId;
                            float.TryParse(proItems[1], out fStep);
                            float.TryParse(proItems[2], out fPropertyValue);
                            break;
                        }
                    }
                }
            }
        }

        return new GodHeadPropertyData(nPropertyId,
                                       fStep,
                                       fPropertyValue );
    }

    /// <summary>
    /// 根据属性Id获取神格属性
    /// </summary>
    /// <param name="nDivinityProId">属性Id</param>
    /// <param name="nGrade">神格阶级</param>
    public GodHeadPropertyData GetDivinityPropertyById(int nDivinityProId, int nGrade = -1)
    {
        nGrade = nGrade != -1 ? nGrade : Global.Data.roleData.GodHeadLevel;

        int nPropertyId = 0;
        float fStep = 0.0f;
        float fPropertyValue = 0.0f;

        DictionaryView<int, DivinityVO>.Enumerator enumerator = DivinityVODic.GetEnumerator();
        DivinityVO tempVO = null;
        while (enumerator.MoveNext())
        {
            if (nDivinityProId == enumerator.Current.Value.ID)
            {
                tempVO = enumerator.Current.Value;
                break;
            }
        }
        enumerator.Dispose();
        int len = nGrade <= tempVO.ExtraPropertyArray.Length ? nGrade - 1 : tempVO.ExtraPropertyArray.Length - 1;
        string[] strpros = tempVO.ExtraPropertyArray[len].Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
        if (strpros.Length == 3)
        {
            int.TryParse(strpros[0], out nPropertyId);
            float.TryParse(strpros[1], out fStep);
            float.TryParse(strpros[2], out fPropertyValue);
        }
        else
        {
            UtilityFunctions.ShowErrorLog(Localization.Get("STR_DENGLUSHIFUWUQI392"));
            return new GodHeadPropertyData(0, 0, 0);
        }
        return new GodHeadPropertyData(nPropertyId,
                                       fStep,
                                       fPropertyValue);
    }
    /// <summary>
    /// 检测神格红点提示
    /// </summary>
    public bool DetectionRedPoint()
    {
        if (GodHeadData.WhetherFullStage)
        {
            AldaRix.GameEngine.Logic.ActivityTipManager.SetActivityTipItemActive((int)ActivityTipEnum.Active_GodHead,
                                                                     false);
            return false;
        }
        // Without a refining row the method returns false and leaves the tip in whatever state it
        // had.
        if (Instance.GodHeadData.RefiningVo == null)
        {
            return false;
        }
        if (Global.Data.roleData.LingLi < Instance.GodHeadData.RefiningVo.LingLi)
        {
            AldaRix.GameEngine.Logic.ActivityTipManager.SetActivityTipItemActive((int)ActivityTipEnum.Active_GodHead,
                                                                     false);
            return false;
        }
        bool active = (Global.Data.roleData.Money1 >= Instance.GodHeadData.RefiningVo.JinBi) ||
                             (Global.Data.roleData.UserMoney >= Instance.GodHeadData.RefiningVo.ZuanShi);
        DateTime now = Global.GetCorrectDateTime();
        // The key is per role and per calendar day, so on a new day it is a new key that reads the
        // default 0 and the tip can show again.
        string playerPrefs = string.Format("{0}:GodHead_{1}_{2}_{3}", Global.Data.roleData.RoleID, now.Year, now.Month, now.Day);
        bool warn = PlayerPrefs.GetInt(playerPrefs, 0) == 1;
        // The tip shows only when the player can afford a refine and today's flag is not set to 1.
        active = !warn && active ? true : false;
        AldaRix.GameEngine.Logic.ActivityTipManager.SetActivityTipItemActive((int)ActivityTipEnum.Active_GodHead, active);
        return active;
    }
    /// <summary>
    /// 获取最大锤炼数据(即最后一阶的属性值)
    /// </summary>
    public void GetMaxStageRefiningDic()
    {
        int nStep = 0;
        var refiningIter = RefiningVODic.GetEnumerator();
        while (refiningIter.MoveNext())
        {
            int nProId = 0;
            float fStep = 0.0f;
            float fPropertyValue = 0.0f;
            GodheadRefiningVO tempVO = refiningIter.Current.Value;
            if (nStep < tempVO.ID && tempVO != null && tempVO.JinBiShuXing.Length > 0)
            {
                string[] proItemStrs = tempVO.JinBiShuXing.Split(";".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < proItemStrs.Length; i++)
                {
                    if (proItemStrs[i].Length > 0)
                    {
                        string[] proItems = proItemStrs[i].Split(
                            ",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                        {
                            int.TryParse(proItems[0], out nProId);
                            float.TryParse(proItems[3], out fStep);
                            float.TryParse(proItems[4], out fPropertyValue);
                            if (m_MaxRefiningDic.ContainsKey(nProId))
                            {
                                m_MaxRefiningDic[nProId] = new GodHeadPropertyData(nProId, fStep, fPropertyValue);
                            }
                            else
                            {
                                m_MaxRefiningDic.Add(nProId, new GodHeadPropertyData(nProId, fStep, fPropertyValue));
                            }
                        }
                    }
                }
            }
        }
        refiningIter.Dispose();
    }
    /// <summary>
    /// 判断最大锤炼阶段所有属性是否都达到上限
    /// </summary>
    private void JudgeWheterAllReachLimit()
    {
        GodHeadData.WhetherAllReachLimit = true;
        DictionaryView<int, GodHeadPropertyData>.Enumerator iter = SecondRefiningProList.GetEnumerator();
        while (iter.MoveNext())
        {
            if (iter.Current.Value.BattleForce < iter.Current.Value.PropertyValue)
            {
                GodHeadData.WhetherAllReachLimit = false;
                break;
            }
        }
        iter.Dispose();
    }
    /// <summary>
    /// 判断当前阶级是否阶级已满
    /// </summary>
    private void JudgeWheterFullStage()
    {
    }
    /// <summary>
    /// 刷新二级属性
    /// </summary>
    private void RefreshSecondPropertise()
    {
        DictionaryView<int, DivinityVO>.Enumerator enumerator = DivinityVODic.GetEnumerator();
        while (enumerator.MoveNext())
        {
            DivinityVO divinityVO = enumerator.Current.Value;
            GodHeadPropertyData refiningVO = GetRefiningPropertyById(divinityVO.ID);
                string[] proItemStrs = divinityVO.RoleProperty.Split(";".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                foreach (string proitemStr in proItemStrs)
                {
                    string[] strpros = proitemStr.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                    // 错误判断
                    if (strpros.Length != 2)
                    {
                        UtilityFunctions.ShowErrorLog(Localization.Get("STR_BIAOZHONGSHUXINGPEIZHI391"));
                    }
                    else
                    {
                        int nProId = 0;
                        float fPropertyValue = 0f;

                        int.TryParse(strpros[0], out nProId);
                        float.TryParse(strpros[1], out fPropertyValue);
                        if (!m_SecondRefiningProList.ContainsKey(nProId))
                        {
                            m_SecondRefiningProList.Add(nProId,
                                                        new GodHeadPropertyData(nProId,
                                                                                fPropertyValue * refiningVO.PropertyValue,
                                                                                fPropertyValue *
                                                                                GodHeadData.RefiningProps[divinityVO.ID]));
                        }
                        else
                        {
                            m_SecondRefiningProList[nProId] = new GodHeadPropertyData(nProId,
                                                                                      fPropertyValue * refiningVO.PropertyValue,
                                                                                      fPropertyValue *
                                                                                      GodHeadData.RefiningProps[divinityVO.ID]);
                        }
                    }
                }
        }
        enumerator.Dispose();
    }
    /// <summary>
    /// 刷新未保存二级属性
    /// </summary>
    private void RefreshNotSaveSecondPropertise()
    {
        SecondNotSaveProList.Clear();
        var iter = GodHeadData.RefiningNoSaveProps.GetEnumerator();
        while (iter.MoveNext())
        {
            DivinityVO divinityVO = DivinityVODic[iter.Current.Key];
            GodHeadPropertyData refiningVO = GetRefiningPropertyById(divinityVO.ID);
                string[] proItemStrs = divinityVO.RoleProperty.Split(";".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                foreach (string proitemStr in proItemStrs)
                {
                    string[] strpros = proitemStr.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                    // 错误判断
                    if (strpros.Length != 2)
                    {
                        UtilityFunctions.ShowErrorLog(Localization.Get("STR_BIAOZHONGSHUXINGPEIZHI391"));
                    }
                    else
                    {
                        int nProId = 0;
                        float fPropertyValue = 0f;

                        int.TryParse(strpros[0], out nProId);
                        float.TryParse(strpros[1], out fPropertyValue);
                        if (!SecondNotSaveProList.ContainsKey(nProId))
                        {
                            SecondNotSaveProList.Add(nProId,
                                                     new GodHeadPropertyData(nProId,
                                                                             fPropertyValue * refiningVO.PropertyValue,
                                                                             fPropertyValue *
                                                                             GodHeadData.RefiningNoSaveProps[
                                                                                 divinityVO.ID]));
                        }
                        else
                        {
                            SecondNotSaveProList[nProId] = new GodHeadPropertyData(nProId,
                                                                                   fPropertyValue * refiningVO.PropertyValue,
                                                                                   fPropertyValue *
                                                                                   GodHeadData.RefiningNoSaveProps[
                                                                                       divinityVO.ID]);
                        }
                    }
                }
        }
        iter.Dispose();
    }
    /// <summary>
    /// 获取当前阶数的锤炼数据
    /// </summary>
    private void GetCurrentRefiningDic()
    {
        var refiningIter = RefiningVODic.GetEnumerator();
        while (refiningIter.MoveNext())
        {
            int nProId = 0;
            float fStep = 0.0f;
            float fPropertyValue = 0.0f;
            GodheadRefiningVO tempVO = refiningIter.Current.Value;
            if (Global.Data.roleData.GodHeadLevel != tempVO.ID)
                continue;
            if (tempVO != null && tempVO.JinBiShuXing.Length > 0)
            {
                string[] proItemStrs = tempVO.JinBiShuXing.Split(";".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < proItemStrs.Length; i++)
                {
                    if (proItemStrs[i].Length > 0)
                    {
                        string[] proItems = proItemStrs[i].Split(
                            ",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                        {
                            int.TryParse(proItems[0], out nProId);
                            float.TryParse(proItems[3], out fStep);
                            float.TryParse(proItems[4], out fPropertyValue);
                            if (CurrentStageRefiningDic.ContainsKey(nProId))
                            {
                                CurrentStageRefiningDic[nProId] = new GodHeadPropertyData(nProId, fStep, fPropertyValue);
                            }
                            else
                            {
                                CurrentStageRefiningDic.Add(nProId, new GodHeadPropertyData(nProId, fStep, fPropertyValue));
                            }
                        }
                    }
                }
            }
        }
        refiningIter.Dispose();
    }
    /// <summary>
    /// 刷新升阶获得属性预览
    /// </summary>
    private void RefreshAdvanceProList()
    {
        if (GodHeadData.RefiningProps.Count > 0)
        {
            var iter = DivinityVODic.GetEnumerator();
            while (iter.MoveNext())
            {
                GodHeadPropertyData vo = GetAdvancePropertyById(iter.Current.Key);
                int addValue = 0;
                int.TryParse(vo.PropertyValue.ToString(), out addValue);
                GodHeadData.RefiningProps[iter.Current.Key] = GodHeadData.RefiningProps[iter.Current.Key] + addValue;
                GodHeadData.PersonalityCount += addValue;
                GodHeadData.FightingForce += vo.BattleForce * addValue;
            }
            iter.Dispose();
        }
    }
    /// <summary>
    /// 弹出神格操作失败提示
    /// </summary>
    public static void ShowErrorMsg(GodHead_ErrorCode eErrorCode)
    {
        GodHead_ErrorCode code = eErrorCode;
        switch (code)
        {
            case GodHead_ErrorCode.GodError_Next:
                Super.HintMainText(Localization.Get("STR_YIJINGMANJIEWUFA405"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                break;
            case GodHead_ErrorCode.GodError_Exp:
                Super.HintMainText(Localization.Get("STR_JINGYANZHIBUZU404"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                break;
            case GodHead_ErrorCode.GodError_Num:
                Super.HintMainText(Localization.Get("STR_BUNENGCHAOGUOJINRI403"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                break;
            case GodHead_ErrorCode.GodError_LingLi:
                Super.HintMainText(Localization.Get("STR_LINGLIZHIBUNENGXIAO402"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                break;
            case GodHead_ErrorCode.GodError_Type:
                Super.HintMainText(Localization.Get("STR_QINGXUANZENINYAOTI401"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                break;
            case GodHead_ErrorCode.GodError_NoAllMax:
                Super.HintMainText(Localization.Get("STR_YOUJINGLIANSHUXINGWEI400"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                break;
            case GodHead_ErrorCode.GodEroor_All:
                Super.HintMainText(Localization.Get("STR_SHENGEYIMANJIWU399"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                break;
            case GodHead_ErrorCode.GodError_NoSave:
                Super.HintMainText(Localization.Get("STR_MEIYOUKEBAOCUNDE398"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                break;
            case GodHead_ErrorCode.Equip_Awaken_DBError:
                Super.HintMainText(Localization.Get("STR_EQUIPAWAKEN_ERROR_DBBUSY"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                break;
            case GodHead_ErrorCode.Equip_Awaken_TokenError:
                // This code uses a different localization helper from the other cases.
                Super.HintMainText(TMUITool.GetStringByLocalization("STR_ERROR_TOKEN_LOSE"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                break;
            case GodHead_ErrorCode.Equip_Awaken_GoodError:
                Super.HintMainText(Localization.Get("STR_DAOJUBUZU4483"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                break;
            case GodHead_ErrorCode.Equip_Awaken_MoneyLack:
                Super.HintMainText(Localization.Get("STR_HUOBIBUZU4708"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                break;
            case GodHead_ErrorCode.GodError_NoAllKey:
                Super.HintMainText(Localization.Get("STR_SUOYOUJINGLIANSHUXING397"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                break;
            case GodHead_ErrorCode.GodError_NoKey:
                Super.HintMainText(Localization.Get("STR_WEIZHAODAOJINGLIANDE396"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                break;
            case GodHead_ErrorCode.GodError_FourType:
                Super.HintMainText(Localization.Get("STR_JINGLIANLEIXINGCUOWU395"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                break;
            case GodHead_ErrorCode.GodError_DivType:
                Super.HintMainText(Localization.Get("STR_ERROR_SURFACE_NOOPEN"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                break;
            case GodHead_ErrorCode.GodError_Query:
                Super.HintMainText(Localization.Get("STR_XIEYICANSHUCUOWU4704"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// 探测刷新主修神格ID
    /// </summary>
    private void DetectionMainPersonalityId()
    {
        var iter = GodHeadData.RefiningProps.GetEnumerator();
        int nMaxPropertyValue = 0;
        while (iter.MoveNext())
        {
            if (nMaxPropertyValue < iter.Current.Value)
            {
                nMaxPropertyValue = iter.Current.Value;
                GodHeadData.MainPersonalityId = iter.Current.Key;
            }
        }
        iter.Dispose();
    }

    public void Dispose()
    {
    }

    /// <summary>
    /// Drops only the singleton reference. The next read of Instance builds a new manager with
    /// fresh data and empty caches, while anyone still holding this object keeps its old data.
    /// </summary>
    public void ClearData()
    {
        m_Instance = null;
    }
    #endregion
}
