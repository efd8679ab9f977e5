/*
 * Runs scripted cutscene steps. TriggleCgEvent checks and records per-role one-time ids, looks up
 * a code of the form "storyType,delayMs" and starts the StartCGEvent coroutine. That coroutine
 * waits, gathers the CGEventsVO rows of that story type sorted by StorySortID, turns each into a
 * CGCtrlItem through GetCgItem and runs them one after another. Active items live in CgCtrlItems:
 * ManualUpdate ticks them, and ClearCgItems releases them, empties the list and fires the one-shot
 * CGFinishCallBack. SkipCGToStep restarts the coroutine so earlier steps are added without being
 * started, StopCurrentCGEvent halts it between steps, and TriggleCgCode runs a single step outside
 * the coroutine.
 */
using UnityEngine;
using AldaRix.Common;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine;
public class CGCtrlManager : ManualUpdateBehaviour
{
    /// <summary>
    /// Code of the current CG. From TriggleCgEvent it is "storyType,delayMs" (e.g. "3,1500"), which
    /// StartCGEvent splits on commas; TriggleCgCode overwrites it with a single step's code.
    /// </summary>
    private string CgTriggleCode = string.Empty;
    /// <summary>
    /// Items of the running CG in the order they were added.
    /// </summary>
    ListView<CGCtrlItem> CgCtrlItems = null;
    /// <summary>
    /// StorySortID to resume from; -1, or any value not above 0, means no skip. StartCGEvent sets
    /// it back to -1 at the first step it actually runs.
    /// </summary>
    private int SkipToStep = -1;
    /// <summary>
    /// Handle of the running StartCGEvent coroutine, kept so it can be passed to StopCoroutine
    /// before a new run starts; set to null when the run ends.
    /// </summary>
    System.Collections.IEnumerator mCurrentCG = null;
    /// <summary>
    /// Invoked by the next ClearCgItems call and then cleared, so a caller must set it again for
    /// each CG it wants to hear about.
    /// </summary>
    public EventDelegate.Callback CGFinishCallBack;

    /// <summary>
    /// Ids from the CGStateOne system parameter, loaded on the first TriggleCgEvent and cached; the
    /// ids listed here are recorded per role so they play only once.
    /// </summary>
    string[] CGStateOne = null;

    void Awake()
    {
        // TriggleCgEvent and StartCGEvent use the list without a null check, so they rely on Awake
        // having run.
        CgCtrlItems = new ListView<CGCtrlItem>();
    }
    /// <summary>
    /// 触发CG事件
    /// </summary>
    /// <param name="cgId"></param>
    public void TriggleCgEvent(int cgId)
    {
        // Comma-separated ids this role has already played, keyed by RoleID plus ":CGStateOne"; a
        // listed id makes the call return at once.
        string strTriggled = PlayerPrefs.GetString(AldaRix.GameEngine.Logic.Global.Data.roleData.RoleID + ":CGStateOne", string.Empty);
        if (!string.IsNullOrEmpty(strTriggled))
        {
            string[] allTriggled = strTriggled.Split(',');
            if (allTriggled != null && allTriggled.Length > 0)
            {
                for (int i = 0; i < allTriggled.Length; i++)
                {
                    // string.Empty + cgId turns the id into text for an exact match, so 12 matches
                    // "12" but not "012".
                    if (allTriggled[i] == string.Empty + cgId)
                    {
                        return;
                    }
                }
            }
        }

        if (CGStateOne == null)
        {
            // The parameter is split once here and reused on later calls.
            CGStateOne = ConfigSystemParam.GetSystemParamByName("CGStateOne").Split(',');
        }
        if (CGStateOne.Length > 0)
        {
            for (int i = 0; i < CGStateOne.Length; i++)
            {
                if (CGStateOne[i] == string.Empty + cgId)
                {
                    // Appends with a leading comma, so "" becomes ",12" and then ",12,15"; the
                    // empty first entry from Split never equals an id. The id is stored before the
                    // CGTriggleVO lookup below.
                    PlayerPrefs.SetString(AldaRix.GameEngine.Logic.Global.Data.roleData.RoleID + ":CGStateOne", strTriggled + "," + cgId);
                    PlayerPrefs.Save();
                    break;
                }
            }
        }

        var data = ConfigVO<CGTriggleVO>.Instance.GetData(cgId);
        if (data == null || string.IsNullOrEmpty(data.CgCode.Trim()))
        {
            return;
        }
        //主动判断是否有一样的正在播CG
        if (CgCtrlItems.Count > 0)
        {
            // A request for the same code while items are still active is ignored; once the list
            // is empty, the same code can start again.
            if (CgTriggleCode == data.CgCode)
            {
                return;
            }
        }
        CgTriggleCode = data.CgCode;
        //开启前先关闭上一个CG
        if (mCurrentCG != null)
        {
            StopCoroutine(mCurrentCG);
        }
        // Clearing with resetState true restores camera items and fires the previous CG's pending
        // CGFinishCallBack before the new run begins.
        ClearCgItems(true);
        mCurrentCG = StartCGEvent();
        StartCoroutine(mCurrentCG);
    }

    /// <summary>
    /// Runs one step directly instead of a whole story. END and LevelEND clear the list, and every
    /// other type is added and started at once. Older camera items are not pruned here, and
    /// CgTriggleCode now holds this step's space-separated code.
    /// </summary>
    public void TriggleCgCode(CGEventsVO data)
    {
        CgTriggleCode = data.StoryCgCode;

        CGCtrlItem cgItem = GetCgItem(data);
        if (cgItem == null)
        {
            return;
        }
        if (cgItem.mCgType == CGTriggleType.END)
        {
            ClearCgItems(true);
        }
        else if (cgItem.mCgType == CGTriggleType.LevelEND)
        {
            ClearCgItems(false);
        }
        else
        {
            if (cgItem.mCgType == CGTriggleType.CancelAutoFightORFindRoad)
            {
                // Unlike StartCGEvent, this path still calls Start on the
                // CancelAutoFightORFindRoad item after these two calls.
                AldaRix.GameEngine.Logic.Global.Data.GameScene.CancelAutoFight(0, true);
                AldaRix.GameEngine.Logic.Global.Data.GameScene.CancelAutoFindRoad(true);
            }
            CgCtrlItems.Add(cgItem);
            cgItem.Start();
        }
    }

    /// <summary>
    /// StorySortID of the last step StartCGEvent ran; skipped steps do not change it, and
    /// SkipCGToStep compares against it.
    /// </summary>
    private int CurrExeStep = 0;
    /// <summary>
    /// Story type of the current run, taken from the first comma field of CgTriggleCode.
    /// </summary>
    private int CurrExeType = 0;
    public int GetCurrExeStep { get { return CurrExeStep; } }
    public int GetCurrExeType { get { return CurrExeType; } }
    private bool isStop = false;
    /// <summary>
    /// Only sets a flag. StartCGEvent reads it before each step, so items already added keep
    /// running and the list is not cleared.
    /// </summary>
    public void StopCurrentCGEvent()
    {
        isStop = true;
    }
    /// <summary>
    /// 游戏开始后的CG播放事件
    /// </summary>
    System.Collections.IEnumerator StartCGEvent(bool waitTriggleTime = true)
    {
        // Clears any stop request left over from an earlier run.
        isStop = false;
        _cgIsPlaying = false;
        if (string.IsNullOrEmpty(CgTriggleCode))
        {
            mCurrentCG = null;
            yield break;
        }
        _cgIsPlaying = true;
        string[] TrigCodes = CgTriggleCode.Split(',');
        int eventType = TrigCodes[0].SafeConvertToInt32();
        CurrExeType = eventType;
        if (TrigCodes.Length >= 2)
        {
            if (waitTriggleTime)
            {
                // The second field is a delay in milliseconds, used only when waitTriggleTime is
                // true: "3,1500" waits 1.5 s. SkipCGToStep passes false so the restart begins
                // without it.
                float waitTime = TrigCodes[1].SafeConvertToInt32() / 1000.0f;
                if (waitTime > 0)
                {
                    yield return new WaitForSeconds(waitTime);
                }
            }
        }
        //确保CG开始时必须有一个主角才能开始播放
        while (AldaRix.GameEngine.Logic.Global.Data == null || AldaRix.GameEngine.Logic.Global.Data.GameScene == null || AldaRix.GameEngine.Logic.Global.Data.GameScene.GetLeader() == null || AldaRix.GameEngine.Logic.Global.Data.GameScene.GetLeader().The3DGameObject == null)
        {
            // Polls once a second, with no time limit, until Global.Data, the scene, the leader
            // and its 3D object all exist.
            yield return new WaitForSeconds(1);
        }
        //获得CG剧本
        ListView<CGEventsVO> eventVOs = new ListView<CGEventsVO>();
        ListView<CGEventsVO> AllEventVOs = ConfigVO<CGEventsVO>.Instance.GetDataList();
        CGEventsVO tempVO = null;
        // Keeps only rows whose StoryType equals the code's story type.
        for (int i = 0; i < AllEventVOs.Count; i++)
        {
            tempVO = AllEventVOs[i];
            if (tempVO.StoryType == eventType)
                eventVOs.Add(tempVO);
        }
        //按排列ID顺序对剧本进行排序
        eventVOs.Sort((CGEventsVO s1, CGEventsVO s2) =>
        {
            // The subtraction gives ascending StorySortID order, e.g. 1, 3, 5.
            return s1.StorySortID - s2.StorySortID;
        });
        //开始执行当前的CG动作
        for (int i = 0; i < eventVOs.Count; i++)
        {
            // The flag is read only here, so a step waiting in Sleep or a talk finishes its wait
            // first.
            if (isStop)//如果CG被关闭，那么停止播放
                break;
            // Steps that produce no item, such as ShowDialog or unknown keywords, are skipped and
            // not recorded.
            CGCtrlItem cgItem = GetCgItem(eventVOs[i]);//获取剧本中具体的动作
            if (cgItem == null)
                continue;
            //判断是否可以跳过当前CG的动作执行步骤
            if (SkipToStep > 0)
            {
                // Example: SkipToStep 5 with steps 1, 3, 5, 7 adds 1 and 3 without Start; step 5
                // then clears the skip and runs normally.
                if (SkipToStep > eventVOs[i].StorySortID)
                {
                    CgCtrlItems.Add(cgItem);//把这个步骤添加进步骤队列，以便跳过该步骤后有些CG设置还能延续到后续步骤
                    continue;
                }
                else
                    SkipToStep = -1;
            }
            CurrExeStep = eventVOs[i].StorySortID;
            //对已经执行的挪动摄像头和放大摄像头的动作恢复相应的数值
            if (cgItem.mCgType == CGTriggleType.MoveCamera || cgItem.mCgType == CGTriggleType.ZoomCamera)
            {
                // A new camera step drops earlier camera items without Release or ResetState, so
                // only the newest camera item is reset by ClearCgItems. The index steps back after
                // each RemoveAt so the shifted item is not skipped.
                for (int moveIndex = 0; moveIndex < CgCtrlItems.Count; moveIndex++)
                {
                    if (CgCtrlItems[moveIndex].mCgType == CGTriggleType.MoveCamera || CgCtrlItems[moveIndex].mCgType == CGTriggleType.ZoomCamera)
                    {
                        CgCtrlItems.RemoveAt(moveIndex);
                        moveIndex--;
                    }
                }
            }
            if (cgItem.mCgType == CGTriggleType.StartGuaJi)
            {
                // StartGuaJi removes pending CancelAutoFightORFindRoad items in the same way.
                for (int FindRoadIndex = 0; FindRoadIndex < CgCtrlItems.Count; FindRoadIndex++)
                {
                    if (CgCtrlItems[FindRoadIndex].mCgType == CGTriggleType.CancelAutoFightORFindRoad)
                    {
                        CgCtrlItems.RemoveAt(FindRoadIndex);
                        FindRoadIndex--;
                    }
                }
            }

            // The item is added before it runs, so GetCgItem(type) and IsPlaying already see it.
            CgCtrlItems.Add(cgItem);
            //步骤一：判断是哥sleep动作
            if (cgItem.mCgType == CGTriggleType.Sleep)
            {
                // CgCodes[1] is in milliseconds: "Sleep 2000" waits 2 s before the next step.
                yield return new WaitForSeconds(cgItem.CgCodes[1].SafeConvertToInt32() / 1000.0f);
            }
            //步骤二：判断是否是CG结束事件
            else if (cgItem.mCgType == CGTriggleType.END)
            {
                // END releases all items and resets camera items; LevelEND below releases without
                // ResetState. Both end the run.
                ClearCgItems(true);
                break;
            }
            //步骤三：判断是否是CG结束事件
            else if (cgItem.mCgType == CGTriggleType.LevelEND)
            {
                ClearCgItems(false);
                break;
            }
            //步骤四：隐藏陆接
            else if (cgItem.mCgType == CGTriggleType.HideBuildLayer)
            {
                int cullingMask = MainGame._current.MainCamera.cullingMask;
                if (cgItem.CgCodes[1] == "1")
                {
                    // "1" removes the Building layer from the main camera's mask, any other value
                    // puts it back.
                    cullingMask &= ~(1 << LayerMask.NameToLayer("Building"));
                }
                else
                {
                    cullingMask |= 1 << LayerMask.NameToLayer("Building");
                }
                MainGame._current.MainCamera.cullingMask = cullingMask;
            }
            //步骤一何步骤二何步骤三何步骤四都不是，说明是动作事件，直接执行动作
            else
            {
                //如果CG剧本中需要中断自动战斗/寻路的话
                if (cgItem.mCgType == CGTriggleType.CancelAutoFightORFindRoad)
                {
                    // This type is never started here; its whole effect is these two calls.
                    AldaRix.GameEngine.Logic.Global.Data.GameScene.CancelAutoFight(0, true);
                    AldaRix.GameEngine.Logic.Global.Data.GameScene.CancelAutoFindRoad(true);
                }
                else
                {
                    cgItem.Start();
                }
            }
            //步骤五：如果是对话动作的话，需要等待客户端玩家点击对话框，然后直接触发下一步CG剧本
            if (cgItem.mCgType == CGTriggleType.TalkWithNPC)
            {
                // The talk item was started in the branch above; the run polls IsCGFinish every
                // half second until it reports done.
                while (!cgItem.IsCGFinish())
                {
                    yield return new WaitForSeconds(0.5f);
                }
            }
            // Waits one frame between steps.
            yield return null;
        }
        //清理对应栈数据
        mCurrentCG = null;
        // Reached after the last step, after END or LevelEND, or after a stop request.
        _cgIsPlaying = false;
    }

    private bool _cgIsPlaying = false;
    public bool CgIsPlaying { get { return _cgIsPlaying; } }

    public void SkipCGToStep(int skipToStep)
    {
        SkipToStep = skipToStep;
        // Restarts only when the target lies past the current step. The new run replays from the
        // first step, adding earlier ones unstarted and skipping the delay; e.g. CurrExeStep 3 and
        // a skip to 8 resumes at the first step with StorySortID 8 or higher. Otherwise nothing
        // restarts, and the stored value applies to the next run.
        if (skipToStep > CurrExeStep)
        {
            if (mCurrentCG != null)
            {
                StopCoroutine(mCurrentCG);
            }
            ClearCgItems(true);
            mCurrentCG = StartCGEvent(false);
            StartCoroutine(mCurrentCG);
        }
    }

    /// <summary>
    /// 获得剧本的具体动作
    /// </summary>
    /// <param name="eventVO"></param>
    /// <returns></returns>
    private CGCtrlItem GetCgItem(CGEventsVO eventVO)
    {
        if (eventVO == null)
        {
            return null;
        }
        // The step code is space-separated with the keyword first, e.g. "Sleep 2000". The whole
        // token array goes to the constructor, and mCgType is set only after construction, so
        // constructors see just the default type.
        string[] codes = eventVO.StoryCgCode.Split(' ');
        if (codes != null && codes.Length > 0)
        {
            CGCtrlItem cgItem = null;
            switch (codes[0])
            {
                case "MoveCamera":
                    cgItem = new CGCameraMoveCtrl(eventVO.StorySortID, codes);
                    cgItem.mCgType = CGTriggleType.MoveCamera;
                    return cgItem;
                case "ZoomCamera":
                    cgItem = new CGCameraZoomCtrl(eventVO.StorySortID, codes);
                    cgItem.mCgType = CGTriggleType.ZoomCamera;
                    return cgItem;
                case "ResetControlStick":
                    cgItem = new CGResetStickCtrl();
                    cgItem.mCgType = CGTriggleType.ResetControlStick;
                    return cgItem;
                case "SetHide":
                    cgItem = new CGModelShowCtrl(eventVO.StorySortID, codes);
                    cgItem.mCgType = CGTriggleType.SetHide;
                    return cgItem;
                case "SetOtherPlayer":
                    cgItem = new CGOtherPlayerShowCtrl(eventVO.StorySortID, codes);
                    cgItem.mCgType = CGTriggleType.SetOtherPlayer;
                    return cgItem;
                case "SetWord":
                    cgItem = new CGHeadTitleShowCtrl(eventVO.StorySortID, codes);
                    cgItem.mCgType = CGTriggleType.SetWord;
                    return cgItem;
                case "CreatModel":
                    cgItem = new CGCreateModelCtrl(eventVO.StorySortID, codes);
                    cgItem.mCgType = CGTriggleType.CreatModel;
                    return cgItem;
                case "ShowDialog":
                    // ShowDialog and setUIFcous leave cgItem null, as do keywords not listed here,
                    // so the method returns null for them.
                    break;
                case "OpenUI":
                    cgItem = new CGOpenUICtrl(eventVO.StorySortID, codes);
                    cgItem.mCgType = CGTriggleType.OpenUI;
                    return cgItem;
                case "CloseUI":
                    // OpenUI and CloseUI share CGOpenUICtrl, whose Start picks open or close from
                    // mCgType.
                    cgItem = new CGOpenUICtrl(eventVO.StorySortID, codes);
                    cgItem.mCgType = CGTriggleType.CloseUI;
                    return cgItem;
                case "PlayAction":
                    cgItem = new CGPlayActionCtrl(eventVO.StorySortID, codes);
                    cgItem.mCgType = CGTriggleType.PlayAction;
                    return cgItem;
                case "PlaySfx":
                    cgItem = new CGPlaySFxCtrl(eventVO.StorySortID, codes);
                    cgItem.mCgType = CGTriggleType.PlaySfx;
                    return cgItem;
                case "PlayMusic":
                    cgItem = new CGPlayMusicCtrl(eventVO.StorySortID, codes);
                    cgItem.mCgType = CGTriggleType.PlayMusic;
                    return cgItem;
                case "PlaySoundEffect":
                    cgItem = new CGPlayMusicCtrl(eventVO.StorySortID, codes);
                    cgItem.mCgType = CGTriggleType.PlaySoundEffect;
                    return cgItem;
                case "WhiteCamera":
                    cgItem = new CGSceneWhiteChangeCtrl(eventVO.StorySortID, codes);
                    cgItem.mCgType = CGTriggleType.WhiteCamera;
                    return cgItem;
                case "NormalCamera":
                    cgItem = new CGSceneWhiteChangeCtrl(eventVO.StorySortID, codes);
                    cgItem.mCgType = CGTriggleType.NormalCamera;
                    return cgItem;
                case "SetPosition":
                    cgItem = new CGPlayMusicCtrl(eventVO.StorySortID, codes);
                    cgItem.mCgType = CGTriggleType.SetPosition;
                    return cgItem;
                case "SetRoation":
                    cgItem = new CGSetTransformCtrl(eventVO.StorySortID, codes);
                    cgItem.mCgType = CGTriggleType.SetRoation;
                    return cgItem;
                case "MoveTo":
                    cgItem = new CGMoveToCtrl(eventVO.StorySortID, codes);
                    cgItem.mCgType = CGTriggleType.MoveTo;
                    return cgItem;
                case "ShakeScreen":
                    cgItem = new CGCameraShakeCtrl(eventVO.StorySortID, codes);
                    cgItem.mCgType = CGTriggleType.ShakeScreen;
                    return cgItem;
                case "setUIFcous":
                    break;
                case "Destory":
                    cgItem = new CGDestroyModelCtrl(eventVO.StorySortID, codes);
                    cgItem.mCgType = CGTriggleType.Destory;
                    return cgItem;
                case "End":
                    // End and LevelEnd carry no codes; the manager acts on them itself and never
                    // starts them.
                    cgItem = new CGCtrlItem();
                    cgItem.mCgType = CGTriggleType.END;
                    return cgItem;
                case "LevelEnd":
                    cgItem = new CGCtrlItem();
                    cgItem.mCgType = CGTriggleType.LevelEND;
                    return cgItem;
                case "Sleep":
                    // Sleep, CancelAutoFightORFindRoad and HideBuildLayer use the base item only
                    // to carry their codes; StartCGEvent acts on them directly, without Start.
                    cgItem = new CGCtrlItem(eventVO.StorySortID, codes);
                    cgItem.mCgType = CGTriggleType.Sleep;
                    return cgItem;
                case "CancelAutoFightORFindRoad":
                    cgItem = new CGCtrlItem(eventVO.StorySortID, codes);
                    cgItem.mCgType = CGTriggleType.CancelAutoFightORFindRoad;
                    return cgItem;
                case "ShowBossBorn":
                    cgItem = new CGShowBossBornCtrl(eventVO.StorySortID, codes);
                    cgItem.mCgType = CGTriggleType.ShowBossBorn;
                    return cgItem;
                case "StartGuaJi":
                    cgItem = new CGStartGuaJiCtrl(eventVO.StorySortID, codes);
                    cgItem.mCgType = CGTriggleType.StartGuaJi;
                    return cgItem;
                case "PlaySceneAnimation":
                    cgItem = new CGPlaySceneAnimCtrl(eventVO.StorySortID, codes);
                    cgItem.mCgType = CGTriggleType.PlaySceneAnim;
                    return cgItem;
                case "TalkWithNPC":
                    cgItem = new CGTalkWithNPCCtrl(eventVO.StorySortID, codes);
                    cgItem.mCgType = CGTriggleType.TalkWithNPC;
                    return cgItem;
                case "PlayNewerGuide":
                    cgItem = new CGPlayNewerGuideCtrl(eventVO.StorySortID, codes);
                    cgItem.mCgType = CGTriggleType.PlayNewerGuide;
                    return cgItem;
                case "UnLoadHorse":
                    cgItem = new CGUnLoadHorseCtrl(eventVO.StorySortID, codes);
                    cgItem.mCgType = CGTriggleType.UnLoadHorse;
                    return cgItem;
                case "HideBuildLayer":
                    cgItem = new CGCtrlItem(eventVO.StorySortID, codes);
                    cgItem.mCgType = CGTriggleType.HideBuildLayer;
                    return cgItem;
            }
            if (cgItem != null)
            {
                return cgItem;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the first active item of that type in insertion order, or null.
    /// </summary>
    public CGCtrlItem GetCgItem(CGTriggleType type)
    {
        if (CgCtrlItems.Count > 0)
        {
            for (int i = 0; i < CgCtrlItems.Count; i++)
            {
                if (CgCtrlItems[i].mCgType == type)
                {
                    return CgCtrlItems[i];
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Every item is released; MoveCamera and ZoomCamera items also get ResetState first when
    /// resetState is true. The list is then emptied and the callback fired.
    /// </summary>
    public void ClearCgItems(bool resetState)
    {
        if (CgCtrlItems != null && CgCtrlItems.Count > 0)
        {
            for (int i = 0; i < CgCtrlItems.Count; i++)
            {
                if (CgCtrlItems[i].mCgType == CGTriggleType.MoveCamera || CgCtrlItems[i].mCgType == CGTriggleType.ZoomCamera)
                {
                    if (resetState)
                    {
                        CgCtrlItems[i].ResetState();
                    }
                }
                CgCtrlItems[i].Release();
            }
        }
        if (CgCtrlItems != null)
        {
            CgCtrlItems.Clear();
        }
        //通知一下运行相应的回调
        if (CGFinishCallBack != null)
        {
            CGFinishCallBack();
            CGFinishCallBack = null;
        }
    }

    /// <summary>
    /// Calls OnUpdate on each item not flagged IsStopCg, then ticks SlowMotionEffect even when no
    /// CG is active.
    /// </summary>
    public override void ManualUpdate()
    {
        if (CgCtrlItems != null && CgCtrlItems.Count > 0)
        {
            for (int i = 0; i < CgCtrlItems.Count; i++)
            {
                if (!CgCtrlItems[i].IsStopCg)
                {
                    CgCtrlItems[i].OnUpdate();
                }
            }
        }
        SlowMotionEffect.Tick();
    }

    public int GetCount()
    {
        return CgCtrlItems == null ? 0 : CgCtrlItems.Count;
    }
    /// <summary>
    /// With no id, returns true whenever any item is active; with id &gt; 0, returns true only if
    /// some item's mID equals it. Null entries are skipped.
    /// </summary>
    public bool IsPlaying(int id = 0)
    {
        if (CgCtrlItems == null || CgCtrlItems.Count <= 0)
            return false;

        if(id > 0)
        {
            CGCtrlItem ctrl = null ;
            for(int k = 0;k<CgCtrlItems.Count;k++)
            {
                if (CgCtrlItems[k] == null) continue;
                if(CgCtrlItems[k].mID == id)
                {
                    ctrl = CgCtrlItems[k];
                    break;
                }
            }
            return ctrl != null;
        }
        return true;
    }
}
