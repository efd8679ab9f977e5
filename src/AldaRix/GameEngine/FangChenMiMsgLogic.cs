/*
 * Shows one text message in a window loaded from UIConst.UI_FangChenMi_PATH, and the OK button
 * closes it. InitializeComponent binds the label and buttons by name, so ServerData, which writes
 * the label, needs loading to have finished first.
 */
using AldaRix.UIEngine;
using UnityEngine;

namespace AldaRix.GameEngine
{
	public class FangChenMiMsgLogic : SelroRel
	{
        #region UI ELEMENTS NAME
        protected const string n_BtnShiMingBangDing = "BtnShiMingBangDing";
        protected const string n_BtnOk = "BtnOk";
        protected const string n_Context = "Context";

        protected TMButton m_BtnShiMingBangDing;
        protected TMButton m_BtnOk;
        protected UILabel m_Context;
      
        #endregion
        
        #region CONTROLLER_FUNC
        public override E_UIWindows_Type UIWinowsType()
        {
            return E_UIWindows_Type.E_UIWindow_FangChenMi;
        }

        public override E_UIWindow_Level UIWindowLevel()
        {
            return E_UIWindow_Level.E_UIWindow_Level_NormalTop;
        }
        /// <summary>
        /// An instance that is already open is closed first, so opening again reloads the layout
        /// rather than keeping the old state.
        /// </summary>
        public override void Open()
        {
            if (isOpen()){
                Close ();
            }

            base.Open ();
            m_nWindowAllColse = true;       
            LoadUIByPath(UIConst.UI_FangChenMi_PATH);
            OpenForm();

        }
        public override void Close()
        {
            base.Close();
        }
        /// <summary>
        /// Each lookup uses the name constants above, so the objects in the loaded layout must
        /// carry exactly those names.
        /// </summary>
        protected override void InitializeComponent(bool bSuccess)
        {
            m_BtnShiMingBangDing = GetTMButton(n_BtnShiMingBangDing);
            m_BtnOk = GetTMButton(n_BtnOk);
            m_Context = GetLabel(n_Context);
            m_BtnShiMingBangDing.MouseLeftButtonUp = OnBtnShiMingBangDingClick;
            m_BtnOk.MouseLeftButtonUp = OnBtnOkClick;
         }
        protected override void OnUILoadFinish(bool bSuccess)
        {
        }
         private void OnBtnShiMingBangDingClick(GameObject go)
		{               
             
         }
		
         private void OnBtnOkClick(GameObject go)
		{
                Close();
        }
        
        #endregion
        #region private function

        /// <summary>
        /// Expects "&lt;kind&gt;_&lt;seconds&gt;", e.g. "TotalTime_7200": the kind picks the
        /// TotalTime text and 7200 seconds become 2. Input without an underscore is ignored and the
        /// label keeps its old text. An unknown kind sets the label to an empty string.
        /// </summary>
        public void ServerData(string myTime)
		{
			var arry=myTime.Split('_');
			if(arry.Length<2)
			{
				return;
			}
			string mycase=arry[0];
			string s_Time=arry[1];
			long time=System.Convert.ToInt64(s_Time);
			// Integer division truncates to whole hours, so 5399 seconds shows as 1 and anything
			// under 3600 shows as 0.
			int shiChang= (int) (time/3600);
			string strTime=string.Empty;
			switch(mycase)
			{
			case "LoginTime":
				strTime=string.Format(Localization.Get("STR_NINDANGQIANDANCIDENG5709"),shiChang);
				break;
			case "TotalTime":
				strTime=string.Format(Localization.Get("STR_NINDANGQIANLEIJIZAI5710"),shiChang);
				break;
			}
			m_Context.text=strTime;
		}
		#endregion
	}
}
