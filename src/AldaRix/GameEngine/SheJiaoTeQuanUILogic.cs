/*
 * Shows a popup with two net pictures, a platform icon and two localized titles, all chosen by a
 * SheJiaoTeQuanUIType. OpenSheJiaoTeQuanHandler is the entry point. On the QQ platform it opens a
 * configured URL through WGOpenUrl and shows the window only when that setting is empty. On Weixin
 * or any other platform it opens the window through TMUITool.UI and then calls Show on the
 * instance. InitializeComponent gives mBak a blurred background texture from UIManage, and
 * OnBtnCloseClick releases that texture before closing.
 */
using AldaRix.UIEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;
using UnityEngine;
using Msdk;

namespace AldaRix.GameEngine
{
    public class SheJiaoTeQuanUILogic : SelroRel
    {
        /// <summary>
        /// Selects what Show displays; None leaves both content groups hidden.
        /// </summary>
        public enum SheJiaoTeQuanUIType
        {
            None = 0, //无类型
            QQ = 1, //QQ类型
            WX = 2, //微信类型
            Video = 3,/*视频*/
        };
        protected const string n_BtnClose = "BtnClose";
        protected const string n_OnClickClose="OnClickClose";
        protected const string n_Texture = "Texture";
        protected const string n_Texture1 = "Texture1";
        protected const string n_PingTaiIcon = "PingTaiIcon";
        protected const string n_Title = "Title";
        protected const string n_title1 = "title1";

        protected TMButton m_BtnClose;
        protected GameObject m_OnClickClose;
        /// <summary>
        /// A value assigned in advance is kept; otherwise InitializeComponent takes the UITexture
        /// on the OnClickClose object.
        /// </summary>
        public UITexture mBak;
        protected ShowNetImage m_Texture;
        protected ShowNetImage m_Texture1;
        protected UISprite m_PingTaiIcon;
        protected UILabel m_Title;
        protected UILabel m_title1;

        protected GameObject m_VideoTeQuanObj; // 视频类型
        protected GameObject m_QQWXTeQuanObj; //QQ 微信类型
        //===================================================

        //该窗口的UI编辑器中路径名称
        public override E_UIWindows_Type UIWinowsType()
        {
            return E_UIWindows_Type.E_UIWindow_SheJiaoTeQuan;
        }

        //UI的层次
        public override E_UIWindow_Level UIWindowLevel()
        {
            return E_UIWindow_Level.E_UIWindow_Level_NormalTop;
        }

        //编辑器组件初始化
        protected override void InitializeComponent(bool bSuccess)
        {
            if (!bSuccess)
            {
                Close();
                return;
            }

            m_BtnClose = GetTMButton(n_BtnClose);
            m_OnClickClose = GetGameObject(n_OnClickClose);
            m_Texture = GetNetImage(n_Texture);
            m_Texture1 = GetNetImage(n_Texture1);
            m_PingTaiIcon = GetSprite(n_PingTaiIcon);
            m_Title = GetLabel(n_Title);
            m_title1 = GetLabel(n_title1);
            m_VideoTeQuanObj = GetGameObject("VideoTeQuanObj");
            m_QQWXTeQuanObj = GetGameObject("QQWXTeQuanObj");
            m_BtnClose.MouseLeftButtonUp = OnBtnCloseClick;
            if (mBak == null)
            {
                mBak = m_OnClickClose.GetComponent<UITexture>();
            }
            if (mBak.mainTexture == null)
            {
                mBak.mainTexture = UIManage.GetInstance().GetBlurUIBackground();
            }
        }

        public void Show(SheJiaoTeQuanUIType uiTeQuanType)
        {
            // Both groups are hidden first, so a second Show with another type does not leave the
            // earlier group visible.
            m_QQWXTeQuanObj.SetActive(false);
            m_VideoTeQuanObj.SetActive(false);
            switch (uiTeQuanType)
            {
                case SheJiaoTeQuanUIType.None:break;
                case SheJiaoTeQuanUIType.QQ:
                {
                    m_QQWXTeQuanObj.SetActive(true);
                    m_Texture.URL = "NetImages/GameRes/MU2Images/QinPeng/QQ1.png";
                    m_Texture1.URL = "NetImages/GameRes/MU2Images/QinPeng/QQ2.png";
                    m_PingTaiIcon.spriteName = "Icon_QQ2";
                    m_Title.text = Localization.Get("STR_YOUXIZHONGXINQIDONG924");
                    m_title1.text = Localization.Get("STR_QIDONGLUJINGDAKAI6703");
                    break;
                }
                case SheJiaoTeQuanUIType.WX:
                {
                    m_QQWXTeQuanObj.SetActive(true);
                    m_Texture.URL = "NetImages/GameRes/MU2Images/QinPeng/WeiXi1.png";
                    m_Texture1.URL = "NetImages/GameRes/MU2Images/QinPeng/WeiXi2.png";
                    m_PingTaiIcon.spriteName = "Icon_WeiXin2";
                    m_Title.text = Localization.Get("STR_WEIXINYOUXIZHONGXIN6704");
                    m_title1.text = Localization.Get("STR_QIDONGLUJINGDAKAI6705");
                    break;
                }
                // No platform icon is set in this case, so m_PingTaiIcon keeps whatever sprite it
                // already has.
                case SheJiaoTeQuanUIType.Video:
                {
                    m_VideoTeQuanObj.SetActive(true);
                    m_Texture.URL = "NetImages/GameRes/MU2Images/QinPeng/ShiPin1.png";
                    m_Texture1.URL = "NetImages/GameRes/MU2Images/QinPeng/ShiPin2.png"; 
                    m_Title.text = Localization.Get("STR_TENGXUNSHIPINQIDONG6706");
                    m_title1.text = Localization.Get("STR_QIDONGLUJINGDAKAI925");
                    break;
                }
            }
        }

        //打开窗口
        public override void Open()
        {
            // Reopening closes the window first, so the layout is loaded and bound afresh.
            if (isOpen())
            {
                Close();
            }
            base.Open();
            LoadUIByPath(UIConst.UI_SheJiaoTeQuan_PATH);
            OpenForm();
        }

        //关闭窗口
        public override void Close()
        {
            base.Close();
        }

        /// <summary>
        /// UI Load 完成后的回调方法
        /// </summary>
        /// <param name="bSuccess">是否Load成功</param>
        protected override void OnUILoadFinish(bool bSuccess)
        {

        }

        private void OnBtnCloseClick(GameObject go)
        {
            // The texture is released and the field cleared before closing, so the next
            // InitializeComponent finds mainTexture null and asks for a new blurred background.
            UIManage.GetInstance().ReleaseBlurSceneBackground(mBak.mainTexture as RenderTexture, true);
            mBak.mainTexture = null;
            Close();
        }

        public static void OpenSheJiaoTeQuanHandler(bool closeOtherUI = false)
        {
            // The instance is looked up again after TMUITool.UI opens the window.
            SheJiaoTeQuanUILogic uiLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(
                E_UIWindows_Type.E_UIWindow_SheJiaoTeQuan) as SheJiaoTeQuanUILogic;
            // Only a starting value; each branch below sets it again.
            SheJiaoTeQuanUIType uiType = SheJiaoTeQuanUIType.QQ;
            bool hasShowUI = false;
            // With a configured URL the page is opened and the window stays closed; an empty
            // setting is logged and the window is shown instead.
            if (PlatSDKMgr.MsdkPlatform == ePlatform.ePlatform_QQ)
            {
                uiType = SheJiaoTeQuanUIType.QQ;
                string qqPowerUrl = ConfigSystemParam.GetSystemParamByName("QQQiDongTeQuanURL", true);
                if (string.IsNullOrEmpty(qqPowerUrl))
                {
                    MUDebug.LogError("SystemParams.xml字段QQQiDongTeQuanURL QQ启动特权配置错误");
                    hasShowUI = true;
                }
                else
                {
                    WGPlatform.Instance.WGOpenUrl(qqPowerUrl);
                    hasShowUI = false;
                }
            }
            else if (PlatSDKMgr.MsdkPlatform == ePlatform.ePlatform_Weixin)
            {
                uiType = SheJiaoTeQuanUIType.WX;
                // Weixin, like every platform other than QQ, always shows the window.
                hasShowUI = true;
            }
            else
            {
                uiType = SheJiaoTeQuanUIType.Video;
                hasShowUI = true;
            }
            if (hasShowUI)
            {
                TMUITool.UI(E_UIWindows_Type.E_UIWindow_SheJiaoTeQuan, true, closeOtherUI);
                uiLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(
                    E_UIWindows_Type.E_UIWindow_SheJiaoTeQuan) as SheJiaoTeQuanUILogic;
                // Show runs on the instance once the window is open.
                if (uiLogic != null && uiLogic.isOpen())
                {
                    uiLogic.Show(uiType);
                }
            }
        }
    }
}
