/*
 * A hold-to-talk voice chat button. Three channel buttons set mCurChatChannel and the button
 * label, then invoke ChatBtn's current onClick handler. While ChatBtn is held, Update adds up the
 * press time. Once it passes LongPressTime, OnPressBtnChatBtn checks the scene and the channel,
 * and OnPressBtn starts recording through MUVoiceManager. On release, the recording is uploaded or
 * cancelled, and dragging upward while held marks it for cancelling. isPress, isLongPress and
 * pressTime are shared between the press delegate and Update; isSend, witeTime and witeTimeIs are
 * shared between OnDragBtn and the two halves of OnPressBtn.
 */
using UnityEngine;
using System.Collections.Generic;
using AldaRix.GameEngine;
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine.Logic;
public class MainChatBtn : MonoBehaviour {
	public UILabel ChatVioceBtnLabel;
    public GameObject ChatBtn;
    public UIButton BHChatBtn;
    public UIButton SJChatBtn;
    public UIButton DWChatBtn;
    public List<UISprite> ListVoiceSize = new List<UISprite>();
    /// <summary>
    /// A static value in seconds, shared by every instance and compared against the accumulated
    /// Time.deltaTime.
    /// </summary>
    public static double LongPressTime = 1;
	public int TimeLength;
    /// <summary>
    /// True means a release uploads the recording; an upward drag sets it false, so the release
    /// cancels instead.
    /// </summary>
    private bool isSend = true;
    private float ProssLength;
    /// <summary>
    /// witeTime is the Time.time of the last accepted recording start. witeTimeIs goes false when a
    /// press is refused by the cooldown, so the matching release skips stopping and uploading.
    /// </summary>
    private float witeTime;
    private bool witeTimeIs = true;
    public ENUM_ChatChannel mCurChatChannel = ENUM_ChatChannel.Max;
    public bool isPress;
    public bool isLongPress;
    public float pressTime;

	void Awake(){
        ProssLength = 1f/600;
        UIEventListener.Get(SJChatBtn.gameObject).onClick = delegate { mCurChatChannel = ENUM_ChatChannel.World; ChatVioceBtnLabel.text = Localization.Get("STR_SHI1487"); UIEventListener.Get(ChatBtn.gameObject).onClick(ChatBtn.gameObject); };
        UIEventListener.Get(BHChatBtn.gameObject).onClick = delegate { mCurChatChannel = ENUM_ChatChannel.Faction; ChatVioceBtnLabel.text = Localization.Get("STR_MENG1486"); UIEventListener.Get(ChatBtn.gameObject).onClick(ChatBtn.gameObject); };
        UIEventListener.Get(DWChatBtn.gameObject).onClick = delegate { mCurChatChannel = ENUM_ChatChannel.Team; ChatVioceBtnLabel.text = Localization.Get("STR_DUI1488"); UIEventListener.Get(ChatBtn.gameObject).onClick(ChatBtn.gameObject); };
        // Starts on the World channel and gives the label its matching text.
        mCurChatChannel = ENUM_ChatChannel.World;
        if (ChatVioceBtnLabel != null)
        {
            ChatVioceBtnLabel.text = Localization.Get("STR_SHI1487");
        }
        // Pressing only resets the hold timer; Update starts recording once the hold passes
        // LongPressTime. Releasing after a long press goes to the channel checks with state false;
        // a quick release only closes the speaking indicator a drag may have opened.
        UIEventListener.Get(ChatBtn.gameObject).onPress = delegate(GameObject g,bool state) {
            isPress = state;
            if (!state)
            {
                if (isLongPress)
                {
                    OnPressBtnChatBtn(g, state);
                }
                else
                {
                    SpeakeringObjUILogic.SetSpeakeringObjState(false);
                }
            }
            else
            {
                isLongPress = false;
                pressTime = 0;
            }
        };

        UIEventListener.Get(ChatBtn.gameObject).onDrag = OnDragBtnChatBtn;
    }
   
    void OnPressBtnChatBtn(GameObject g,bool state)
    {
        // Voice is refused in the KFXuHuanFuBen scene class. Each hint is shown only on press
        // (state true), so the release returns silently instead of hinting twice.
        if (Global.GetMapSceneUIClass(-1) == SceneUIClasses.KFXuHuanFuBen)
        {
            if (state)
            {
                Super.HintMainText(Localization.Get("STR_KUAFUFUBENZHONGGAI2471"), 0, MainHintLogic.HintIconType.Goods, -1);
            }
            return;
        }
        // Team needs TeamID above 0. Faction is refused only when Faction is 0 and BHName is
        // empty. Any channel other than Team, Faction or World, such as Max, returns.
        if (mCurChatChannel == ENUM_ChatChannel.Team)
        {
            if (Global.Data.roleData.TeamID <= 0)
            {
                if (state)
                {
                    Super.HintMainText(Localization.Get("STR_ZUJIANDUIWUHOUCAI3030"), 0, MainHintLogic.HintIconType.Goods, -1);
                }
                return;
            }
        }
        else if (mCurChatChannel == ENUM_ChatChannel.Faction)
        {
            if (Global.Data.roleData.Faction == 0 && Global.Data.roleData.BHName == string.Empty)
            {
                if (state)
                {
                    Super.HintMainText(Localization.Get("STR_JIARUZHANMENGCAIKE3031"), 0, MainHintLogic.HintIconType.Goods, -1);
                }
                return;
            }
        }
        else if (mCurChatChannel == ENUM_ChatChannel.World)
        {
            // World is checked only on press, so a release always reaches OnPressBtn and can end
            // the recording.
            if (state)
            {
                if (!ChatUILogic.CanISendWorldMessage(mCurChatChannel))
                {
                    return;
                }
            }
        }
        else
        {
            return;
        }
        OnPressBtn(state, mCurChatChannel);
    }

    void OnDragBtnChatBtn(GameObject go, Vector2 delta)
    {
        // Uses the same guards as the press path, but without hints and without the World check.
        if (Global.GetMapSceneUIClass(-1) == SceneUIClasses.KFXuHuanFuBen)
        {
            return;
        }
        if (mCurChatChannel == ENUM_ChatChannel.Team)
        {
            if (Global.Data.roleData.TeamID <= 0)
            {
                return;
            }
        }
        else if (mCurChatChannel == ENUM_ChatChannel.Faction)
        {
            if (Global.Data.roleData.Faction == 0 && Global.Data.roleData.BHName == string.Empty)
            {
                return;
            }
        }

        OnDragBtn();
    }

    /// <summary>
    /// OnPress the BTN.
    /// </summary>
    /// <param name="state">If set to <c>true</c> state.</param>
    public void OnPressBtn(bool state,ENUM_ChatChannel type)
    {
        if (state)
        {
            // A 3-second cooldown from the last accepted start. With a start at Time.time 10, a
            // press at 12 is refused; a press at 13 or later starts again.
            if (Time.time - witeTime < 3f)
            {
                witeTimeIs = false;
                return;
            }
            ChatUILogic.SetMusicAndAudio();
            witeTimeIs = true;
            witeTime = Time.time;

            isSend = true;
            MUVoiceManager.GetInstance().ChangeMode = MUVoiceManager.VoiceMsgMode;
            MUVoiceManager.GetInstance().ChatChanel = (int)type;
            SpeakeringObjUILogic.SetSpeakeringObjState(true);

            bool result = false;
            result = MUVoiceManager.GetInstance().StartRecord();
            if (!result)
            {
                return;
            }
        }
        else
        {
            // The indicator closes before the cooldown check, so a refused press also clears it.
            if (SpeakeringObjUILogic.Instance != null)
            {
                SpeakeringObjUILogic.Instance.Close();
            }
            if (!witeTimeIs)
            {
                return;
            }
            // Pairs with SetMusicAndAudio in the press branch, which is why it is skipped when
            // that press was refused.
            ChatUILogic.ResetMusicAndAudio();
            if (isSend)
            {
                // d is the time since recording began. A release at 1.5 s only shows the too-short
                // hint; a release at 2.5 s uploads with duration 2.5.
                float d = Time.time - witeTime;
                if (d < 2f)
                {
                    Super.HintMainText(Localization.Get("STR_LUYINSHIJIANBIXU3032"),
                        0, MainHintLogic.HintIconType.Goods, -1);
                }
                else
                {
                    MUVoiceManager.GetInstance().StopAndUploadRecord(VoiceType.Normal, d, false);
                }
            }
            else
            {
                // The drag-cancelled path clears IsRecording before calling CancelRecord.
                MUVoiceManager.GetInstance().IsRecording = false;
                MUVoiceManager.GetInstance().CancelRecord();
            }

            // Reset here so the next accepted press must set it again.
            isSend = false;
            // The press switched to VoiceMsgMode; inside a room the mode goes back to RealTime.
            if (MUVoiceManager.GetInstance().IsInRoom)
            {
                MUVoiceManager.GetInstance().ChangeMode = gcloud_voice.GCloudVoiceMode.RealTime;
            }
        }
    }

    public void OnDragBtn()
    {
        // Uses the touch's total vertical movement since the press, so dragging back under 60
        // turns sending on again.
        if (UICamera.currentTouch.totalDelta.y >= 60)
        {
            SpeakeringObjUILogic.SetSpeakeringObjState(false);
            isSend = false;
        }
        else
        {
            SpeakeringObjUILogic.SetSpeakeringObjState(true);
            isSend = true;
        }
    }

    private void Update()
    {
        // After a long press fires, counting stops until the next press resets isLongPress.
        if (isLongPress)
        {
            return;
        }
        if (isPress)
        {
            pressTime += Time.deltaTime;
            // With LongPressTime 1, holding a little over one second fires the press-side checks
            // exactly once.
            if (pressTime > LongPressTime)
            {
                isLongPress = true;
                OnPressBtnChatBtn(ChatBtn.gameObject, true);
            }
        }
    }
	void OnDisable(){
		// TimeLength goes back to 0 each time the component is disabled.
		TimeLength = 0;
	}

    private void OnDestroy()
    {
    }
    void OnApplicationPause(bool pauseStatus)
    {
        // Pausing clears isPress so Update stops counting, though isLongPress keeps its value.
        if (pauseStatus)
        {
            isPress = false;
        }
    }
}
