/*
 * Runs a timed question window with up to four options. SetData loads the current BangHuiDaTiData,
 * looks up its ZMQuestionVO, rotates the options into the toggles and restores any answer held by
 * the FightTeamFireAndAnswer window. Each frame, Update calls UpdateUI, which compares the time
 * left before EndTicks with TIME_TO_NEXTQUESTION to switch between an answering phase and a
 * closing reveal phase. Entering the reveal phase locks the toggles, plays a right or wrong
 * effect, reports the result through RequestAnswerDaTi and marks the correct option. Closing
 * during the answering phase passes the choice and the seconds left to
 * FightTeamFireAndAnswer.DelayToAnswer.
 */
using UnityEngine;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Data;
using AldaRix.GameEngine.Logic;
using AldaRix.UIEngine;
using AldaRix.GameFramework.Logic;
using System.Collections.Generic;
using System.Collections;
using System;
using Server.Data;
using AldaRix.GameEngine.Network;

/// <summary>
///     帮派答题
/// </summary>
public class FightTeamAnswer : SelroRel {

    /// <summary>
    /// Child object names used by OnUILoadFinish to find each widget; each constant pairs with the
    /// m_ field of the same suffix.
    /// </summary>
    protected const string n_resultState1       = "resultState1";
    protected const string n_resultState2       = "resultState2";
    protected const string n_resultState3       = "resultState3";
    protected const string n_resultState4       = "resultState4";
    protected const string n_contentLb          = "contentLb";
    protected const string n_timeLb             = "timeLb";
    protected const string n_titleLb            = "titleLb";
    protected const string n_AnswerLb1          = "AnswerLb1";
    protected const string n_AnswerLb2          = "AnswerLb2";
    protected const string n_AnswerLb3          = "AnswerLb3";
    protected const string n_AnswerLb4          = "AnswerLb4";
    protected const string n_BtnClose           = "BtnClose";
    protected const string n_AnswerToggle1      = "AnswerToggle1";
    protected const string n_AnswerToggle2      = "AnswerToggle2";
    protected const string n_AnswerToggle3      = "AnswerToggle3";
    protected const string n_AnswerToggle4      = "AnswerToggle4";
    protected const string n_ZhengQueEffect     = "ZhengQueEffect";
    protected const string n_CuoWuEffect        = "CuoWuEffect";
    protected UISprite m_resultState1           = null;
    protected UISprite m_resultState2           = null;
    protected UISprite m_resultState3           = null;
    protected UISprite m_resultState4           = null;
    protected UILabel m_contentLb               = null;
    protected UILabel m_timeLb                  = null;
    protected UILabel m_titleLb                 = null;
    protected UILabel m_AnswerLb1               = null;
    protected UILabel m_AnswerLb2               = null;
    protected UILabel m_AnswerLb3               = null;
    protected UILabel m_AnswerLb4               = null;
    protected TMButton m_BtnClose               = null;
    protected UIToggle m_AnswerToggle1          = null;
    protected UIToggle m_AnswerToggle2          = null;
    protected UIToggle m_AnswerToggle3          = null;
    protected UIToggle m_AnswerToggle4          = null;
    protected GameObject m_ZhengQueEffect       = null;
    protected GameObject m_CuoWuEffect          = null;

    /// <summary>
    /// Current question state from Global.Data.DaTiData or SetData; Update does nothing while it is
    /// null.
    /// </summary>
    private BangHuiDaTiData m_data              = null;
    /// <summary>
    /// Table row for m_data.QuestionID; stays null when the ID is missing from the table, and
    /// GetCorrectIndex and Close then treat DaAn as empty.
    /// </summary>
    private ZMQuestionVO m_vo                   = null;

    /// <summary>
    /// These three lists are index-aligned: entry i of each refers to the same option, filled in
    /// order 1 to 4 by OnUILoadFinish.
    /// </summary>
    private List<UIToggle> m_ToggleList         = new List<UIToggle>();
    private List<UILabel> m_AnswerLabelList     = new List<UILabel>();
    private List<UISprite> m_ResultList         = new List<UISprite>();

    /// <summary>
    /// Correct option as shown on screen, with its letter prefix, for example "B." plus the text,
    /// so it can be compared directly with GetSelectVal's label text.
    /// </summary>
    private string m_DaAnStr                    = string.Empty;
    private static readonly string YES_STATE_NAME 
                                                = "ZhengQue";
    private static readonly string NO_STATE_NAME 
                                                = "CuoWu";
    /// <summary>
    /// NormalColor is replaced in Open; YesColor is never reassigned here, so correct options are
    /// coloured white.
    /// </summary>
    private Color NormalColor                   = Color.white;
    private Color YesColor                      = Color.white;
    /// <summary>
    /// Index of the last checked toggle, written as a side effect of GetSelectVal and reset to -1
    /// when the reveal phase starts.
    /// </summary>
    private int selectIndex                     = -1;
    /// <summary>
    /// Length in seconds of the reveal phase at the end of each question; answering closes this
    /// many seconds before EndTicks.
    /// </summary>
    public static readonly int TIME_TO_NEXTQUESTION = 5;

    /// <summary>
    /// Letter prefixes by toggle position; all four are two characters long, which GetCorrectIndex
    /// relies on when stripping them.
    /// </summary>
    private readonly string[] SelectionHeadStr = new string[] { "A.", "B.", "C.", "D." };

    /// <summary>
    /// Starts at None so the first UpdateUI call always counts as a phase change and sets the
    /// toggles' clickability.
    /// </summary>
    private AnswerState m_CurState = AnswerState.None;
    public enum AnswerState
    {
        None = 0,
        ZuoDa,
        NextQuestion,
    }

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_FightTeamAnswer;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalTop;
    }

    /// <summary>
    /// Reopening first runs Close, so a pending choice is handed to FightTeamFireAndAnswer before
    /// the UI is loaded again.
    /// </summary>
    public override void Open()
    {
        if (isOpen())
        {
            Close();
        }

        base.Open();

        LoadUIByPath(UIConst.UI_FightTeamAnswer_PATH);
        OpenForm();
        NormalColor = TMUITool.HexToColorEx(9284808u);
    }

    /// <summary>
    /// Stopping the panel's coroutines cancels any DelayDisActive still waiting on a result effect.
    /// </summary>
    public override void Close()
    {
        if (aTmUIPanel != null)
        {
            aTmUIPanel.StopAllCoroutines();
        }

        // Reading the selection also updates the selectIndex field through GetSelectVal; this
        // local shadows that field.
        string selectIndex = GetSelectVal();
        // Whole seconds left in the answering phase; for example 12,500 ms before EndTicks gives
        // 12 - 5 = 7.
        float toNextTime = (m_data.EndTicks - Global.GetCorrectLocalTime()) / 1000L - TIME_TO_NEXTQUESTION;
        // A choice is handed over only while answering is still open; once the reveal phase has
        // begun UpdateUI has already sent it.
        if (!string.IsNullOrEmpty(selectIndex) && toNextTime > 0)
        {
            FightTeamFireAndAnswer fireanswer = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_FireAndAnswer) as FightTeamFireAndAnswer;

            if (fireanswer != null && fireanswer.isOpen())
            {
                FightTeamFireAndAnswer.AnswerData answerdata = new FightTeamFireAndAnswer.AnswerData();
                answerdata.m_AnswerSelect = selectIndex;
                if (m_vo != null) //回答
                {
                    answerdata.m_AnswerResult = m_DaAnStr;
                }
                answerdata.m_QuestionID = m_data.QuestionID;
                fireanswer.AnswerResult = answerdata;
                // The correct position is passed along so the delayed submission can report it
                // like RequestAnswerDaTi does.
                int correvtIndex = GetCorrectIndex();
                fireanswer.DelayToAnswer(toNextTime, correvtIndex); // 延时回答
            }
        }
        
        base.Close();
    }

    /// <summary>
    /// Closes at once if the UI failed to initialise; on success nothing else is done here.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
  
        if (false == bSuccess)
        {
            Close();
            return;
        }
    }

    /// <summary>
    /// Binds the widgets, then builds the aligned lists; SetData indexes into them, so it must run
    /// after this.
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        m_resultState1 = GetSprite(n_resultState1);
        m_resultState2 = GetSprite(n_resultState2);
        m_resultState3 = GetSprite(n_resultState3);
        m_resultState4 = GetSprite(n_resultState4);
        m_contentLb = GetLabel(n_contentLb);
        m_timeLb = GetLabel(n_timeLb);
        m_titleLb = GetLabel(n_titleLb);
        m_AnswerLb1 = GetLabel(n_AnswerLb1);
        m_AnswerLb2 = GetLabel(n_AnswerLb2);
        m_AnswerLb3 = GetLabel(n_AnswerLb3);
        m_AnswerLb4 = GetLabel(n_AnswerLb4);
        m_BtnClose = GetTMButton(n_BtnClose);
        m_AnswerToggle1 = GetToggle(n_AnswerToggle1);
        m_AnswerToggle2 = GetToggle(n_AnswerToggle2);
        m_AnswerToggle3 = GetToggle(n_AnswerToggle3);
        m_AnswerToggle4 = GetToggle(n_AnswerToggle4);
        m_ZhengQueEffect = GetGameObject(n_ZhengQueEffect);
        m_CuoWuEffect = GetGameObject(n_CuoWuEffect);

        // The close button goes through Close, so a pending answer is still handed over.
        m_BtnClose.MouseLeftButtonUp = (e) => { Close(); };

        m_ToggleList.Add(m_AnswerToggle1);
        m_ToggleList.Add(m_AnswerToggle2);
        m_ToggleList.Add(m_AnswerToggle3);
        m_ToggleList.Add(m_AnswerToggle4);

        m_AnswerLabelList.Add(m_AnswerLb1);
        m_AnswerLabelList.Add(m_AnswerLb2);
        m_AnswerLabelList.Add(m_AnswerLb3);
        m_AnswerLabelList.Add(m_AnswerLb4);

        m_ResultList.Add(m_resultState1);
        m_ResultList.Add(m_resultState2);
        m_ResultList.Add(m_resultState3);
        m_ResultList.Add(m_resultState4);


        // When the window opens without SetData having been called, the globally cached question
        // is used.
        if (m_data == null)
        {
            SetData(Global.Data.DaTiData);
        }
    }

    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);

        if (m_data == null)
            return;

        UpdateUI();
    }

    /// <summary>
    /// sendToServer is false when called from SetData, so redrawing a question that is already in
    /// its reveal phase neither replays the effect nor resends the answer.
    /// </summary>
    private void UpdateUI(bool sendToServer = true)
    {
        AnswerState state = AnswerState.None;
        // Integer seconds left minus TIME_TO_NEXTQUESTION; with 8,400 ms left it is 8 - 5 = 3 and
        // answering stays open, with 5,999 ms it is 5 - 5 = 0 and the reveal starts.
        if ((m_data.EndTicks - Global.GetCorrectLocalTime()) / 1000L - TIME_TO_NEXTQUESTION <= 0) // 下一题倒计时
        {
            state = AnswerState.NextQuestion;
        }
        else
        {
            state = AnswerState.ZuoDa;
        }

        // Transition work runs once per phase change; later frames only refresh the timer text.
        if (m_CurState != state)
        {
            m_CurState = state;

            if (m_CurState == AnswerState.NextQuestion)
            {
                SetCanAnswer(false);
                string answer = string.Empty;
                if (m_vo != null)
                {
                    answer = m_vo.DaAn;
                }

                string selectStr = GetSelectVal();
                if (sendToServer) {

                    // Both sides carry the letter prefix, so the match holds only when the chosen
                    // toggle shows the same rotated option as m_DaAnStr.
                    bool isRightAnswer = !string.IsNullOrEmpty(answer) && string.Equals(m_DaAnStr, selectStr);
                    int correctIndex = GetCorrectIndex();

                    // 展示选择对错动画
                    if (!string.IsNullOrEmpty(selectStr)) {
                        if (isRightAnswer) {
                            m_ZhengQueEffect.gameObject.SetActive(true);
                            aTmUIPanel.StartCoroutine(DelayDisActive(m_ZhengQueEffect, m_ZhengQueEffect.GetComponentInChildren<Animator>()));
                        }
                        else {
                            m_CuoWuEffect.gameObject.SetActive(true);
                            aTmUIPanel.StartCoroutine(DelayDisActive(m_CuoWuEffect, m_CuoWuEffect.GetComponentInChildren<Animator>()));
                        }
                    }

                    // Sent even when nothing was chosen, with result 0, so every question gets a
                    // reply to the server.
                    RequestAnswerDaTi(m_data.QuestionID, isRightAnswer ? 1 : 0, correctIndex);
                }
                selectIndex = -1;
                // Marks the correct option and, if a wrong one is checked, flags that one too.
                SetAnserResult(m_DaAnStr); // 展示结果
            }
            else if (m_CurState == AnswerState.ZuoDa)
            {
                SetCanAnswer(true);
            }
        }

        switch (m_CurState)
        {
            case AnswerState.ZuoDa:
                {
                    // Counts down to the end of the answering phase, not to EndTicks.
                    long surtimer = (m_data.EndTicks - Global.GetCorrectLocalTime()) / 1000L - TIME_TO_NEXTQUESTION;
                    m_timeLb.text = string.Format(Localization.Get("STR_SHENGYUDATISHIJIAN5731"), UIHelper.FormatSecs(surtimer, "-"));
                    break;
                }
            case AnswerState.NextQuestion:
                {
                    // In the reveal phase the countdown is the full time to EndTicks, in
                    // milliseconds and divided below.
                    long surtimer = (m_data.EndTicks - Global.GetCorrectLocalTime());
                    string isCommit = string.Empty;

                    // On the last question a fixed message replaces the countdown.
                    if (m_data.CurQuestion >= m_data.TotalQuestion)
                    {
                        m_timeLb.text = Localization.Get("STR_ZUIHOUYITIDATI5732");
                    }
                    else {
                        if (string.IsNullOrEmpty(GetSelectVal()))
                        {
                            isCommit = Localization.Get("STR_DATICHAOSHI5733");
                        }
                        m_timeLb.text = isCommit + string.Format(Localization.Get("STR_HOUZIDONGJINRUXIA5734"), UIHelper.FormatSecs(surtimer / 1000L, "-"));
                    }
                    break;
                }
        }
    }

    /// <summary>
    /// Hides the effect after the first clip of its Animator has played, or after 1 second when
    /// there is no controller or clip.
    /// </summary>
    private IEnumerator DelayDisActive(GameObject go, Animator animator) {
        float delta = 1;
        if (animator && animator.runtimeAnimatorController && animator.runtimeAnimatorController.animationClips.Length > 0)
        {
            delta = (animator.runtimeAnimatorController.animationClips[0]).length;
        }
        yield return new WaitForSeconds(delta);
        go.SetActive(false);
    }

    /// <summary>
    /// Resets the toggles and result marks, fills in the question, then refreshes the phase without
    /// sending to the server.
    /// </summary>
    public void SetData(BangHuiDaTiData data)
    {
        m_data = data;

        ClearSelection();
        ClearResult();

        // CurQuestion is passed twice, so the format string may use it in two places.
        m_titleLb.text = string.Format(Localization.Get("STR_DITI5735"), data.CurQuestion, data.CurQuestion, data.TotalQuestion);

        ZMQuestionVO vo = ZMQuestionVO.GetDataByID(m_data.QuestionID);
        m_vo = vo;
        if(vo == null)
        {
            Debug.LogError("表格中不存在的数据ID=" + m_data.QuestionID);
            return;
        }
        // 内容
        m_contentLb.text = vo.TiGan;

        // 选项
        m_ToggleList.ForEach(e => { e.gameObject.SetActive(false); });

        // The options are expected to hold at most four comma-separated entries, one per toggle
        // and prefix.
        string[] selections = vo.XuanXiang.Split(',');
        // The rotation depends only on CurQuestion and QuestionID, so reopening the same question
        // gives the same letters, which lets the restore below match labels by text.
        selections = RandomSort(selections, data.CurQuestion, data.QuestionID);
        int i = 0;
        for (i = 0; i < selections.Length; ++i )
        {
            m_ToggleList[i].gameObject.SetActive(true);
            m_ToggleList[i].value = false;
            m_AnswerLabelList[i].text = SelectionHeadStr[i] + selections[i];
            m_AnswerLabelList[i].color = NormalColor;
            // The correct option is found by comparing unprefixed text, then stored with the
            // letter it received after rotation.
            if (string.Equals(selections[i], vo.DaAn))
            {
                m_DaAnStr = SelectionHeadStr[i] + selections[i];
            }
        }


        // 如果有缓存数据
        FightTeamFireAndAnswer fireanswer = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_FireAndAnswer) as FightTeamFireAndAnswer;

        if(fireanswer != null && fireanswer.isOpen())
        {
            // Any delayed submission for the previous window is stopped before the cached choice
            // is read.
            fireanswer.StopToAnswer(); // 停止协程
            // A cached choice is restored only for the same question, by matching the stored label
            // text with the new labels.
            if(fireanswer.AnswerResult != null && fireanswer.AnswerResult.m_QuestionID == data.QuestionID)
            {
                UIToggle botton = null;
                for (i = 0; i < m_AnswerLabelList.Count; i++)
                {
                    if (string.Equals(m_AnswerLabelList[i].text, fireanswer.AnswerResult.m_AnswerSelect))
                    {
                        botton = m_ToggleList[i];
                    }
                }

                if(botton)
                {
                    botton.Set(true);
                }
            }
        }

        UpdateUI(false);
    }

    /// <summary>
    /// Rotates the array instead of shuffling it: for 4 options, questionIdx 3 and questionId 10,
    /// firstIdx is 30 % 4 = 2 and the order becomes 2, 3, 0, 1.
    /// </summary>
    private T[] RandomSort<T>(T[] arr, int questionIdx, int questionId)
    {
        int itemCount = arr.Length;
        int firstIdx = (questionIdx * questionId) % itemCount;
        T[] new_arr = new T[itemCount];
        for (int i = 0; i < itemCount; ++i )
        {
            new_arr[i] = arr[(firstIdx + i) % itemCount];
        }

        return new_arr;
    }
    /// <summary>
    /// Switching the BoxCollider stops clicks reaching the toggles, which keeps the answer fixed
    /// during the reveal phase.
    /// </summary>
    private void SetCanAnswer(bool canAnswer)
    {
        m_ToggleList.ForEach(e => { 
            e.GetComponent<BoxCollider>().enabled = canAnswer; 
        });
    }

    private void ClearSelection()
    {
        m_ToggleList.ForEach(e => { e.Set(false); });
    }

    private void ClearResult()
    {
        m_ResultList.ForEach(e => {e.gameObject.SetActive(false);});
    }

    /// <summary>
    /// Returns the full label text, prefix included, of the first checked toggle, or an empty
    /// string when none is checked.
    /// </summary>
    private string GetSelectVal()
    {
        for(int i = 0; i < m_ToggleList.Count; ++i)
        {
            if(m_ToggleList[i].value == true)
            {
                selectIndex = i;
                return m_AnswerLabelList[i].text;
            }
        }

        return string.Empty;
    }

    /// <summary>
    /// Strips the two-character prefix from each label and compares the rest with DaAn.
    /// </summary>
    private int GetCorrectIndex()
    {
        try
        {
            string vo = string.Empty;
            if (m_vo != null)
            {
                vo = m_vo.DaAn;
            }
            for (int i = 0; i < m_ToggleList.Count; ++i)
            {
                // Returns 0 both for the first option and when no label matches or a label is
                // shorter than the prefix, which throws inside Substring.
                if (string.Equals(m_AnswerLabelList[i].text.Substring(SelectionHeadStr[0].Length), vo))
                {
                    return i;
                }
            }
        }
        catch
        {
            return 0;
        }

        return 0;
    }

    /// <summary>
    /// 回答结果
    /// </summary>
    /// <param name="answer"></param>
    private void SetAnserResult(string answer)
    {
        // Uses Contains with the prefixed correct text, so the match covers both the letter and
        // the option text.
        for (int i = 0; i < m_ToggleList.Count; ++i)
        {
            if (m_AnswerLabelList[i].text.Contains(answer))
            {
                //正确
                m_ResultList[i].gameObject.SetActive(true);
                m_ResultList[i].spriteName = YES_STATE_NAME;
                m_AnswerLabelList[i].color = YesColor;
            }
            else
            {
                m_AnswerLabelList[i].color = NormalColor;
                if (m_ToggleList[i].value)
                {
                    m_ResultList[i].gameObject.SetActive(true);
                    m_ResultList[i].spriteName = NO_STATE_NAME;
                }
            }
        }
    }

    /// <summary>
    /// Maps a server error code to a localized message; ErrorCode_OK and unknown codes give an
    /// empty string.
    /// </summary>
    public static string DaTiErrorCodeToString(DaTiErrorCodes errCode)
    {
        switch (errCode)
        {
            case DaTiErrorCodes.ErrorCode_NoInBang:
                {
                    return Localization.Get("STR_NINHUANMEIYOUJIARU5736");
                }
            case DaTiErrorCodes.ErrorCode_NotInDaTiTime:
                {
                    return Localization.Get("STR_HUANMEIDAODATISHI5737");
                }
            case DaTiErrorCodes.ErrorCode_NoBangHuiAbility:
                {
                    return Localization.Get("STR_DATIGONGNENGSHANGWEI5738");
                }
            case DaTiErrorCodes.ErrorCode_SystemErr:
                {
                    return Localization.Get("STR_DANGQIANDITUWUFA5739");
                }
            case DaTiErrorCodes.ErrorCode_NoRightAnswer:
                {
                    return Localization.Get("STR_WEINENGZHENGQUEZHAODAO5740");
                }
            case DaTiErrorCodes.ErrorCode_HaveBeganDaTi:
                {
                    return Localization.Get("STR_YIJINGCANYUGUODA5741");
                }
            case DaTiErrorCodes.ErrorCode_OtherOnlineBeginDaTi:
                {
                    return Localization.Get("STR_TONGYIDAOTIQINGWU5742");
                }
            // Shares its message key with ErrorCode_NotInDaTiTime.
            case DaTiErrorCodes.ErrorCode_RightTimesNotEnough:
                {
                    return Localization.Get("STR_HUANMEIDAODATISHI5737");
                }
            case DaTiErrorCodes.ErrorCode_CurDayHasActive:
                {
                    return Localization.Get("STR_JINRIDATIHUODONG5743");
                }
            case DaTiErrorCodes.ErrorCode_OK:
            default:
                break;
        }

        return string.Empty;
    }

    /// <summary>
    /// Sends the player's role ID to ask to join the question event.
    /// </summary>
    public static void RequestJoinDaTi()
    {
        string sendString = TMTools.GetStringWithSplitStr(":", Global.Data.RoleID);
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_BANGHUI_DATI_REQUEST, sendString);
    }

    public static void RequestAnswerDaTi(int questionID, int result, int rightIndex)
    {
        // A wrong or missing answer shows a hint before the reply is sent.
        if (result != 1)
        {
            Super.HintMainText(Localization.Get("STR_HENYIHANBENTIMEI5744"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
        }

        // Fields are role ID, question ID, result (1 right, 0 wrong) and the correct option's
        // index, in that order.
        string sendString = TMTools.GetStringWithSplitStr(":", Global.Data.RoleID, questionID, result, rightIndex);
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_BANGHUI_DATI_ANSWER, sendString);
    }
}
