/*
 * Help window that, when opened, loads its layout from a fixed path and fills one label with two
 * localized help strings joined end to end. Open closes an already open instance first, so a
 * second Open rebuilds the window instead of stacking a copy. InitializeComponent closes the
 * window if loading failed. OnUILoadFinish wires the background object so that a click closes the
 * window.
 */
using UnityEngine;
using AldaRix.UIEngine;

	/// <summary>
	/// function: 神格觉醒帮助界面
	/// </summary>
	public class ShenGeJueXingHelpUI : SelroRel
	{
        //控件名字声明
        #region
        protected const string n_AttributeLabelItem = "AttributeLabelItem";
        protected const string n_closeBg = "closeBg";
        #endregion
        //控件声明
        #region
        protected UILabel m_AttributeLabelItem;
        protected GameObject m_closeObj;
        #endregion

        public override E_UIWindows_Type UIWinowsType()
        {
            return E_UIWindows_Type.E_UIWindows_ShenGeJueXingHelpUI;
        }

        public override E_UIWindow_Level UIWindowLevel()
        {
            return E_UIWindow_Level.E_UIWindow_Level_NormalTop;
        }


        /// <summary>
        /// 界面打开
        /// </summary>
        public override void Open()
        {
            if (isOpen())
            {
                Close();
            }
            base.Open();
            LoadUIByPath(UIConst.UI_ShenGeJueXingHelpUI_PATH);
            OpenForm();
        }
        /// <summary>
        /// 界面关闭 子类中实现,关闭界面调用
        /// </summary>
        public override void Close()
        {
            if (aTmUIPanel != null)
            {
                aTmUIPanel.StopAllCoroutines();
            }

            base.Close();
        }

        /// <summary>
        /// 控件内容初始化
        /// </summary>
        /// <param name="bSuccess"></param>
        protected override void InitializeComponent(bool bSuccess)
        {
            if (!bSuccess)
            {
                Close();
                return;
            }
            m_AttributeLabelItem = GetLabel(n_AttributeLabelItem);
            m_closeObj = GetGameObject(n_closeBg);
            string str1 = Localization.Get("STR_ShenGeJueXing_HelpDes");
            string str2 = Localization.Get("STR_ShenGeJueXing_HelpDes1");
            System.Text.StringBuilder szBuild = new System.Text.StringBuilder();
            szBuild.Append(str1);
            szBuild.Append(str2);
            m_AttributeLabelItem.text = szBuild.ToString();
        }

        protected override void OnUILoadFinish(bool bSuccess)
        {
            // This uses m_closeObj, which InitializeComponent fills, so it needs that step to have
            // run first.
            UIEventListener.Get(m_closeObj).onClick = this.OnCloseBgClick;
        }

        void OnCloseBgClick(GameObject go)
        {
            Close();
        }
    }
