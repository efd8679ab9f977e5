/*
 * Shows a two-tab window that switches between a ranking view and a reward view. Open loads the
 * layout, and InitializeComponent looks up the widgets, wires the tab and close buttons, and opens
 * the ranking tab by default. Each tab click clears m_ChildUI, lights that tab's sprite, sets the
 * title and clones that tab's prefab under m_ChildUI. Close stops the panel's coroutines and, when
 * the skill window is open, shows its skeleton model again.
 */
using AldaRix.UIEngine;
using UnityEngine;

namespace AldaRix.GameEngine
{
    /// <summary>
    /// 跨服战排行榜
    /// </summary>
    public class KuaFuZhanPaiHangBaseLogic : SelroRel
    {
        #region UI组件

        /// <summary>
        /// Node names passed to the Get* lookups in InitializeComponent to find the widgets in the
        /// loaded layout.
        /// </summary>
        protected const string n_BtnPaiHangBang = "BtnPaiHangBang";
        protected const string n_BtnPaiHangJiangLi = "BtnPaiHangJiangLi";
        protected const string n_CloseBtn = "CloseBtn";
        protected const string n_dangqiandengji = "dangqiandengji";
        protected const string n_ChildUI = "ChildUI";
        protected const string n_Title = "Title";

        protected GameObject m_BtnPaiHangBang;
        protected GameObject m_BtnPaiHangJiangLi;
        protected TMButton m_CloseBtn;
        protected UILabel m_dangqiandengji;
        protected UILabel m_Title;
        protected GameObject m_ChildUI;

        #endregion

        public override E_UIWindows_Type UIWinowsType()
        {
            return E_UIWindows_Type.E_UIWindow_KuaFuZhanPaiHang;
        }

        public override E_UIWindow_Level UIWindowLevel()
        {
            return E_UIWindow_Level.E_UIWindow_Level_MsgBox;
        }

        public override void Open()
        {
            // An already open window is closed first, so Open always starts its load sequence from
            // the closed state.
            if (isOpen())
            {
                Close();
            }
            base.Open();
            m_bIsFullScreenUI = false;
            LoadUIByPath(UIConst.UI_KuaFuZhanPaiHangBase_PATH);
            OpenForm();
        }

        public override void Close()
        {
            if (aTmUIPanel != null)
            {
                aTmUIPanel.StopAllCoroutines();
            }

            // The skill window's skeleton model is shown again whenever this window closes while
            // that window is open.
            if (SkillUILogic.Instance != null && SkillUILogic.Instance.isOpen())
            {
                SkillUILogic.Instance.ShowSkeletonModel();
            }

            base.Close();
        }

        /// <summary>
        /// UI加载完毕后
        /// </summary>
        /// <param name="bSuccess"></param>
        protected override void OnUILoadFinish(bool bSuccess)
        {
        }

        /// <summary>
        /// A failed load closes the window before any lookup or wiring is done. On success the
        /// ranking tab starts lit, and the ranking prefab is added under m_ChildUI with its scroll
        /// panel one depth above m_ChildUI's panel, so its rows draw on top.
        /// </summary>
        protected override void InitializeComponent(bool bSuccess)
        {
            if (!bSuccess)
            {
                Close();
                return;
            }
            m_BtnPaiHangBang = GetGameObject(n_BtnPaiHangBang);
            m_BtnPaiHangJiangLi = GetGameObject(n_BtnPaiHangJiangLi);
            m_CloseBtn = GetTMButton(n_CloseBtn);
            m_dangqiandengji = GetLabel(n_dangqiandengji);
            m_Title = GetLabel(n_Title);
            m_ChildUI = GetGameObject(n_ChildUI);
            UIEventListener.Get(m_BtnPaiHangBang).onClick = OnBtnPaiHangBangClick;
            UIEventListener.Get(m_BtnPaiHangJiangLi).onClick = OnBtnPaiHangJiangLiClick;
            m_CloseBtn.MouseLeftButtonUp = OnCloseBtnClick;

            m_BtnPaiHangBang.GetComponent<UISprite>().spriteName = "Tips_Button_Light";
            m_BtnPaiHangJiangLi.GetComponent<UISprite>().spriteName = "Tips_Button_Normal";
            m_Title.text = Localization.Get("STR_PAIXING645");
            GameObject PaiHangBangPrefab = (GameObject)Resources.Load(UIConst.UI_KuaFuZhanPaiHangBang_PATH);//加载预制
            GameObject paiHangBangLogicInstance = NGUITools.AddChild(m_ChildUI, PaiHangBangPrefab);//添加到
            paiHangBangLogicInstance.GetComponent<KuaFuZhanPaiHangBangLogic>().G_ItemScrollView.depth = m_ChildUI.GetComponent<UIPanel>().depth + 1;
        }

        private void OnBtnPaiHangBangClick(GameObject go)
        {
            //先把上次的UI清理掉
            int i;
            // Unity's Destroy is deferred to the end of the frame, so childCount does not shrink
            // inside this loop and every index stays valid. The old children still exist in this
            // frame when the new prefab is added.
            for (i = 0; i < m_ChildUI.transform.childCount; i++)
            {

                GameObject.Destroy(m_ChildUI.transform.GetChild(i).gameObject);//清理掉上一次生成的对象
            }

            m_BtnPaiHangBang.GetComponent<UISprite>().spriteName = "Tips_Button_Light";
            m_BtnPaiHangJiangLi.GetComponent<UISprite>().spriteName = "Tips_Button_Normal";
            m_Title.text = Localization.Get("STR_PAIXING645");
            GameObject PaiHangBangPrefab = (GameObject)Resources.Load(UIConst.UI_KuaFuZhanPaiHangBang_PATH);//加载预制
            GameObject paiHangBangLogicInstance = NGUITools.AddChild(m_ChildUI, PaiHangBangPrefab);//添加到
            // The new scroll panel gets the host panel's depth plus one (for example, host depth 5
            // gives 6), so it draws above the host.
            paiHangBangLogicInstance.GetComponent<KuaFuZhanPaiHangBangLogic>().G_ItemScrollView.depth = m_ChildUI.GetComponent<UIPanel>().depth + 1;
        }

        private void OnBtnPaiHangJiangLiClick(GameObject go)
        {
            //先把上次的UI清理掉
            int i;
            for (i = 0; i < m_ChildUI.transform.childCount; i++)
            {

                GameObject.Destroy(m_ChildUI.transform.GetChild(i).gameObject);//清理掉上一次生成的对象
            }

            m_BtnPaiHangBang.GetComponent<UISprite>().spriteName = "Tips_Button_Normal";
            m_BtnPaiHangJiangLi.GetComponent<UISprite>().spriteName = "Tips_Button_Light";
            m_Title.text = Localization.Get("STR_PAIMINGJIANGLI1342");
            GameObject KuaFuZhanPaiHangAwardPrefab = (GameObject)Resources.Load(UIConst.UI_KuaFuZhanPaiHangAward_PATH);//加载预制
            GameObject kuaFuZhanPaiHangAwardLogicInstance = NGUITools.AddChild(m_ChildUI, KuaFuZhanPaiHangAwardPrefab);//添加到
            // The same depth rule is applied here to the reward prefab's scroll panel.
            kuaFuZhanPaiHangAwardLogicInstance.GetComponent<KuaFuZhanPaiHangAwardLogic>().G_ItemScrollView.depth = m_ChildUI.GetComponent<UIPanel>().depth + 1;
        }
        #region 窗口事件处理

        /// <summary>
        /// 关闭按钮
        /// </summary>
        /// <param name="go"></param>
        private void OnCloseBtnClick(GameObject go)
        {
            Close();
        }

        #endregion
    }
}
