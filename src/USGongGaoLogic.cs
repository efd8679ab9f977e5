using System;
using System.Collections.Generic;
using UnityEngine;
using AldaRix.Common;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.UIEngine;

/// <summary>
/// Window logic for the notice board: it builds tabs from time-filtered notices, shows the selected
/// notice as text, an image or a web view, and restores the login panel on Close.
/// </summary>
public class GongGaoLogic : SelroRel
{
    /// <summary>
    /// Static, so it is shared by every instance; each dismiss path raises it with IDType -10
    /// before calling Close.
    /// </summary>
    public static AldaRix.GameFramework.Logic.DPSelectedItemEventHandler DPSelectedItem = null;
    public static int type = 0;

    private const string n_upbutton = "upbutton";
    private const string n_Sprite = "Sprite";
    private const string n_Texture = "Texture";
    private const string n_ContentList = "ContentList";
    private const string n_ContentLb = "ContentLb";
    private const string n_ContentImg = "ContentImg";
    private const string n_TabList = "TabList";
    private const string n_TabItem = "TabItem";
    private const string n_CloseBtn = "CloseBtn";

    public const int MAX_WIDTH = 554;

    private TMButton m_upbutton;
    private TMButton m_CloseBtn;
    private UISprite m_Sprite;
    private UITexture m_Texture;
    private GameObject m_ContentList;
    private GameObject m_ContentLb;
    private GameObject m_ContentImg;
    private GameObject m_TabList;
    private GameObject m_TabItem;
    /// <summary>
    /// Tab config rows for the current platform key, filled by InitGongGaoTabXmlData and turned
    /// into tabs by InitTabBtns.
    /// </summary>
    private List<GonggaoTabItemVO> m_TabDatas;
    /// <summary>
    /// Content rows for the current platform key, filled by InitGongGaoXmlData and filtered by
    /// TabID in ShowCurContent; they must be loaded before a Type 1 tab is shown.
    /// </summary>
    private List<GongGaoContentData> m_ContentDatas;
    /// <summary>
    /// Created in OnUILoadFinish and used to clear every highlight before one tab is selected;
    /// Close empties it.
    /// </summary>
    private List<GongGaoTabItem> m_TabItems;
    /// <summary>
    /// OnTabBtnClick compares against this so that clicking the open tab again does not rebuild its
    /// content; Close resets it to null.
    /// </summary>
    private GongGaoTabItem m_CurSelectTabItem = null;

    /// <summary>
    /// Screen size recorded each time a web page is set up.
    /// </summary>
    private int initHeight;
    private int initWidth;
    private int isPause = 0;
    /// <summary>
    /// Set once a web tab has been shown; Close hides the web view only when this is true.
    /// </summary>
    private bool isReady = false;

    /// <summary>
    /// Fetched lazily from the panel the first time a web tab is selected, and dropped in Close.
    /// </summary>
    private UniWebView webView = null;

    public GongGaoLogic()
    {

    }

    /// <summary>
    /// Collects the notices from every scene ID read in OnUILoadFinish that pass the time window;
    /// InitTabItem makes one tab per entry, in this list's sorted order.
    /// </summary>
    private List<Msdk.NoticeInfo> mNoticeList = new List<Msdk.NoticeInfo>();

    /// <summary>
    /// Static map from a GongGaoAddVO ID to its address, filled on the first web tab shown and
    /// cleared in Close, so each opening rereads the config.
    /// </summary>
    public static Dictionary<int, string> WebGongGaoInfos = new Dictionary<int, string>();

    /// <summary>
    /// Holds a blurred scene texture taken from UIManage in InitializeComponent; Close hands it
    /// back and clears it.
    /// </summary>
    private UITexture m_Background = null;

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_GongGao;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalTop;
    }

    /// <summary>
    /// The login panel is hidden only while it is open, and Close turns it back on, so the two
    /// windows are not shown together.
    /// </summary>
    public override void Open()
    {
        base.Open();

        // 登录界面添加公共提居中
        var loginScene = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_LoginUI) as LoginLogic;
        if (loginScene != null && loginScene.aTmUIPanel != null && loginScene.isOpen())
        {
            loginScene.aTmUIPanel.gameObject.SetActive(false);
        }

        LoadUIByPath(UIConst.UI_GONGGAO_PATH);

        OpenForm();

        MUDebug.Log("Open ................");
    }

     

    /// <summary>
    /// Looks up the named child widgets and wires three dismiss actions, the background, the up
    /// button and the close button, which behave the same way.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);

        m_upbutton = GetTMButton(n_upbutton);
        m_Sprite = GetSprite(n_Sprite);
        m_Texture = GetUITexture(n_Texture);
        m_ContentList = GetGameObject(n_ContentList);
        m_ContentLb = GetGameObject(n_ContentLb);
        m_ContentImg = GetGameObject(n_ContentImg);
        m_TabList = GetGameObject(n_TabList);
        m_TabItem = GetGameObject(n_TabItem);
        m_CloseBtn = GetTMButton(n_CloseBtn);

        m_Background = GetUITexture("Background");
        if (m_Background)
        {
            m_Background.mainTexture = UIManage.GetInstance().GetBlurSceneBackground();
            UIEventListener.Get(m_Background.gameObject).onClick = delegate(GameObject s)
            {
                if (DPSelectedItem != null)
                {
                    DPSelectedItem(this, new AldaRix.GameFramework.Logic.DPSelectedItemEventArgs() {IDType = -10});
                }
                Close();
            };
        }

        m_upbutton.MouseLeftButtonUp = delegate(GameObject s)
        {
            if (DPSelectedItem != null)
            {
                DPSelectedItem(this, new AldaRix.GameFramework.Logic.DPSelectedItemEventArgs() { IDType = -10 });
            }
            Close();
        };
        m_CloseBtn.MouseLeftButtonUp = delegate(GameObject s)
        {
            if (DPSelectedItem != null)
            {
                DPSelectedItem(this, new AldaRix.GameFramework.Logic.DPSelectedItemEventArgs() { IDType = -10 });
            }
            Close();
        };

        MUDebug.Log("init component ................");
    }

    /// <summary>
    /// Reads a comma-separated list of scene IDs, gathers and sorts the notices for each, builds
    /// one tab per notice, then either closes the window when nothing qualifies or selects the
    /// first tab.
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        m_TabItems = new List<GongGaoTabItem>();
        m_TabItems.Clear();
        string scene = ConfigSystemParam.GetSystemParamByName("MSDKNoticeID");
        // For example "11,12" gives two scene IDs; an empty parameter gives one empty ID, which is
        // still passed to InitNoticeInfo.
        string[] sceneIDList = scene.Split(new char[] { ',' });
        if (sceneIDList != null)
        {
            for (int index = 0; index < sceneIDList.Length; index++)
            {
                InitNoticeInfo(sceneIDList[index]);
            }
        }
        InitTabItem(); //先初始化TabItem数据
        // No notice passed the time window, so the window closes itself at once.
        if (m_TabItems.Count == 0)
        {
            Close();
            return;
        }

        // The grid is laid out again after the clones are added, so the tabs line up.
        m_TabList.GetComponent<UIGrid>().Reposition();

        if (m_TabItems.Count > 0)
        {
            OnNoticeTabBtnClick(m_TabItems[0].gameObject); //默认选中第一个
        }

        // While the server selection window is open, this panel is hidden, but the window stays
        // logically open.
        SelectServerLogic selectLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_SelectServer) as SelectServerLogic;
        if (selectLogic != null && selectLogic.isOpen())
        {
            aTmUIPanel.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// ePlatform_Weixin gives "Android_WX"; every other platform value, including ePlatform_QQ,
    /// gives "Android_QQ". The result is the key used for the config lookups.
    /// </summary>
    private string GetPlateNameRuntime()
    {
        if (PlatSDKMgr.MsdkPlatform == Msdk.ePlatform.ePlatform_QQ)
        {
            return "Android_QQ";
        }
        else if (PlatSDKMgr.MsdkPlatform == Msdk.ePlatform.ePlatform_Weixin)
        {
            return "Android_WX";
        }
        else
        {
            return "Android_QQ";
        }
    }

    /// <summary>
    /// 初始化公共tab页的XML数值
    /// </summary>
    /// <returns></returns>
    private bool InitGongGaoTabXmlData()
    {
        // 如果已经取到 数据就不再取了
        if (m_TabDatas != null && m_TabDatas.Count > 0)
        {
            // A list loaded earlier is reused, but an empty earlier result is fetched again.
            return true;
        }

        List<GonggaoTabItemVO> tab_list = GonggaoTabVO.GetGongGaoTabItemVoByPingTai(GetPlateNameRuntime());

        // Returns false and leaves m_TabDatas as it was when the platform has no tab rows.
        if (tab_list == null || tab_list.Count <= 0)
        {
            return false;
        }

        if (m_TabDatas != null)
        {
            m_TabDatas.Clear();
        }
        else
        {
            m_TabDatas = new List<GonggaoTabItemVO>();
        }

        // m_TabDatas ends up pointing at the config's own list, so the cleared or new list made
        // above is replaced.
        m_TabDatas = tab_list;
        return true;
    }

    /// <summary>
    /// 初始化公共内容XML数据
    /// </summary>
    private void InitGongGaoXmlData()
    {
        // Loaded once and reused while it is not empty.
        if (m_ContentDatas != null && m_ContentDatas.Count > 0)
        {
            return;
        }

        ListView<GonggaoItemVO> allData = GonggaoVO.GetGongGaoItemVoByPingTai(GetPlateNameRuntime());
        
        if (allData == null)
        {
            return;
        }
        if (m_ContentDatas != null)
        {
            m_ContentDatas.Clear();
        }
        else
        {
            m_ContentDatas = new List<GongGaoContentData>();
        }

        // Each config row is copied field by field into a GongGaoContentData; ShowCurContent later
        // reads its isBold, color, contentType and isURL members.
        for (int i = 0; i < allData.Count; i++)
        {
            int id = allData[i].ID;
            int tabId = allData[i].TabID;
            int bold = allData[i].Bold;
            int size = allData[i].Size;
            string colorStr = allData[i].Color;
            int incIndent = allData[i].IncIndent;
            int lineInterval = allData[i].LineInterval;
            string align = allData[i].Align;
            string text = allData[i].Text;
            string pic = allData[i].Pic;
            int url = allData[i].Url;
            GongGaoContentData gd = new GongGaoContentData(id, tabId, bold, size, colorStr, incIndent, lineInterval, align, text, pic, url);
            m_ContentDatas.Add(gd);
        }
    }

    /// <summary>
    /// Asks MSDK for the notices of one scene ID, keeps those whose window contains the current
    /// time, appends them and re-sorts the whole list.
    /// </summary>
    private void InitNoticeInfo(string scene)
    {
        MUDebug.Log("the notice scene id is " + scene);
        var list = Msdk.WGPlatform.Instance.WGGetNoticeData(scene);
        // A null or empty result is logged, and nothing is added for this scene.
        if (list == null || (list != null && list.Count == 0))
        {
            MUDebug.Log("获取公共数据失败 " + list);
            return;
        }

        for (int i = 0; i < list.Count; i++)
        {
            var item = list[i];
            if (item == null)
                continue;

            MUDebug.Log("the item is " + item.ToString());

            long start = 0;
            long end = 0;
            // start_time and end_time are Unix seconds compared against GetTimeStamp. A notice
            // with an empty or non-numeric time is skipped.
            if (!long.TryParse(item.start_time, out start) || !long.TryParse(item.end_time, out end))
                continue;
            long current = GetTimeStamp();
            // The window is inclusive: with start 100 and end 200, a notice shows at any time from
            // 100 to 200 and is dropped at 99 or 201.
            if (start > current || end < current)
                continue;

            mNoticeList.Add(item);
        }

        // The sort runs after every scene, so the final order covers the notices from all scenes.
        mNoticeList.Sort(CompareOrder);
    }
    /// <summary>
    /// Sorts by msg_order, highest first, and breaks ties by the later start_time first. For
    /// example, with a.msg_order 1 and b.msg_order 3 the result is 2, so b comes first; with equal
    /// orders and start times a 100 and b 200, val is 100, which gives 1, so b comes first again.
    /// </summary>
    public static int CompareOrder(Msdk.NoticeInfo a, Msdk.NoticeInfo b)
    {
        int retVal = b.msg_order - a.msg_order;
        if (retVal == 0)
        {
            // The long difference is mapped to -1, 0 or 1 rather than cast to int, so large gaps
            // in time keep their sign.
            long val = Global.SafeConvertToInt64(b.start_time) - Global.SafeConvertToInt64(a.start_time);
            if (val == 0)
                retVal = 0;
            else if (val > 0)
                retVal = 1;
            else
                retVal = -1;
        }
        return retVal;
    }

    /// <summary>
    /// Clones the tab template under the tab list once per sorted notice; setting NoticeData fills
    /// the label and parses any text content, and each button routes to OnNoticeTabBtnClick.
    /// </summary>
    private void InitTabItem()
    {
        for (int i = 0; i < mNoticeList.Count; i++)
        {
            GameObject go = NGUITools.AddChild(m_TabList, m_TabItem);
            Msdk.NoticeInfo data = mNoticeList[i];

            // When the clone fails, that notice gets no tab.
            if (go == null)
                continue;

            GongGaoTabItem item = go.GetComponent<GongGaoTabItem>();

            if (item != null)
            {
                item.NoticeData = data;
                item.btn.MouseLeftButtonUp = OnNoticeTabBtnClick;
                m_TabItems.Add(item);
            }
        }
    }

    /// <summary>
    /// Gives the whole seconds since the Unix epoch in UTC; Convert.ToInt64 rounds to the nearest
    /// value, so 1.5 s becomes 2.
    /// </summary>
    public static long GetTimeStamp()
    {
        return Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds);
    }

    /// <summary>
    /// Selects a notice tab and renders it by content_type: 0 shows the text parsed into the tab's
    /// ContentDatas, 2 loads content_url in the web view, and 1 adds an image item. Any other type
    /// leaves the content area empty.
    /// </summary>
    private void OnNoticeTabBtnClick(GameObject obj)
    {
        //强制webview干掉
        if (webView != null)
        {
            // The native web view draws over the UI, so it is hidden first, before any text or
            // image content replaces it.
            webView.Hide();
        }

        GongGaoTabItem item = obj.GetComponent<GongGaoTabItem>();
        if (null == item || item.NoticeData == null)
            return;

        // Every tab is cleared before the clicked one is set, so exactly one tab is highlighted.
        m_TabItems.ForEach((tab) => { tab.SetSelect(false); });
        item.SetSelect(true);

        UITable table = m_ContentList.GetComponent<UITable>();
        if (null == table)
            return;

        table.Clear();
        m_CurSelectTabItem = item;

        Msdk.NoticeInfo data = item.NoticeData;

        if (data.content_type == 0)
        {
            ShowTextContent(item.ContentDatas);
            table.Reposition();
        }
        else if (data.content_type == 2)
        {
            if (webView == null)
            {
                webView = aTmUIPanel.GetComponent<UniWebView>();
            }

            if (null != webView)
            {
                // OnLoadComplete shows the view after a successful load, and the insets callback
                // places the view on screen.
                webView.OnLoadComplete += this.OnLoadComplete;
                webView.InsetsForScreenOreitation += InsetsForScreenOreitation;

                // The cache and cookies are cleared before each load, so the page is fetched
                // fresh.
                webView.CleanCache();
                webView.CleanCookie();
                webView.zoomEnable = false;
                webView.SetSpinnerLabelText("Loading...");

                initHeight = Screen.height;
                initWidth = Screen.width;

                webView.url = item.NoticeData.content_url;

                webView.Load();
                // Zoom is turned off while the view is set up and turned back on after Load
                // starts.
                webView.zoomEnable = true;
                webView.backButtonEnable = false;
            }
            // Set even when no UniWebView component was found, so Close then only skips the hide
            // because webView is null.
            isReady = true;
            MUDebug.Log("show webview is ready");
            if (webView != null)
            {
                webView.Show();
            }
        }
        else if (data.content_type == 1)
        {
            // The image item loads its own picture from the notice, and its finish callback lays
            // out the content table again.
            GameObject go = NGUITools.AddChild(m_ContentList, m_ContentImg);
            GongGaoContentImgItem gItem = go.GetComponent<GongGaoContentImgItem>();
            gItem.NoticeData = item.NoticeData;
            gItem.LoadGongGaoImg();
            gItem.OnShowFinishCallBack = OnContentFinishCallBack;
        }
    }

    /// <summary>
    /// Adds one label per content entry, in order. Bold entries are forced to font size 22; the
    /// others use their own size. An incIndent of 3 puts three spaces before the text.
    /// </summary>
    private void ShowTextContent(List<GongGaoContentData> list)
    {
        for (int i = 0; i < list.Count; i++)
        {
            GongGaoContentData data = list[i];

            GameObject go = NGUITools.AddChild(m_ContentList, m_ContentLb);
            GongGaoContentLbItem item = go.GetComponent<GongGaoContentLbItem>();
            if (data.isBold)
            {
                item.lb.fontSize = 22;
            }
            else
            {
                item.lb.fontSize = data.size;
            }
            item.lb.spacingY = data.lineInterval;
            item.lb.color = data.color;

            string inc = string.Empty;
            if (data.incIndent > 0)
            {
                for (int j = 0; j < data.incIndent; j++)
                {
                    inc += " ";
                }
            }

            item.lb.text = inc + data.text;
            item.SetPivot(data.align);
            if (i == 0)
            {
                // Only the first label is moved to y = -21, to keep it clear of the top edge.
                item.lb.transform.localPosition = new Vector3(item.lb.transform.localPosition.x, -21f, 0);
            }
            // Called after the text and pivot are set, so the bounds the table uses match the
            // final label.
            item.CalcWidgetBounds();

            // Link lines get a collider and OpenURLOnClick on the label itself, and the item's own
            // BoxCollider is turned off, so the label's collider is the one that takes the click.
            if (data.isURL)
            {
                NGUITools.AddWidgetCollider(item.lb.gameObject);
                OpenURLOnClick linkOpener = NGUITools.AddMissingComponent<OpenURLOnClick>(item.lb.gameObject);
                linkOpener.IsUrl = true;
                item.GetComponent<BoxCollider>().enabled = false;
            }
        }
    }

    /// <summary>
    /// 初始化页签按钮
    /// </summary>
    private void InitTabBtns()
    {
        if (m_TabItems != null)
        {
            m_TabItems.Clear();
        }
        else
        {
            m_TabItems = new List<GongGaoTabItem>();
        }
        if (m_TabDatas == null)
        {
            return;
        }
        foreach (GonggaoTabItemVO item in m_TabDatas)
        {
            if (item == null)
            {
                continue;
            }
            // StartTime and EndTime are compared with local DateTime ticks (units of 100 ns),
            // unlike the notice times, which are Unix seconds.
            if (item.StartTime > DateTime.Now.Ticks || item.EndTime < DateTime.Now.Ticks)
            {
                continue;
            }
            GameObject itemObj = NGUITools.AddChild(m_TabList, m_TabItem);
            if (itemObj == null)
            {
                continue;
            }
            GongGaoTabItem tabItem = itemObj.GetComponent<GongGaoTabItem>();
            if (tabItem != null)
            {
                tabItem.data = item;
                tabItem.btn.MouseLeftButtonUp = OnTabBtnClick;
                //显示活动标签 为真就往上面放 tab页的标签
                if (!item.ShowGongGaoTab)
                {
                    // A hidden tab is still added to m_TabItems, so the select and deselect loops
                    // still reach it.
                    itemObj.SetActive(false);
                    m_TabList.GetComponent<UIGrid>().Reposition();
                }

                m_TabItems.Add(tabItem);

            }
        }
    }

    /// <summary>
    /// 显示当前的公告内容
    /// </summary>
    /// <param name="tabItem"></param>
    private void ShowCurContent(GongGaoTabItem tabItem)
    {
        // Highlights only the given tab, destroys the old content and hides the web view before
        // rendering.
        m_TabItems.ForEach((item) => { item.SetSelect(false); });
        tabItem.SetSelect(true);
        m_CurSelectTabItem = tabItem;
        NGUITools.DestroyGameObjectChild(m_ContentList);

        if (webView != null)
        {
            webView.Hide();
        }


        // Type 1 builds labels and images from the content rows with a matching TabID; Type 2
        // loads a web page whose address is looked up by GongGaoAddID.
        if (tabItem.data.Type == 1)
        {
            int tabId = tabItem.data.TabID;
            foreach (GongGaoContentData data in m_ContentDatas)
            {
                if (data == null || data.tabId != tabId)
                {
                    continue;
                }
                // Character entries follow the same rules as ShowTextContent, except that the
                // first label is not moved to y = -21.
                if (data.contentType == GongGaoContentType.Character)
                {
                    GameObject go = NGUITools.AddChild(m_ContentList, m_ContentLb);
                    GongGaoContentLbItem item = go.GetComponent<GongGaoContentLbItem>();
                    if (data.isBold)
                    {
                        item.lb.fontSize = 22;
                    }
                    else
                    {
                        item.lb.fontSize = data.size;
                    }
                    item.lb.spacingY = data.lineInterval;
                    item.lb.color = data.color;

                    string inc = string.Empty;
                    if (data.incIndent > 0)
                    {
                        for (int i = 0; i < data.incIndent; i++)
                        {
                            inc += " ";
                        }
                    }

                    item.lb.text = inc + data.text;
                    item.SetPivot(data.align);
                    item.CalcWidgetBounds();

                    if (data.isURL)
                    {
                        NGUITools.AddWidgetCollider(item.lb.gameObject);
                        OpenURLOnClick linkOpener = NGUITools.AddMissingComponent<OpenURLOnClick>(item.lb.gameObject);
                        linkOpener.IsUrl = true;
                        item.GetComponent<BoxCollider>().enabled = false;
                    }
                }
                else if (data.contentType == GongGaoContentType.Picture)
                {
                    GameObject go = NGUITools.AddChild(m_ContentList, m_ContentImg);
                    GongGaoContentImgItem item = go.GetComponent<GongGaoContentImgItem>();
                    // Uses the row's line spacing as padding on both axes; a lineInterval of 10
                    // gives (10, 10).
                    item.padding = Vector2.one * data.lineInterval;
                    item.SetPivot(data.align);
                    // The picture is fetched from pic, and OnShowFinishCallBack lays out the table
                    // again once it is shown.
                    item.netImg.URL = data.pic;
                    item.OnShowFinishCallBack = OnContentFinishCallBack;

                }
            }
            // Lays out what is present now; images that finish later trigger another layout
            // through RepositionContent.
            m_ContentList.GetComponent<UITable>().Reposition();
        }
        else if (tabItem.data.Type == 2)
        {
            if (webView == null)
            {
                webView = aTmUIPanel.GetComponent<UniWebView>();
            }

            if (null != webView)
            {
                webView.OnLoadComplete += this.OnLoadComplete;
                webView.InsetsForScreenOreitation += InsetsForScreenOreitation;

                webView.CleanCache();
                webView.CleanCookie();
                webView.zoomEnable = false;
                webView.SetSpinnerLabelText("Loading...");

                initHeight = Screen.height;
                initWidth = Screen.width;

                // Fills the static map from GongGaoAddVO the first time it is needed;
                // Dictionary.Add throws ArgumentException if two rows share an ID.
                if (WebGongGaoInfos == null || WebGongGaoInfos.Count <= 0)
                {
                    ListView<GongGaoAddVO> data = ConfigVO<GongGaoAddVO>.Instance.GetDataList();
                    for (int i = 0; i < data.Count; i++)
                    {
                        if (WebGongGaoInfos != null)
                        {
                            int Id = data[i].ID;
                            string url = data[i].Add;
                            WebGongGaoInfos.Add(Id, url);
                        }
                    }
                }

                // If the map is still empty, the url is left as it was and Load runs with the
                // previous address.
                if (WebGongGaoInfos != null && WebGongGaoInfos.Count > 0)
                {
                    string url = string.Empty;
                    // An unknown ID is logged, and the method returns before Load and Show, so
                    // isReady stays unchanged.
                    if (!WebGongGaoInfos.TryGetValue(tabItem.data.GongGaoAddID, out url))
                    {
                        MUDebug.LogError("不存在的公告链接地址" + tabItem.data.GongGaoAddID);
                        return;
                    }
                    MUDebug.Log("webview url=" + url);
                    webView.url = url;
                }

                webView.Load();
                webView.zoomEnable = true;
                webView.backButtonEnable = false;
            }
            isReady = true;
            MUDebug.Log("show webview is ready");
            if (webView != null)
            {
                webView.Show();
            }
        }
    }

    /// <summary>
    /// Clicking the tab that is already selected does nothing, so its content is not rebuilt.
    /// </summary>
    private void OnTabBtnClick(GameObject go)
    {
        GongGaoTabItem item = go.GetComponent<GongGaoTabItem>();
        MUDebug.Log("OnTabBtnClick item id=" + item.data.GongGaoAddID);
        if (m_CurSelectTabItem != item)
        {
            ShowCurContent(item);
        }
    }

    public override void OnApplicationPause()
    {
        base.OnApplicationPause();
        // Reads the component from the panel directly, so the view is hidden even if the webView
        // field was never set.
        UniWebView wView = aTmUIPanel.GetComponent<UniWebView>();
        if (null != wView)
        {
            wView.Hide();
        }
    }

    public override void OnApplicationFocus()
    {
        base.OnApplicationFocus();
        // Schedules a method named ReShow on the panel half a second after focus returns.
        aTmUIPanel.Invoke("ReShow", 0.5f);
    }

    /// <summary>
    /// Clears the selection, returns the blur texture, empties the tabs, hides the web view if it
    /// was shown, clears the static address map, closes the base window and then turns the login
    /// panel back on.
    /// </summary>
    public override void Close()
    {
        m_CurSelectTabItem = null;

        if (m_Background && m_Background.mainTexture)
        {
            // The texture is returned as a RenderTexture and then unset, so it is handed back only
            // once.
            UIManage.GetInstance().ReleaseBlurSceneBackground(m_Background.mainTexture as RenderTexture);
            m_Background.mainTexture = null;
        }

        if (m_TabItems != null)
        {
            m_TabItems.Clear();
        }

        if (isReady && null != webView)
        {
            webView.Hide();
        }

        webView = null;

        WebGongGaoInfos.Clear();
        base.Close();

        // 登录界面添加公共提居中
        var loginScene = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_LoginUI) as LoginLogic;
        // Unlike Open, this does not check isOpen: the login panel is turned on whenever it
        // exists.
        if (loginScene != null && loginScene.aTmUIPanel != null)
        {
            loginScene.aTmUIPanel.gameObject.SetActive(true);
        }
    }

    void ReShow()
    {
        if (null != webView)
        {
            webView.Show();
        }
    }

    private void OnContentFinishCallBack(GameObject go)
    {
        RepositionContent();
    }

    /// <summary>
    /// Public, so that content items can ask for the table to be laid out again after their size
    /// changes.
    /// </summary>
    public void RepositionContent()
    {
        if (m_ContentList != null)
        {
            m_ContentList.GetComponent<UITable>().Reposition();
        }
    }

    private void OnLoadComplete(UniWebView webView, bool success, string errorMessage)
    {
        MUDebug.Log("webview load result=" + success);
        // A failed load is only logged, and the view stays as it was.
        if (success)
        {
            if (null != webView)
            {
                webView.Show();
            }
        }
    }

    /// <summary>
    /// Computes the web view insets from the device screen width, scaled against a 1334-pixel
    /// reference. With isIphone5 set to true, it returns top 178, bottom 473, left 199 and right
    /// 231 at width 1334, or 356, 946, 398 and 462 at width 2668.
    /// </summary>
    UniWebViewEdgeInsets InsetsForScreenOreitation(UniWebView webView, UniWebViewOrientation orientation)
    {
        if (null == webView)
        {
            return null;
        }

        bool isIphone5 = true;

        int height = 900;
        int width = 373;

        if (isIphone5)
        {
            height = 630;
        }

        int realScreenWidth = Screen.width;
        int realScreenHeight = Screen.height;

        int realWidth = 0;
        int realHeight = 0;

        // The values read from Screen are replaced by the sizes reported by the Java plugin.
        realScreenWidth = AldaRix.JavaPlugins.QMQJJava.GetMobileScreenWidth();
        realScreenHeight = AldaRix.JavaPlugins.QMQJJava.GetScreenHeight();

        realWidth = 0;
        realHeight = 0;

        realWidth = (int)(width * (realScreenWidth / 1334f));
        int topRelative = (int)(178f * (realScreenWidth / 1334f));
        int bottomRelative = (int)(473f * (realScreenWidth / 1334f));//这是固定值
        int leftRelative = (int)(199f * (realScreenWidth / 1334f));
        int rightRelative = (int)(231f * (realScreenWidth / 1334f));

        // realWidth and realHeight feed only the centred insets in the final return.
        realHeight = (int)(height * (realScreenWidth / 1334f));

        if (isIphone5)
        {
            return new UniWebViewEdgeInsets(topRelative, bottomRelative, leftRelative, rightRelative);
        }

        return new UniWebViewEdgeInsets((realScreenHeight - realWidth) / 2, (realScreenWidth - realHeight) / 2,
            (realScreenHeight - realWidth) / 2, (realScreenWidth - realHeight) / 2);
    }
}


/// <summary>
/// A plain holder for tab fields; the constructor does not set gongGaoAddID, so it stays 0.
/// </summary>
public class GongGaoTabData
{
    public int id;
    public int gongGaoAddID;
    public int type;
    public int tabId;
    public string name;
    public string pic;
    public bool showTabBiaoQian = true;
    public int effectId;

    public GongGaoTabData(int _id, int _type, int _tabId, string _name, string _pic, int _effectId, bool _showTab)
    {
        this.id = _id;
        this.type = _type;
        this.tabId = _tabId;
        this.name = _name;
        this.pic = _pic;
        this.effectId = _effectId;
        this.showTabBiaoQian = _showTab;
    }
}

/// <summary>
/// A component on each tab clone that holds either a notice (notice tabs) or a config row (config
/// tabs), shows its title in label, and uses selectGo as the highlight.
/// </summary>
public class GongGaoTabItem : MonoBehaviour
{
    public TMButton btn;
    public GameObject selectGo;
    public UILabel label;
    private GonggaoTabItemVO _data;

    Msdk.NoticeInfo mNoticeData = null;
    List<GongGaoContentData> mContentDatas = new List<GongGaoContentData>();
    public List<GongGaoContentData> ContentDatas
    {
        get
        {
            return mContentDatas;
        }
    }

    /// <summary>
    /// Setting a notice sets the label to its title. An empty title with msg_order above 0 falls
    /// back to a localized string, while order 0 keeps it empty. Text notices (content_type 0) are
    /// parsed into ContentDatas at once.
    /// </summary>
    public Msdk.NoticeInfo NoticeData
    {
        get
        {
            return mNoticeData;
        }
        set
        {
            mNoticeData = value;
            if (label != null)
            {
                label.text = value.msg_title;
            }

            if (string.IsNullOrEmpty(value.msg_title) && value.msg_order > 0)
            {
                label.text = Localization.Get("STR_ZUIXINGONGGAO6103");
            }

            if (mNoticeData.content_type == 0)
            {
                mContentDatas = ProcessXmlInfo(mNoticeData.msg_content);
            }
        }    
    }

    /// <summary>
    /// Returns an empty list for empty or unparsable XML. Otherwise it reads each "RecruitOld"
    /// child into a GonggaoItemVO and converts the rows to GongGaoContentData, in document order.
    /// </summary>
    public static List<GongGaoContentData> ProcessXmlInfo(string content)
    {
        List<GongGaoContentData> retVal = new List<GongGaoContentData>();
        if (string.IsNullOrEmpty(content))
            return retVal;

        List<GonggaoItemVO> vOs = new List<GonggaoItemVO>();
        Mellalia.Xml.XElement xml = null;

        try
        {
            xml = Mellalia.Xml.XElement.Parse(content);
        }
        catch (Exception e)
        {
            // Parse errors are only logged; xml stays null, and the empty list is returned.
            MUDebug.Log(e.Message);
        }

        if (xml == null)
            return retVal;

        List<Mellalia.Xml.XElement> subitems = xml.ElementsList("RecruitOld");

        for (int i = 0; i < subitems.Count; ++i)
        {
            GonggaoItemVO vo = new GonggaoItemVO();
            vo.CopyFrom(subitems[i]);
            vOs.Add(vo);
        }

        for (int i = 0; i < vOs.Count; i++)
        {
            int id = vOs[i].ID;
            int tabId = vOs[i].TabID;
            int bold = vOs[i].Bold;
            int size = vOs[i].Size;
            string colorStr = vOs[i].Color;
            int incIndent = vOs[i].IncIndent;
            int lineInterval = vOs[i].LineInterval;
            string align = vOs[i].Align;
            string text = vOs[i].Text;
            string pic = vOs[i].Pic;
            int url = vOs[i].Url;
            GongGaoContentData gd = new GongGaoContentData(id, tabId, bold, size, colorStr, incIndent, lineInterval, align, text, pic, url);
            retVal.Add(gd);
        }

        return retVal;
    }

    public GonggaoTabItemVO data
    {
        get
        {
            return _data;
        }
        // Setting the config row shows its Name on the label when a label is assigned.
        set
        {
            _data = value;

            if (label != null)
            {
                label.text = value.Name;
            }
        }
    }

    /// <summary>
    /// Shows or hides the highlight object for this tab.
    /// </summary>
    public void SetSelect(bool isSelected)
    {
        selectGo.SetActive(isSelected);
    }

    void OnDestroy()
    {
        _data = null;
    }
}
