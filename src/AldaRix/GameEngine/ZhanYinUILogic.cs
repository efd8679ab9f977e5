/// <summary>
/// 战印ui
/// </summary>
using System.Collections.Generic;
using AldaRix.Common;
using AldaRix.UIEngine;
using UnityEngine;

namespace AldaRix.GameEngine
{
    /// <summary>
    /// Window logic for the ZhanYin screen: it loads its layout, fills a scrollable grid with one
    /// pooled ZhanYinItemUI per ZhanYinVO, slides the grid when an item is selected, and shows a
    /// property popup built from an item's attribute string.
    /// </summary>
    public class ZhanYinUILogic:SelroRel 
    {
        #region 路径

        /// <summary>
        /// These child names must match the children in the layout loaded from
        /// UIConst.UI_ChengJiuZhanYin_Path, because InitializeComponent looks each one up by name.
        /// </summary>
        const string ZhanYinItem = "ZhanYinItem";
        const string ZhanYinItemUI = "ZhanYinItemUI";
        const string ZhanYinXiangXi = "ZhanYinXiangXi";
        const string ScrollView = "ScrollView";
        const string Grid = "Grid";

        /// <summary>
        /// Label1 to Label7 fill the seven slots of m_labels in order, and the popup writes its
        /// attribute lines into those slots.
        /// </summary>
        const string Label1 = "Label1";
        const string Label2 = "Label2";
        const string Label3 = "Label3";
        const string Label4 = "Label4";
        const string Label5 = "Label5";
        const string Label6 = "Label6";
        const string Label7 = "Label7";
        
        #endregion

        GameObject m_ZhanYinItem;
        GameObject m_ZhanYinItemUI;
        GameObject m_ZhanYinXiangXi;
        /// <summary>
        /// Public so each ZhanYinItemUI can read this scroll view's panel depth when it sets the
        /// depth of its own nested panel.
        /// </summary>
        public UIScrollView m_ScrollView;
        UITable m_Grid;
        /// <summary>
        /// SpringPosition taken from the grid object; SeleteZhanYinItem sets its target to slide
        /// the grid.
        /// </summary>
        SpringPosition sp;
        //存储当前ITEM
        ZhanYinItemUI CurrZhanYinItem;


        //用于显示属性的标签
        UILabel[] m_labels = new UILabel[7];

        /// <summary>
        /// Pool of item views under the grid. Entries are hidden rather than destroyed and are
        /// reused by ZhanYinItemPool, so the pool only grows.
        /// </summary>
        System.Collections.Generic.List<ZhanYinItemUI> ZhanyinList = new List<ZhanYinItemUI>();  

        public override E_UIWindows_Type UIWinowsType()
        {
            return E_UIWindows_Type.E_UIWindow_ChengJiuZhanYinUI;
        }

        public override E_UIWindow_Level UIWindowLevel()
        {
            return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
        }

        public override void Open()
        {
            // The full-screen flag is cleared before base.Open runs. An already open window is
            // closed first, so reopening starts from a fresh load.
            m_bIsFullScreenUI = false;

            if (isOpen())
            {
                Close();
            }

            base.Open();

            LoadUIByPath(UIConst.UI_ChengJiuZhanYin_Path);
            OpenForm();
        }

        public override void Close()
        {
            base.Close();
        }
        /// <summary>
        /// On a failed load the window closes and nothing is bound. Otherwise the children are
        /// fetched by name, InitPanel fills the grid, and a click on the detail popup hides it
        /// again.
        /// </summary>
        protected override void InitializeComponent(bool bSuccess)
        {
            if (!bSuccess)
            {
                Close();
                return;
            }
            m_ZhanYinItem = GetGameObject(ZhanYinItem);
            m_ZhanYinItemUI = GetGameObject(ZhanYinItemUI);
            m_ZhanYinXiangXi = GetGameObject(ZhanYinXiangXi);
            m_ScrollView = GetUIScrollView(ScrollView);
            m_Grid = GetTable(Grid);

            sp = m_Grid.gameObject.GetComponent<SpringPosition>();

            m_labels[0] = GetLabel(Label1);
            m_labels[1] = GetLabel(Label2);
            m_labels[2] = GetLabel(Label3);
            m_labels[3] = GetLabel(Label4);
            m_labels[4] = GetLabel(Label5);
            m_labels[5] = GetLabel(Label6);
            m_labels[6] = GetLabel(Label7);

            InitPanel();
            UIEventListener.Get(m_ZhanYinXiangXi).onClick = HideShuXingPanel; 
        }
       
        protected override void OnUILoadFinish(bool bSuccess)
        {

        }
        /// <summary>
        /// 初始化战印界面
        /// </summary>
        public void InitPanel()
        {
            // Nothing happens for a null or empty list, so items shown earlier stay visible.
            ListView<ZhanYinVO> list = ZhanYinVO.GetAllZhanYinVo();

            if (list != null && list.Count > 0)
            {

                //隐藏所有对象池里面的战印对象
                foreach (ZhanYinItemUI item in ZhanyinList)
                {
                    // Every pooled item is hidden first so ZhanYinItemPool can hand it out again;
                    // items not reused below stay hidden.
                    item.gameObject.SetActive(false);
                }

                // i counts the items placed, so it equals list.Count only on the last pass, and
                // lastItem ends up as the final item.
                int i = 0;
                ZhanYinItemUI lastItem = null;
                for (int key = 0; key < list.Count; ++key)
                {
                    ZhanYinItemUI itemui = ZhanYinItemPool();

                    itemui.InitData(this,list[key]);

                    i++;

                    if(i == list.Count)
                    {
                        lastItem = itemui;
                    }
                }
                if (lastItem != null)
                {
                    // The popup panel is set 10 depth units above the last item's nested scroll
                    // panel, and each item's panel already sits 10 above m_ScrollView, so the
                    // popup draws over the item lists.
                    m_ZhanYinXiangXi.GetComponent<UIPanel>().depth = lastItem.ZhanYinChengJiuItemSC.GetComponent<UIPanel>().depth + 10;
                }
            }
        }

        ZhanYinItemUI ZhanYinItemPool()
        {
            ZhanYinItemUI newItem = null;
            // The first hidden item is reused and shown. Only when no item is hidden is a new copy
            // of the m_ZhanYinItem template added under the grid and recorded in the pool.
            for (int i = 0; i < ZhanyinList.Count; ++i)
            {
                ZhanYinItemUI temp = ZhanyinList[i];
                if (!temp.gameObject.activeSelf)
                {
                    temp.gameObject.SetActive(true);
                    return temp;
                }
            }
         
            newItem = NGUITools.AddChild(m_Grid.gameObject, m_ZhanYinItem).GetComponent<ZhanYinItemUI>();
            newItem.gameObject.SetActive(true);
            ZhanyinList.Add(newItem);

            return newItem;
        }

        /// <summary>
        /// 选择战印ITEM
        /// </summary>
        /// <param name="item"></param>
        public void SeleteZhanYinItem(ZhanYinItemUI item)
        {
            // Selecting a different item closes the old one's details and opens the new one's. A
            // first selection just opens. Clicking the current item again toggles it, so
            // afterwards currState is the new open state.
            if (CurrZhanYinItem != null && CurrZhanYinItem != item)
            {
                CurrZhanYinItem.ShowInfoMsg(false);
                CurrZhanYinItem = item;
                CurrZhanYinItem.ShowInfoMsg(true);
                
            }
            else if (CurrZhanYinItem == null)
            {
                CurrZhanYinItem = item;
                CurrZhanYinItem.ShowInfoMsg(true);
            }
            else
            {
                CurrZhanYinItem.ShowInfoMsg(!CurrZhanYinItem.currState);
            }

            // index holds the item's ZhanYinVO.ID, so the offset below follows the ID rather than
            // the position in the grid.
            int itemIndex = CurrZhanYinItem.index;

            //播放position动画
            if (m_ScrollView.GetComponent<SpringPanel>() != null)
            {
                // The scroll view springs back to the origin, and a SpringPanel is added on first
                // use.
                m_ScrollView.GetComponent<SpringPanel>().target = new Vector3(0,0,0);
                m_ScrollView.GetComponent<SpringPanel>().enabled = true;
            }
            else
            {
                m_ScrollView.gameObject.AddComponent<SpringPanel>();
                m_ScrollView.GetComponent<SpringPanel>().target = new Vector3(0, 0, 0);
                m_ScrollView.GetComponent<SpringPanel>().enabled = true;
            }


            // Each ID from 1 to 12 picks a fixed grid target. For example, ID 3 slides the grid to
            // x -680, y -9. Any other ID leaves sp untouched.
            if (itemIndex == 1)
            {
                Vector3 tempone = new Vector3(-302, -9, 0);
                sp.target = tempone;
                sp.enabled = true;

            }
            else if (itemIndex == 2)
            {
                Vector3 tempone = new Vector3(-492, -9, 0);
                sp.target = tempone;
                sp.enabled = true;
            }
            else if (itemIndex == 3)
            {
                Vector3 tempone = new Vector3(-680, -9, 0);
                sp.target = tempone;
                sp.enabled = true;
            }
            else if (itemIndex == 4)
            {
                Vector3 tempone = new Vector3(-873, -9, 0);
                sp.target = tempone;
                sp.enabled = true;
            }
            else if (itemIndex == 5)
            {
                Vector3 tempone = new Vector3(-1070, -9, 0);
                sp.target = tempone;
                sp.enabled = true;
            }
            else if (itemIndex == 6)
            {
                Vector3 tempone = new Vector3(-1270, -9, 0);
                sp.target = tempone;
                sp.enabled = true;
            }
            else if (itemIndex == 7)
            {
                Vector3 tempone = new Vector3(-1470, -9, 0);
                sp.target = tempone;
                sp.enabled = true;
            }
            else if (itemIndex == 8)
            {
                Vector3 tempone = new Vector3(-1650, -9, 0);
                sp.target = tempone;
                sp.enabled = true;
            }
            else if (itemIndex == 9)
            {
                Vector3 tempone = new Vector3(-1850, -9, 0);
                sp.target = tempone;
                sp.enabled = true;
            }
            else if (itemIndex == 10)
            {
                Vector3 tempone = new Vector3();
                // For IDs 10 to 12 the target depends on the open state just set: with the details
                // closed all three use x -1848, and with them open each goes further left.
                if (CurrZhanYinItem.currState == false)
                {
                    tempone = new Vector3(-1848, -9, 0);
                }
                else
                {
                    tempone = new Vector3(-2037, -9, 0);
                }
                sp.target = tempone;
                sp.enabled = true;

            }
            else if (itemIndex == 11)
            {
                Vector3 tempone = new Vector3();
                if (CurrZhanYinItem.currState == false)
                {
                    tempone = new Vector3(-1848, -9, 0);
                }
                else
                {
                    tempone = new Vector3(-2230, -9, 0);
                }
                sp.target = tempone;
                sp.enabled = true;
            }
            else if (itemIndex == 12)
            {

                Vector3 tempone = new Vector3();
                if (CurrZhanYinItem.currState == false)
                {
                    tempone = new Vector3(-1848, -9, 0);
                }
                else
                {
                    tempone = new Vector3(-2301, -9, 0);
                }
                sp.target = tempone;
                sp.enabled = true;
            }

           

            m_Grid.Reposition();
        }

        /// <summary>
        /// 战印详细属性
        /// </summary>
        /// <param name="str"></param>
        public void ShowItemInfo(string str)
        {
            // The popup opens before parsing. The input is pairs joined by '|', and each pair is
            // split on ','.
            m_ZhanYinXiangXi.gameObject.SetActive(true);
            string[] sArray = str.Split('|');
            Dictionary<string, string> tempDic = new Dictionary<string, string>();
            for (int i = 0; i < sArray.Length; ++i)
            {
                string[] sArrayItem = sArray[i].Split(',');
                // Each pair needs a comma, and each key may appear only once, because
                // Dictionary.Add throws on a repeated key.
                tempDic.Add(sArrayItem[0], sArrayItem[1]);
            }

            Dictionary<string, string> tempInfoDic = new Dictionary<string, string>();

            foreach (var item in tempDic)
            {
                // Keys missing from UIConst.ATTRDICT are dropped and the rest are renamed to their
                // mapped display names. For "a,1|b,2" with only a mapped, one label is shown.
                if (UIConst.ATTRDICT.ContainsKey(item.Key))
                {
                    tempInfoDic.Add(UIConst.ATTRDICT[item.Key], item.Value);
                }
            }

            // Labels are filled from slot 0 in the dictionary's order; slots past the last entry
            // keep whatever state they had.
            int index = 0;
            foreach (var item in tempInfoDic)
            {
                m_labels[index].gameObject.SetActive(true);
                m_labels[index].text = item.Key + ":   " + item.Value;
                index++;
            }
        }


        //关闭属性页
        void HideShuXingPanel(GameObject obj)
        {
            // Every label is cleared and hidden, then the popup is hidden, so the next
            // ShowItemInfo starts from empty slots.
            for (int i = 0; i < m_labels.Length; ++i)
            {
                m_labels[i].text = string.Empty;
                m_labels[i].gameObject.SetActive(false);
            }
            m_ZhanYinXiangXi.gameObject.SetActive(false);
        }
    }
}
