/*
 * Drives one invitation tip on screen for the YaoQingTipType cases XuanShangTask, QiyuTask,
 * TeamFubenEnter, TeamFubenInvite and TransTeamLeader. Init stores the invitation, picks which
 * buttons show and wires their handlers. RefreshUI then writes the texts and activates the object.
 * Update measures time since Init and starts a two-second fade once LIFETIME minus two seconds
 * have passed, so the tip is gone at LIFETIME; AnimFinish then reports roleId and destroys it.
 * Accepting can instead fly the tip into the main UI's join button, after which MoveJoinBtnEnd
 * runs and Reset destroys it.
 */
using System;
using UnityEngine;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;

namespace AldaRix.GameEngine
{
    public class YaoQingLogic : MonoBehaviour
    {

        public UILabel m_title;
        public UILabel m_taskDescription;

        public TMButton m_agreeBtn;
        public TMButton m_disAgreeBtn;

        public UILabel m_TitleRight;
        public UILabel m_TitleCenter;

        public TMButton m_teamAgreeBtn;

        public GameObject m_titles;

        /// <summary>
        /// 邀请框的存在时间.
        /// </summary>
        private int LIFETIME;
        private int roleId;
        private string roleName;
        private int taskid;
        /// <summary>
        /// For XuanShangTask this is a quality that RefreshUI labels when it is 1 to 4. For
        /// QiyuTask and the two team dungeon types it holds the task id, which RefreshUI looks up
        /// as a FuBen id.
        /// </summary>
        private int taskQuality;
        private long teamid;

        private YaoQingTipType curTipType;
        /// <summary>
        /// Realtime seconds at Init; Update counts the tip's age from here.
        /// </summary>
        private float missTime;
        /// <summary>
        /// Set once the fade starts, so the fade is begun only once and the agree button treats the
        /// invitation as expired.
        /// </summary>
        private bool isMissing;

        /// <summary>
        /// Called with roleId when the fade ends. This is separate from the callBack parameter of
        /// PlayMove2JoinBtnAnim, which is stored in moveEndCallBack.
        /// </summary>
        private Action<int> callBack;
        private Action<YaoQingTipType> moveEndCallBack;

        #region Unity

        void Update()
        {
            float curTime = Time.realtimeSinceStartup;
            // Example: with LIFETIME 10 and Init at 100.0, the fade starts at 108.0 and its
            // 2-second tween ends at 110.0. Init must run before the first frame, since with
            // missTime and LIFETIME both 0 this condition holds at once.
            if (curTime - missTime >= LIFETIME - 2 && isMissing == false)
            {
                isMissing = true;
                PlayMissAnim();
            }
        }
        #endregion

        #region public

        /// <summary>
        /// Pendings the miss anim.
        /// </summary>
        void PlayMissAnim()
        {

            // Fades this object's alpha to zero over two seconds. AnimFinish is bound by method
            // name, so renaming that method breaks the callback.
            TweenAlpha tween = TweenAlpha.Begin(gameObject, 2.0f, 0.0f);
            tween.method = UITweener.Method.EaseInOut;
            EventDelegate myDelegate = new EventDelegate(this, "AnimFinish");
            tween.onFinished.Add(myDelegate);
            tween.PlayForward();
        }

        /// <summary>
        /// Pendinges the miss finished.
        /// </summary>
        void AnimFinish()
        {
            if (callBack != null)
            {
                callBack(roleId);
            }
            Reset();
        }

        void MoveJoinBtnEnd()
        {
            if (moveEndCallBack != null)
            {
                moveEndCallBack(curTipType);
            }

            // Only XuanShangTask has follow-up work: the task id is passed to the XuanShang task
            // window, and only when that window exists and is open.
            if (curTipType == YaoQingTipType.XuanShangTask)
            {
                XuanShangTaskUILogic xsUI = GameUIFrameLogic.GetInstance().GetUIInstanceByType(UIEngine.E_UIWindows_Type.E_UIWindows_XuanShangTask) as XuanShangTaskUILogic;
                if (xsUI != null)
                {
                    if (xsUI.isOpen())
                    {
                        xsUI.GetNewTaskItem(taskid);
                    }
                }
            }

            Reset();
        }


        /// <summary>
        /// 隔离与其他对象的交互
        /// </summary>
        public void Reset()
        {
            // The state is cleared before the object is destroyed, so a RefreshUI call after this
            // point returns at once on None.
            isMissing = false;
            missTime = 0.0f;
            curTipType = YaoQingTipType.None;
            if (gameObject != null)
            {
                Destroy(gameObject);
            }

        }


        public void PlayMove2JoinBtnAnim(Transform target, Action<YaoQingTipType> callBack = null)
        {
            // Moves to the target's position in world space and, in parallel, shrinks to zero
            // scale, both over 0.5 seconds. Only the position tween calls MoveJoinBtnEnd, which it
            // binds by name.
            TweenPosition tween = TweenPosition.Begin(gameObject, 0.5f, target.transform.position, true);
            tween.method = UITweener.Method.EaseInOut;

            EventDelegate myDelegate = new EventDelegate(this, "MoveJoinBtnEnd");
            tween.onFinished.Add(myDelegate);

            // The parameter shadows the callBack field, so this value is stored as moveEndCallBack
            // and the field is left untouched.
            moveEndCallBack = callBack;
            tween.PlayForward();

            TweenScale twScale = TweenScale.Begin(gameObject, 0.5f, Vector3.zero);
            twScale.method = UITweener.Method.EaseInOut;
            twScale.PlayForward();
        }

        public void Init(YaoQingTipType tipType, int roleId, string roleName, int taskId, long teamid)
        {
            this.roleId = roleId;
            this.roleName = roleName;
            this.taskid = taskId;
            this.curTipType = tipType;
            this.teamid = teamid;
            // TipsDisappear is read as whole seconds; int.Parse throws if the value is not an
            // integer string.
            LIFETIME = int.Parse(ConfigSystemParam.GetSystemParamByName("TipsDisappear"));

            // TransTeamLeader shows only the team agree button and m_title; every other type shows
            // the agree and refuse buttons and the m_titles group instead.
            m_teamAgreeBtn.gameObject.SetActive(tipType == YaoQingTipType.TransTeamLeader);
            m_agreeBtn.gameObject.SetActive(tipType != YaoQingTipType.TransTeamLeader);
            m_disAgreeBtn.gameObject.SetActive(tipType != YaoQingTipType.TransTeamLeader);
            m_titles.gameObject.SetActive(tipType != YaoQingTipType.TransTeamLeader);
            m_title.gameObject.SetActive(tipType == YaoQingTipType.TransTeamLeader);
            if (tipType == YaoQingTipType.XuanShangTask)
            {
                // The looked-up task record is used without a null check, so the task id must
                // exist in that table.
                taskQuality = XuanShangTaskVO.GetXSTaskVO(taskid).TaskQuality;
            }
            else if (tipType == YaoQingTipType.QiyuTask)
            {
                // For QiyuTask and the team dungeon types the id itself is kept, because RefreshUI
                // resolves taskQuality as a FuBen id to get the dungeon name.
                taskQuality = taskId;
            }
            else if (tipType == YaoQingTipType.TeamFubenEnter || tipType == YaoQingTipType.TeamFubenInvite)
            {
                taskQuality = taskId;
            }
            isMissing = false;
            missTime = Time.realtimeSinceStartup;
            m_agreeBtn.MouseLeftButtonUp = (GameObject s) =>
            {
                // Once the fade has begun the invitation counts as expired: only a hint is shown
                // and nothing is sent.
                if (isMissing == true)
                {
                    Super.HintMainText(Localization.Get("STR_GAIYAOQINGYIGUOQI6502"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                    return;
                }
                if (curTipType == YaoQingTipType.XuanShangTask)
                {
                    GameInstance.Game.XuanShangTaskYaoQingXiangGuan(1, taskid, roleId);
                }
                else if (curTipType == YaoQingTipType.TeamFubenEnter)
                {
                    // With an empty callback, MoveJoinBtnEnd does nothing here beyond its
                    // XuanShangTask check and Reset, which destroys the tip.
                    PlayMove2JoinBtnAnim(GameUIFrameLogic.GetInstance().m_MainUILogic.m_RTopBtnJoin.transform, (YaoQingTipType e) =>
                    {
                    });
                    GameInstance.Game.SpriteRegCopyTeamEventNotify(taskid, 0);
                }//组队邀请
                else if (curTipType == YaoQingTipType.TeamFubenInvite)
                {
                    GameInstance.Game.SpriteCopyTeam(Logic.TeamCmds.Apply, teamid, 0, 0, 0);
                    PlayMove2JoinBtnAnim(GameUIFrameLogic.GetInstance().m_MainUILogic.m_RTopBtnJoin.transform, (YaoQingTipType e) =>
                    {
                    });
                }
            };
            // The team agree button sends nothing itself; it only flies the tip into the join
            // button, which ends in Reset.
            m_teamAgreeBtn.MouseLeftButtonUp = (GameObject s) =>
            {
                if (curTipType == YaoQingTipType.TransTeamLeader)
                {
                    PlayMove2JoinBtnAnim(GameUIFrameLogic.GetInstance().m_MainUILogic.m_RTopBtnJoin.transform, (YaoQingTipType e) =>
                    {
                    });
                }//组队自动接收队长邀请
            };
            // Refusing does not destroy the tip here. It sends the refusal, then asks the main UI
            // to close the tip, keyed by teamid when that is positive and by roleId otherwise.
            m_disAgreeBtn.MouseLeftButtonUp = (GameObject s) =>
            {
                if (curTipType == YaoQingTipType.XuanShangTask)
                {
                    GameInstance.Game.XuanShangTaskYaoQingXiangGuan(2, taskid, this.roleId);
                }
                else if (curTipType == YaoQingTipType.TeamFubenEnter)
                {
                    GameInstance.Game.SpriteCopyTeam(Logic.TeamCmds.Quit, teamid, 0, 0, 0);
                }//拒绝加入
                else if (curTipType == YaoQingTipType.TeamFubenInvite)
                {
                    GameInstance.Game.SpriteCopyTeam(Logic.TeamCmds.Refuse, teamid, 0, 0, 0);
                }
                MainUILogic mainUI = GameUIFrameLogic.GetInstance().m_MainUILogic;
                if (mainUI != null)
                {
                    if (mainUI.isOpen())
                    {
                        if(this.teamid>0)
                        {
                            mainUI.CloseYaoQingTip((int)this.teamid,taskid);
                        }
                        else
                        {
                            mainUI.CloseYaoQingTip(this.roleId, taskid);
                        }

                    }
                }
            };

        }
        /// <summary>
        /// 刷新UI显示
        /// </summary>
        public void RefreshUI()
        {
            if (curTipType == YaoQingTipType.None)
            {
                return;
            }
            int level = 0;
            string difficulty = string.Empty;
            // Every type except XuanShangTask treats taskid as a FuBen id and reads its level
            // directly, so the id must exist in that table.
            if (curTipType != YaoQingTipType.XuanShangTask)
            {
                level = FuBenVO.GetFuBenVOById(taskid).FuBenLevel;
                difficulty = TeamManager.GetFubenLevelStr(level);
                // Levels 1 to 4 wrap the difficulty text in an NGUI color tag; for example, level
                // 2 becomes [3eb431](text)[-]. Any other level keeps the plain text.
                if (level == 1)
                {
                    difficulty = "[fff1d4](" + difficulty + ")[-]";
                }
                else if (level == 2)
                {
                    difficulty = "[3eb431](" + difficulty + ")[-]";
                }
                else if (level == 3)
                {
                    difficulty = "[2085d2](" + difficulty + ")[-]";
                }
                else if (level == 4)
                {
                    difficulty = "[9b55dd](" + difficulty + ")[-]";
                }
            }
            switch (curTipType)
            {
                case YaoQingTipType.TeamFubenEnter:
                case YaoQingTipType.TeamFubenInvite:
                    FuBenVO fubenVo = FuBenVO.GetFuBenVOById(taskid);
                    // FuBenUse 15 only changes the title text; both branches build the same
                    // description from taskQuality, which equals taskid for these types.
                    if (fubenVo != null && fubenVo.FuBenUse == 15)
                    {
                        m_TitleRight.text = Localization.Get("STR_DEQIYUYAOQING6503");
                        m_TitleCenter.text = roleName;
                        m_taskDescription.text = "[FFF1D4FF]" + FuBenVO.GetFuBenVOById(taskQuality).CopyName + "[-]" + difficulty;
                    }
                    else
                    {
                        m_TitleRight.text = Localization.Get("STR_DEFUBENYAOQING6504");
                        m_TitleCenter.text = roleName;
                        m_taskDescription.text = "[FFF1D4FF]" + FuBenVO.GetFuBenVOById(taskQuality).CopyName + "[-]" + difficulty;
                    }
                    break;
                case YaoQingTipType.XuanShangTask:
                    m_TitleRight.text = Localization.Get("STR_DEXUANSHANGRENWUYAO6505");
                    m_TitleCenter.text = roleName;
                    string xsTaskType = string.Empty;
                    // A taskQuality outside 1 to 4 leaves the quality word empty, so the
                    // description is just the prefix and the closing tag.
                    if (taskQuality == 1)
                    {
                        xsTaskType = Localization.Get("STR_PUTONG6506");
                    }
                    else if (taskQuality == 2)
                    {
                        xsTaskType = Localization.Get("STR_JINGLIANG6507");
                    }
                    else if (taskQuality == 3)
                    {
                        xsTaskType = Localization.Get("STR_XIYOU6508");
                    }
                    else if (taskQuality == 4)
                    {
                        xsTaskType = Localization.Get("STR_CHUANSHUO6509");
                    }
                    m_taskDescription.text = Localization.Get("STR_RENWUPINZHI413") + xsTaskType + "[-]";
                    break;
                case YaoQingTipType.QiyuTask:
                    m_TitleRight.text = Localization.Get("STR_DEQIYUYAOQING6503");
                    m_TitleCenter.text = roleName;
                    m_taskDescription.text = "[FFF1D4FF]" + FuBenVO.GetFuBenVOById(taskQuality).CopyName + "[-]" + difficulty;
                    break;
                case YaoQingTipType.TransTeamLeader:
                    m_title.text = Localization.Get("STR_SHOUDAONINBEIRENMING6511");
                    // Uses taskid because Init does not set taskQuality for TransTeamLeader. The
                    // difficulty was computed above, since this type is not XuanShangTask.
                    m_taskDescription.text = "[FFF1D4FF]" + FuBenVO.GetFuBenVOById(taskid).CopyName + "[-]" + difficulty;
                    break;
            }

            // The tip becomes visible only here, so RefreshUI must follow Init.
            gameObject.SetActive(true);
        }
        #endregion
    }
}
