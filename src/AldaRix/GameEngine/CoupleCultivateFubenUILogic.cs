/*
 * Drives a side panel shown inside an instance. Open reloads the prefab, and InitializeComponent
 * binds every widget by name, closing the window if loading failed. The leave button opens a
 * message box whose callback runs NPC script 1000000 with 10, calls StopCaiJi, sends
 * PlantBreakCmd(1) and closes. A small toggle button hides or shows the target label.
 * RefreshProgress writes a cur/total count into the second info label and keeps the numbers in
 * static fields, so OnUILoadFinish can replay them after the widgets exist.
 */
using AldaRix.GameEngine.Network;
using AldaRix.UIEngine;
using UnityEngine;
using AldaRix.GameFramework.Logic;
using Server.Data;
using AldaRix.GameEngine.Logic;
namespace AldaRix.GameEngine
{
    public class CoupleCultivateFubenUILogic : AldaRix.UIEngine.SelroRel
    {
        private const string Btn_Leave = "Btn_Leave";
        private const string CloseButton = "CloseButton";
        private const string Sprite1 = "Sprite1";
        private const string Lbl_Info1 = "Lbl_Info1";
        private const string Lbl_Info2 = "Lbl_Info2";
        private const string Lbl_Info3 = "Lbl_Info3";
        private const string Lbl_Info4 = "Lbl_Info4";
        private const string LblTimeTic = "LblTimeTic";
        private const string LblState = "LblState";
        private const string Lbl_ThirdInfo1 = "Lbl_ThirdInfo1";
        private const string Lbl_ThirdInfo2 = "Lbl_ThirdInfo2";
        private const string Lbl_ThirdInfo3 = "Lbl_ThirdInfo3";
        private const string Label = "Label";
        private const string Label1 = "Label1";
        private const string Label2 = "Label2";
        private const string TittleLabel = "TittleLabel";
        private const string TimePanel = "TimePanel";
        private const string InfoPanel = "InfoPanel";
        private const string PingFen1 = "PingFen1";
        private const string PingFen2 = "PingFen2";
        private const string PingFen3 = "PingFen3";
        private const string NormalCopy = "NormalCopy";
        private const string PingFenBar = "PingFenBar";
        private const string TargetLabel = "TargetLabel";

        private const string Bak = "Bak";

        private TMButton m_Btn_Leave = null;
        private TMButton m_CloseButton = null;
        private UISprite m_Sprite1 = null;
        private UILabel m_Lbl_Info1 = null;
        private UILabel m_Lbl_Info2 = null;
        private UILabel m_Lbl_Info3 = null;
        private UILabel m_Lbl_Info4 = null;
        private UILabel m_LblTimeTic = null;
        private UILabel m_LblState = null;
        private UILabel m_Lbl_ThirdInfo1 = null;
        private UILabel m_Lbl_ThirdInfo2 = null;
        private UILabel m_Lbl_ThirdInfo3 = null;
        private UILabel m_Label = null;
        private UILabel m_Label1 = null;
        private UILabel m_Label2 = null;
        private UILabel m_TittleLabel = null;
        private GameObject m_TimePanel = null;
        public GameObject m_InfoPanel = null;
        private GameObject m_PingFen1 = null;
        private GameObject m_PingFen2 = null;
        private GameObject m_PingFen3 = null;
        private GameObject m_NormalCopy = null;
        private GameObject m_TargetLabel = null;
        private GameObject m_Bak = null;

        private UISlider m_PingFenBar = null;

        private const string Star1 = "Star1";
        private const string Star2 = "Star2";
        private const string Star3 = "Star3";


        public long StartTicks;
        public long EndTicks;
        private int CurrentTimes;
        private SceneUIClasses _SceneUIClass;
        private int LastMonsterNum = 0;
        private UISprite[] m_Star = new UISprite[3];
        public UILabel[] SceneInfos = new UILabel[4];

        private int CopyID = 0;
        private int CurrFubenId;
        private int CurrBoShu;
        private const string PickupLabel = "PickupLabel";
        private const string PickupPanel = "PickupPanel";
        private const string n_Point = "Point";
        private UILabel m_PickupLabel = null;
        private GameObject m_PickupPanel = null;
        private GameObject m_Point = null;

        #region 重载方法
        public override AldaRix.UIEngine.E_UIWindows_Type UIWinowsType()        //窗体类型
        {
            return AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_CultivateFlowersTaskLogic;
        }
        public override AldaRix.UIEngine.E_UIWindow_Level UIWindowLevel()       //窗体层级
        {
            return AldaRix.UIEngine.E_UIWindow_Level.E_UIWindow_Level_MainUIClose;
        }
        /// <summary>
        /// Reopening a window that is already open closes it first, which stops its coroutines and
        /// resets CurrentTimes before the prefab is loaded again.
        /// </summary>
        public override void Open()
        {
            if (isOpen())
            {
                Close();
            }
            base.Open();
            LoadUIByPath(UIConst.UI_PeiYuHuaHuiFuBen);
            OpenForm();
        }
        public override void Close()
        {
            CurrentTimes = 0;
            if (aTmUIPanel != null)
            {
                aTmUIPanel.StopAllCoroutines();
            }
            base.Close();
        }
        //初始化组件
        protected override void InitializeComponent(bool bSuccess)
        {
            if (!bSuccess)
            {
                this.Close();
                return;
            }
            SceneInfos[0] = GetLabel(Lbl_Info1);
            SceneInfos[1] = GetLabel(Lbl_Info2);
            SceneInfos[2] = GetLabel(Lbl_Info3);
            SceneInfos[3] = GetLabel(Lbl_Info4);
            m_Star[0] = GetSprite(Star1);
            m_Star[1] = GetSprite(Star2);
            m_Star[2] = GetSprite(Star3);
            m_Btn_Leave = GetTMButton(Btn_Leave);
            m_CloseButton = GetTMButton(CloseButton);
            m_Sprite1 = GetSprite(Sprite1);
            m_Lbl_Info1 = GetLabel(Lbl_Info1);
            m_Lbl_Info2 = GetLabel(Lbl_Info2);
            m_Lbl_Info3 = GetLabel(Lbl_Info3);
            m_Lbl_Info4 = GetLabel(Lbl_Info4);
            m_LblTimeTic = GetLabel(LblTimeTic);
            m_LblState = GetLabel(LblState);
            m_Lbl_ThirdInfo1 = GetLabel(Lbl_ThirdInfo1);
            m_Lbl_ThirdInfo2 = GetLabel(Lbl_ThirdInfo2);
            m_Lbl_ThirdInfo3 = GetLabel(Lbl_ThirdInfo3);
            m_Label = GetLabel(Label);
            m_Label1 = GetLabel(Label1);
            m_Label2 = GetLabel(Label2);
            m_TittleLabel = GetLabel(TittleLabel);
            m_TimePanel = GetGameObject(TimePanel);
            m_InfoPanel = GetGameObject(InfoPanel);
            m_PingFen1 = GetGameObject(PingFen1);
            m_PingFen2 = GetGameObject(PingFen2);
            m_PingFen3 = GetGameObject(PingFen3);
            m_NormalCopy = GetGameObject(NormalCopy);
            m_PingFenBar = GetSlider(PingFenBar);
            m_TargetLabel = GetGameObject(TargetLabel);
            m_Bak = GetGameObject(Bak);
            m_PickupLabel = GetLabel(PickupLabel);
            m_PickupPanel = GetGameObject(PickupPanel);
            m_Point = GetGameObject(n_Point);
            SceneInfos[0].text = Localization.Get("STR_FUQISHUANGFANGZUDUI31");
            m_Btn_Leave.MouseLeftButtonUp = (s) =>
                {
                    TMUITool.MessageBox(TMUITool.GetStringByLocalization("STR_COUPLE_CULTIVATEFLOWER"),
                    (sv) =>
                    {
                        AldaRix.GameEngine.Network.GameInstance.Game.SpriteRunNPCScript(1000000, 10);
                        GameUIFrameLogic.GetInstance().StopCaiJi();
                        YuanFenSkillData.PlantBreakCmd(1);
                        Close();
                    });
                };
            m_CloseButton.AudioName = UIAudioName.SpecailAudio;
            m_CloseButton.MouseLeftButtonUp = (s) =>
            {
                if (IsShowInfo)
                {
                    RalroTia.RalroTiaManager.Instance.PlaySound("INTERFACE_Menu_Back", 1, 0f, false);
                }
                else
                {
                    RalroTia.RalroTiaManager.Instance.PlaySound("INTERFACE_Menu_Spread", 1, 0f, false);
                }
                if (IsShowInfo)
                {
                    m_TargetLabel.SetActive(false);
                    m_CloseButton.transform.localPosition = new Vector3(-67, 183, 0);
                    m_CloseButton.transform.localRotation = new Quaternion(0, 180, 0, 0);
                    IsShowInfo = !IsShowInfo;
                }
                else
                {
                    m_TargetLabel.SetActive(true);
                    m_CloseButton.transform.localPosition = new Vector3(163, 183, 0);
                    m_CloseButton.transform.localRotation = new Quaternion(0, 0, 0, 0);
                    IsShowInfo = !IsShowInfo;
                }
            };
            m_TimePanel.SetActive(true);
            m_InfoPanel.SetActive(true);
            m_LblTimeTic.gameObject.SetActive(false);
            m_LblState.gameObject.SetActive(false);
            m_InfoPanel.transform.localPosition = new Vector3(-510, 0, 0);
        }

        /// <summary>
        /// Unity's bool conversion on m_InfoPanel skips the call when the panel was never bound or
        /// has been destroyed.
        /// </summary>
        public void SetInfoPanelVisible(bool visible)
        {
            if (m_InfoPanel)
                m_InfoPanel.SetActive(visible);
        }
        /// <summary>
        /// Replays the last stored progress once the UI has loaded. Because m_cur and m_total are
        /// static, a value set before this window's widgets existed, or by an earlier instance, is
        /// shown here.
        /// </summary>
        protected override void OnUILoadFinish(bool bSuccess)
        {
            RefreshProgress(m_cur, m_total);
        }
        /// <summary>
        /// True while the target label is shown. The close button's handler flips it on every click
        /// and picks the sound, position and rotation from its old value.
        /// </summary>
        private bool IsShowInfo = true;


        /// <summary>
        /// Stores the pair, then rebuilds the second info label from a localized prefix, the count
        /// in parentheses and a localized suffix. For cur=2, total=3 the middle reads "(" + first
        /// colour tag + "2/3[-])"; for cur=3, total=3 it uses the second tag. The [-] closes the
        /// NGUI colour.
        /// </summary>
        public void RefreshProgress(int cur, int total)
        {
            m_cur = cur;
            m_total = total;
            string color = string.Empty;
            if (m_cur < m_total)
            {
                color = "[f94f4f]";
            }
            else
            {
                color = "[7ae47a]";
            }
            // While the widgets are unbound the label is skipped, but the values are still kept
            // for OnUILoadFinish.
            if (m_Lbl_Info2 != null)
            {
                m_Lbl_Info2.text = Localization.Get("STR_CHENGGONGPEIYUHUAHUI340") + "(" + color + cur.ToString() + "/" + total.ToString() + "[-])" + Localization.Get("STR_CI5088");
            }
        }
        public OnPickTimeOver onPickTimeOver = null;
        #endregion
        public delegate void OnPickTimeOver(object param);
        /// <summary>
        /// Static, so these are shared by every instance of this window.
        /// </summary>
        static int m_cur;
        static int m_total;
    }
}
