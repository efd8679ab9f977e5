/*
 * Shows a VIP privilege popup in one of two modes: SetParam picks trial mode, or expired mode for
 * a boxed int 1, and InitializeComponent fills the title, button and body texts to match. In
 * expired mode the button and the background collider both open the recharge window before
 * closing. SpriteGetVIPTryTeQuan separately sends command 886 with the role ID.
 */
using UnityEngine;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.Network.Protocol;
using AldaRix.GameEngine.Logic;

using AldaRix.GameEngine.Data;
using AldaRix.UIEngine;
namespace AldaRix.GameEngine
{
    public class VIPTryGetTipsUILogic :SelroRel
    {
        GameObject bakCollider;
        bool IsGetTry = true;//默认体验界面

        #region 属性窗口Type WindowLevel
        public override E_UIWindows_Type UIWinowsType()
        {
            return E_UIWindows_Type.E_UIWindows_VIPTeQuanTryUI;
        }
        public override E_UIWindow_Level UIWindowLevel()
        {
            return E_UIWindow_Level.E_UIWindow_Level_NormalTop;
        }
        #endregion
        #region 资源加载和UI框架
        protected override void OnUILoadFinish(bool bSuccess)
        {
        }
        public override void Open()
        {
            // Closing first means a second Open reloads the layout and rebuilds the texts from the
            // current IsGetTry.
            if (isOpen() == true)
                Close();
            base.Open();
            LoadUIByPath(UIConst.UI_VIPTRYGET_PATH);
            OpenForm();

        }
        protected override void InitializeComponent(bool bSuccess)
        {
            if (bSuccess == false)
            {
                Close();
                return;
            }
            if (IsGetTry == true)
            {
                this.GetLabel("VIPTitle").text = Localization.Get("STR_GUIZUTEQUANTIYAN1505");
                this.GetTMButton("TiYanBtn").Text = Localization.Get("STR_LIJITIYAN1511");
                this.GetLabel("Title1_Label").text = Localization.Get("STR_HUODETEQUAN1508");
                this.GetLabel("Title2_Txt1").text = Localization.Get("STR_TIYANGUIZUTEQUAN1506");
                this.GetLabel("Title2_Txt2").text = Localization.Get("STR_ZHUNINYOUXIYUKUAI1507");
            }
            else
            {
                this.GetLabel("VIPTitle").text = Localization.Get("STR_GUIZUTEQUANGUOQI6498");
                this.GetTMButton("TiYanBtn").Text = Localization.Get("STR_LIJIJIHUO126");
                this.GetLabel("Title1_Label").text =Localization.Get("STR_SHIQUTEQUAN6499");
                this.GetLabel("Title2_Txt1").text = Localization.Get("STR_ZHURENNINDEGUIZU6500");
                this.GetLabel("Title2_Txt2").text = Localization.Get("STR_XUQIJIHUOJIJIANG412");
              
            }
            bakCollider = GetGameObject("BgCollider");
            UIEventListener.Get(bakCollider).onClick = (s) =>
            {
                if (IsGetTry == false)
                {
                    TMUITool.UI(E_UIWindows_Type.E_UIWindows_ChongZhi);
                }
                Close();
                return;
            };
            GetTMButton("TiYanBtn").MouseLeftButtonUp = (s) =>
    {
        if (IsGetTry == false)
        {
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_ChongZhi);//打开充值
        }
        Close();
    };
        }

        public override void SetParam(object param)
        {
            // A non-null param must be a boxed int, because the cast unboxes it; null or any other
            // number selects trial mode.
            if (param!=null&&(int)param == 1)
            {
                IsGetTry = false;
            }
            else
            {
                IsGetTry = true;
            }
           
        }
        /// <summary>
        /// 领取体验VIP特权
        /// </summary>
        public void SpriteGetVIPTryTeQuan()
        {
            if (Global.Data.PlayGame == false)
                return;
            string sParam = string.Empty;

            sParam = TMTools.GetStringWithSplitStr(":", Global.Data.roleData.RoleID);
            GameInstance.Game.GameClient.SendData(TCPOutPacket.MakeTCPOutPacket(GameInstance.Game.GameClient.OutPacketPool, sParam, 886));
        }
        #endregion
    }
}
