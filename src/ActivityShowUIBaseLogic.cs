/*
 * Builds and runs a pop-up window that shows details for one activity: title, description, info
 * lines, reward icons, a help panel and blurred backdrops. Subclasses supply the prefab path
 * through GetPrefabPath. Open loads that prefab, and InitializeComponent then binds the named
 * widgets and click handlers. Subclasses then call SetBaseInfo, SetInfoData and SetRewardGoods to
 * fill the widgets from ActivityAllVO rows, which GetVoData selects by team type. The blur
 * textures are created on first use and given back to UIManage in Close.
 */
using UnityEngine;
using System.Collections.Generic;
using Server.Data;
using Server;
using AldaRix.GameFramework.Logic;
using AldaRix.Common;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.UIEngine;

public abstract class ActivityShowUIBaseLogic : SelroRel
{
    /// <summary>
    /// Child names looked up in the loaded prefab by InitializeComponent; renaming a node in the
    /// prefab requires changing the matching constant here.
    /// </summary>
    protected const string n_BtnClose = "BtnClose";
    protected const string n_BtnHint = "BtnHint";
    protected const string n_BtnEnter = "BtnEnter";
    protected const string n_Collider = "Collider";
    protected const string n_TitleLb = "TitleLb";
    protected const string n_NameLb = "NameLb";
    protected const string n_NameSubLb = "NameSubLb";
    protected const string n_DescLb = "DescLb";
    protected const string n_HelpLb = "HelpLb";

    protected const string n_InfoGrid = "InfoGrid";
    protected const string n_HelpPanel = "HelpPanel";
    protected const string n_ActivityPanel = "ActivityPanel";
    protected const string n_RewardGrid = "RewardGrid";
    protected const string n_Sweep = "Sweep";

    /// <summary>
    /// Maps the text before '#' in a reward group to the flag drawn on its icons, e.g. "SS#..."
    /// gets ShouSheng.
    /// </summary>
    public static readonly DictionaryView<string, GoodsIcon.GoodsFlagType> RewardGoodsFlagDic = new DictionaryView<string, GoodsIcon.GoodsFlagType>() { 
        { "SS", GoodsIcon.GoodsFlagType.ShouSheng},
        { "ST", GoodsIcon.GoodsFlagType.ShouTong},
        { "GE", GoodsIcon.GoodsFlagType.GaoE},
    };

    /// <summary>
    /// Separates a flag prefix from the goods data inside one '|'-separated reward group.
    /// </summary>
    public static readonly char SYMBLE_FLAG = '#';

    protected TMButton m_BtnClose;
    protected TMButton m_BtnHint;    
    protected TMButton m_BtnEnter;
    protected TMButton m_Collider;

    protected UILabel m_TitleLb;
    protected UILabel m_NameLb;
    protected UILabel m_NameSubLb;
    protected UILabel m_DescLb;
    protected UILabel m_HelpLb;

    protected GameObject m_InfoGrid;
    protected GameObject m_HelpPanel;
    protected GameObject m_ActivityPanel;

    protected UIGrid m_RewardGrid;

    protected TMButton m_Sweep;

    /// <summary>
    /// Root child "BaseObj" of the panel; the close-area colliders are searched under it.
    /// </summary>
    protected Transform m_BaseObj;
    protected Transform m_InfoGridTrans;
    /// <summary>
    /// Created by SetBaseInfo the first time a row has a PicId, then reused for later images.
    /// </summary>
    protected ShowNetImage m_NetPic;
    /// <summary>
    /// Full-screen blurred backdrop created by ShowBlur; its render texture is handed back in
    /// Close.
    /// </summary>
    protected UITexture m_BlurTex;
    /// <summary>
    /// Same kind of backdrop for the help panel, created on the first hint click.
    /// </summary>
    protected UITexture m_HelpBlurTex;

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.NONE;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalTop;
    }

    public abstract string GetPrefabPath();

    public override void Open()
    {
        // Reopening an already open window first runs Close, so the old blur textures are released
        // before a new prefab is loaded.
        if (isOpen())
        {           
            Close();
        }
        base.Open();

        LoadUIByPath(GetPrefabPath());

        OpenForm();
    }

    public override void Close()
    {
        // Stops coroutines on the loaded panel; the null check covers a Close that runs before any
        // prefab has loaded.
        if (aTmUIPanel != null)
        {
            aTmUIPanel.StopAllCoroutines();
        }
      
        //清理ui背景
        if (m_BlurTex)
        {
            UIManage.GetInstance().ReleaseBlurSceneBackground(m_BlurTex.mainTexture as RenderTexture, true);
            // Clearing the reference after the release means a second Close only passes a null
            // texture instead of releasing the same one twice.
            m_BlurTex.mainTexture = null;
        }
        //清理ui背景
        if (m_HelpBlurTex)
        {
            UIManage.GetInstance().ReleaseBlurSceneBackground(m_HelpBlurTex.mainTexture as RenderTexture, true);
            m_HelpBlurTex.mainTexture = null;
        }
        base.Close();
    }

    protected override void InitializeComponent(bool bSuccess)
    {
        if (!bSuccess)
        {
            Close();
            return;
        }

        m_BtnClose = GetTMButton(n_BtnClose);
        m_BtnHint = GetTMButton(n_BtnHint);        
        m_BtnEnter = GetTMButton(n_BtnEnter);
        m_Collider = GetTMButton(n_Collider);

        m_TitleLb = GetLabel(n_TitleLb);
        m_NameLb = GetLabel(n_NameLb);
        m_NameSubLb = GetLabel(n_NameSubLb);
        m_DescLb = GetLabel(n_DescLb);
        m_HelpLb = GetLabel(n_HelpLb);

        m_InfoGrid = GetGameObject(n_InfoGrid);
        m_HelpPanel = GetGameObject(n_HelpPanel);
        m_ActivityPanel = GetGameObject(n_ActivityPanel);

        m_RewardGrid = GetGrid(n_RewardGrid);

        m_Sweep = GetTMButton(n_Sweep);

        m_BaseObj = aTmUIPanel.transform.FindChild("BaseObj");

        m_InfoGridTrans = m_InfoGrid.transform;

        m_BtnClose.MouseLeftButtonUp = OnBtnCloseClick;
        m_BtnHint.MouseLeftButtonUp = OnBtnHintClick;
        m_BtnEnter.MouseLeftButtonUp = OnBtnEnterClick;

        if (m_Sweep != null)
        {
            m_Sweep.MouseLeftButtonUp = OnSweepClick;
        }

        m_Collider.MouseLeftButtonUp = OnColliderClick;
        Vector3 pos = m_HelpPanel.transform.localPosition;
        m_HelpPanel.transform.localPosition = new Vector3(pos.x, pos.y, -2000);

        m_Collider.isMU2Normal = false;
        m_Collider.UsePressedColor = false;
        m_Collider.target.alpha = 1f / 255f;

        #region 关闭窗口的点击区域
        Transform colliderTrans = m_BaseObj.FindChild(n_Collider);
        if (colliderTrans)
        {
            UIEventListener.Get(colliderTrans.gameObject).onClick = OnBtnCloseClick;
        }
       
        //关闭窗口的点击范围设置
        Transform point1Trans = m_BaseObj.FindChild("BasePanel/BgObj/Sprite");
        if (point1Trans)
        {
            BoxCollider leftCollider = NGUITools.AddMissingComponent<BoxCollider>(point1Trans.gameObject);
            leftCollider.size = new Vector3(520f, 610f, 0f);
            leftCollider.center = new Vector3(-250f, -332f, 0f);
        }
       
        Transform point2Trans = m_BaseObj.FindChild("BasePanel/BgObj/Sprite2");
        if (point2Trans)
        {
            BoxCollider rightCollider = NGUITools.AddMissingComponent<BoxCollider>(point2Trans.gameObject);
            rightCollider.size = new Vector3(520f, 610f, 0f);
            rightCollider.center = new Vector3(260f, -332f, 0f);
        }
        #endregion


        if (m_Sweep != null)
        {
            m_Sweep.gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// Only raises IsOnClose; subclasses override this to close their own window type.
    /// </summary>
    protected virtual void OnBtnCloseClick(GameObject go)
    {
        IsOnClose = true;
    }

    /// <summary>
    /// Shows the help panel and, on the first click only, puts a blurred backdrop under it.
    /// </summary>
    protected virtual void OnBtnHintClick(GameObject go)
    {
        m_HelpPanel.SetActive(true);
        if (!m_HelpBlurTex)
        {
            GameObject newGo = new GameObject("helpBlur");
            Transform tran = newGo.transform;
            tran.SetParent(m_HelpPanel.transform);
            tran.localPosition = Vector3.zero;
            tran.localScale = Vector3.one;
            m_HelpBlurTex = newGo.AddComponent<UITexture>();
            NGUITools.AddMissingComponent<TMUIAdaption>(newGo);
            if (m_HelpBlurTex != null && m_HelpBlurTex.mainTexture == null)
            {
                m_HelpBlurTex.mainTexture = UIManage.GetInstance().GetBlurUIBackground();
                m_HelpBlurTex.height = UIRoot.list[0].manualHeight;
                // The help backdrop is five units wider than the screen's manual width, while the
                // main backdrop in ShowBlur uses the exact width.
                m_HelpBlurTex.width = UIRoot.list[0].manualWidth + 5;
            }
        }
    }

    /// <summary>
    /// Empty here; subclasses decide what entering the activity does.
    /// </summary>
    protected virtual void OnBtnEnterClick(GameObject go)
    {
    }

    protected virtual void OnSweepClick(GameObject go)
    {
    }

    /// <summary>
    /// Clicking the transparent collider hides the help panel again.
    /// </summary>
    protected virtual void OnColliderClick(GameObject go)
    {
        m_HelpPanel.SetActive(false);
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
    }

    /// <summary>
    /// Fills the title, name, description, optional rewards, picture, backdrop and help text from
    /// one row. A null row changes nothing.
    /// </summary>
    public void SetBaseInfo(ActivityAllVO vo, bool showAwardGoods = true)
    {
        if (vo == null)
        {
            return;
        }

        m_TitleLb.text = vo.ActivityName;
        m_NameLb.text = vo.HuoDongName;
        try
        {
            // The description may contain {0}, which becomes a line break; a malformed format
            // string is logged and the label keeps its old text.
            m_DescLb.text = string.Format(vo.HuoDongDes, "\n");
        }
        catch (System.Exception)
        {
            Debug.LogError("ActivityAll.xml 表格 HuoDongDes配置错误");
        }

        if (showAwardGoods)
        {
            // Passing showAwardGoods as false leaves the reward grid as it was, so the caller can
            // fill it by its own rules.
            SetRewardGoods(vo.AwardGoods);
        }

        if (!string.IsNullOrEmpty(vo.PicId))
        {
            if (!m_NetPic)
            {
                GameObject newGo = new GameObject("pic");
                Transform tran = newGo.transform;
                tran.SetParent(aTmUIPanel.transform);
                // The picture is placed at a fixed offset (70, 5) from the panel centre, with
                // depth 5.
                tran.localPosition = new Vector3(70, 5, 0);
                UITexture texture = newGo.AddComponent<UITexture>();
                texture.depth = 5;
                m_NetPic = newGo.AddComponent<ShowNetImage>();
                m_NetPic.MakePixelPerfect = true;
            }
            m_NetPic.ShowImage("NetImages/GameRes/MU2ImagesNew/activity/" + vo.PicId);
        }

        ShowBlur();

        // Config text stores line breaks as the two characters backslash and n; they are turned
        // into real newlines before display.
        SetHelpInfo(vo.Explain.Replace(@"\n","\n"));
    }

    // 显示背景模糊
    protected virtual void ShowBlur()
    {
        //构建ui背景
        if (!m_BlurTex)
        {
            GameObject newGo = new GameObject("blur");
            Transform tran = newGo.transform;
            tran.SetParent(aTmUIPanel.transform);
            tran.localPosition = Vector3.zero;
            tran.localScale = Vector3.one;
            m_BlurTex = newGo.AddComponent<UITexture>();
            NGUITools.AddMissingComponent<TMUIAdaption>(newGo);
            // The texture is only filled right after creation, so a later call never swaps in a
            // new blur image.
            if (m_BlurTex != null && m_BlurTex.mainTexture == null)
            {
                m_BlurTex.mainTexture = UIManage.GetInstance().GetBlurUIBackground();
                m_BlurTex.height = UIRoot.list[0].manualHeight;
                m_BlurTex.width = UIRoot.list[0].manualWidth;
            }
        }
    }

    /// <summary>
    /// Lets a subclass widen the description label, e.g. 600 in the warrior test window.
    /// </summary>
    public void SetDescWidth(int width)
    {
        m_DescLb.width = width;
    }

    /// <summary>
    /// Writes one entry per label child of the info grid, in list order. All children are hidden
    /// first, so a null or empty list leaves the grid blank.
    /// </summary>
    public void SetInfoData(List<string> infoList)
    {
        NGUITools.SetActiveChildren(m_InfoGrid.gameObject, false);
        if (infoList == null) return;
        // With 3 label children and 4 entries, the error is logged and no line is shown at all.
        if (infoList.Count > m_InfoGridTrans.childCount)
        {
            Debug.LogError("显示信息的条数也太多了，放不下了。");
            return;
        }
        for (int i = 0; i < infoList.Count; i++)
        {
            UILabel label = m_InfoGridTrans.GetChild(i).GetComponent<UILabel>();
            label.text = infoList[i];
            label.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Keeps the dictionary last passed to the overload below, so ModifyInfoData can change one
    /// entry and redraw.
    /// </summary>
    protected Dictionary<int, string> m_InfoStrDic = new Dictionary<int, string>();
    /// <summary>
    /// Same display as the list overload, with lines in the dictionary's enumeration order. The
    /// caller's dictionary object is kept and later changed by ModifyInfoData.
    /// </summary>
    public void SetInfoData(Dictionary<int, string> infoList)
    {
        m_InfoStrDic = infoList;
        NGUITools.SetActiveChildren(m_InfoGrid.gameObject, false);
        if (infoList == null) return;
        if (infoList.Count > m_InfoGridTrans.childCount)
        {
            Debug.LogError("显示信息的条数也太多了，放不下了。");
            return;
        }
        int i = 0;
        foreach (var item in infoList)
        {
            UILabel label = m_InfoGridTrans.GetChild(i).GetComponent<UILabel>();
            label.text = item.Value;
            label.gameObject.SetActive(true);
            i++;
        }
    }

    /// <summary>
    /// Updates or adds one keyed line, then rewrites every label from child 0 in enumeration order.
    /// </summary>
    public void ModifyInfoData(int key, string val)
    {
        if (m_InfoStrDic.ContainsKey(key))
        {
            m_InfoStrDic[key] = val;
        }
        else
        {
            m_InfoStrDic.Add(key, val);
        }

        int i = 0;
        foreach (var item in m_InfoStrDic)
        {
            UILabel label = m_InfoGridTrans.GetChild(i).GetComponent<UILabel>();
            label.text = item.Value;
            label.gameObject.SetActive(true);
            i++;
        }
    }

    //////奖励物品
    public void SetRewardGoods(string goodsStr, bool showFlagGoods = false)
    {
        m_RewardGrid.Clear();
        string[] strArr = goodsStr.Split('|');

        for (int index = 0; index < strArr.Length; index++)
        {
            GoodsIcon.GoodsFlagType rewardFlag = GoodsIcon.GoodsFlagType.None;
            string sourceStr = string.Empty;

            if (strArr[index].Contains(SYMBLE_FLAG.ToString()))
            {
                string[] arr = strArr[index].Split(SYMBLE_FLAG);
                // A group with more than one '#' keeps sourceStr empty and is skipped below.
                if (arr.Length == 2)
                {
                    // An unknown prefix leaves rewardFlag as None, so that group is treated as
                    // unflagged.
                    var findFlag = RewardGoodsFlagDic.TryGetValue(arr[0], out rewardFlag);
                    sourceStr = arr[1];
                }
            }
            else
            {
                rewardFlag = GoodsIcon.GoodsFlagType.None;
                sourceStr = strArr[index];
            }

            // && binds tighter than ||, so this skips a plain group when flagged ones are wanted,
            // or a flagged group when plain ones are wanted.
            if (showFlagGoods && rewardFlag == GoodsIcon.GoodsFlagType.None || !showFlagGoods && rewardFlag != GoodsIcon.GoodsFlagType.None)
                continue;

            if (!string.IsNullOrEmpty(sourceStr))
            {
                List<GoodsData> goodsDataList = UIHelper.ParseRewardGoodsList(sourceStr);
                SetRewardGoods(goodsDataList, rewardFlag);
            } 
        }
    }

    /// <summary>
    /// Adds one icon per goods entry under the reward grid, all with the same flag. It does not
    /// clear the grid; the string overload does that first.
    /// </summary>
    private void SetRewardGoods(List<GoodsData> _list, GoodsIcon.GoodsFlagType goodsFlag = GoodsIcon.GoodsFlagType.None)
    {
        for (int i = 0; i < _list.Count; i++)
        {
            GoodsIcon icon = GetGoodsIcon();
            icon.goodsData = _list[i];
            icon.SetPartent(m_RewardGrid.transform);
            icon.TipType = (int)TipTypes.GoodsText;
            icon.flagType = goodsFlag;
            icon.OnMouseButtonUp = (GameObject e) =>
            {
                // Turns the main camera back on before showing the goods tip.
                if (Global.MainCamera != null)
                {
                    Global.MainCamera.enabled = true;
                }
                TMTools.ShowTip(icon, TipTypes.GoodsText, AldaRix.GameFramework.Logic.GoodsOwnerTypes.SysGifts, icon.goodsData, true);
            };

            icon.EnhanceLevel.gameObject.SetActive(false);
        }
        // Fixed 87-unit cell spacing; repositionNow makes the grid lay out the new icons.
        m_RewardGrid.cellWidth = 87;
        m_RewardGrid.repositionNow = true;
    }
    
    /// <summary>
    /// Appends to whatever the grid already holds; isFirst marks every added icon with the ShouTong
    /// flag.
    /// </summary>
    public void AddRewardGoods(string goodsStr, bool isFirst = false)
    {
        // Takes icons from GoodIconManager and, unlike the private SetRewardGoods, does not
        // re-enable the main camera on click.
        List<GoodsData> goodsDataList = UIHelper.ParseRewardGoodsList(goodsStr);
        for (int i = 0; i < goodsDataList.Count; i++)
        {
            GoodsIcon icon = GoodIconManager.GetGoodsIcon();
            icon.goodsData = goodsDataList[i];
            icon.SetPartent(m_RewardGrid.transform);
            icon.TipType = (int)TipTypes.GoodsText;
            icon.flagType = isFirst ? GoodsIcon.GoodsFlagType.ShouTong : GoodsIcon.GoodsFlagType.None; 
            icon.OnMouseButtonUp = (GameObject e) =>
            {
                TMTools.ShowTip(icon, TipTypes.GoodsText, AldaRix.GameFramework.Logic.GoodsOwnerTypes.SysGifts, icon.goodsData, true);
            };

            icon.EnhanceLevel.gameObject.SetActive(false);
        }

        m_RewardGrid.cellWidth = 87;
        m_RewardGrid.repositionNow = true;
    }

    public void SetHelpInfo(string helpStr)
    {
        m_HelpLb.text = helpStr;
        // The hint button is only visible when there is help text to show.
        m_BtnHint.gameObject.SetActive(!string.IsNullOrEmpty(helpStr));
    }

    /// <summary>
    /// Scans every ActivityAllVO row, skips null rows and keeps those whose ActivityTeam equals the
    /// given type. The order follows the table's enumeration, and the result is empty when nothing
    /// matches.
    /// </summary>
    public static ListView<ActivityAllVO> GetVoData(ActivityTeamType activityTeamID)
    {
        ListView<ActivityAllVO> datas = new ListView<ActivityAllVO>();
        for (DictionaryView<int, ActivityAllVO>.Enumerator iter = ActivityAllVO.GetEnumrator(); iter.MoveNext(); )
        {
            if (iter.Current.Value == null) continue;

            if (iter.Current.Value.ActivityTeam == (int)activityTeamID)
            {
                datas.Add(iter.Current.Value);
            }
        }
        return datas;
    }
}
