/*
 * Shows the MoHun awakening panel for another role as a window that is not full screen. Open
 * registers the window's depth, then loads the layout. When loading finishes, the handler hides
 * the controls for upgrading, draws comparison arrows, and fills MoHunData from config and from
 * the other role's fire property before refreshing the static UI. GetComponent gathers the arrow
 * sprites that ShowDuiBi sets.
 */
using UnityEngine;
using AldaRix.UIEngine;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;

public class OtherMoHunJueXinLogic : MoHunJueXinLogic,OtherRoleBase
    {
        private const string Sprites = "Sprites";
        private const string WuLiAttackArrow = "WuLiAttackArrow";
        private const string WuLiFangYuArrow = "WuLiFangYuArrow";
        private const string MoFaFangYuArrow = "MoFaFangYuArrow";
        private const string ShenMingShangXianArrow = "ShenMingShangXianArrow";
        private const string ShangHaiArrow = "ShangHaiArrow";
        private const string ZhiMingArrow = "ZhiMingArrow";
        private const string MoShengArrow = "MoShengArrow";

        public string upArrow = "ShangShengJianTou_02";
        public string downArrow = "XiaJiangJianTou_02";

        private GameObject spritesObj;
        private UISprite wuLiAttackArrowSprite;
        private UISprite wuLiFangYuArrowSprite;
        private UISprite moFaFangYuArrowSprite;
        private UISprite shenMingShangXianArrowSprite;
        private UISprite shangHaiArrowSprite;
        private UISprite zhiMingArrowSprite;
        private UISprite moShengArrowSprite;
        


        /// <summary>
        /// The base lookups run first, then the container of the seven arrow sprites and each
        /// sprite are found by child name.
        /// </summary>
        protected override void GetComponent()
        {
            base.GetComponent();
            spritesObj = GetGameObject(Sprites);
            wuLiAttackArrowSprite = GetSprite(WuLiAttackArrow);
            wuLiFangYuArrowSprite = GetSprite(WuLiFangYuArrow);
            moFaFangYuArrowSprite = GetSprite(MoFaFangYuArrow);
            shenMingShangXianArrowSprite = GetSprite(ShenMingShangXianArrow);
            shangHaiArrowSprite = GetSprite(ShangHaiArrow);
            zhiMingArrowSprite = GetSprite(ZhiMingArrow); 
            moShengArrowSprite = GetSprite(MoShengArrow); 
        }

        public override void Open()
        {
            // Cleared before opening, so this panel opens as a window that is not full screen.
            this.m_bIsFullScreenUI = false;
            if (this.isOpen())
            {
                this.Close();
            }

            // The depth is the slot returned by SelroRelManager plus the window level. Message
            // boxes gain 10 more for each message box already open.
            m_nWindowDepth = SelroRelManager.GetInstance().AddUI(this) + (int)UIWindowLevel();

            m_bIsOpen = true;
            AddListenerToGameEventComMangerPtr();
            if (UIWindowLevel() == E_UIWindow_Level.E_UIWindow_Level_Parent)
            {
                GameUIFrameLogic.GetInstance().HideOtherParentUI(UIWinowsType());

                SetNewStageHide();
            }

            if (UIWindowLevel() == E_UIWindow_Level.E_UIWindow_Level_MsgBox)
            {
                m_nWindowDepth += SelroRelManager.GetInstance().GetMsgBoxDlgCount() * 10;
            }
            LoadUIByPath(UIConst.UI_ACTIVITY_MOHUNJUEXING_PATH);
            OpenForm();
            
        }

        public override E_UIWindows_Type UIWinowsType()
        {
            return E_UIWindows_Type.E_UIWindows_OtherMoHunJueXing;
        }

        /// <summary>
        /// Hiding and the arrow comparison run before the static info is loaded. RefreshStaticUI
        /// then redraws from the other role's data.
        /// </summary>
        protected override void OnUILoadFinish(bool bSuccess)
        {
            base.OnUILoadFinish(bSuccess);
            HideObjs();
            ShowDuiBi();
            LoadStaticInfo();
            setZhanDouLi();
        }

        protected override void LoadStaticInfo()
        {
            // The config dictionary and list are refilled on every load, reusing an existing
            // MoHunData if there is one.
            if (data == null) data = new MoHunData();
            data.moVoDir = ConfigVO<MoHunVO>.Instance.GetData();
            data.moList = ConfigVO<MoHunVO>.Instance.GetDataList();

            if (data == null) data = new MoHunData();
            // With no fire property on the other role, its level and total QiFu cost both count as
            // 0.
            data.fireData = new Server.Data.MoHunFireLogicData()
            {
                MoHunLevel = Super.GData.OtherRoleData.MoHunFireProperty != null ? Super.GData.OtherRoleData.MoHunFireProperty.mohunlevel : 0,
                TotalQiFuCost = Super.GData.OtherRoleData.MoHunFireProperty != null ? Super.GData.OtherRoleData.MoHunFireProperty.costqifu : 0,
            };
            // CurLevel mirrors the other role's fire level, so the refresh shows that role's stage
            // rather than the viewer's.
            data.CurLevel = data.fireData.MoHunLevel;

            RefreshStaticUI();
        }

        public void HideObjs()
        {
            m_aboutBtn.gameObject.SetActive(false);
            randomlab.gameObject.SetActive(false);
            progressBar.gameObject.SetActive(false);
            downObj.SetActive(false);
            WuLiAttackobj.SetActive(false);
            WuLiFangYuobj.SetActive(false);
            MoFaFangYuobj.SetActive(false);
            ShengMingShangXianobj.SetActive(false);
            ShangHaiobj.SetActive(false);
        }
        

        /// <summary>
        /// Compares the viewer's MoHun level (Global.Data.roleData) with the other role's, and a
        /// missing fire property counts as level 0.
        /// </summary>
        public void ShowDuiBi()
        {
            spritesObj.SetActive(true);
            int level = 0;

            int otherlevel = 0;
            if (Global.Data.roleData.MoHunFireProperty != null)
            {
                level = Global.Data.roleData.MoHunFireProperty.mohunlevel;
            }
            if (Super.GData.OtherRoleData.MoHunFireProperty != null)
            {
                otherlevel = Super.GData.OtherRoleData.MoHunFireProperty.mohunlevel;
            }
            // If the viewer has no level and the other role does, every arrow points down. If only
            // the viewer has a level, every arrow points up.
            if(level == 0 && otherlevel >0)
            {
                wuLiAttackArrowSprite.spriteName = downArrow;
                wuLiFangYuArrowSprite.spriteName = downArrow;
                moFaFangYuArrowSprite.spriteName = downArrow;
                shenMingShangXianArrowSprite.spriteName = downArrow;
                shangHaiArrowSprite.spriteName = downArrow;
                zhiMingArrowSprite.spriteName = downArrow;
                moShengArrowSprite.spriteName = downArrow;
            }
            else if ( otherlevel == 0 && level >0)
            {
                wuLiAttackArrowSprite.spriteName = upArrow;
                wuLiFangYuArrowSprite.spriteName = upArrow;
                moFaFangYuArrowSprite.spriteName = upArrow;
                shenMingShangXianArrowSprite.spriteName = upArrow;
                shangHaiArrowSprite.spriteName = upArrow;
                zhiMingArrowSprite.spriteName = upArrow;
                moShengArrowSprite.spriteName = upArrow;
            }
            else if( otherlevel == 0 && level == 0)
            {
                spritesObj.SetActive(false);
            }
            else
            {
                var vo = data.moVoDir[level];
                var vo2 = data.moVoDir[otherlevel];
            }
        }
    }
