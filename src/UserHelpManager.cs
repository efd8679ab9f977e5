/*
 * Runs a config-driven guide for new players. InitData indexes the guide records for the current
 * occupation, and the On… handlers match game events such as level, task, map or window changes
 * against those records and call TriggleHelpEvent. That call fills StepItemList with the pending
 * steps of the record's function and starts ExecuteProcess, a coroutine that shows one step on its
 * window, as either a strong guide with mask and finger or a weak arrow hint. Each shown step is
 * listed in CurrHelpItems until a click, drag, move or window-open callback removes it and
 * StartExecute shows the next. InitData must run before the handlers, which only read its indexes.
 */
using AldaRix.GameEngine.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.Common;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Decoration;
using UnityEngine.Events;
using AldaRix.UIEngine;
using AldaRix.GameEngine.GameCore;
using RalroTia;


    /// <summary>
    /// A single component holds all guide state: the config indexes, the queue of pending steps per
    /// function, the items currently listed, the object the guide points at and the coroutine
    /// handles that show steps. Handlers and coroutines all read and write these same fields, so a
    /// change to one path affects the others.
    /// </summary>
    public class UserHelpManager : MonoBehaviour
    {
        /// <summary>
        /// Backing field for Instance; Unity's overloaded == makes a destroyed component compare
        /// equal to null here.
        /// </summary>
        private static UserHelpManager _instance;
        public static UserHelpManager Instance
        {
            get
            {
                // Created lazily. The first read while MainGame._current exists adds this
                // component to that object's GameObject, and later reads return the same one.
                // Before MainGame._current exists the getter returns null, so an early caller gets
                // null rather than an instance.
                if (_instance == null && MainGame._current != null)
                {
                    _instance = MainGame._current.gameObject.AddComponent<UserHelpManager>();
                }
                return _instance;
            }
        }
        /// <summary>
        /// Set by InitData after a build. InitData clears it again when the role's occupation
        /// differs from preRoleOcc, which forces the indexes to be rebuilt.
        /// </summary>
        public bool IsInit = false;
        /// <summary>
        /// Replaced with the whole config table on each rebuild. Unlike the other indexes it is not
        /// filtered by occupation.
        /// </summary>
        DictionaryView<int, NewerGuideVO> HelpItemList = new DictionaryView<int, NewerGuideVO>();
        /// <summary>
        /// Trigger kinds. Their int values are the keys of TriggleItemList, matched against
        /// NewerGuideVO.TriggerCondition, and several handlers also compare them with a record's
        /// GuideType. The numbering jumps from 22 to 25, so the values must stay as written to keep
        /// matching the config.
        /// </summary>
        public enum TriggleTypes
        {
            None = 0,
            //角色升级，人物级别转生等级配置
            ToLevel = 1,
            //进入地图的地图编号配置
            ToMap = 2,
            /// <summary>
            /// 角色创建成功的第一次登陆
            /// </summary>
            FirstLogin = 3,
            /// <summary>
            /// 拾取第一个物品
            /// </summary>
            FirstGoods = 4,
            /// <summary>
            /// 触发方式
            /// 非第一次登陆，角色创建成功后的登陆
            /// </summary>
            Login = 5,
            /// <summary>
            /// 接到新任务
            /// </summary>            
            NewTask = 6,
            /// <summary>
            /// 触发方式：
            /// 接到某一任务，配置任务编号
            /// </summary>
            ComTask = 7,
            /// <summary>
            /// 触发方式：
            /// 任务完成，客户端指引完成任务
            /// </summary>
            TaskOk = 8,
            /// <summary>
            /// 触发方式：
            /// 击杀怪物数量达到一定百分比
            /// </summary>
            KillPercent = 9,
            /// <summary>
            /// 触发方式：
            /// 离开主城安全区
            /// </summary>
            LeaveSafeArea = 10,
            /// <summary>
            /// 触发方式：
            //   第一次进入副本，副本编号。
            /// </summary>
            FirstEnterFB = 11,
            /// <summary>
            /// 触发方式：
            ///离开副本即观察到指引应该被 触发
            /// </summary>
            LeaveMap = 12,
            /// <summary>
            /// 触发方式：
            /// 角色升级成功
            /// </summary>
            WinUpGrade = 13,
            /// <summary>
            /// 触发方式：
            ///角色学会技能
            /// </summary>
            GetSkill = 14,
            /// <summary>
            /// 触发方式：
            /// 角色死亡
            /// </summary>
            RoleDead = 15,
            /// <summary>
            /// 触发方式:
            /// 完成最后一个任务
            /// </summary>
            ComLastTask = 16,
            /// <summary>
            /// 触发方式:
            /// 新功能开启
            /// </summary>
            GongNengOpen = 17,
            /// <summary>
            /// 任务链
            /// </summary>
            ZhiXianTaskID = 18,
            /// <summary>
            /// 背包满
            /// </summary>
            BagFull = 19,
            /// <summary>
            /// 分享盟掌战
            /// </summary>
            ZhanMengShare = 20,
            /// <summary>
            /// 第一次金币不足提示
            /// </summary>
            GoldFirstNotEnough = 21,
            /// <summary>
            /// 第一次进入血色城堡
            /// </summary>
            FirstEnterBloodCastle = 22,
            /// <summary>
            /// 完成副本
            /// </summary>
            CompleteFuBen = 25,
        }

        /// <summary>
        /// Maps FunctionID to every record of that function in config enumeration order.
        /// TriggleHelpEvent reads it to rebuild a function's step queue.
        /// </summary>
        DictionaryView<int, ListView<NewerGuideVO>> FuctionItemList = new DictionaryView<int, ListView<NewerGuideVO>>();

        /// <summary>
        /// Maps TriggerCondition to the records that start a function. InitData adds a record here
        /// only when it is the first one enumerated for its FunctionID, so trigger handlers never
        /// match a later step directly.
        /// </summary>
        DictionaryView<int, ListView<NewerGuideVO>> TriggleItemList = new DictionaryView<int, ListView<NewerGuideVO>>();
        /// <summary>
        /// Maps FunctionID to the steps still to show, keyed by GuideStep. ExecuteProcess removes
        /// each step as it shows it, while OnSkipGuide and ClearHelpGuide drop a whole function at
        /// once.
        /// </summary>
        public DictionaryView<int, DictionaryView<int, NewerGuideVO>> StepItemList = new DictionaryView<int, DictionaryView<int, NewerGuideVO>>();

        /// <summary>
        /// Steps that are on screen or waiting for their window. The input callbacks search this
        /// list to decide which step the player has just completed.
        /// </summary>
        public List<UserHelpItem> CurrHelpItems = new List<UserHelpItem>();

        public void InitData()
        {
            // A second call with the same occupation returns at once. After an occupation change,
            // all four collections are cleared and refilled, which also drops any step in
            // progress.
            if (IsInit)
            {
                //如果职业更换过了重新初始数据
                if (preRoleOcc != Global.Data.roleData.Occupation) {
                    IsInit = false;
                }
            }

            if (IsInit)
            {
                return;
            }
            // Recorded before the loop so that the next call can detect an occupation change.
            preRoleOcc = Global.Data.roleData.Occupation;
            IsInit = true;

            // The indexes are cleared rather than replaced, so references to them held elsewhere
            // see the new content.
            FuctionItemList.Clear();
            TriggleItemList.Clear();
            StepItemList.Clear();
            CurrHelpItems.Clear();
            
            // HelpItemList points at the config's own table, so the two stay the same object until
            // the next rebuild.
            DictionaryView<int, NewerGuideVO> newerDatas = ConfigVO<NewerGuideVO>.Instance.GetData();
            HelpItemList = newerDatas;
            if (newerDatas.Count > 0)
            {
                using (var it = newerDatas.GetEnumerator())
                {
                    while (it.MoveNext())
                    {
                        NewerGuideVO value = it.Current.Value;
                        // Null records are skipped silently.
                        if (value != null)
                        {
                            // Records with Occupation -1 apply to every occupation; others apply
                            // only to a match. Example: with occupation 2, records for 2 and -1
                            // are indexed and records for 1 are skipped.
                            if (value.Occupation == Global.Data.roleData.Occupation || value.Occupation == -1)
                            {
                                ListView<NewerGuideVO> fuctionDatas = null;
                                // The else branch runs only for the first record of a FunctionID,
                                // and only there is the record also indexed by trigger condition.
                                // Example: records 101 (step 1) and 102 (step 2) of function 10,
                                // enumerated in that order, both go to FuctionItemList[10], but
                                // only 101 goes to TriggleItemList.
                                if (FuctionItemList.TryGetValue(value.FunctionID, out fuctionDatas))
                                {
                                    fuctionDatas.Add(value);
                                }
                                else
                                {
                                    fuctionDatas = new ListView<NewerGuideVO>();

                                    fuctionDatas.Add(value);
                                    FuctionItemList.Add(value.FunctionID, fuctionDatas);

                                    ListView<NewerGuideVO> triggleDatas = null;
                                    if (TriggleItemList.TryGetValue(value.TriggerCondition, out triggleDatas))
                                    {
                                        triggleDatas.Add(value);
                                    }
                                    else
                                    {
                                        triggleDatas = new ListView<NewerGuideVO>();
                                        triggleDatas.Add(value);
                                        TriggleItemList.Add(value.TriggerCondition, triggleDatas);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // Reached when the config table is empty. The indexes then stay empty and no
                // handler can find a guide.
                MUDebug.LogWarning("Read NewerGuideVO Error!");
            }
        }
        // Use this for initialization
        void Start()
        {
        
        }

        /// <summary>
        /// 触发方式：角色升级，人物级别转生等级配置
        /// </summary>
        public void OnLevelChange(int changeLife, int level)
        {            
            ListView<NewerGuideVO> triggleItems = null;
            // TimeParameters holds "life,level", and a record fires only when both numbers equal
            // the arguments. Example: "1,60" fires for changeLife 1 and level 60, but not for 0
            // and 60. Entries with fewer than two fields are ignored, and at most one record fires
            // per call.
            if (TriggleItemList.TryGetValue((int)TriggleTypes.ToLevel, out triggleItems))
            {
                for (int i = 0; i < triggleItems.Count; i++)
                {
                    NewerGuideVO item = triggleItems[i];
                    string[] levelDatas = item.TimeParameters.Split(',');
                    if (levelDatas.Length > 1)
                    {
                        int lifeLimit = Global.SafeConvertToInt32(levelDatas[0]);
                        int levelLimit = Global.SafeConvertToInt32(levelDatas[1]);
                        if (changeLife == lifeLimit && level == levelLimit)
                        {
                            TriggleHelpEvent(item);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 任务开始
        /// </summary>
        public bool OnClickChildTask(int taskID)
        {
            ListView<NewerGuideVO> triggleItems = null;
            if (TriggleItemList.TryGetValue((int)TriggleTypes.ZhiXianTaskID, out triggleItems))
            {
                for (int i = 0; i < triggleItems.Count; i++)
                {
                    NewerGuideVO item = triggleItems[i];
                    // Here the whole TimeParameters string is read as a single task number. The
                    // first record equal to taskID is triggered and the method returns true;
                    // otherwise it returns false and shows nothing.
                    int lifeLimit = Global.SafeConvertToInt32(item.TimeParameters);
                    if (lifeLimit == taskID)
                    {
                        TriggleHelpEvent(item);
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 地图采集完成触发引导
        /// </summary>
        public void OnGuideLeaveMap()
        {
          int fubenID = 0;
          // Returns without action when role data is not loaded yet.
          if(Global.Data == null||Global.Data.roleData == null)
            return;
          // fubenID stays 0 when the current map has no FuBenVO, so only a record whose parameter
          // is 0 can match then.
          FuBenVO fubenVo = FuBenVO.GetFuBenVOByMapCode(Global.Data.roleData.MapCode);
          if (fubenVo != null)
          {
            fubenID = fubenVo.FuBenUse;
          }
            ListView<NewerGuideVO> triggleItems = null;
            if (TriggleItemList.TryGetValue((int)TriggleTypes.CompleteFuBen, out triggleItems))
            {
                for (int i = 0; i < triggleItems.Count; i++)
                {
                    NewerGuideVO item = triggleItems[i];
                    int fuBenUse = Global.SafeConvertToInt32(item.TimeParameters);

                    // A negative parameter never matches. Only the first record equal to the
                    // dungeon's FuBenUse value starts.
                    if (fuBenUse >= 0 && fubenID == fuBenUse)
                    {//地图完成
                        // The guide is shown through WaitForPickup rather than directly. The
                        // handle is kept so that ClearHelpGuide can cancel the pending run.
                        waitForPickUp = StartCoroutine(WaitForPickup(item));
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// 清理指引状态
        /// </summary>
        /// <param name="triggleType"></param>
        public void ClearHelpGuide(TriggleTypes triggleType)
        {
            // A pending WaitForPickup is cancelled first, so a delayed guide cannot appear after
            // the clear.
            if (waitForPickUp != null)
            {
                StopCoroutine(waitForPickUp);
                waitForPickUp = null;
            }

            if (CurrHelpItems.Count > 0)
            {
                for (int i = 0; i < CurrHelpItems.Count; i++)
                {
                    // Items are matched on GuideType, not on trigger condition. The --i keeps the
                    // index on the next item after RemoveComingItem shrinks the list.
                    if (CurrHelpItems[i].data.GuideType == (int)triggleType)
                    {
                        RemoveComingItem(CurrHelpItems[i]);
                        --i;
                    }
                }
            }

            ListView<NewerGuideVO> triggleItems = null;
            // Next, the whole step queue of every function whose starting record uses this trigger
            // is dropped, so ExecuteProcess finds nothing more to show for them.
            if (StepItemList != null && StepItemList.Count > 0 && TriggleItemList.TryGetValue((int)triggleType, out triggleItems))
            {
                NewerGuideVO item = null;
                for (int i = 0; i < triggleItems.Count; i++)
                {
                    item = triggleItems[i];
                    if (StepItemList.ContainsKey(item.FunctionID))
                    {
                        StepItemList[item.FunctionID] = null;
                        StepItemList.Remove(item.FunctionID);
                    }
                }
            }

        }

        /// <summary>
        /// 引导拾取
        /// </summary>
        IEnumerator WaitForPickup(NewerGuideVO data)
        {
            // Waits one second only when the scene reports a pickable goods pack at the start. The
            // check is not repeated, so the guide shows after that single wait either way.
            if (Global.Data != null && Global.Data.GameScene != null && Global.Data.GameScene.HasPickableGoodsPack)
            {
                yield return new WaitForSeconds(1.0f);
            }
            TriggleHelpEvent(data);
            // Clearing the handle tells ClearHelpGuide that nothing is pending.
            waitForPickUp = null; 
        }

        /// <summary>
        /// waitForPickUp is the pending WaitForPickup run. curCoror is the ExecuteProcess run
        /// started by StartExecute, kept so that the next start can stop it.
        /// </summary>
        Coroutine waitForPickUp = null, curCoror = null;
        /// <summary>
        /// Set by ExecuteProcess to the object the step points at and cleared by RemoveComingItem.
        /// IsInGuideHelp reports a strong guide while this object is active in the hierarchy.
        /// </summary>
        GameObject GuideTarget = null;//点击的目标按钮

        /// <summary>
        /// ExecuteProcess compares it with a new step to skip a different running function, and
        /// OnSkipGuide uses it to know which function to drop.
        /// </summary>
        NewerGuideVO CurrGuide = null;//未完成、即将要执行的数据

        /// <summary>
        /// Name that AddSpriteGuideDeco gives the move-guide decoration. OnMoveGuideEnd,
        /// OnSkipGuide and ExecuteProcess find and destroy that decoration through GameObject.Find
        /// with this name.
        /// </summary>
        string GuideDecoName = string.Empty;

        /// <summary>
        /// 分享盟战指引
        /// </summary>
        public void OnZhanMengChange()
        {
            // Shows at most once per role on this device. The PlayerPrefs flag, keyed by role ID
            // plus a suffix, is written and saved before the config lookup, so the guide is not
            // retried even when no record exists.
            if (PlayerPrefs.GetInt(Global.Data.roleData.RoleID + "ZhanMengShare", 0) == 1)
            {
                return;
            }
            PlayerPrefs.SetInt(Global.Data.roleData.RoleID + "ZhanMengShare", 1);
            PlayerPrefs.Save();

            ListView<NewerGuideVO> triggleItems = null;
            if (TriggleItemList.TryGetValue((int)TriggleTypes.ZhanMengShare, out triggleItems))
            {
                if (triggleItems != null && triggleItems.Count > 0)
                {
                    // Only the first configured record is used, and its parameters are not
                    // checked.
                    NewerGuideVO item = triggleItems[0];
                    TriggleHelpEvent(item);
                }
            }
        }

        public bool OnFirstGoldNotEnough(BaodianUILogic.GuideType winType)
        {
            // Applies only to the NeedJinbi guide type.
            if (winType == BaodianUILogic.GuideType.NeedJinbi)
            {
                // The per-role key reads -1 only the first time, because it is set to 1 straight
                // away, before the lookup.
                int isInit = PlayerPrefs.GetInt(string.Format("{0}_Gold_Not_Enough", Global.Data.RoleID), -1);
                if (isInit == -1)
                {
                    PlayerPrefs.SetInt(string.Format("{0}_Gold_Not_Enough", Global.Data.RoleID), 1);
                    ListView<NewerGuideVO> triggleItems = null;
                    
                    if (TriggleItemList.TryGetValue((int)TriggleTypes.GoldFirstNotEnough, out triggleItems))
                    {
                        // Full-screen UI is closed before the guide starts. The method returns
                        // true only when a GoldFirstNotEnough list exists, even if that list is
                        // empty.
                        GameUIFrameLogic.GetInstance().CloseUIToFullScreen();

                        if (triggleItems != null && triggleItems.Count > 0)
                        {
                            NewerGuideVO item = triggleItems[0];
                            TriggleHelpEvent(item);
                        }
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// 背包满指引
        /// </summary>
        public void OnBagFullGuide()
        {
            ListView<NewerGuideVO> triggleItems = null;
            // No once-only flag is kept, so every call with a configured record starts its first
            // entry again.
            if (TriggleItemList.TryGetValue((int)TriggleTypes.BagFull, out triggleItems))
            {
                if (triggleItems != null && triggleItems.Count > 0)
                {
                    NewerGuideVO item = triggleItems[0];
                    TriggleHelpEvent(item);
                }
            }
        }

        /// <summary>
        /// 任务状态监听
        /// </summary>
        /// <param name="taskID">触发任务ID</param>
        /// <param name="taskState">对应的状态</param>
        public void OnTaskChange(int taskID, TriggleTypes taskState)
        {
            ListView<NewerGuideVO> triggleItems = null;
            // taskState picks which trigger list to search, so one method serves each task-related
            // trigger kind.
            if (TriggleItemList.TryGetValue((int)taskState, out triggleItems))
            {
                for (int i = 0; i < triggleItems.Count; i++)
                {
                    NewerGuideVO item = triggleItems[i];
                    string[] levelDatas = item.TimeParameters.Split(',');
                    // Split always returns at least one element, so this check always passes. Only
                    // the first comma field is read as the task number. Example: "3005,2" matches
                    // taskID 3005, and the first match wins.
                    if (levelDatas.Length > 0)
                    {
                        int taskLimit = Global.SafeConvertToInt32(levelDatas[0]);
                        if (taskLimit == taskID)
                        {
                            TriggleHelpEvent(item);
                            break;
                        }
                    }
                }
            }
        }

        public void OnFirstTask()
        {
            ListView<NewerGuideVO> triggleItems = null;
            if (TriggleItemList.TryGetValue((int)TriggleTypes.FirstLogin, out triggleItems))
            {
                // Starts the first FirstLogin record without checking parameters. An empty list
                // only logs a warning, and a missing list does nothing.
                if (triggleItems.Count > 0)
                {
                    TriggleHelpEvent(triggleItems[0]);
                }
                else
                {
                    MUDebug.LogWarning("First Newer Guide is  Not Setting！Call Zhao Lei What are you nong sha lai");
                }
            }
        }

        public void OnEnterFuBen(int fubenID)
        {
            // PlayerPrefs keeps, for each role, a comma-led string of dungeons already entered.
            // Example: after entering 7 and then 12 the string is ",7,12". Membership is tested
            // with string.Contains on that string.
            string val = PlayerPrefs.GetString(Global.Data.roleData.RoleID + "FsEnterFubenList", string.Empty);
            if (val.Contains(fubenID + string.Empty))
            {
                return;
            }
            //体验新手副本
            PlayZone.GetInstance().scene.CancelAutoFight(0, true);
            // Auto-fight is cancelled and the dungeon recorded before the lookup, so both happen
            // on the first entry even when no guide matches.
            PlayerPrefs.SetString(Global.Data.roleData.RoleID + "FsEnterFubenList", val + "," + fubenID);
            ListView<NewerGuideVO> triggleItems = null;
            if (TriggleItemList.TryGetValue((int)TriggleTypes.FirstEnterFB, out triggleItems))
            {
                for (int i = 0; i < triggleItems.Count; i++)
                {
                    NewerGuideVO item = triggleItems[i];
                    string[] levelDatas = item.TimeParameters.Split(',');
                    if (levelDatas.Length > 0)
                    {

                        // The first field of TimeParameters is the dungeon id, and the first match
                        // wins.
                        int taskLimit = Global.SafeConvertToInt32(levelDatas[0]);
                        if (taskLimit == fubenID)
                        {
                            TriggleHelpEvent(item);
                            break;
                        }
                    }
                }
            }
        }

        public void OnEnterBloodCastle()
        {
            //体验血色城堡
            int isInit = PlayerPrefs.GetInt(string.Format("{0}BloodCastle_GZY_Merry", Global.Data.roleData.RoleID), -1);
            // Runs once per role, through a PlayerPrefs flag that is set before the lookup.
            if (isInit != -1)
            {
                return;
            }
            PlayerPrefs.SetInt(string.Format("{0}BloodCastle_GZY_Merry", Global.Data.roleData.RoleID), 1);
            ListView<NewerGuideVO> triggleItems = null;
            if (TriggleItemList.TryGetValue((int)TriggleTypes.FirstEnterBloodCastle, out triggleItems))
            {
                for (int i = 0; i < triggleItems.Count; i++)
                {
                    NewerGuideVO item = triggleItems[i];
                    string[] levelDatas = item.TimeParameters.Split(',');
                    // Split always returns at least one element, so every record in the list is
                    // triggered. Each trigger restarts ExecuteProcess through StartExecute, and
                    // ExecuteProcess waits a frame before acting. When several records match, only
                    // the last one's run goes on, while each still rebuilds its own function's
                    // queue.
                    if (levelDatas.Length > 0)
                    {
                        TriggleHelpEvent(item);
                    }
                }
            }
        }

        /// <summary>
        /// 引导行走结束
        /// </summary>
        public void OnMoveGuideEnd()
        {
            // MoveDir is reset and the direction arrow hidden even when no move step is pending.
            MoveDir = -1;
            SystemHelpPart.ShowDirectionWizard(false, new Vector3());

            if (CurrHelpItems.Count > 0)
            {
                for (int i = 0; i < CurrHelpItems.Count; i++)
                {
                    UserHelpItem tmpItem = CurrHelpItems[i];
                    // A move step is one with GuideType 4 (FirstGoods) whose event type is Move,
                    // as ExecuteProcess sets it. Its scene decoration is destroyed, the step is
                    // removed and the same function goes on to its next queued step. Only the
                    // first such step is handled.
                    if (tmpItem.data.GuideType == ((int)TriggleTypes.FirstGoods) && tmpItem.GuideEventType == GuideTriggleEvent.Move)
                    {
                        GameObject deco = GameObject.Find(GuideDecoName);
                        if (deco != null)
                        {
                            Destroy(deco);
                        }

                        RemoveComingItem(tmpItem);
                        StartExecute(tmpItem.data.FunctionID);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// 拖拽结束后，判断是否有有下一步指引，有立即隐藏当前这一步指引，并走下一步指引
        /// </summary>
        public void OnDragGuideEnd(int TargetVal = -1)
        {

            if (CurrHelpItems.Count > 0)
            {
                for (int i = 0; i < CurrHelpItems.Count; i++)
                {
                    UserHelpItem tmpItem = CurrHelpItems[i];

                    // A drag step has GuideType 5 (FirstGoods + 1) and a Drag event, and its
                    // window must be open according to SelroRelManager.
                    if (tmpItem.data.GuideType == ((int)TriggleTypes.FirstGoods + 1) && SelroRelManager.GetInstance().ContainUI((E_UIWindows_Type)tmpItem.data.MeiJuZhi)
                        && tmpItem.GuideEventType == GuideTriggleEvent.Drag)
                    {
                        // When ExtData is set it names the required drop target. Example: ExtData
                        // "3" completes only with TargetVal 3; any other value returns and leaves
                        // the step shown. Empty ExtData accepts any drop.
                        if (!string.IsNullOrEmpty(tmpItem.data.ExtData))
                        {
                            if (Global.SafeConvertToInt32(tmpItem.data.ExtData) != TargetVal)
                            {
                                //提前终止
                                return;
                            }
                        }
                        RemoveComingItem(tmpItem);
                        StartExecute(tmpItem.data.FunctionID);
                        break;
                    }

                }
            }
        }

        public void OnOpenUI(int windowType)
        {
            // Resumes the first listed item whose window is this one by calling TriggleHelpEvent
            // with its record, which rebuilds the queue from that step and shows it. Items that
            // ExecuteProcess listed with event type NONE because their window was closed are
            // picked up this way.
            if (CurrHelpItems.Count > 0)
            {
                for (int i = 0; i < CurrHelpItems.Count; i++)
                {
                    UserHelpItem tmpItem = CurrHelpItems[i];
                    if (tmpItem.data.MeiJuZhi == windowType)
                    {
                        TriggleHelpEvent(tmpItem.data);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// 点击指定按钮的处引导
        /// </summary>
        /// <param name="btn"></param>
        public void OnClickUIBtn(UIButton btn)
        {
            // Matching uses only the GameObject name, so both button overloads pass through the
            // GameObject overload.
            OnClickBtn(btn.gameObject);
        }

        /// <summary>
        /// 点击类型是TMButton的按钮
        /// </summary>
        /// <param name="btn"></param>
        public void OnClickBtn(TMButton btn)
        {
            if (btn != null)
            {
                OnClickBtn(btn.gameObject);
            }
        }

        /// <summary>
        /// Occupation the indexes were last built for; -1 until the first InitData.
        /// </summary>
        private int preRoleOcc = -1;
        /// <summary>
        /// Direction read from a move step's parameters. It is -1 whenever no move guide is active.
        /// </summary>
        public int MoveDir = -1;

        /// <summary>
        /// 点击指定按钮的处引导
        /// </summary>
        /// <param name="btn"></param>
        public void OnClickBtn(GameObject btn)
        {
            // First pass: a BtnClick step whose configured name matches the clicked object is
            // completed, and its function moves on to the next queued step. At most one step is
            // completed per click.
            if (CurrHelpItems.Count > 0)
            {
                UserHelpItem tmpItem = null;
                bool isComing = false;
                for (int i = 0; i < CurrHelpItems.Count; i++)
                {
                    tmpItem = CurrHelpItems[i];
                    if (tmpItem.data.IsBtnName(btn.name)
                                          && tmpItem.GuideEventType == GuideTriggleEvent.BtnClick)
                    {
                        isComing = true;
                        RemoveComingItem(tmpItem);
                        StartExecute(tmpItem.data.FunctionID);
                        break;
                    }
                }
                // The second pass runs only when the first found nothing. It limits the search to
                // steps whose window is the top UI or one that IsSpecailUI accepts. A match there
                // re-runs the step through TriggleHelpEvent instead of moving on.
                if (!isComing)
                {
                    for (int i = 0; i < CurrHelpItems.Count; i++)
                    {
                        tmpItem = CurrHelpItems[i];
                        if (tmpItem.data.MeiJuZhi == (int)SelroRelManager.GetInstance().GetTopUI().UIWinowsType()
                                              || IsSpecailUI(tmpItem.data.MeiJuZhi))
                        {
                            if (tmpItem.data.IsBtnName(btn.name)
                                && tmpItem.GuideEventType == GuideTriggleEvent.BtnClick)
                            {
                                RemoveComingItem(tmpItem);
                                TriggleHelpEvent(tmpItem.data);
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 点击指定按钮的处引导
        /// </summary>
        /// <param name="btn"></param>
        public void OnClickUIEventList(GameObject btn)
        {
            // Counterpart of OnClickBtn for EventClick steps. ExecuteProcess gives that event type
            // to targets without a button component or whose button has no click handler. Move (4)
            // and drag (5) steps are excluded in both passes.
            if (CurrHelpItems.Count > 0)
            {
                UserHelpItem tmpItem = null;
                bool isComing = false;
                for (int i = 0; i < CurrHelpItems.Count; i++)
                {
                    tmpItem = CurrHelpItems[i];
                    string buttonName = tmpItem.data.ButtonName;
                    // Only the part after the last '/' is compared, since a GameObject's name
                    // carries no path. Example: "MainPanel/Grid/BtnBag" is compared as "BtnBag".
                    if (buttonName.Contains("/"))
                    {
                        int index = buttonName.LastIndexOf('/');
                        buttonName = buttonName.Substring(index+1);
                    }
                    if (NewerGuideVO.IsBtnName(buttonName, btn.name)
                                          && tmpItem.data.GuideType != (int)TriggleTypes.FirstGoods+1
                                          && tmpItem.data.GuideType != ((int)TriggleTypes.FirstGoods)
                                          && tmpItem.GuideEventType == GuideTriggleEvent.EventClick)
                    {
                        isComing = true;
                        RemoveComingItem(tmpItem);
                        StartExecute(tmpItem.data.FunctionID);
                        break;
                    }
                }
                // The fallback compares the full configured name through the record's own
                // IsBtnName. It re-runs the step instead of advancing it.
                if (!isComing)
                {
                    for (int i = 0; i < CurrHelpItems.Count; i++)
                    {
                        tmpItem = CurrHelpItems[i];
                        if (tmpItem.data.MeiJuZhi == (int)SelroRelManager.GetInstance().GetTopUI().UIWinowsType()
                                              || IsSpecailUI(tmpItem.data.MeiJuZhi))
                        {
                            if (tmpItem.data.IsBtnName(btn.name)
                                && tmpItem.data.GuideType != (int)TriggleTypes.FirstGoods+1
                                && tmpItem.data.GuideType != ((int)TriggleTypes.FirstGoods)
                                && tmpItem.GuideEventType == GuideTriggleEvent.EventClick)
                            {
                                RemoveComingItem(tmpItem);
                                TriggleHelpEvent(tmpItem.data);
                                break;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 触发指引要执行的任务
        /// </summary>
        public void TriggleHelpEvent(int id)
        {
            // Looks the record up in the full config, not in the occupation-filtered indexes. When
            // the record's function was not indexed, the overload below still starts
            // ExecuteProcess but does not rebuild the queue.
            NewerGuideVO data = ConfigVO<NewerGuideVO>.Instance.GetData(id);
            if (data != null)
            {
                TriggleHelpEvent(data);
            }
        }
        /// <summary>    
        /// 触发指引要执行的任务
        /// </summary>
        /// <param name="data"></param>
        public void TriggleHelpEvent(NewerGuideVO data)
        {
            ListView<NewerGuideVO> fuctionDatas = null;
            // Rebuilds the function's queue from this record onward, taking every step number at
            // or above data.GuideStep and keeping the first record per number. Example: with steps
            // 1–4 configured and data at step 2, the queue becomes {2, 3, 4}.
            if (FuctionItemList.TryGetValue(data.FunctionID, out fuctionDatas))
            {
                DictionaryView<int, NewerGuideVO> steps = null;
                StepItemList.TryGetValue(data.FunctionID, out steps);

                if (steps == null)
                {
                    steps = new DictionaryView<int, NewerGuideVO>();
                    StepItemList.Add(data.FunctionID, steps);
                }
                else
                {
                    // An existing queue is cleared and reused, so re-triggering restarts from the
                    // given step rather than adding to old steps.
                    steps.Clear();
                }

                NewerGuideVO tmpItem = null;
                for (int i = 0; i < fuctionDatas.Count; i++)
                {
                    tmpItem = fuctionDatas[i];
                    if (tmpItem.GuideStep >= data.GuideStep)
                    {
                        if (!steps.ContainsKey(tmpItem.GuideStep))
                        {
                            steps.Add(tmpItem.GuideStep, tmpItem);
                        }
                    }
                }
            }

            // Auto path-finding is always cancelled, and auto-fight only while it runs, so the
            // character stops before the step is shown.
            Global.Data.GameScene.CancelAutoFindRoad(true);
            if (Global.IsAutoFighting())
            {
                Global.Data.GameScene.CancelAutoFight(0, true);
            }
            StartExecute(data.FunctionID);
        }

        /// <summary>
        /// 跳过指引
        /// </summary>
        public void OnSkipGuide()
        {
            if (CurrGuide != null)
            {
                // Every listed item of the current function is removed. The --i keeps the index
                // right as the list shrinks.
                for (int i = 0; i < CurrHelpItems.Count; i++)
                {
                    if (CurrHelpItems[i].data.FunctionID == CurrGuide.FunctionID)
                    {
                        RemoveComingItem(CurrHelpItems[i]);
                        --i;
                    }
                }
                // The function's queue is dropped only if it still holds the current step. Because
                // ExecuteProcess removes a step from the queue once shown, a step already on
                // screen does not satisfy this check.
                if (StepItemList.ContainsKey(CurrGuide.FunctionID) && StepItemList[CurrGuide.FunctionID].ContainsKey(CurrGuide.GuideStep))
                {
                    StepItemList[CurrGuide.FunctionID] = null;
                    StepItemList.Remove(CurrGuide.FunctionID);
                }

                CurrGuide = null;
            }
            // The move decoration is destroyed and MoveDir reset only when a decoration name has
            // been set. GuideDecoName itself is kept.
            if (!String.IsNullOrEmpty(GuideDecoName))
            {
                GameObject deco = GameObject.Find(GuideDecoName);
                if (deco != null)
                {
                    Destroy(deco);
                }
                MoveDir = -1;
            }
        }

        private bool IsSpecailUI(int meiJu)
        {
            // Lets the click handlers accept a step that is not on the top window. Values 17, 6
            // and 29 pass only while the panel paired with each here is open; any other value
            // returns false.
            if (meiJu == 17)//左下角UI有点击传送
            {
                if (GameUIFrameLogic.GetInstance().m_iPublicLeftUILogic != null && GameUIFrameLogic.GetInstance().m_iPublicLeftUILogic.isOpen())
                {
                    return true;
                }
            }
            if (meiJu == 6)
            {
                if (GameUIFrameLogic.GetInstance().m_iPublicUILogic != null && GameUIFrameLogic.GetInstance().m_iPublicUILogic.isOpen())
                {
                    return true;
                }
            }
            if (meiJu == 29)
            {
                if (GameUIFrameLogic.GetInstance().m_MainUILogic != null && GameUIFrameLogic.GetInstance().m_MainUILogic.isOpen())
                {
                    return true;
                }
            }

            return false;
        }

        private LeaderDeco AddSpriteGuideDeco(int decoId, GSprite sprite, Vector3 targetPos, int radio)
        {
            // Returns null when the sprite or the decoration config is missing, or when the
            // decoration cannot be created.
            if (sprite == null)
            {
                return null;
            }
            DecorationVO deco_data = ConfigVO<DecorationVO>.Instance.GetData(decoId);
            if (deco_data == null)
            {
                return null;
            }

            string deco_name = deco_data.ResName;
            GDecoration gdecoration = ObjectsManager.FindObject(deco_name) as GDecoration;
            // A decoration whose resource name is already in ObjectsManager is not created again,
            // and null is returned.
            if (gdecoration == null)
            {
                gdecoration = Global.GetDecoration(decoId, sprite.Coordinate);
                if (gdecoration != null)
                {
                    gdecoration.Name = deco_name;

                    // The name is stored before the 3D check, so callers can find and destroy the
                    // decoration by name even when null is returned.
                    GuideDecoName = gdecoration.Name;

                    gdecoration.Parent = new GameObject(gdecoration.Name).transform;
                    if (gdecoration.The3DGameObject != null)
                    {
                        // The LeaderDeco receives the target point and radio given by the caller.
                        LeaderDeco scaleObj = gdecoration.The3DGameObject.AddComponent<LeaderDeco>();
                        scaleObj.TargetPos = targetPos;
                        scaleObj.Radio = radio;
                        return scaleObj;
                    }
                }
            }
            return null;
        }

        IEnumerator ExecuteProcess(int FunctionID)
        {
            // Waits one frame first, so a StartExecute issued in the same frame stops this run
            // before it does any work.
            yield return null;
            if (StepItemList.Count > 0 && StepItemList.ContainsKey(FunctionID) && StepItemList[FunctionID].Count > 0)
            {
                // Takes the first entry the enumerator yields. When that record has MeiJuZhi -1
                // (no window), the loop advances to the first record that has one.
                DictionaryView<int, NewerGuideVO>.Enumerator enumer = StepItemList[FunctionID].GetEnumerator();

                enumer.MoveNext();
                var kv = enumer.Current;
                NewerGuideVO newerData = kv.Value;

                if (newerData.MeiJuZhi == -1)
                {
                    while (enumer.MoveNext())
                    {
                        newerData = enumer.Current.Value;
                        if (newerData.MeiJuZhi != -1)
                            break;
                    }
                }
                enumer.Dispose();

                // If no queued record has a window, the run ends and leaves the queue untouched.
                if (newerData.MeiJuZhi == -1)
                {
                    yield break;
                }
                // TimeDelay is in seconds. A StartExecute during this wait stops the run.
                if (newerData.TimeDelay > 0)
                {
                    yield return new WaitForSeconds(newerData.TimeDelay);
                }
                // With LimitType 1 and no Faction, the current guide is skipped, and execution
                // still continues below.
                if (newerData.LimitType == 1)
                {
                    // 三阶技能
                    if (Global.Data.roleData.Faction <= 0)
                    {
                        OnSkipGuide();
                    }
                }
                //继续执行逻辑
                //找到对应的窗口
                SelroRel uiBase = null;
                // Resolves the window holding the step's target. Fixed panels come from
                // GameUIFrameLogic fields, the message box from its current instance, and all
                // other windows by type.
                if (newerData.MeiJuZhi == (int)E_UIWindows_Type.E_UIWindow_MainUI)
                {
                    uiBase = GameUIFrameLogic.GetInstance().m_MainUILogic;
                    if (uiBase != null && uiBase.isOpen())
                    {
                       GameUIFrameLogic.GetInstance().m_TaskBoxMiniUILogic.ShowYinDaoJianTou(false);
                    }
                }
                else if (newerData.MeiJuZhi == (int)E_UIWindows_Type.E_UIWindows_JoyStick)
                {
                    uiBase = GameUIFrameLogic.GetInstance().m_JoystickLogic;
                }
                else if (newerData.MeiJuZhi == (int)E_UIWindows_Type.E_UIWindow_PublicLeft)
                {
                    uiBase = GameUIFrameLogic.GetInstance().m_iPublicNewLeftUILogic;
                }
                else if (newerData.MeiJuZhi == (int)E_UIWindows_Type.E_UIWindows_TaskBoxMini)
                {
                    uiBase = GameUIFrameLogic.GetInstance().m_TaskBoxMiniUILogic;
                    if (uiBase != null && uiBase.isOpen())
                    {
                        GameUIFrameLogic.GetInstance().m_TaskBoxMiniUILogic.ShowYinDaoJianTou(false);
                    }
                }
                else if (newerData.MeiJuZhi == (int)E_UIWindows_Type.E_UIWindow_PublicTop)
                {
                    uiBase = GameUIFrameLogic.GetInstance().m_iPublicTopUILogic;
                }
                else
                {
                    E_UIWindows_Type winType = (E_UIWindows_Type)newerData.MeiJuZhi;
                    if (winType == E_UIWindows_Type.E_UIWindows_MsgBoxUI)
                    {
                        uiBase = MsgBoxUILogic.CurrentInstance;
                    }
                    else
                    {
                        uiBase = GameUIFrameLogic.GetInstance().GetUIInstanceByType(winType);
                    }
                }
                
                //打开新窗口，关闭旧的特效
                if (uiBase != null && uiBase.isOpen())
                {                   
                    // For a main-UI step, full-screen and top windows are closed first. The two
                    // result popups below are closed for any window type, so they cannot cover the
                    // target.
                    if ((E_UIWindows_Type)newerData.MeiJuZhi == E_UIWindows_Type.E_UIWindow_MainUI)
                    {
                        GameUIFrameLogic.GetInstance().CloseNormalFullScreenUI();
                        GameUIFrameLogic.GetInstance().CloseNormalTop();
                    }

                    PetHeChengSuccessUI hechengui = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_JingLin_HeCheng) as PetHeChengSuccessUI;
                    if (hechengui != null && hechengui.isOpen()) {
                        hechengui.Close();
                    }
                    GetModelUILogic getModelUI = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_GetModel) as GetModelUILogic;
                    if (getModelUI != null && getModelUI.isOpen()) {
                        getModelUI.Close();
                    }

                    UserHelpItem item = new UserHelpItem();
                    item.data = newerData;

                    // NextUIKey stores the window of step + 1. Example: showing step 3 records the
                    // window of step 4 when step 4 is still queued.
                    if (StepItemList.ContainsKey(FunctionID) && StepItemList[FunctionID].ContainsKey(item.data.GuideStep + 1))
                    {
                        item.NextUIKey = StepItemList[FunctionID][item.data.GuideStep + 1].MeiJuZhi;
                    }

                    //1.存在其它强引导时，如页面，npc有强引导，跳过当前强引导。
                    if (CurrGuide != null && newerData.FunctionID != CurrGuide.FunctionID)
                    {
                        OnSkipGuide();
                    }
                    // Becomes the current guide after a different function has been skipped.
                    CurrGuide = newerData;

                    // Any earlier item with the same record ID is removed so that a re-triggered
                    // step is not listed twice. The step then leaves the queue, so the next run
                    // shows the following one.
                    for (int i = 0; i < CurrHelpItems.Count; i++)
                    {
                        if (CurrHelpItems[i].data.ID == item.data.ID)
                        {
                            RemoveComingItem(CurrHelpItems[i]);
                            --i;
                        }
                    }
                    CurrHelpItems.Add(item);
                    if (StepItemList.ContainsKey(FunctionID) && StepItemList[FunctionID].ContainsKey(newerData.GuideStep))
                    {
                        StepItemList[FunctionID].Remove(newerData.GuideStep);
                    }

                    // Strong branch: a mask, finger and text lead the player. GuideType 4 always
                    // takes this branch, whatever IsStrongGuide returns.
                    if (newerData.IsStrongGuide() || newerData.GuideType == (int)TriggleTypes.FirstGoods)
                    {
                        if (Global.GetMapSceneUIClass(-1) == AldaRix.GameFramework.Logic.SceneUIClasses.Normal)
                        {
                            if (!Global.IsAutoFighting())
                            {
                                Global.Data.GameScene.CancelAutoFight(0, true);
                            }

                            // In normal scenes auto path-finding is cancelled before the step is
                            // shown.
                            Global.Data.GameScene.CancelAutoFindRoad(true);
                        }
                        if (newerData.GuideType == (int)TriggleTypes.FirstGoods)
                        {
                            // The step completes only through OnMoveGuideEnd, which looks for the
                            // Move event type.
                            item.GuideEventType = GuideTriggleEvent.Move;
                            if (!string.IsNullOrEmpty(newerData.ButtonName))
                            {                                //引导摇杆
                                // The joystick gets the mask and glow only while its window is
                                // open. GuideTarget is set only in that case.
                                JoystickLogic Joystick = GameUIFrameLogic.GetInstance().m_JoystickLogic;
                                if (Joystick != null && Joystick.isOpen())
                                {
                                    GameObject joystick = Joystick.GetGameObject("Joystick");
                                    SystemHelpPart.SetMaskEx(joystick.GetComponent<UIEventListener>(), newerData.Offset, new Vector4(newerData.MaskBound.center.x, newerData.MaskBound.center.y, newerData.MaskBound.size.x, newerData.MaskBound.size.y), newerData.FingerTeXiaoName, true, new Vector3(0, 0, (float)newerData.FingerTowards), newerData.FingerScal, newerData.FingerPos);
                                    item.LoadBtnEffect(joystick.gameObject, uiBase.aUIPanel);

                                    GuideTarget = joystick;
                                }
                                // TimeParameters "dir,x,z" gives MoveDir and the target point,
                                // with y taken from the leader. Example: "2,120,80" sets MoveDir 2
                                // and target (120, leader y, 80), and replaces the old decoration
                                // with decoration 2 at that point. With fewer than three fields,
                                // MoveDir is -1 and the arrow aims at (0,0,0).
                                string[] datas = item.data.TimeParameters.Split(',');
                                Vector3 targetPos = new Vector3();
                                if (datas.Length >= 3)
                                {
                                    GameObject deco = GameObject.Find(GuideDecoName);
                                    if (deco != null)
                                    {
                                        Destroy(deco);
                                    }
                                    MoveDir = Global.SafeConvertToInt32(datas[0]);
                                    targetPos = new Vector3(Global.SafeConvertToInt32(datas[1]), LeaderInfo.LeaderPos.y, Global.SafeConvertToInt32(datas[2]));
                                    AddSpriteGuideDeco(2, Global.Data.GameScene.Leader, targetPos, 2);
                                }
                                else
                                {
                                    MoveDir = -1;
                                }
                                // Scene effect and direction arrow are shown whether or not the
                                // joystick was open.
                                item.LoadSceneEffect();
                                SystemHelpPart.ShowDirectionWizard(true, targetPos);
                            }
                        }
                        else if (newerData.GuideType == (int)TriggleTypes.FirstGoods + 1)
                        {
                            // Drag guide: the target's own click component is preferred in the
                            // order TMButton, UIButton, UIEventListener, and a UIEventListener is
                            // added when none exists, so the mask always has a component to attach
                            // to.
                            if (!string.IsNullOrEmpty(newerData.ButtonName))
                            {
                                GameObject Obj = GetGameObjectFromAllPanel(uiBase, newerData.ButtonName);
                                if (Obj != null)
                                {
                                    Component targetCompont;
                                    if (Obj.GetComponent<TMButton>() != null)
                                    {
                                        targetCompont = Obj.GetComponent<TMButton>();
                                    }
                                    else if (Obj.GetComponent<UIButton>() != null)
                                    {
                                        targetCompont = Obj.GetComponent<UIButton>();
                                    }
                                    else if (Obj.GetComponent<UIEventListener>() != null)
                                    {
                                        targetCompont = Obj.GetComponent<UIEventListener>();
                                    }
                                    else
                                    {
                                        targetCompont = Obj.AddComponent<UIEventListener>();
                                    }
                                    item.GuideEventType = GuideTriggleEvent.Drag;
                                    SystemHelpPart.SetMaskEx(targetCompont, newerData.Offset, new Vector4(newerData.MaskBound.center.x, newerData.MaskBound.center.y, newerData.MaskBound.size.x, newerData.MaskBound.size.y), newerData.FingerTeXiaoName, true, new Vector3(0, 0, (float)newerData.FingerTowards), newerData.FingerScal, newerData.FingerPos);
                                    item.LoadBtnEffect(Obj.gameObject, uiBase.aUIPanel);
                                    GuideTarget = Obj;
                                }
                                else
                                {
                                    MUDebug.LogWarning("拖拽指引的目标点错误，ID:" + newerData.ID);
                                }
                            }
                        }
                        else
                        {
                            // Button guide: the name is tried as a TMButton, then as a UIButton,
                            // then as any object. A plain object gets EventClick unless it carries
                            // a UIButton or TMButton.
                            if (!String.IsNullOrEmpty(newerData.ButtonName))
                            {//找到按钮，实现按钮指引

                                TMButton tmBtn = GetTMButtonFromAllPanel(uiBase, newerData.ButtonName);
                                if (tmBtn != null)
                                {
                                    SystemHelpPart.SetMaskEx(tmBtn, newerData.Offset, new Vector4(newerData.MaskBound.center.x, newerData.MaskBound.center.y, newerData.MaskBound.size.x, newerData.MaskBound.size.y), newerData.FingerTeXiaoName, false, new Vector3(0, 0, (float)newerData.FingerTowards), newerData.FingerScal, newerData.FingerPos);
                                    item.LoadBtnEffect(tmBtn.gameObject, uiBase.aUIPanel);
                                    item.GuideEventType = GuideTriggleEvent.BtnClick;
                                    GuideTarget = tmBtn.gameObject;
                                }
                                else
                                {
                                    UIButton uiBtn = GetButtonFromAllPanel(uiBase, newerData.ButtonName);
                                    if (uiBtn != null)
                                    {

                                        SystemHelpPart.SetMaskEx(uiBtn, newerData.Offset, new Vector4(newerData.MaskBound.center.x, newerData.MaskBound.center.y, newerData.MaskBound.size.x, newerData.MaskBound.size.y), newerData.FingerTeXiaoName, false, new Vector3(0, 0, (float)newerData.FingerTowards), newerData.FingerScal, newerData.FingerPos);
                                        item.LoadBtnEffect(uiBtn.gameObject, uiBase.aUIPanel);
                                        item.GuideEventType = GuideTriggleEvent.BtnClick;
                                        GuideTarget = uiBtn.gameObject;
                                    }
                                    if (uiBtn == null)
                                    {
                                        GameObject Obj = GetGameObjectFromAllPanel(uiBase, newerData.ButtonName);
                                        if (Obj != null)
                                        {
                                            SystemHelpPart.SetMaskEx(Obj.GetComponent<UIEventListener>(), newerData.Offset, new Vector4(newerData.MaskBound.center.x, newerData.MaskBound.center.y, newerData.MaskBound.size.x, newerData.MaskBound.size.y), newerData.FingerTeXiaoName, false, new Vector3(0, 0, (float)newerData.FingerTowards), newerData.FingerScal, newerData.FingerPos);
                                            item.LoadBtnEffect(Obj.gameObject, uiBase.aUIPanel);

                                            if (Obj.GetComponent<UIButton>())
                                            {
                                                item.GuideEventType = GuideTriggleEvent.BtnClick;
                                            }
                                            else if (Obj.GetComponent<TMButton>())
                                            {
                                                item.GuideEventType = GuideTriggleEvent.BtnClick;
                                            }
                                            else
                                            {
                                                item.GuideEventType = GuideTriggleEvent.EventClick;
                                            }
                                            GuideTarget = Obj;
                                        }
                                        else
                                        {
                                            MUDebug.LogWarning("指引的目标点错误，ID:" + newerData.ID);
                                        }
                                    }
                                }
                            }
                        }

                        // Text, voice, model and skip button are updated only when a target was
                        // found and is active.
                        if (GuideTarget != null && GuideTarget.activeInHierarchy)
                        {
                            if (!string.IsNullOrEmpty(newerData.GuideText))
                            {
                                SystemHelpPart.GGetInstance().ShowGuideText(true, newerData.PicPoint, newerData.GuideText, newerData.GuideType == (int)TriggleTypes.FirstGoods);
                                if (!string.IsNullOrEmpty(newerData.VoiceEffect))
                                {
                                    RalroTiaManager.Instance.PlayNPCTalkSound(newerData.VoiceEffect, "Vox/SYSTEM");
                                }
                            }
                            else
                            {
                                SystemHelpPart.GGetInstance().ShowGuideText(false, new Vector2(), null, false);
                            }

                            if (newerData.ModelID > 0)
                            {
                                SystemHelpPart.GGetInstance().ShowModel(newerData.ModelID, newerData.ModelPos, newerData.RotationY, newerData.ScalSize);
                            }
                            else
                            {
                                SystemHelpPart.GGetInstance().HideModel();
                            }
                            // SkipPos.x above 0 shows the skip button there. Below 0 shows it
                            // there too, unless SkipPos is exactly (-1,-1,-1), which hides it.
                            // Exactly 0 shows it at the origin.
                            if (newerData.SkipPos.x > 0)
                            {
                                SystemHelpPart.GGetInstance().SetSkipBtnPos(newerData.SkipPos, true);
                            }
                            else if (newerData.SkipPos.x < 0)
                            {
                                SystemHelpPart.GGetInstance().SetSkipBtnPos(newerData.SkipPos, newerData.SkipPos == new Vector3(-1, -1, -1) ? false : true);
                            }
                            else
                            {
                                SystemHelpPart.GGetInstance().SetSkipBtnPos(new Vector3(), true);
                            }
                        }
                    }
                    else
                    {
                        // Weak branch: an arrow and glow mark the target, with no mask and no
                        // model, so the player can still use the rest of the UI.
                        if (!String.IsNullOrEmpty(newerData.ButtonName))
                        {//找到按钮，实现按钮指引
                            TMButton tmBtn = GetTMButtonFromAllPanel(uiBase, newerData.ButtonName);
                            if (tmBtn != null)
                            {
                                item.LoadWeakGuideArrowEffect(tmBtn.gameObject, uiBase.aUIPanel);
                                //添加按钮光效
                                item.LoadBtnEffect(tmBtn.gameObject, uiBase.aUIPanel);
                                item.GuideEventType = GuideTriggleEvent.BtnClick;
                                GuideTarget = tmBtn.gameObject;
                            }
                            else
                            {
                                UIButton uiBtn = GetButtonFromAllPanel(uiBase, newerData.ButtonName);
                                if (uiBtn != null)
                                {
                                    item.LoadWeakGuideArrowEffect(uiBtn.gameObject, uiBase.aUIPanel);
                                    //添加按钮光效
                                    item.LoadBtnEffect(uiBtn.gameObject, uiBase.aUIPanel);
                                    item.GuideEventType = GuideTriggleEvent.BtnClick;
                                    GuideTarget = uiBtn.gameObject;
                                }
                                // A plain object is searched only when no UIButton was found.
                                if (uiBtn == null)
                                {
                                    GameObject Obj = GetGameObjectFromAllPanel(uiBase, newerData.ButtonName);
                                    if (Obj != null)
                                    {
                                        item.LoadWeakGuideArrowEffect(Obj, uiBase.aUIPanel);
                                        //添加按钮光效
                                        item.LoadBtnEffect(Obj.gameObject, uiBase.aUIPanel);

                                        if (Obj.GetComponent<UIButton>())
                                        {
                                            item.GuideEventType = GuideTriggleEvent.BtnClick;
                                        }
                                        else if (Obj.GetComponent<TMButton>())
                                        {
                                            item.GuideEventType = GuideTriggleEvent.BtnClick;
                                        }
                                        else
                                        {
                                            item.GuideEventType = GuideTriggleEvent.EventClick;
                                        }

                                        GuideTarget = Obj;
                                    }
                                    else
                                    {
                                        MUDebug.LogWarning("指引的目标点错误，ID:" + newerData.ID);
                                    }
                                }
                            }
                        }
                        // GuideType 5 is a drag step here too, overriding whatever event type the
                        // target lookup set.
                        if (newerData.GuideType == ((int)TriggleTypes.FirstGoods + 1))
                        {
                            item.GuideEventType = GuideTriggleEvent.Drag;
                        }

                        if (GuideTarget != null && GuideTarget.activeInHierarchy)
                        {
                            // Weak text is placed at z -1000 inside the window's panel, and only
                            // when the target is active.
                            if (!String.IsNullOrEmpty(newerData.GuideText))
                            {
                                //弱引导指引框
                                item.LoadWeakGuideText(uiBase.aUIPanel.gameObject, new Vector3(newerData.PicPoint.x, newerData.PicPoint.y, -1000), newerData.GuideText, string.Empty);

                                if (!string.IsNullOrEmpty(newerData.VoiceEffect))
                                {
                                    RalroTiaManager.Instance.PlayNPCTalkSound(newerData.VoiceEffect, "Vox/SYSTEM");
                                }
                            }
                        }


                    }

                    // An inactive target is dropped, so IsInGuideHelp and the fallback below treat
                    // the step as having no target.
                    if (GuideTarget != null && !GuideTarget.activeInHierarchy)
                    {
                        GuideTarget = null;
                    }

                    // A BtnClick step whose button has no handler (MouseLeftButtonUp or onClick is
                    // null) becomes EventClick. OnClickUIEventList then completes it instead of
                    // OnClickBtn.
                    if (item.GuideEventType == GuideTriggleEvent.BtnClick)
                    {
                        if (GuideTarget != null)
                        {
                            if (GuideTarget.GetComponent<TMButton>() != null)
                            {
                                if (GuideTarget.GetComponent<TMButton>().MouseLeftButtonUp == null)
                                {
                                    item.GuideEventType = GuideTriggleEvent.EventClick;
                                }
                            }
                            else if (GuideTarget.GetComponent<UIButton>() != null)
                            {
                                if (GuideTarget.GetComponent<UIButton>().onClick == null)
                                {
                                    item.GuideEventType = GuideTriggleEvent.EventClick;
                                }
                            }
                        }
                    }
                }

                // Fallback when there is no target, which includes a closed window: the step is
                // still listed, with event type NONE so no click completes it, and it leaves the
                // queue. OnOpenUI resumes it when its window opens.
                if (GuideTarget == null && StepItemList.ContainsKey(FunctionID))
                {
                    UserHelpItem item = new UserHelpItem();
                    item.data = newerData;

                    if (StepItemList[FunctionID].ContainsKey(item.data.GuideStep + 1))
                    {
                        item.NextUIKey = StepItemList[FunctionID][item.data.GuideStep + 1].MeiJuZhi;
                    }

                    for (int i = 0; i < CurrHelpItems.Count; i++)
                    {
                        if (CurrHelpItems[i].data.ID == item.data.ID)
                        {
                            RemoveComingItem(CurrHelpItems[i]);
                            --i;
                        }
                    }
                    item.GuideEventType = GuideTriggleEvent.NONE;
                    CurrHelpItems.Add(item);
                    StepItemList[FunctionID].Remove(newerData.GuideStep);
                }
            }
        }

        /// <summary>
        /// 获取指定界面上的按钮
        /// </summary>
        GameObject GetGameObjectFromAllPanel(SelroRel uiBase, string strBtnName)
        {
            // Null window returns null.
            if (uiBase == null)
            {
                return null;
            }
            // A '|' in the name lists alternatives, tried in order, and the first one found wins.
            // Example: "BtnA|BtnB" returns BtnB only when BtnA is not found. If none is found, the
            // result is null.
            if (strBtnName.Contains("|"))
            {
                string[] btnList = strBtnName.Split('|');
                if (btnList != null && btnList.Length > 0)
                {
                    for (int i = 0; i < btnList.Length; i++)
                    {
                        GameObject foundObj = uiBase.GetGameObjectFromAllPanel(btnList[i]);
                        if (foundObj != null)
                        {
                            return foundObj;
                        }
                    }
                }
                return null;
            }
            return uiBase.GetGameObjectFromAllPanel(strBtnName);
        }

        UIButton GetButtonFromAllPanel(SelroRel uiBase, string strBtnName)
        {
            if (uiBase == null)
            {
                return null;
            }
            // Same '|' alternatives rule as GetGameObjectFromAllPanel, here for UIButton.
            if (strBtnName.Contains("|"))
            {
                string[] btnList = strBtnName.Split('|');
                if (btnList != null && btnList.Length > 0)
                {
                    for (int i = 0; i < btnList.Length; i++)
                    {
                        UIButton foundButton = uiBase.GetButtonFromAllPanel(btnList[i]);
                        if (foundButton != null)
                        {
                            return foundButton;
                        }
                    }
                }
                return null;
            }
            return uiBase.GetButtonFromAllPanel(strBtnName);
        }

        TMButton GetTMButtonFromAllPanel(SelroRel uiBase, string strBtnName)
        {
            if (uiBase == null)
            {
                return null;
            }
            // Same '|' alternatives rule, here for TMButton.
            if (strBtnName.Contains("|"))
            {
                string[] btnList = strBtnName.Split('|');
                if (btnList != null && btnList.Length > 0)
                {
                    for (int i = 0; i < btnList.Length; i++)
                    {
                        TMButton foundButton = uiBase.GetTMButtonFromAllPanel(btnList[i]);
                        if (foundButton != null)
                        {
                            return foundButton;
                        }
                    }
                }
                return null;
            }
            return uiBase.GetTMButtonFromAllPanel(strBtnName);
        }

        /// <summary>
        /// 是否处于强引导中
        /// </summary>
        public bool IsInGuideHelp()
        {
            // An inactive target is cleared as a side effect, so later calls also return false
            // until ExecuteProcess sets a new one.
            if (GuideTarget != null && GuideTarget.activeInHierarchy)
            {
                return true;
            }
            else
            {
                GuideTarget = null;
            }
            return false;
        }

        public void MoveToNextItem(NewerGuideVO data)
        {
            // Completes the listed step with the same record ID and starts the next queued step of
            // its function. Nothing happens when no listed step has that ID.
            if (CurrHelpItems.Count > 0)
            {
                for (int i = 0; i < CurrHelpItems.Count; i++)
                {
                    UserHelpItem tmpItem = CurrHelpItems[i];
                    //替换的时候，只有找到了对相应的items才会转移剩余的items
                    if (tmpItem.data.ID == data.ID)
                    {
                        //替换： 下一个指引 
                        RemoveComingItem(tmpItem);
                        StopCoroutine("ExecuteProcess");
                        StartExecute(tmpItem.data.FunctionID);
                        break;
                    }
                }
            }
        }

        private void StartExecute(int functionId)
        {
            // Only one ExecuteProcess run is kept: the previous one is stopped, even midway
            // through its TimeDelay wait.
            if (curCoror != null)
            {
                StopCoroutine(curCoror);
            }
            curCoror = StartCoroutine(ExecuteProcess(functionId));
        }

        private void RemoveComingItem(NewerGuideVO data)
        {
            // Removes only the first listed step with this record's ID.
            if (CurrHelpItems.Count > 0)
            {
                for (int i = 0; i < CurrHelpItems.Count; i++)
                {
                    //替换的时候，只有找到了对相应的items才会转移剩余的items
                    if (CurrHelpItems[i].data.ID == data.ID)
                    {
                        RemoveComingItem(CurrHelpItems[i]);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// 移除指引汇中的某一步
        /// </summary>
        /// <param name="item"></param>
        private void RemoveComingItem(UserHelpItem item)
        {
            // GuideTarget is cleared on every call, and the shared mask, guide text and model are
            // hidden even when the item is not in the list. OnRemoveItem runs only when the list
            // is not empty.
            GuideTarget = null;
            if (CurrHelpItems.Count > 0)
            {
                item.OnRemoveItem();
                CurrHelpItems.Remove(item);
            }

            SystemHelpPart.GGetInstance().SetMaskBak(false, new Bounds());
            SystemHelpPart.GGetInstance().ShowGuideText(false, new Vector2(), null, false);
            SystemHelpPart.GGetInstance().HideModel();
        }

        public void LogSettingInfo()
        {
            // Builds layout text for the first listed step of the current function, starting from
            // the record's configured values.
            if (CurrGuide != null && CurrHelpItems != null)
            {
                for (int i = 0; i < CurrHelpItems.Count; i++)
                {
                    if (CurrHelpItems[i].data.FunctionID == CurrGuide.FunctionID)
                    {
                        UserHelpItem tmpItem = CurrHelpItems[i];
                        string modelPosStr = "" + tmpItem.data.ModelPos.x + "," + tmpItem.data.ModelPos.y;
                        string rotationStr = "" + tmpItem.data.RotationY + "";
                        string scaleStr = "" + tmpItem.data.ScalSize + "";
                        string rotationScaleStr = rotationStr + "," + scaleStr;

                        // For GuideType 2 with a model, position, rotation and scale are read from
                        // the live model instead of from the config.
                        if (tmpItem.data.GuideType == 2 && tmpItem.data.ModelID > 0)
                        {
                            modelPosStr = "" + SystemHelpPart.GGetInstance().npcModel._Target.transform.localPosition.x + "," + SystemHelpPart.GGetInstance().npcModel._Target.transform.localPosition.y;
                            rotationScaleStr = "" + Quaternion.ToEulerAngles(SystemHelpPart.GGetInstance().npcModel._Target.transform.localRotation).y + "," + SystemHelpPart.GGetInstance().npcModel._Target.transform.localScale.x;
                        }

                        string fingTowards = "" + tmpItem.data.FingerTowards + "";
                        string fingPos = "" + tmpItem.data.FingerPos.x + "," + tmpItem.data.FingerPos.y;


                        string skipPos = "" + tmpItem.data.SkipPos.x + "," + tmpItem.data.SkipPos.y;

                        string picPos = "" + tmpItem.data.PicPoint.x + "," + tmpItem.data.PicPoint.y;

                        string fingSize = "" + tmpItem.data.TeXiaoSize + "";
                        // For GuideType 2 and 3, finger, skip and hint values come from the shared
                        // SystemHelpPart objects: type 2 uses GuideHintObj and type 3 uses
                        // MoveGuideHintObj. Other types read the item's own arrow and hint text.
                        if (tmpItem.data.GuideType == 2 || tmpItem.data.GuideType == 3)
                        {
                            fingTowards = "" + Quaternion.ToEulerAngles(SystemHelpPart.GGetInstance()._HelpAnim[tmpItem.data.FingerTeXiaoName].transform.localRotation).z + "";
                            fingPos = "" + SystemHelpPart.GGetInstance()._HelpAnim[tmpItem.data.FingerTeXiaoName].transform.localPosition.x + "," + SystemHelpPart.GGetInstance()._HelpAnim[tmpItem.data.FingerTeXiaoName].transform.localPosition.y;

                            skipPos = "" + SystemHelpPart.GGetInstance()._Skip.transform.localPosition.x + "," + SystemHelpPart.GGetInstance()._Skip.transform.localPosition.y;

                            fingSize = "" + tmpItem.ShowAnim.transform.localScale.x + "";
                            if (tmpItem.data.GuideType == 2)
                            {
                                picPos = "" + SystemHelpPart.GGetInstance().GuideHintObj.transform.localPosition.x + "," + SystemHelpPart.GGetInstance().GuideHintObj.transform.localPosition.y;
                            }
                            else
                            {
                                picPos = "" + SystemHelpPart.GGetInstance().MoveGuideHintObj.transform.localPosition.x + "," + SystemHelpPart.GGetInstance().MoveGuideHintObj.transform.localPosition.y;
                            }

                        }
                        else
                        {
                            fingTowards = "" + Quaternion.ToEulerAngles(tmpItem.ArrowAnim.transform.localRotation).z + "";
                            fingPos = "" + tmpItem.ArrowAnim.transform.localPosition.x + "," + tmpItem.ArrowAnim.transform.localPosition.y;


                            picPos = "" + tmpItem.HintText.transform.localPosition.x + "," + tmpItem.HintText.transform.localPosition.y;
                            fingSize = "" + tmpItem.ShowAnim.transform.localScale.x + "";
                        }
                        break;
                    }
                }
            }
        }

    }
