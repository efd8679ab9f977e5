/*
 * Shows the QiYu copy entry panel. InitPart fills it from the QiYuFuBenVO config row and the
 * FuBenVO that shares its ID: a description, today's entry count, the reward goods and a 3D boss
 * model. Open loads the layout, and InitializeComponent then binds the widgets and both buttons,
 * so InitPart works only after that binding. CurrFuBenId, set by InitPart, is the state both
 * buttons use: closing reports it to the game, and entering requests a new copy team for it.
 */
using System;
using AldaRix.UIEngine;
using UnityEngine;
using AldaRix.GameEngine.Network;
using Server.Data;

namespace AldaRix.GameEngine
{
    /*
     * 活动奇遇副本
     */
    public class QiYuFuBenLogic : SelroRel
    {
        public override E_UIWindows_Type UIWinowsType()
        {
            return E_UIWindows_Type.E_UIWindows_QiYuFuBen;
        }
        public override E_UIWindow_Level UIWindowLevel()
        {
            return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
        }

        #region init

        private const string CloseBtn = "CloseBtn";
        private const string EnterBtn = "EnterBtn";
        private const string DecLabel = "DecLabel";
        private const string NumLabelValue = "NumLabelValue";
        private const string Model3D = "Model3D";
        private const string RewardGrid = "RewardGrid";

        private TMButton m_CloseBtn;
        private TMButton m_EnterBtn;
        private UILabel m_DecLabel;
        private UILabel m_NumLabelValue;
        private GameObject m_Model3D;
        private UIGrid m_RewardGrid;

        //当前奇遇副本Id
        private int CurrFuBenId = 0;

        #endregion

        #region override

        /// <summary>
        /// A panel that is already open is closed first, so each Open starts from a fresh load of
        /// the layout.
        /// </summary>
        public override void Open()
        {
            if (isOpen())
            {
                this.Close();
            }
            base.Open();

            m_nWindowAllColse = true;
            LoadUIByPath(UIConst.UI_QiYuFuBen_Path);

            OpenForm();
        }

        public override void Close()
        {
            base.Close();
        }

        /// <summary>
        /// On a failed load the panel closes without binding anything. The enter button does
        /// nothing but show a hint naming the copy the player is already in when current copy team
        /// data exists. It also stops when CanEnterFuBen rejects a multi-player copy entry.
        /// Otherwise it asks for a new team on CurrFuBenId and closes.
        /// </summary>
        protected override void InitializeComponent(bool bSuccess)
        {
            if (!bSuccess)
            {
                Close();
                return;
            }

            //===关闭界面
            m_CloseBtn = GetTMButton(CloseBtn);
            //===确认按钮
            m_EnterBtn = GetTMButton(EnterBtn);
            //===活动描述
            m_DecLabel = GetLabel(DecLabel);
            //===进入次数
            m_NumLabelValue = GetLabel(NumLabelValue);
            
            m_Model3D = GetGameObject(Model3D);

            m_RewardGrid = GetGrid(RewardGrid);

            m_CloseBtn.MouseLeftButtonUp = delegate(GameObject s)
            {
                GameInstance.Game.CloseQiYuFuBenPanel(CurrFuBenId);
                this.Close();
            };

            m_EnterBtn.MouseLeftButtonUp = delegate(GameObject s)
            {
                if (AldaRix.GameEngine.Logic.Global.Data != null && AldaRix.GameEngine.Logic.Global.Data.CurrentCopyTeamData != null)
                {
                    FuBenVO fa = FuBenVO.GetFuBenVOById(AldaRix.GameEngine.Logic.Global.Data.CurrentCopyTeamData.FuBenId);
                    if (fa != null)
                    {
                        AldaRix.GameFramework.Logic.Super.HintMainText(string.Format(Localization.Get("STR_ZHENGZAICANYU5462"), fa.CopyName), 0, MainHintLogic.HintIconType.Goods);
                    }
                    return;
                }
                
                JoinItemType t = JoinItemType.None;
                if (!JoiningDataManager.CanEnterFuBen(JoinItemType.DuoRenFuBen, out t, true))
                {
                    return;
                }
                
                GameInstance.Game.SpriteCopyTeam(AldaRix.GameEngine.Logic.TeamCmds.Create, CurrFuBenId, 0, 0, 0);

                this.Close();
            };
        }

        protected override void OnUILoadFinish(bool bSuccess)
        {
        }
        #endregion

        /// <summary>
        /// An unknown qiYuId leaves every widget and CurrFuBenId unchanged.
        /// </summary>
        public void InitPart(int qiYuId, int todayCount)
        {
            QiYuFuBenVO vo = QiYuFuBenVO.GetQiYuFuBenVO(qiYuId);
            if (vo != null)
            {
                m_DecLabel.text = vo.Test;
                // todayCount 2 and LeaderEnterNumber 5 show as "2/5".
                m_NumLabelValue.text = todayCount.ToString() + "/" + vo.LeaderEnterNumber.ToString();
                CurrFuBenId = vo.ID;
                FuBenVO fa = FuBenVO.GetFuBenVOById(vo.ID);
                // Old reward icons are removed first so repeated calls do not stack rewards.
                if (m_RewardGrid.transform.childCount > 0)
                {
                    NGUITools.DestroyGameObjectChild(m_RewardGrid.gameObject);
                }
                if (fa != null)
                {
                    // Each '|'-separated segment must be an integer goods ID, or int.Parse throws;
                    // for example "101|102" adds two icons.
                    string[] ss = fa.RewardGoods.Split('|');
                    for (int i = 0; i < ss.Length; i++)
                    {
                        AddGoodsObj(int.Parse(ss[i]));
                    }
                }

                if (m_Model3D.transform.childCount > 0)
                {
                    NGUITools.DestroyGameObjectChild(m_Model3D);
                }
                // The previous model is cleared before the boss is loaded at the configured scale;
                // OnMonsterLoadCompleted attaches the result.
                UIHelper.LoadMonsterRes(m_Model3D.GetComponent<Modal3DShow>(), vo.BossId, (float)vo.Scale, OnMonsterLoadCompleted);
            }
        }

        /// <summary>
        /// The icon's GoodsData carries only the goods ID, and clicking it opens a goods tip as for
        /// another role's item. The grid is repositioned after each icon is added.
        /// </summary>
        public void AddGoodsObj(int goodId)
        {
            GoodIcon icon = Logic.U3DUtils.NEW<GoodIcon>(GoodIcon.Path);
            icon.SetIconParent(m_RewardGrid.transform);
            GoodsData goodsData = new GoodsData();
            goodsData.GoodsID = goodId;
            icon.goodsData = goodsData;
            icon.OnMouseButtonUp = delegate(GameObject s)
            {
                TMTools.ShowTip(icon, AldaRix.GameFramework.Logic.TipTypes.GoodsText, AldaRix.GameFramework.Logic.GoodsOwnerTypes.OtherRole, goodsData);
            };
            
            m_RewardGrid.Reposition();
        }
        #region 人物加载
        /// <summary>
        /// The loaded model is parented under the model holder with a random numeric name. It plays
        /// "Attack01" once only when the Animation clip and an AnimationManager both exist.
        /// </summary>
        private void OnMonsterLoadCompleted(MonsterNPCLoaderData data, GameObject go)
        {
            go.name = new System.Random().Next().ToString();
            go.transform.parent = m_Model3D.transform;

            if ( go.GetComponent<Animation>() != null &&
                 go.GetComponent<Animation>().GetClip("Attack01") != null &&
                 go.GetComponent<AnimationManager>() != null)
            {
                go.GetComponent<AnimationManager>().ChangeAnimation("Attack01", WrapMode.Once, false);
            }
        }
        #endregion
    }
}
