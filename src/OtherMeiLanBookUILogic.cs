/*
 * Shows the MeiLan book window for another role. Open registers the window and loads the MeiLan
 * layout. InitializeComponent looks up two extra objects and draws the comparison arrows, and
 * OnUILoadFinish hides the left panel, the activation-condition object and the show-all-books
 * button. LoadMeiLanData builds lookup tables from the MeiLan XML files for the other role's
 * occupation. The FuWen id helpers walk ids of the form book * 100 + index, starting from
 * Super.GData.OtherRoleData.MeiLanFuWenId. ShowFuWenInfo and ShowDuiBi fill the attribute grid
 * from those tables.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using AldaRix.UIEngine;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;

public class OtherMeiLanBookUILogic : MeiLanBookUILogic, OtherRoleBase
    {
        /// <summary>
        /// Names of child objects in the loaded layout, looked up by GetGameObject in
        /// InitializeComponent.
        /// </summary>
        private const string LEFT = "left";
        private const string activecondition = "activecondition";
        private GameObject leftObj;

        private GameObject activeobj;

        /// <summary>
        /// Sprite names that ShowDuiBi puts on each row's "add" sprite when the two roles' values
        /// differ.
        /// </summary>
        public string upArrow = "ShangShengJianTou_02";
        public string downArrow = "XiaJiangJianTou_02";

        public OtherMeiLanBookUILogic()
            : base()
        {

        }

        public override void Open()
        {
            base.Open();
            if (this.isOpen())
            {
                this.Close();
            }

            // Window depth is the slot that SelroRelManager hands back, offset by the window
            // level, so that higher levels draw above lower ones.
            m_nWindowDepth = SelroRelManager.GetInstance().AddUI(this) + (int)UIWindowLevel();

            m_bIsOpen = true;
            AddListenerToGameEventComMangerPtr();
            // A parent-level window hides the other parent windows of the frame before this one
            // shows.
            if (UIWindowLevel() == E_UIWindow_Level.E_UIWindow_Level_Parent)
            {
                GameUIFrameLogic.GetInstance().HideOtherParentUI(UIWinowsType());

                SetNewStageHide();
            }

            // Message boxes are pushed 10 depth units higher for each message box already open, so
            // two open boxes add 20.
            if (UIWindowLevel() == E_UIWindow_Level.E_UIWindow_Level_MsgBox)
            {
                m_nWindowDepth += SelroRelManager.GetInstance().GetMsgBoxDlgCount() * 10;
            }
            // The flag is set before the layout loads so that the full-screen state is already
            // known when the form opens.
            this.m_bIsFullScreenUI = true;
            LoadUIByPath(UIConst.UI_MEILAN_PATH);
            OpenForm();
            
        }

        /// <summary>
        /// The base setup runs first, then the extra objects are found and the comparison is drawn.
        /// ShowDuiBi reads meiLanDict, so LoadMeiLanData must have built it by this point.
        /// </summary>
        protected override void InitializeComponent(bool bSuccess)
        {
            base.InitializeComponent(bSuccess);
            leftObj = this.GetGameObject(LEFT);
            activeobj = this.GetGameObject(activecondition);
            ShowDuiBi();
        }

        public override E_UIWindows_Type UIWinowsType()
        {
            return E_UIWindows_Type.E_UIWindows_OtherMeiLanZhiShu;
        }

        /// <summary>
        /// The base handler is not called here. HideObjs uses the objects found in
        /// InitializeComponent, so those lookups must already have run.
        /// </summary>
        protected override void OnUILoadFinish(bool bSuccess)
        {
            HideObjs();
        }

        protected override void LoadMeiLanData()
        {
            // Rebuilds the FuWen tables when the list is null or empty, or when its first entry's
            // Occaption equals the other role's occupation.
            if (meiLanMagicList == null || meiLanMagicList.Count == 0 || meiLanMagicList[0].GetInt("Occaption") == Super.GData.OtherRoleData.Occupation)
            {
                XmlNodeData xmlData = XmlDataManager.GetXmlData("Config/XingZuo/MeiLan.xml");
                meiLanMagicList = xmlData.GetChildNodeList("Occaption", Super.GData.OtherRoleData.Occupation.ToString());

                // meiLanDict maps FuWenId to its node, and Add throws if MeiLan.xml holds the same
                // FuWenId twice for this occupation.
                meiLanDict = new Dictionary<int, XmlNodeData>();
                level2DataList = new Dictionary<int, List<XmlNodeData>>();
                foreach (XmlNodeData xmlNodeData in meiLanMagicList)
                {
                    meiLanDict.Add(xmlNodeData.GetInt("FuWenId"), xmlNodeData);

                    List<XmlNodeData> levelDataList = null;
                    int magicBookLevel = xmlNodeData.GetInt("MagicBookLevel");
                    // Nodes are grouped by MagicBookLevel in file order, and a list is created the
                    // first time a level is seen.
                    level2DataList.TryGetValue(magicBookLevel, out levelDataList);
                    if (levelDataList == null)
                    {
                        levelDataList = new List<XmlNodeData>();
                        level2DataList.Add(magicBookLevel, levelDataList);
                    }
                    levelDataList.Add(xmlNodeData);
                }
            }


            if (meiLanType == null)
            {
                // MeiLanType.xml is read only once and kept for later opens. It is nested as
                // MagicBookId, then MagicBookLevel, then node.
                meiLanType = XmlDataManager.GetXmlData("Config/XingZuo/MeiLanType.xml");

                meiLanBookDict = new Dictionary<int, Dictionary<int, XmlNodeData>>();
                foreach (XmlNodeData xmlData in meiLanType.NodeList)
                {
                    int magicBookId = xmlData.GetInt("MagicBookId");
                    Dictionary<int, XmlNodeData> level2BookData = null;
                    meiLanBookDict.TryGetValue(magicBookId, out level2BookData);
                    if (level2BookData == null)
                    {
                        level2BookData = new Dictionary<int, XmlNodeData>();
                    }
                    int level = xmlData.GetInt("MagicBookLevel");
                    // Add throws if one book lists the same level twice.
                    level2BookData.Add(level, xmlData);
                    // Writing back is needed so that a newly created inner dictionary is stored.
                    // For an existing one it simply reassigns the same object.
                    meiLanBookDict[magicBookId] = level2BookData;
                }
            }

            // MeiLanFaZhen.xml is likewise loaded only on the first call.
            if (meiLanFaZhen != null)
            {
                return;
            }
            meiLanFaZhen = XmlDataManager.GetXmlData("Config/XingZuo/MeiLanFaZhen.xml");
        }

        protected override int GetWillActiveFuWenID()
        {
            // An id of 0 gives 101. An id whose last two digits are a multiple of 36 moves to the
            // next book: 236 gives 301 when 2 is below MAX_LEVEL, and 236 itself otherwise. Any
            // other id just adds one, so 215 gives 216. A round id such as 200 also counts as a
            // multiple, since 0 % 36 is 0, and gives 301.
            int fuWenID = Super.GData.OtherRoleData.MeiLanFuWenId;
            if (fuWenID == 0)
            {
                return 101;
            }
            if (fuWenID % 100 % 36 == 0)
            {
                int bookID = fuWenID / 100;
                if (bookID >= MAX_LEVEL)
                {
                    return fuWenID;
                }
                return (bookID + 1) * 100 + 1;
            }

            return fuWenID +1;
        }

        protected override int GetCurBookFuWenID(int bookID)
        {
            int willActiveFuWenID = GetWillActiveFuWenID();
            int willActiveBookID = willActiveFuWenID / 100;
            // The book's FuWen window is the six ids ending at maxFuWenID, so a max of 306 gives a
            // min of 301.
            int maxFuWenID = GetBookMaxFuWenID(bookID, willActiveBookID);
            int minFuWenID = maxFuWenID - 6 + 1;

            int curFuWenID = Super.GData.OtherRoleData.MeiLanFuWenId;
            int checkFuWenID = curFuWenID;
            // Below the window, the max id of the same book one step earlier is used. Above it,
            // the result is clamped to the window's max. Inside it, the current id is returned.
            if (curFuWenID < minFuWenID)
            {
                checkFuWenID = GetBookMaxFuWenID(bookID, willActiveBookID - 1);
            }
            if (curFuWenID > maxFuWenID)
            {
                checkFuWenID = maxFuWenID;
            }
            return checkFuWenID;
        }

        protected override void ShowFuWenInfo(int bookID)
        {
            int fuwenID = GetCurBookFuWenID(bookID);
            int willActiveFuWenID = GetWillActiveFuWenID();
            int checkFuwenID = fuwenID;
            Dictionary<string, string> willActiveShuXing = null;
            bool isCurBook = false;
            if (IsInCurBook(bookID))
            {
                // This indexer throws if the next id is missing from MeiLan.xml.
                willActiveShuXing = meiLanDict[willActiveFuWenID].ParseAttr("AddShuXing");
                isCurBook = true;
            }
            else
            {
                willActiveShuXing = new Dictionary<string, string>();
            }

            Dictionary<string, string> curShuXing = null;
            if (meiLanDict.ContainsKey(checkFuwenID))
            {
                curShuXing = meiLanDict[checkFuwenID].ParseAttr("AddShuXing");
            }
            else
            {
                curShuXing = new Dictionary<string, string>();
            }


            // Each grid child's name is the attribute key looked up in the AddShuXing maps, and a
            // missing key shows "0".
            int childCount = this.p_Grid.transform.childCount;
            for (int i = 0; i < childCount; i++)
            {
                Transform child = this.p_Grid.transform.GetChild(i);
                string name = child.name;
                string val = null;
                curShuXing.TryGetValue(child.name, out val);
                child.Find("value").GetComponent<UILabel>().text = val != null ? val : "0";
                Transform addChild = child.Find("add");
                if (isCurBook)
                {
                    if (willActiveShuXing.ContainsKey(child.name))
                    {
                        addChild.gameObject.SetActive(true);
                        string curValue = willActiveShuXing[child.name];

                        string preValue = null;
                        curShuXing.TryGetValue(child.name, out preValue);

                        // For values written as "a-b", only the part after the first dash is
                        // compared. For the current book, "12-30" against "12-18" shows 30 - 18 =
                        // 12 in the add label.
                        if (curValue.Contains("-"))
                        {
                            curValue = curValue.Split('-')[1];
                            preValue = preValue != null ? preValue.Split('-')[1] : "0";
                        }
                        else
                        {
                            preValue = preValue != null ? preValue : "0";
                        }
                        addChild.Find("value").GetComponent<UILabel>().text = ((int.Parse(curValue) - int.Parse(preValue)).ToString());
                    }
                    else
                    {
                        addChild.gameObject.SetActive(false);
                    }
                }
                else
                {
                    addChild.gameObject.SetActive(false);
                }
            }

            // For the current book, the cost panel shows the next id's requirements. A Succeed of
            // 0.35 prints "35%", and a missing Succeed falls back to -1 and prints "-100%".
            if (isCurBook)
            {
                XmlNodeData willActiveNode = meiLanDict[willActiveFuWenID];
                p_nextActiveTitle.transform.parent.gameObject.SetActive(true);
                p_nextActiveTitle.SetActive(false);
                p_conditionInfo.SetActive(true);
                p_magiccrystleV.text = willActiveNode.GetStr("MeiLanDianShu");
                p_moneyV.text = willActiveNode.GetStr("NeedJinBi");
                p_successrateV.text = (willActiveNode.GetFloat("Succeed", -1) * 100) + "%";
                p_luckyV.text = Global.Data.roleData.MeiLanLuckyValue.ToString() + "/" + 100;

                // The slider takes a 0 to 1 fraction, so a lucky value of 50 sets it to 0.5.
                p_luckpt.GetComponent<UISlider>().value = Super.GData.OtherRoleData.MeiLanLuckyValue / 100.0f;
                return;
            }

            // For other books, the condition panel is swapped for the next-activation tip.
            p_nextActiveTitle.SetActive(true);
            p_conditionInfo.SetActive(false);
            int curLevel = GetCurLevel();
            int maxID = GetBookMaxFuWenID(bookID, curLevel);
            // The tip parent is shown when the other role's id has reached this book's max at the
            // current level. Level 10 is handled on its own branch below.
            if (maxID <= Super.GData.OtherRoleData.MeiLanFuWenId && curLevel != 10)
            {
                p_nextActiveTitle.transform.parent.gameObject.SetActive(true);
                p_nextActiveLabel.text = TMUITool.GetStringByLocalization("STR_MEILAN_ACTIVETIPS1");
            }
            else if (curLevel == 10)
            {
                // At level 10, the tip is shown while the book's start id is above the viewer's
                // own FuWen id. It is hidden once the displayed id is within the viewer's id.
                int startID = GetBookStartFuWenID(bookID, curLevel);
                if (startID > Global.Data.roleData.MeiLanFuWenId)
                {
                    p_nextActiveTitle.transform.parent.gameObject.SetActive(true);
                    p_nextActiveLabel.text = TMUITool.GetStringByLocalization("STR_MEILAN_ACTIVETIPS1");

                }
                else if (fuwenID <= Global.Data.roleData.MeiLanFuWenId)
                {
                    p_nextActiveTitle.transform.parent.gameObject.SetActive(false);
                }
            }
            else
            {
                p_nextActiveLabel.text = TMUITool.GetStringByLocalization("STR_MEILAN_ACTIVETIPS1");
            }
        }

        public void HideObjs()
        {
            leftObj.SetActive(false);
            activeobj.SetActive(false);
            p_LookAllBook.gameObject.SetActive(false);//隐藏显示全部魔法书的.

        }

        //显示对比.
        public void ShowDuiBi()
        {
            // Despite their names, willActiveShuXing holds the viewer's own attributes
            // (Global.Data.roleData) and curShuXing holds the other role's. An id missing from
            // meiLanDict counts as all zeros.
            Dictionary<string, string> willActiveShuXing = null;
            Dictionary<string, string> curShuXing = null;

            if (meiLanDict.ContainsKey(Global.Data.roleData.MeiLanFuWenId))
            {
                willActiveShuXing = meiLanDict[Global.Data.roleData.MeiLanFuWenId].ParseAttr("AddShuXing");
            }
            else
            {
                willActiveShuXing = new Dictionary<string, string>();
            }
            
            if (meiLanDict.ContainsKey(Super.GData.OtherRoleData.MeiLanFuWenId))
            {
                curShuXing = meiLanDict[Super.GData.OtherRoleData.MeiLanFuWenId].ParseAttr("AddShuXing");
            }
            else
            {
                curShuXing = new Dictionary<string, string>();
            }
            int childCount = this.p_Grid.transform.childCount;
            for (int i = 0; i < childCount; i++)
            {
                Transform child = this.p_Grid.transform.GetChild(i);
                string name = child.name; 
                Transform addChild = child.Find("add");
                string curValue = String.Empty;
                if (willActiveShuXing.ContainsKey(child.name))
                    curValue = willActiveShuXing[child.name];
                else
                    curValue = "0";
                string preValue = String.Empty;
                if (curShuXing.ContainsKey(child.name))
                    preValue = curShuXing[child.name];
                else
                    preValue = "0";

                // Ranged "a-b" values compare only the part after the dash, the same way
                // ShowFuWenInfo does.
                if (curValue.Contains("-"))
                {
                    curValue = curValue.Split('-')[1];
                }
                if (preValue.Contains("-"))
                {
                    preValue = preValue.Split('-')[1];
                }

                int cur = int.Parse(curValue);
                int pre = int.Parse(preValue);

                // The arrow is hidden when the values are equal, points up when the viewer's value
                // is higher and down when it is lower. MakePixelPerfect resizes the sprite to the
                // new sprite's native size.
                addChild.gameObject.SetActive(true);
                if (cur == pre)
                {
                    addChild.gameObject.SetActive(false);
                }
                else if (cur > pre)
                {
                    addChild.GetComponent<UISprite>().spriteName = upArrow;
                }
                else
                {
                    addChild.GetComponent<UISprite>().spriteName = downArrow;
                }
                addChild.GetComponent<UISprite>().MakePixelPerfect();
            }
        }
    }
