/*
 * Shows a timed boss speech window. BossSay opens it and fills the portrait and text from a talk
 * record. Update counts down, fades the portrait's parent, then closes the window. ClossBossSay
 * closes it only for the boss that spoke. Update relies on the label, icon and timing fields that
 * InitializeComponent sets.
 */
using UnityEngine;
using System;

using AldaRix.UIEngine;
using AldaRix.GameEngine;
using AldaRix.GameFramework.Logic;

public class BossSayUILogic : SelroRel {
     const string word = "word";//说话
     const string Icon = "Icon";//头像
     UILabel m_word;
     GameObject m_Icon;
     /// <summary>
     /// Seconds the window stays fully visible before the fade begins.
     /// </summary>
     float tweenStartTime = 3;
     float tweenDuration = 0;
     float closeTime = 0;
     public int bossID;

    public static void BossSay(int bossID,int talkID) {
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_BossSay, true, false, true, true, null);
        BossSayUILogic l = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_BossSay) as BossSayUILogic;
        // The content and owner are set only if the window actually opened. The stored boss ID
        // lets a ClossBossSay call for another boss leave this window open.
        if (l != null && l.isOpen()) {
            l.SetTalkID(talkID);
            l.bossID = bossID;
        }
    }
    public static void ClossBossSay(int bossID) {
        BossSayUILogic l = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_BossSay) as BossSayUILogic;
        if (l != null && l.isOpen() && l.bossID == bossID) {
            l.Close();
        }
    }

    public override E_UIWindows_Type UIWinowsType() {
        return E_UIWindows_Type.E_UIWindows_BossSay;
    }
    public override E_UIWindow_Level UIWindowLevel() {
        return E_UIWindow_Level.E_UIWindow_Level_MsgBox;
    }
    //加载完成回调
    protected override void OnUILoadFinish(Boolean bSuccess) {
    }
    //初始化组件
    protected override void InitializeComponent(Boolean bSuccess) {
        m_word = GetLabel(word);
        m_Icon = GetGameObject(Icon);

        tweenDuration = m_Icon.transform.parent.GetComponent<TweenAlpha>().duration;
        closeTime = tweenStartTime + tweenDuration;
    }
    public override void Open() {
        if (isOpen()) {
            Close();
        }
        base.Open();
        LoadUIByPath(UIConst.UI_BossSay_Path);
        OpenForm();
    }
    public override void Update(float deltaTime) {
       

        closeTime -= deltaTime;

        // Fires once, when the remaining time falls to the tween length. Setting tweenDuration to
        // -100 keeps this check false afterwards, because Close runs at zero. Example: with a 0.5
        // s tween, closeTime starts at 3.5, the fade starts after 3 s and the window closes after
        // 3.5 s.
        if (closeTime < tweenDuration) {
            TweenAlpha t = m_Icon.transform.parent.GetComponent<TweenAlpha>();
            tweenDuration = -100;
            t.enabled = true;
            t.ResetToBeginning();
            t.PlayForward();

        }
        if (closeTime <= 0) {
            Close();
        }
    }
    public void SetTalkID(int talkID) {
        BossTalkVO vo = BossTalkVO.GetDataByID(talkID);
        // An unknown talk ID closes the window rather than leaving earlier content on screen.
        if (vo == null) {
            Close();
            return;
        }
        m_Icon.GetComponent<ShowNetImage>().URL = string.Format("NetImages/Monsters/{0}.png", vo.BossPic);
        m_word.text = vo.Content;
    }
}
