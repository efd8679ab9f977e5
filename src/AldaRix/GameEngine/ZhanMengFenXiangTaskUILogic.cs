/*
 * Shows the shared task list from TaskManager.ZhanMengTaskList as pooled rows and lets the player
 * claim one shared task or clear the list. Open loads the layout by path, and InitializeComponent
 * then binds the controls and calls InitPanelData. InitPanelData hides every pooled row, then
 * refills rows through ShareTaskItemPool in list order. Each row and its agree button are named
 * with the entry's ShareID, so ClickLingQuBtn can read the ID back from the clicked object and
 * send it to the server. The clear button sends only the largest ShareID in the list.
 */
using System.Collections.Generic;
using AldaRix.UIEngine;
using Server;
using Server.Data;
using Server.Tools;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using UnityEngine;
using System.Xml.Serialization;
namespace AldaRix.GameEngine
{
    public class ZhanMengFenXiangTaskUILogic : SelroRel
    {
        /// <summary>
        /// Child object names passed to the Get* lookups. The window-level ones are looked up on
        /// the window, and the per-row ones (lblName, lblLevel, FenXiangTaskLabel, texPersonImg,
        /// BtnAgree) are looked up on each row instance.
        /// </summary>
        protected const string n_btnClose = "btnClose";
        protected const string n_BtnClear = "BtnClear";
        protected const string n_NoFenXiang = "NoFenXiang";
        protected const string n_CenterObj = "CenterObj";
        protected const string n_listBox = "listBox";
        protected const string n_Items = "Items";
        protected const string n_BtnAgree = "BtnAgree";
        protected const string n_lblName = "lblName";
        protected const string n_lblLevel = "lblLevel";
        protected const string n_FenXiangTaskLabel = "FenXiangTaskLabel";
        protected const string n_texPersonImg = "texPersonImg";

        protected TMButton m_btnClose;                  //关闭
        protected TMButton m_BtnClear;                  //清空
        protected GameObject m_NoFenXiang;              //默认文本
        protected GameObject m_CenterObj;               //默认文本的父物体
        protected UIGrid m_listBox;                     //用来展示的列表
        /// <summary>
        /// Row template that ShareTaskItemPool clones under m_listBox's GameObject.
        /// </summary>
        protected GameObject m_Items;                   //Item

        /// <summary>
        /// Pool of cloned rows. It only grows; rows are reused by deactivating them rather than
        /// destroying them.
        /// </summary>
        List<GameObject> itemList = new List<GameObject>();
        public ZhanMengFenXiangTaskUILogic()
        {
        }
        public override E_UIWindows_Type UIWinowsType()
        {
            return E_UIWindows_Type.E_UIWindow_FenXiangZMTask;
        }

        public override E_UIWindow_Level UIWindowLevel()
        {
            return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
        }

        public override void Open()
        {
            // Reopening closes the current instance first, so the layout is loaded and bound
            // again.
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
            base.Close();
        }

        /// <summary>
        /// Receives the load result. On failure the window closes itself without binding anything.
        /// Otherwise the controls are bound before InitPanelData, which needs m_listBox and
        /// m_Items.
        /// </summary>
        protected override void InitializeComponent(bool bSuccess)
        {
            if (!bSuccess)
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

            m_btnClose.MouseLeftButtonUp = OnbtnCloseClick;
            m_BtnClear.MouseLeftButtonUp = OnBtnClearClick;

            InitPanelData();
        }
        protected override void OnUILoadFinish(bool bSuccess)
        {

        }

        void OnbtnCloseClick(GameObject go)
        {
            Close();
        }

        void OnBtnClearClick(GameObject go)
        {
            // Nothing is sent when the list is null or empty.
            if (TaskManager.ZhanMengTaskList != null && TaskManager.ZhanMengTaskList.Count > 0)
            {
                // Because the maximum starts at 0, a list whose ShareIDs are all zero or negative
                // sends 0. For ShareIDs 3, 7 and 5 the request carries 7.
                int MAXShareID = 0;
                foreach (var item in TaskManager.ZhanMengTaskList)
                {
                    if (item.ShareID > MAXShareID)
                    {
                        MAXShareID = item.ShareID;
                    }
                }
                GameInstance.Game.ClearZhanMengTaskFenXiangList(MAXShareID);
            }
        }

        public void InitPanelData()
        {
            // Hides every pooled row first, so rows left over from a longer previous list stay
            // hidden and the pool hands rows back in order.
            itemList.ForEach((item) =>
                {
                    item.SetActive(false);
                });
            if (TaskManager.ZhanMengTaskList != null && TaskManager.ZhanMengTaskList.Count > 0)
            {
               
                for (int i = 0; i < TaskManager.ZhanMengTaskList.Count; i++)
                {
                    // Null entries get no row, so there can be fewer rows than list entries.
                    if (TaskManager.ZhanMengTaskList[i] != null)
                    {
                        GameObject itemObj = ShareTaskItemPool();
                        itemObj.SetActive(true);
                        itemObj.name = TaskManager.ZhanMengTaskList[i].ShareID.ToString();
                        UILabel roleName = GetLabel(n_lblName, itemObj);
                        roleName.text = TaskManager.ZhanMengTaskList[i].ShareByRoleName;

                        UILabel roleLevle = GetLabel(n_lblLevel, itemObj);
                        roleLevle.text = TaskManager.ZhanMengTaskList[i].ShareByRoleLevel.ToString() + Localization.Get("STR_JI477");

                        ShowNetImage headIcon = GetNetImage(n_texPersonImg, itemObj);
                        if (headIcon != null)
                        {
                            SetHeadIconTex(headIcon.gameObject, Logic.Global.CalcOriginalOccupationID(TaskManager.ZhanMengTaskList[i].ShareByRoleOccupation),
                                           TaskManager.ZhanMengTaskList[i].openid,
                                           TaskManager.ZhanMengTaskList[i].headIconURL,
                                           80,
                                           80,
                                           5);
                        }


                        UILabel shareTaskContend = GetLabel(n_FenXiangTaskLabel, itemObj);
                        TMButton btnArgee = GetTMButton(n_BtnAgree, itemObj);
                        // Setting a component's name renames its GameObject, so the object passed
                        // to ClickLingQuBtn carries this entry's ShareID.
                        btnArgee.name = TaskManager.ZhanMengTaskList[i].ShareID.ToString();
                        btnArgee.MouseLeftButtonUp = (s) =>
                        {
                            ClickLingQuBtn(s);
                        };
                        TaskVO taskName = ConfigVO<TaskVO>.Instance.GetData(TaskManager.ZhanMengTaskList[i].TaskID);
                        // If the task config lookup fails, the label keeps whatever text the
                        // reused row showed last.
                        if (taskName != null)
                        {
                            shareTaskContend.text = Localization.Get("STR_FENXIANGLIAOZHANMENGREN6804") + ChangeTaskName(TaskManager.ZhanMengTaskList[i].Quality, taskName.Title);
                        }
                    }
                }
                // Lays out the active rows only after all of them are filled.
                m_listBox.Reposition();
            }
          
        }

        /// <summary>
        /// Returns the first inactive pooled row after reactivating it. If there is none, it clones
        /// m_Items as a new child of the list grid and adds the clone to the pool.
        /// </summary>
        GameObject ShareTaskItemPool()
        {
            GameObject item = null;
            for (int i = 0; i < itemList.Count; i++)
            {
                if (!itemList[i].activeSelf)
                {
                    itemList[i].SetActive(true);
                    return itemList[i];
                }
            }
            item = NGUITools.AddChild(m_listBox.gameObject, m_Items);
            item.SetActive(true);
            itemList.Add(item);
            return item;
        }

        /// <summary>
        /// Wraps the title in an NGUI color tag chosen by quality 0 to 4 and closes it with [-].
        /// Any other quality returns an empty string, so the label shows only the prefix text.
        /// </summary>
        string ChangeTaskName(int quality, string str)
        {
            string BNumber = string.Empty;

            switch (quality)
            {
                case 0:
                    BNumber = "[ffffff]" + str + "[-]";
                    break;
                case 1:
                    BNumber = "[7bf883]" + str + "[-]";
                    break;
                case 2:
                    BNumber = "[40c7ff]" + str + "[-]";
                    break;
                case 3:
                    BNumber = "[d479ff]" + str + "[-]";
                    break;
                case 4:
                    BNumber = "[ffa04c]" + str + "[-]";
                    break;
            }

            return BNumber;
        }

        /// <summary>
        /// 点击领取按钮
        /// </summary>
        void ClickLingQuBtn(GameObject obj)
        {
            // The name holds the ShareID set in InitPanelData. int.Parse throws if the name is not
            // numeric.
            GameInstance.Game.FenXiangZhanMengGetTask(int.Parse(obj.name));
        }
    }
}
