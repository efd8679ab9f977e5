/*
 * A full-screen window that lists luck-share entries and lets the player act on each one. Open
 * loads the layout and InitializeComponent binds its widgets. OnUILoadFinish publishes the window
 * as Instance and asks the game for the list, and InitPanelData builds one row per entry, naming
 * each row after its ShareID. A row's button maps back to its entry through that name and either
 * accepts a share or sends one, depending on RequestFlag. RemveItem drops a row by the same name,
 * and Close clears Instance.
 */
using System.Collections.Generic;
using UnityEngine;
using AldaRix.UIEngine;
using AldaRix.GameFramework;
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.Logic;


namespace AldaRix.GameEngine
{
    public class YunShiFenXiangLogic : SelroRel
    {
        /// <summary>
        /// Widget names looked up in the loaded layout; the lblName, lblLevel, FenXiangTaskLabel,
        /// texPersonImg and BtnAgree names are searched inside each cloned row, not the window
        /// root.
        /// </summary>
        protected const string n_btnClose = "btnClose";
        protected const string n_BtnClear = "BtnClear";
        protected const string n_NoFenXiang = "NoFenXiang";
        protected const string n_CenterObj = "CenterObj";
        protected const string n_listBox = "listBox";
        protected const string n_Items = "Items";
        private const string n_LblTitle = "LblTitle";
        protected const string n_BtnAgree = "BtnAgree";
        protected const string n_lblName = "lblName";
        protected const string n_lblLevel = "lblLevel";
        protected const string n_FenXiangTaskLabel = "FenXiangTaskLabel";
        protected const string n_texPersonImg = "texPersonImg";
        /// <summary>
        /// Non-null from OnUILoadFinish until Close, so it points at this window only while its
        /// layout is loaded.
        /// </summary>
        public static YunShiFenXiangLogic Instance;

        private UILabel m_LblTitle;
        protected TMButton m_btnClose;
        protected TMButton m_BtnClear;
        protected GameObject m_NoFenXiang;
        protected GameObject m_CenterObj;
        protected UIGrid m_listBox;
        protected GameObject m_Items;
        /// <summary>
        /// Found on the grid's parent; it is reset after every re-layout so the visible area is
        /// re-fitted to the changed content.
        /// </summary>
        private UIScrollView m_Panel;

        /// <summary>
        /// Last list passed to InitPanelData; button clicks look entries up here, and Close checks
        /// whether it is empty.
        /// </summary>
        private List<BangHuiRoleRequestLuckShareData> mDataList;

        public override E_UIWindows_Type UIWinowsType()
        {
            return E_UIWindows_Type.E_UIWindow_FenXiangYunShi;
        }

        public override E_UIWindow_Level UIWindowLevel()
        {
            return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
        }

        public override void Open()
        {
            // Reopening an open window closes it first, so the layout and rows are rebuilt from
            // scratch.
            if (isOpen())
            {
                Close();
            }

            base.Open();
            m_nWindowAllColse = true;
            LoadUIByPath(UIConst.UI_ZhanMengRiChangTaskFenXiang_Path);
            OpenForm();
        }

        public override void Close()
        {
            Instance = null;
            base.Close();
            // The share-luck hint is removed only when no entries were received; if any entry is
            // held, the hint stays.
            if (null == mDataList || mDataList.Count == 0)
            {
                HintQueueUILogic hint = GameUIFrameLogic.GetInstance().m_HintQueueUILogic;
                if (null != hint)
                {
                    hint.RemoveHint(HintQueueUILogic.HintTypes.ShareYunShi, true);
                }
            }
        }
        /// <summary>
        /// On a failed load the window closes at once; otherwise every named widget is assumed to
        /// exist in the layout.
        /// </summary>
        protected override void InitializeComponent(bool bSuccess)
        {
            if (false == bSuccess)
            {
                Close();
                return;
            }
            m_btnClose = GetTMButton(n_btnClose);
            m_BtnClear = GetTMButton(n_BtnClear);
            m_NoFenXiang = GetGameObject(n_NoFenXiang);
            m_CenterObj = GetGameObject(n_CenterObj);
            m_listBox = GetGrid(n_listBox);
            m_Items = GetGameObject(n_Items);
            m_LblTitle = GetLabel(n_LblTitle);

            m_btnClose.MouseLeftButtonUp = OnbtnCloseClick;
            m_BtnClear.MouseLeftButtonUp = OnBtnClearClick;


            m_Panel = m_listBox.transform.parent.GetComponent<UIScrollView>();
        }

        protected override void OnUILoadFinish(bool bSuccess)
        {
            Instance = this;
            GameInstance.Game.GetShareYunShiList();
            m_LblTitle.text = Localization.Get("STR_YUNSHIFENXIANG4583");
        }

        private void OnbtnCloseClick(GameObject go)
        {
            Close();
        }

        private void OnBtnClearClick(GameObject go)
        {
            GameInstance.Game.ClearShareLuckRequestList();
            // Only the grid rows are cleared; mDataList keeps its entries, so a later Close still
            // sees a non-empty list and keeps the hint.
            m_listBox.Clear();
        }

        /// <summary>
        /// Rows are appended to whatever the grid already holds; a null or empty list is stored and
        /// nothing is built, and null entries are skipped.
        /// </summary>
        public void InitPanelData(List<BangHuiRoleRequestLuckShareData> list)
        {
            mDataList = list;
            if (null == mDataList || mDataList.Count == 0)
            {
                return;
            }
            for (int i = 0; i < mDataList.Count; i++)
            {
                if (null == mDataList[i])
                {
                    continue;
                }
                GameObject item = NGUITools.AddChild(m_listBox.gameObject, m_Items);
                if (null == item)
                    continue;

                item.SetActive(true);
                // The row name carries the ShareID, e.g. ShareID 42 gives row "42"; ClickLingQuBtn
                // parses it and RemveItem matches it.
                item.name = mDataList[i].ShareID.ToString();
              
                UILabel lblName = GetLabel(n_lblName, item);
                lblName.text = mDataList[i].RoleName;

                UILabel lblLevel = GetLabel(n_lblLevel, item);
                lblLevel.text = Global.SetLevel(mDataList[i].Level, true, true);

                ShowNetImage texPersonImg = GetNetImage(n_texPersonImg, item);
                if (null != texPersonImg)
                {
                    // The head icon is requested at 80 by 80, using the occupation mapped through
                    // CalcOriginalOccupationID.
                    SetHeadIconTex(texPersonImg.gameObject, Logic.Global.CalcOriginalOccupationID(mDataList[i].ShareByRoleOccupation), mDataList[i].openid,mDataList[i].headIconURL, 80, 80); 
                }

                TMButton BtnAgree = GetTMButton(n_BtnAgree, item);
                UILabel taskNameLabel = GetLabel(n_FenXiangTaskLabel, item);
                // FENXIANG rows show the shared luck's name in its quality color with an accept
                // label; any other flag is treated as a request and gets a share label.
                if (mDataList[i].RequestFlag == BangHuiShareLuck.BHShareLuck_FENXIANG)
                {
                    GeRenYunShiVO luckVO = ConfigVO<GeRenYunShiVO>.Instance.GetData(mDataList[i].YunShi);
                    taskNameLabel.text = string.Format(Localization.Get("STR_DUININFENXIANGLIAOYUN5963"), GoodsManager.GetGoodsQualityColor(mDataList[i].YunShi), luckVO.Name);
                    BtnAgree.Label.text = Localization.Get("STR_JIESHOU810");
                }
                else
                {
                    taskNameLabel.text = Localization.Get("STR_QINGQIUNINFENXIANGYUN5964");
                    BtnAgree.Label.text = Localization.Get("STR_MainUI_Share");
                }

                BtnAgree.MouseLeftButtonUp = ClickLingQuBtn;
            }

            m_listBox.Reposition();
            m_Panel.ResetPosition();
        }

        private void ClickLingQuBtn(GameObject obj)
        {
            // The button is expected two levels below the row root, so parent.parent is the row
            // whose name holds the ShareID.
            GameObject goObj = obj.transform.parent.parent.gameObject;
            int shareID = -1;
            // A row name that is not an integer only shows an error hint.
            if (false == int.TryParse(goObj.name, out shareID))
            {
                Super.HintMainText(Localization.Get("STR_YUNSHIFENXIANGSHUJU339"));
                return;
            }
            BangHuiRoleRequestLuckShareData mData = GetLuckShareData(shareID);
            // No entry with that ShareID: the row is destroyed and the grid re-laid out so no gap
            // remains.
            if (null == mData)
            {
                GameObject.Destroy(goObj);
                Super.HintMainText(Localization.Get("STR_YUNSHIFENXIANGSHUJU340"));
                m_listBox.Reposition();
                m_Panel.ResetPosition();
                return;

            }

            if (mData.RequestFlag == BangHuiShareLuck.BHShareLuck_FENXIANG)
            {
                GameInstance.Game.AccecptRoleShareLuck(mData.RoleID);
            }
            else
            {
                // For request rows, a share is sent to the requester's zone and role with the
                // value 1.
                GameInstance.Game.SpriteShareYunShi(mData.ZoneID,mData.RoleID, 1);
            }
        }

        /// <summary>
        /// Linear search returning the first entry whose ShareID matches; a null or empty list
        /// yields null.
        /// </summary>
        private BangHuiRoleRequestLuckShareData GetLuckShareData(int shareID)
        {
            if (null == mDataList || mDataList.Count == 0)
            {
                return null;
            }
            for (int i = 0; i < mDataList.Count; i++)
            {
                if (mDataList[i].ShareID == shareID)
                {
                    return mDataList[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Compares each child's name with the ShareID's text and removes only the first match; if
        /// none matches, nothing changes.
        /// </summary>
        public void RemveItem(long shareID)
        {
            GameObject targetObj = null;
            List<Transform> childList = m_listBox.GetChildList();
            for (int i = 0; i < childList.Count; ++i)
            {
                if (childList[i].name == shareID.ToString())
                {
                    targetObj = childList[i].gameObject;
                    break;
                }
            }
            if (null != targetObj)
            {
                // Unity defers Destroy to the end of the frame, so deactivating first takes the
                // row out of view immediately.
                targetObj.SetActive(false);
                GameObject.Destroy(targetObj);
                m_listBox.Reposition();
                m_Panel.ResetPosition();
            }
        }
    }
}
