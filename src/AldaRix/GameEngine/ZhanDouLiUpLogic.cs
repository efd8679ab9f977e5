/*
 * Pops up the player's combat power change in a message-box level window. OnUILoadFinish records
 * the current CombatForce as the baseline and hooks OnVisible, which hides the panel, the labels
 * and the sheng and jiang objects whenever the panel is hidden; Close removes that hook.
 * ZhanLiChange takes a ready delta, while ZhanLiChangeTo takes the new total and derives the delta
 * from the stored baseline. Both skip display when CompletedMainTaskID is 106 or the baseline is
 * 0. Otherwise they show a rise or fall with its sound, label, effects and label tween, and they
 * close the window when there is no change.
 */
using System.Text;
using UnityEngine;
using AldaRix.UIEngine;

namespace AldaRix.GameEngine
{
    public class ZhanDouLiUpLogic : SelroRel
    {

        //战斗力文本
        protected const string n_Lbl_ZhanDouLiDown = "Lbl_ZhanDouLiDown";
        //战斗力文本
        protected const string n_Lbl_ZhanDouLiUp = "Lbl_ZhanDouLiUp";
#region 组件
        protected UILabel m_Lbl_ZhanDouLiDown;
        protected UILabel m_Lbl_ZhanDouLiUp;
        protected GameObject m_Panel;

        protected GameObject m_sheng;
        protected GameObject m_jiang;
        protected GameObject m_Anim;
        protected GameObject m_Boom;
        protected GameObject m_Anim1;
        protected const string n_Panel = "Panel";
        protected const string n_sheng = "sheng";
        protected const string n_jiang = "jiang";
        protected const string n_Anim = "Anim";
        protected const string n_Boom = "Boom";
        protected const string n_Anim1 = "Anim1";
#endregion
        /// <summary>
        /// Baseline power; a value of 0 means there is no baseline yet, which suppresses both
        /// change methods.
        /// </summary>
        private int OldZhanLi = 0;
        private int NewZhanLi = 0;
        /// <summary>
        /// Last delta shown; a non-negative value selects the sheng branch and a negative one
        /// selects the jiang branch.
        /// </summary>
        private int ChangeZhanLi = 0;
        private FxMaterialAnimation mUpAnim = null;
        private FxMaterialAnimation mDownAnim = null;
        private FxMaterialAnimation mBoomAnim = null;
        #region 属性窗口Type WindowLevel
        public override E_UIWindows_Type UIWinowsType()
        {
            return E_UIWindows_Type.E_UIWindows_ZhanLiTiSheng;
        }
        public override E_UIWindow_Level UIWindowLevel()
        {
            return E_UIWindow_Level.E_UIWindow_Level_MsgBox;
        }
        #endregion

        public override void Open()
        {
            if (isOpen())
                Close();
            base.Open();
            LoadUIByPath(UIConst.UI_ZHANLIUP_PATH);
            OpenForm();
        }
        protected override void OnUILoadFinish(bool bSuccess)
        {
            // Taken when the layout has loaded, so later changes are measured against the power at
            // that moment.
            OldZhanLi = GameEngine.Logic.Global.Data.roleData.CombatForce;
            if (aTmUIPanel != null)
            {
                // This callback is removed again in Close, before base.Close runs.
                aTmUIPanel.Callback = OnVisible;
            }
        }

        void OnVisible(bool show)
        {
            if (!show)
            {
                if (m_Panel != null)
                {
                    m_Panel.SetActive(false);
                }
                if (m_Lbl_ZhanDouLiUp != null)
                {
                    m_Lbl_ZhanDouLiUp.gameObject.SetActive(false);
                }
                if (m_Lbl_ZhanDouLiDown != null)
                {
                    m_Lbl_ZhanDouLiDown.gameObject.SetActive(false);
                }
                if (m_sheng != null)
                {
                    m_sheng.SetActive(false);
                }
                if (m_jiang != null)
                {
                    m_jiang.SetActive(false);
                }
            }
        }

        public override void Close()
        {
            if (aTmUIPanel != null)
            {
                aTmUIPanel.Callback = null;
            }
            base.Close();
        }

        protected override void InitializeComponent(bool bSuccess)
        {
            if (bSuccess == false)
            {
                Close();
                return;
            }
            m_Lbl_ZhanDouLiDown = GetLabel(n_Lbl_ZhanDouLiDown);
            m_Lbl_ZhanDouLiUp = GetLabel(n_Lbl_ZhanDouLiUp);
            m_Panel = GetGameObject(n_Panel);

            m_sheng = GetGameObject(n_sheng);
            m_jiang = GetGameObject(n_jiang);
            m_Anim = GetGameObject(n_Anim);
            m_Boom = GetGameObject(n_Boom);
            m_Anim1 = GetGameObject(n_Anim1);
            mUpAnim = m_Anim.GetComponent<FxMaterialAnimation>();
            mDownAnim = m_Anim1.GetComponent<FxMaterialAnimation>();
            mBoomAnim = m_Boom.GetComponent<FxMaterialAnimation>();
        }

        public override void Update(float deltaTime)
        {

        }

        public void ZhanLiChange(int changeZhanLi)
        {
            // In this case the delta is dropped entirely. Unlike ZhanLiChangeTo, this method never
            // updates OldZhanLi, so a baseline of 0 stays 0.
            if ((Logic.Global.Data.roleData.CompletedMainTaskID == 106) || (OldZhanLi == 0))
            {
                ChangeZhanLi = 0;
                return;
            }
            if (changeZhanLi != 0)
            {
                // Requires InitializeComponent to have run, since m_Panel, the labels and the
                // effect objects are used without null checks.
                m_Panel.SetActive(true);
                ChangeZhanLi = changeZhanLi;
                // Zero never reaches this test, so the rise branch handles strictly positive
                // deltas.
                if (ChangeZhanLi >= 0)
                {
                    RalroTia.RalroTiaManager.Instance.PlaySound("HUD_Game_Powerup", 1.0f, 0.0f, false);
                    m_Lbl_ZhanDouLiUp.text = TMTools.GetString("+", ChangeZhanLi.ToString());
                    m_sheng.SetActive(true);
                    m_jiang.SetActive(false);
                    // activeInHierarchy is false when a parent is inactive, so the rise effects
                    // play only while the window is actually shown.
                    if (m_sheng.activeInHierarchy == true)
                    {
                        mUpAnim.Play();
                        mBoomAnim.Play();
                    }
                    m_Lbl_ZhanDouLiUp.gameObject.SetActive(true);
                    m_Lbl_ZhanDouLiDown.gameObject.SetActive(false);
                    UITweener TwAlphaUp = m_Lbl_ZhanDouLiUp.gameObject.GetComponent<UITweener>();
                    if (TwAlphaUp != null)
                    {
                        // Rewinding before PlayForward replays the label tween from its start on
                        // every change, even one that arrives mid-animation.
                        TwAlphaUp.ResetToBeginning();
                        TwAlphaUp.PlayForward();
                    }
                }
                else
                {
                    RalroTia.RalroTiaManager.Instance.PlaySound("HUD_Game_Powerdown", 1.0f, 0.0f, false);
                    // A negative int's ToString already carries the minus sign, so -150 shows as
                    // -150; a rise gets its '+' added explicitly.
                    m_Lbl_ZhanDouLiDown.text = ChangeZhanLi.ToString();
                    m_sheng.SetActive(false);
                    m_jiang.SetActive(true);
                    if ((m_jiang.activeInHierarchy == true) && (mDownAnim != null))
                    {
                        mDownAnim.Play();
                    }
                    m_Lbl_ZhanDouLiUp.gameObject.SetActive(false);
                    m_Lbl_ZhanDouLiDown.gameObject.SetActive(true);
                    UITweener TwAlphaDown = m_Lbl_ZhanDouLiDown.gameObject.GetComponent<UITweener>();
                    if (TwAlphaDown != null)
                    {
                        TwAlphaDown.ResetToBeginning();
                        TwAlphaDown.PlayForward();
                    }
                }
            }
            else
            {
                Close();
            }
        }

        //直接设置战斗力变量
        public void ZhanLiChangeTo(int newZhanLi, int oldZhanLi = (-1))
        {
            // Here the new value becomes the baseline, so the first call after a zero baseline
            // shows nothing but the next one does.
            if ((Logic.Global.Data.roleData.CompletedMainTaskID == 106) || (OldZhanLi == 0))
            {
                OldZhanLi = newZhanLi;
                NewZhanLi = newZhanLi;
                return;
            }
            NewZhanLi = newZhanLi;
            // The default -1 keeps the stored baseline, and any non-negative oldZhanLi replaces
            // it. Example: with a stored 1000, calling (1300, 1200) gives a delta of +100 and
            // leaves 1300 as the baseline.
            if (oldZhanLi >= 0)
            {
                OldZhanLi = oldZhanLi;
            }

            // Equal values close the window with no sound or effects.
            if (OldZhanLi != NewZhanLi)
            {
                m_Panel.SetActive(true);
                // OldZhanLi then advances to the new value, so later calls without oldZhanLi
                // measure from the latest power.
                ChangeZhanLi = NewZhanLi - OldZhanLi;
                OldZhanLi = NewZhanLi;
                if (ChangeZhanLi >= 0)
                {
                    RalroTia.RalroTiaManager.Instance.PlaySound("HUD_Game_Powerup", 1.0f, 0.0f, false);
                    m_Lbl_ZhanDouLiUp.text = TMTools.GetString("+", ChangeZhanLi.ToString());
                    m_sheng.SetActive(true);
                    m_jiang.SetActive(false);
                    if (m_sheng.activeInHierarchy == true)
                    {
                        mUpAnim.Play();
                        mBoomAnim.Play();
                    }
                    m_Lbl_ZhanDouLiUp.gameObject.SetActive(true);
                    m_Lbl_ZhanDouLiDown.gameObject.SetActive(false);
                    UITweener TwAlphaUp = m_Lbl_ZhanDouLiUp.gameObject.GetComponent<UITweener>();
                    if (TwAlphaUp != null)
                    {
                        TwAlphaUp.ResetToBeginning();
                        TwAlphaUp.PlayForward();
                    }
                }
                else
                {
                    RalroTia.RalroTiaManager.Instance.PlaySound("HUD_Game_Powerdown", 1.0f, 0.0f, false);
                    m_Lbl_ZhanDouLiDown.text = ChangeZhanLi.ToString();
                    m_sheng.SetActive(false);
                    m_jiang.SetActive(true);
                    if ((m_jiang.activeInHierarchy == true) && (mDownAnim != null))
                    {
                        mDownAnim.Play();
                    }
                    m_Lbl_ZhanDouLiUp.gameObject.SetActive(false);
                    m_Lbl_ZhanDouLiDown.gameObject.SetActive(true);
                    UITweener TwAlphaDown = m_Lbl_ZhanDouLiDown.gameObject.GetComponent<UITweener>();
                    if (TwAlphaDown != null)
                    {
                        TwAlphaDown.ResetToBeginning();
                        TwAlphaDown.PlayForward();
                    }
                }

            }
            else
            {
                Close();
            }
        }
    }
}
