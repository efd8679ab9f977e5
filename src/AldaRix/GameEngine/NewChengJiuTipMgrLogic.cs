using System.Collections.Generic;
using AldaRix.GameEngine;
using AldaRix.UIEngine;
using UnityEngine;


namespace AldaRix.GameEngine
{
    /// <summary>
    /// Shows at most a few fading notices at once and queues the rest until one finishes.
    /// </summary>
    public class NewChengJiuTipMgrLogic : SelroRel
    {

        public List<ChengJiuTipData> newChengjiuData = new List<ChengJiuTipData>();
        private const string ChengJiuTipItem = "ChengJiuTipItem";
        private GameObject m_ChengJiuTipItem;
        private const string Table = "Table";
        private UITable m_Table;
        private int m_ShownCount;

        public override E_UIWindows_Type UIWinowsType()
        {
            return E_UIWindows_Type.E_UIWindows_NewChengJiuTips;
        }

        public override E_UIWindow_Level UIWindowLevel()
        {
            return E_UIWindow_Level.E_UIWindow_Level_NormalTop;
        }

        public override void Open()
        {
            this.m_bIsFullScreenUI = false;
            if (base.isOpen())
            {
                base.Close();
            }
            base.Open();
            m_ShownCount = 0;
            base.LoadUIByPath(UIConst.UI_NewChengJiuTip_Path);
            base.OpenForm();
        }

        public override void Close()
        {
            base.Close();
        }

        protected override void InitializeComponent(bool bSuccess)
        {
            if (!bSuccess)
            {
                base.Close();
            }
            else
            {
                this.m_ChengJiuTipItem = base.GetGameObject("ChengJiuTipItem");
                this.m_Table = base.GetTable("Table");
            }
        }

        /// <summary>
        /// The new notice joins the queue tail, and the head is shown only while fewer than three
        /// are showing or queued, so at most two are shown straight away from here; anything further waits for
        /// OnCallBack.
        /// </summary>
        public void SetData(ChengJiuTipData data)
        {
            newChengjiuData.Add(data);
            if (m_ShownCount + newChengjiuData.Count < 3)
            {
                CreateChengJiuTipItem(newChengjiuData[0]);
                newChengjiuData.Remove(newChengjiuData[0]);
            }
            // Runs even when nothing was added so the table layout stays current.
            m_Table.Reposition();
        }

        /// <summary>
        /// Called by a notice once its fade ends; it destroys that notice, shows the next queued
        /// one, or closes the window when the queue is empty and no notice is still showing.
        /// </summary>
        public void OnCallBack(GameObject obj)
        {
            Object.Destroy(obj);
            m_ShownCount--;
            if (newChengjiuData.Count > 0)
            {
                CreateChengJiuTipItem(newChengjiuData[0]);
                newChengjiuData.Remove(newChengjiuData[0]);
                m_Table.Reposition();
            }
            else if (m_ShownCount <= 0)
            {
                base.Close();
            }
        }

        public void CreateChengJiuTipItem(ChengJiuTipData data)
        {
            // Clones the template item found at load, so InitializeComponent must have succeeded
            // before any notice is added.
            GameObject tipItemObj = NGUITools.AddChild(m_Table.gameObject, m_ChengJiuTipItem);
            m_ShownCount++;
            NewChengJiuTipItemUI mui = tipItemObj.GetComponent<NewChengJiuTipItemUI>();
            mui.gameObject.SetActive(true);
            // A negative yunshiID takes the achievement path; anything else takes the fortune
            // path.
            if (data.yunshiID < 0)
            {
                mui.InitData(data, new CallBack(OnCallBack));
            }
            else
            {
                mui.InitYunshi(data.Name, data.yunshiID, new CallBack(OnCallBack));
            }
        }

        /// <summary>
        /// Wraps a shared fortune as tip data so it shares the same queue as achievements.
        /// </summary>
        public void SetYunShiData(int yunshiID, string fromName)
        {
            ChengJiuTipData data = new ChengJiuTipData();
            data.yunshiID = yunshiID;
            data.Name = fromName;
            SetData(data);
        }

        protected override void OnUILoadFinish(bool bSuccess)
        {
        }
    }
}
