/*
 * Shows a message-box level prompt with a text, an amount and a currency icon, and closes itself
 * after running a caller-supplied callback from OK or from close. Open loads the layout by path,
 * and InitializeComponent then binds the named controls and button handlers, or closes the window
 * if loading failed. InitTipsInfo writes into those bound controls, so it must run after
 * InitializeComponent has succeeded.
 */
using AldaRix.UIEngine;
using AldaRix.GameEngine.Logic;
using UnityEngine;
namespace AldaRix.GameEngine
{
    public class SpendTipsUILogic : SelroRel
    {
        private const string BtnOK = "BtnOK";
        private const string Closebtn = "Close";
        private const string TypeSpr = "TypeSpr";
        private const string Context = "Context";
        private const string Num = "Num";
        private TMButton m_BtnOK;
        private UIButton m_Close;
        private UISprite m_TypeSpr;
        private UILabel m_Context;
        private UILabel m_Num;
        private TipsCallBack closeBack;
        private TipsCallBack OKBack;
        public override E_UIWindows_Type UIWinowsType()
        {
            return E_UIWindows_Type.E_UIWindows_SpendTipsUI;
        }
        public override E_UIWindow_Level UIWindowLevel()
        {
            return E_UIWindow_Level.E_UIWindow_Level_MsgBox;
        }
        public override void Open()
        {
            // Opening an already open window closes it first, so the layout loads again from
            // scratch.
            if (this.isOpen())
            {
                this.Close();
            }
            base.Open();
            this.LoadUIByPath(UIConst.UI_SpendTipsUI_PATH);
            this.OpenForm();
        }
        public override void Close()
        {
            base.Close();
        }
        protected override void InitializeComponent(bool bSuccess)
        {
            if (!bSuccess)
            {
                this.Close();
                return;
            }
            this.m_BtnOK = base.GetTMButton("BtnOK");
            this.m_Close = base.GetButton("Close");
            this.m_TypeSpr = base.GetSprite("TypeSpr");
            this.m_Context = base.GetLabel("Context");
            this.m_Num = base.GetLabel("Num");
            UIEventListener.Get(this.m_Close.gameObject).onClick = new UIEventListener.VoidDelegate(this.Closepanel);
            this.m_BtnOK.MouseLeftButtonUp = delegate (GameObject s)
            {
                if (this.OKBack != null)
                {
                    this.OKBack();
                }
                this.Close();
            };
        }
        /// <summary>
        /// This is the cancel path: closeBack runs before the window closes, just as OKBack does
        /// for the OK button.
        /// </summary>
        private void Closepanel(GameObject obj)
        {
            if (this.closeBack != null)
            {
                this.closeBack();
            }
            this.Close();
        }
        protected override void OnUILoadFinish(bool bSuccess)
        {
        }
        /// <summary>
        /// The callbacks are stored for later, while the labels are filled at once.
        /// </summary>
        public void InitTipsInfo(TipsCallBack okback, TipsCallBack cancelback, string str, int num, MoneyTypes type)
        {
            this.closeBack = cancelback;
            this.OKBack = okback;
            this.m_Context.text = str;
            this.m_Num.text = num.ToString();
            // Only YuanBao changes the sprite, so any other money type keeps whatever icon the
            // window already shows.
            switch (type)
            {
                case MoneyTypes.YuanBao:
                    this.m_TypeSpr.spriteName = "Zuanshi";
                    // Resizes the sprite to the native size of the new image.
                    this.m_TypeSpr.MakePixelPerfect();
                    break;
            }
        }
    }
}
