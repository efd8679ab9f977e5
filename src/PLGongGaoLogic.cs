/*
 * Shows the platform's time-limited notices one at a time in a window. Open gathers the notices
 * for each scene id in the MSDKLoginedNoticeID setting and keeps those whose time window contains
 * now. It sorts them, moves the first link-to-window picture notice to the end, and then loads the
 * UI. mNoticeList then works as a queue: when loading finishes, and on each click of the close
 * button or the background, OnClickNext takes the head and RefreshUI draws it as a downloaded
 * picture or as text rows. Once the queue is empty the window closes.
 */
using System;
using UnityEngine;
using System.Collections;
using AldaRix.UIEngine;
using AldaRix.GameEngine.Logic;
using Msdk;
using System.Collections.Generic;

/// <summary>
/// 客户端公告
/// </summary>
public class PLGongGaoLogic : AldaRix.UIEngine.SelroRel
{
	#region 成员变量	
    private const string n_upbutton = "upbutton";
    private const string n_Sprite = "Sprite";
    private const string n_Texture = "Texture";
    private const string n_ContentList = "ContentList";
    private const string n_ContentLb = "ContentLb";
    private const string n_ContentImg = "ContentImg";
    private const string n_TabList = "TabList";
    private const string n_TabItem = "TabItem";
    private const string n_TitleLb = "titleLb";
    private const string n_CloseBtn = "CloseBtn";
    private const string n_NetImage = "netImage";

	public static AldaRix.GameFramework.Logic.DPSelectedItemEventHandler DPSelectedItem = null;

    public const int MAX_WIDTH = 554;

    private TMButton m_CloseBtn;
    private UISprite m_Sprite;
    private UITexture m_Texture;
    private GameObject m_ContentList;
    private GameObject m_ContentLb;
    private GameObject m_ContentImg;
    private GameObject m_TabList;
    private GameObject m_TabItem;
    private UILabel m_TitleLb;
    private UITexture m_NetImage;

    private List<PLGonggaoTabItemVO> m_TabDatas;
    private List<GongGaoContentData> m_ContentDatas;
    private List<PLGongGaoTabItem> m_TabItems;
    private PLGonggaoTabItemVO m_CurSelectTabItemVO;

    private AldaRix.Common.DictionaryView<string, PLGonggaoTabItemVO> imageUrl;

    private UITexture m_Background;
    private int isPause;
    private bool isReady;

    public static int type = 0;

	#endregion

	#region 成员方法

	public override AldaRix.UIEngine.E_UIWindows_Type UIWinowsType()
	{
		return AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_PLGongGao;
	}

	public override E_UIWindow_Level UIWindowLevel()
	{
		return E_UIWindow_Level.E_UIWindow_Level_Parent;
	}

	public override void Open()
	{
		// While the map-loading screen is open, nothing is shown yet: a finish callback is
		// registered and Open returns. When loading ends, the callback calls Open again if the
		// scene is the map UI and the guide help is not running; on any other scene it skips the
		// notices and shows the first guide.
		LoadingMapUILogic com = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_LoadingMapUI) as LoadingMapUILogic;
		if (com != null && com.isOpen())
		{
			LoadingMapUILogic logic = com;
			logic.SetFinishCallBack(new System.Action(()=>{
				if (Global.GetMapSceneUIClass(-1) == AldaRix.GameFramework.Logic.SceneUIClasses.UIMap)
				{
					var loginVo = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_PLGongGao) as PLGongGaoLogic;
					if (loginVo != null)
					{
						if (!UserHelpManager.Instance.IsInGuideHelp())
						{
							loginVo.Open();
						}
					}
				}
				else
				{
					WebGongGaoInfos.Clear();
					PlayZone.GetInstance().ShowFirstGuide();
				}
			}));
			return;
		}

        if (!AldaRix.GameEngine.Logic.Context.IsHaiwai)
        {
            GamePandora.Instance.PaiLianUIIsCanVisible = true;
        }
        // Each comma-separated scene id appends its live notices to mNoticeList; a missing setting
        // adds nothing.
        string[] str = ConfigSystemParam.GetStringArray("MSDKLoginedNoticeID", ',');
        if (str != null)
        {
            for (int i = 0; i < str.Length; ++i)
            {
                InitNoticeInfo(str[i]);
            }
        }
        // With nothing to show, the UI is never loaded, but Close still clears WebGongGaoInfos and
        // shows the first guide.
        if (null == mNoticeList || mNoticeList.Count == 0)
        {
            Close();
            return;
        }
        
        Msdk.NoticeInfo webPageInfo = null;
        // Looks only at picture notices (content_type 1) whose URL starts with an OpenWinUI link,
        // and stops at the first match.
        for (int i = 0; i < mNoticeList.Count; ++i)
        {
            if (mNoticeList[i].content_type == 1)
            {
                if (mNoticeList[i].msg_url.IndexOf("http://OpenWinUI:") == 0
                    || mNoticeList[i].msg_url.IndexOf("https://OpenWinUI:") == 0)
                {
                    webPageInfo = mNoticeList[i];

                    break;
                }
            }
        }
        // This runs after the sort in InitNoticeInfo, so the matched notice is shown last;
        // removing and re-adding it keeps the others in order.
        if (webPageInfo != null)
        {
            mNoticeList.Remove(webPageInfo);
            mNoticeList.Add(webPageInfo);
        }

        base.Open();

        LoadUIByPath(UIConst.UI_PLGONGGAO_PATH);

        OpenForm();
	}
    
	/// <summary>
	/// Looks up the widgets by their child names and wires both the blurred background and the
	/// close button to OnClickNext, so either click advances to the next notice.
	/// </summary>
	protected override void InitializeComponent(bool bSuccess)
	{
		base.InitializeComponent(bSuccess);

		m_Sprite = GetSprite(n_Sprite);

		m_Texture = GetUITexture(n_Texture);
		m_ContentList = GetGameObject(n_ContentList);
		m_ContentLb = GetGameObject(n_ContentLb);
		m_ContentImg = GetGameObject(n_ContentImg);
		m_TabList = GetGameObject(n_TabList);
		m_TabItem = GetGameObject(n_TabItem);
		m_TitleLb = GetLabel(n_TitleLb);
        m_CloseBtn = GetTMButton(n_CloseBtn);
        m_NetImage = GetUITexture(n_NetImage);
        m_Background = GetUITexture("Background");
        if (m_Background)
        {
            m_Background.mainTexture = UIManage.GetInstance().GetBlurSceneBackground() as Texture;
            UIEventListener.Get(m_Background.gameObject).onClick = OnClickNext;
        }
        m_CloseBtn.MouseLeftButtonUp = OnClickNext;
	}

	/// <summary>
	/// Shows the first notice as soon as the layout is loaded, whatever bSuccess is; this call
	/// starts the queue.
	/// </summary>
	protected override void OnUILoadFinish(bool bSuccess)
	{
        OnClickNext(m_CloseBtn.gameObject);
	}
    /// <summary>
    /// Pending notices. Index 0 is the next one to show, and OnClickNext removes it when it is
    /// displayed.
    /// </summary>
    private List<Msdk.NoticeInfo> mNoticeList = new List<Msdk.NoticeInfo>();
    /// <summary>
    /// Shared by all instances; it is emptied by Close and by the deferred non-map path in Open.
    /// </summary>
    public static Dictionary<int, string> WebGongGaoInfos = new Dictionary<int, string>();
    /// <summary>
    /// Fetches one scene's notices from the platform SDK and appends those that are live now;
    /// overseas builds add nothing, so Open then closes at once. The whole list is re-sorted after
    /// every call, so notices from several scenes end up in a single order.
    /// </summary>
    void InitNoticeInfo(string scene)
    {
        if (AldaRix.GameEngine.Logic.Context.IsHaiwai)
        {
            return;
        }
        
        MUDebug.Log("the notice scene id is " + scene);
        var notices = Msdk.WGPlatform.Instance.WGGetNoticeData(scene);

        if (null == notices || notices.Count == 0)
        {
            MUDebug.Log("获取公共数据失败 " + notices);
            return;
        }

        for (int i = 0; i < notices.Count; ++i)
        {
            Msdk.NoticeInfo noticeInfo = notices[i];
            if (noticeInfo == null)
            {
                continue;
            }
            MUDebug.Log("the item is " + noticeInfo.ToString());
            long startTime = 0L;
            long endTime = 0L;
            // A notice with an empty or non-numeric time is skipped.
            if (!long.TryParse(noticeInfo.start_time, out startTime) || !long.TryParse(noticeInfo.end_time, out endTime))
            {
                continue;
            }

            long ticks = GongGaoLogic.GetTimeStamp();

            // Both bounds are inclusive: with start 100 and end 200, timestamps 100 and 200 keep
            // the notice, while 99 and 201 skip it.
            if (startTime > ticks)
            {
                continue;
            }

            if (endTime < ticks)
            {
                continue;
            }

            MUDebug.Log("the  add item is " + noticeInfo.ToString());
            mNoticeList.Add(noticeInfo);
        }

        mNoticeList.Sort(GongGaoLogic.CompareOrder);
    }
    void OnClickNext(GameObject obj)
    {
        // An empty queue means every notice has been seen. ReturnPLGongGao is sent only when
        // imageUrl exists, and only InitGongGaoTabXmlData creates it.
        if (null == mNoticeList || mNoticeList.Count == 0)
        {
            if (AldaRix.GameEngine.Network.GameInstance.Game != null && imageUrl != null)
            {
                AldaRix.GameEngine.Network.GameInstance.Game.ReturnPLGongGao();
            }
            Close();
            return;
        }
        mCurNotice = mNoticeList[0];
        // A null entry ends the sequence just as an empty queue does, even if more notices follow
        // it.
        if (null == mCurNotice)
        {
            if (AldaRix.GameEngine.Network.GameInstance.Game != null && imageUrl != null)
            {
                AldaRix.GameEngine.Network.GameInstance.Game.ReturnPLGongGao();
            }
            Close();
            return;
        }
        MUDebug.Log("the cur Notice is " + mCurNotice.ToString());
        // The head is removed before RefreshUI, so the next click shows the following notice.
        mNoticeList.RemoveAt(0);

        RefreshUI();
    }
    private void RefreshUI()
    {
        // content_type 1 shows a downloaded picture and 0 shows text rows; any other value closes
        // the window.
        if (mCurNotice.content_type == 1)
        {
            // The picture is clickable only when its URL is not blank; otherwise the handler is
            // cleared so the previous notice's click does not carry over.
            if (!string.IsNullOrEmpty(mCurNotice.msg_url.Trim()))
            {
                UIEventListener.Get(m_NetImage.gameObject).onClick = ClickNetImage;
            }
            else
            {
                UIEventListener.Get(m_NetImage.gameObject).onClick = null;
            }

            LoadGongGaoImg();
            m_NetImage.gameObject.SetActive(true);
            m_Texture.gameObject.SetActive(false);
        }
        else if (mCurNotice.content_type == 0)
        {
            m_NetImage.gameObject.SetActive(false);
            // The text rows of the previous notice are removed from m_ContentList before the new
            // rows are added.
            NGUITools.DestroyGameObjectChild(m_ContentList);
            // msg_content is parsed into one entry per text row, each with its own style.
            List<GongGaoContentData> gongGaoTextList = GongGaoTabItem.ProcessXmlInfo(mCurNotice.msg_content);
            ShowTextContent(gongGaoTextList);
            // The UITable lays out the rows only after all of them have been added.
            m_ContentList.GetComponent<UITable>().Reposition();
            m_Texture.gameObject.SetActive(true);
        }
        else
        {
            Close();
        }

        m_TitleLb.gameObject.SetActive(true);
        m_TitleLb.text = mCurNotice.msg_title;
    }

    /// <summary>
    /// OpenWinUI links open a game window, and any other URL is handed to the platform to open.
    /// </summary>
    private void ClickNetImage(GameObject obj)
    {
        if (AldaRix.GameEngine.Network.GameInstance.Game != null)
        {
            AldaRix.GameEngine.Network.GameInstance.Game.SendPLGongGao(Global.SafeConvertToInt32(mCurNotice.msg_url));
        }

        string url = mCurNotice.msg_url;
        MUDebug.Log("the ulr is " + url);
        if (url.IndexOf("http://OpenWinUI:") == 0
            || url.IndexOf("https://OpenWinUI:") == 0)
        {
            string[] strs = url.Split(':');
            bool ispringtianGongGao = ConfigSystemParam.GetSystemParamIntNumByName("PLLinkH5IsClose") > 0;
            // When PLLinkH5IsClose is above zero, only the last part is read as a window type; if
            // it is not a number, the window simply stays open.
            if (ispringtianGongGao)
            {
                if (strs.Length >= 2)
                {
                    int windowType = 0;
                    if(int.TryParse(strs[strs.Length - 1], out windowType))
                    {
                        Close();
                        TMUITool.UI((AldaRix.UIEngine.E_UIWindows_Type)windowType, true, true, true, true);
                    }
                }
            }
            else
            {
                // In this branch the window closes before the link is parsed, so a link without a
                // window number only closes it.
                Close();
                int openWindow = 0;
                if (strs.Length >= 3)
                {
                    openWindow = Global.SafeConvertToInt32(strs[2]);
                    //第405张活动面板，需要将id传过去
                    if (openWindow == 405)
                    {
                        // yYid stays -1 when the link has no fourth part. Only a match with
                        // DAO_JU_CHENG_ID selects action 3; any other id selects action 1.
                        long yYid = -1;
                    
                        if (strs.Length >= 4)
                        {
                            yYid = Global.SafeConvertToInt64(strs[3]);
                        }
                        if (yYid == (long)AldaRix.GameEngine.YunYingActivityH5UILogic.DAO_JU_CHENG_ID)
                        {
                            MainUILogic.H5YunYinAction = 3;
                        }
                        else
                        {
                            MainUILogic.H5YunYinAction = 1;

                        }
                        MainUILogic.destH5YunYinActivityID = yYid;
                        PlayZone.GetInstance().ShowUI(ChuanQiUI.YunYingHuoDongH5);
                    }
                    else
                    {
                        // Any other window number is cast straight to a window type and opened.
                        TMUITool.UI((AldaRix.UIEngine.E_UIWindows_Type)openWindow, true, true, true, true);
                    }
                }
            }
        }
        else
        {
            Msdk.WGPlatform.Instance.WGOpenUrl(url);
        }
    }

    private int initHeight;
    private int initWidth;

    /// <summary>
    /// Adds one label row per entry by cloning the m_ContentLb template under m_ContentList; the
    /// caller clears the old rows first and repositions the table afterwards.
    /// </summary>
    private void ShowTextContent(List<GongGaoContentData> list)
    {
        for (int i = 0; i < list.Count; i++)
        {
            GongGaoContentData data = list[i];
            GameObject lbGo = NGUITools.AddChild(m_ContentList, m_ContentLb);
            GongGaoContentLbItem item = lbGo.GetComponent<GongGaoContentLbItem>();
            // Bold rows are drawn at size 22 and ignore their own size.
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

            string str = string.Empty;
            // incIndent becomes leading spaces, so 3 puts three spaces before the text; zero or a
            // negative value adds none.
            if (data.incIndent > 0)
            {
                for (int j = 0; j < data.incIndent; j++)
                {
                    str += " ";
                }
            }
            item.lb.text = str + data.text;
            item.SetPivot(data.align);
            item.CalcWidgetBounds();

            // URL rows get a collider and OpenURLOnClick on the label object, and the row's own
            // BoxCollider is turned off, which leaves the label as the click target.
            if (data.isURL)
            {
                NGUITools.AddWidgetCollider(item.lb.gameObject);
                OpenURLOnClick openUrlClick = NGUITools.AddMissingComponent<OpenURLOnClick>(item.lb.gameObject);
                openUrlClick.IsUrl = true;
                item.GetComponent<BoxCollider>().enabled = false;
            }
        }
    }

    /// <summary>
    /// The notice on screen. OnClickNext sets it, and RefreshUI, LoadImage and ClickNetImage read
    /// it.
    /// </summary>
    private Msdk.NoticeInfo mCurNotice;
    public void LoadGongGaoImg()
    {
        StartCoroutine(LoadImage(), "PLGongGaoLogic.LoadImage", true);
    }
    /// <summary>
    /// Downloads only the first picture of the current notice. With no pictures, or on a download
    /// error (which shows a hint), m_NetImage keeps whatever texture it had before.
    /// </summary>
    IEnumerator LoadImage()
    {
        if (null == mCurNotice || null == mCurNotice.picArray || mCurNotice.picArray.Count == 0)
        {
            yield break;
        }
        string path = mCurNotice.picArray[0].picPath;
        path = PathUtils.GetWWWPath(path);
        if (MUDebug.IsOpenDebug)
        {
            MUDebug.Log("the pic path is " + path);
        }
        WWW www = new WWW(path);

        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_TUPIANDIZHICUOWU6102"), 0, MainHintLogic.HintIconType.Goods);
            yield break;

        }
        Texture2D tex = www.texture;
        m_NetImage.mainTexture = tex;

        if (MUDebug.IsOpenDebug)
        {
            MUDebug.Log("LoadFinishi...............");
        }
    }

    /// <summary>
    /// 运行时获取平台应该读取的xml名称
    /// </summary>
    string GetPlateNameRuntime()
    {
        // Maps the MSDK login platform to a config name; any platform other than QQ or Weixin
        // falls back to the QQ name.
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
    /// Fills m_TabDatas from the tab config once; if data is already present, it returns true at
    /// once. Type 3 entries are kept only once per Pic, which is also their key in imageUrl, and
    /// other entries are kept as they come. Both branches set isNeedOpenPage, so the result is true
    /// whenever the config list has at least one non-null entry.
    /// </summary>
    bool InitGongGaoTabXmlData()
    {
        if (null != m_TabDatas && m_TabDatas.Count > 0)
        {
            return true;
        }

        List<PLGonggaoTabItemVO> list = PLGonggaoTabVO.GetGongGaoTabItemVoByPingTai(GetPlateNameRuntime());

        if (null == list || list.Count <= 0)
            return false;

        if (null != m_TabDatas)
        {
            m_TabDatas.Clear();
        }
        else
        {
            m_TabDatas = new List<PLGonggaoTabItemVO>();
        }

        if (null == imageUrl)
        {
            imageUrl = new AldaRix.Common.DictionaryView<string, PLGonggaoTabItemVO>();
        }
        else
        {
            imageUrl.Clear();
        }

        long startTime = System.DateTime.Now.Ticks;

        bool isNeedOpenPage = false;
        for (int i = 0; i < list.Count; ++i)
        {
            PLGonggaoTabItemVO data = list[i];
            if (null == data) continue;

            if (data.Type == 3)
            {
                isNeedOpenPage = true;
                if (!imageUrl.ContainsKey(data.Pic))
                {
                    imageUrl.Add(data.Pic, data);
                    m_TabDatas.Add(data);
                }
            }
            else
            {
                isNeedOpenPage = true;
                m_TabDatas.Add(data);
            }
        }

        if (isNeedOpenPage)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Builds m_ContentDatas once from the content config and keeps only rows with TabID 1; a null
    /// config list leaves any existing data alone.
    /// </summary>
    private void InitGongGaoXmlData()
    {
        if (null != m_ContentDatas && m_ContentDatas.Count > 0)
        {
            return;
        }

        AldaRix.Common.ListView<PLGonggaoItemVO> list = PLGonggaoVO.GetGongGaoItemVoByPingTai(GetPlateNameRuntime());
        if (null == list)
            return;

        if (null != m_ContentDatas)
        {
            m_ContentDatas.Clear();
        }
        else
        {
            m_ContentDatas = new List<GongGaoContentData>();
        }

        for (int i = 0; i < list.Count; i++)
        {
            int id = list[i].ID;
            int tabId = list[i].TabID;
            int bold = list[i].Bold;
            int size = list[i].Size;
            string color = list[i].Color;
            int inc_indent = list[i].IncIndent;
            int lineInterval = list[i].LineInterval;
            string align = list[i].Align;
            string text = list[i].Text;
            string pic = list[i].Pic;
            int url = list[i].Url;

            if (tabId == 1)
            {
                GongGaoContentData itemData = new GongGaoContentData(id, tabId, bold, size, color, inc_indent, lineInterval, align, text, pic, url);
                m_ContentDatas.Add(itemData);
            }
        }
    }
    public override void OnApplicationPause()
    {
    	base.OnApplicationPause();	
    }

    public override void OnApplicationFocus()
    {
    	base.OnApplicationFocus();
        aTmUIPanel.Invoke("ReShow", 0.5f);
    }

    /// <summary>
    /// Clears the shared state before base.Close and shows the first guide afterwards, so every
    /// close path, the empty-queue ones included, ends there.
    /// </summary>
    public override void Close()
    {
        m_CurSelectTabItemVO = null;
        // The blurred texture came from GetBlurSceneBackground in InitializeComponent. Setting it
        // to null after the release makes a second Close skip the release.
        if (m_Background && m_Background.mainTexture)
        {
            UIManage.GetInstance().ReleaseBlurSceneBackground(m_Background.mainTexture as RenderTexture, false);
            m_Background.mainTexture = null;
        }
        if (null != m_TabItems)
        {
            m_TabItems.Clear();
        }
        WebGongGaoInfos.Clear();
    	base.Close();	
        PlayZone.GetInstance().ShowFirstGuide();
    }

    private void ReShow()
    {
        
    }

    private void OnContentFinishCallBack(GameObject go)
    {
        RepositionContent();
    }

    /// <summary>
    /// Does nothing until the layout has assigned m_ContentList.
    /// </summary>
    public void RepositionContent()
    {
        if (m_ContentList != null)
        {
            m_ContentList.GetComponent<UITable>().Reposition();
        }
    }

    /// <summary>
    /// The web view is shown only after a successful load; a failed load is only logged.
    /// </summary>
    private void OnLoadComplete(UniWebView webView, bool success, string errorMessage) {
        MUDebug.Log("webview load result=" + success);
        if (success) {
            if (null != webView) {
                webView.Show();
            }
        }
    }

    /// <summary>
    /// Computes web view margins scaled from a 1334-wide layout by the screen width the Java plugin
    /// reports. When ShowGongGaoTab is set, fixed margins apply: at width 1334 they are 178 top,
    /// 473 right, 199 bottom and 231 left. Otherwise a 900 by 373 box is centred: at width 1334 and
    /// height 750, top and bottom are (750 - 373) / 2 = 188, and left and right are (1334 - 900) /
    /// 2 = 217.
    /// </summary>
    private UniWebViewEdgeInsets InsetsForScreenOreitation(UniWebView webView, UniWebViewOrientation orientation) {
        if (null == webView) {
            return null;
        }

        bool kaifuhuodong = m_CurSelectTabItemVO.ShowGongGaoTab;
        int cutWidthUnit = 900;
        int cutHeightUnit = 373;
        if (kaifuhuodong)
        {
            cutWidthUnit = 630;
        }
        int width = Screen.width;
        int height = Screen.height;

        int cutWidth = 0;
        int cutHeight = 0;

        width = AldaRix.JavaPlugins.QMQJJava.GetMobileScreenWidth();
        height = AldaRix.JavaPlugins.QMQJJava.GetScreenHeight();
        cutWidth = 0;
        cutHeight = 0;

        cutWidth = (int)(cutHeightUnit * (width / 1334.0f));
        int kaifuCutTop = (int)(178 * (width / 1334.0f));
        int kaifuCutRight = (int)(473 * (width / 1334.0f));
        int kaifuCutBottom = (int)(199 * (width / 1334.0f));
        int kaifuCutLeft = (int)(231 * (width / 1334.0f));
        cutHeight = (int)(cutWidthUnit * (width / 1334.0f));

        if (kaifuhuodong)
        {
            return new UniWebViewEdgeInsets(kaifuCutTop, kaifuCutRight, kaifuCutBottom, kaifuCutLeft);

        }

        return new UniWebViewEdgeInsets((height - cutWidth) / 2, (width - cutHeight) / 2, (height - cutWidth) / 2, (width - cutHeight) / 2);
    }
		
	#endregion
}
