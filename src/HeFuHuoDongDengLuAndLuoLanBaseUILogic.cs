/*
 * Shared base for the merge login-gift and Roland panels, which use one prefab and one row layout.
 * Open loads the prefab, InitializeComponent finds the common widgets by name, and OnUILoadFinish
 * fills the title, banner and activity dates from the subclass's GetHeFuHuoDongType. Subclasses
 * then clone the hidden row template into itemGrid once per config row, record each row in
 * m_dengLuAndLuoLanItemDic, and call InitItemGrid for its reward icons. Close empties those
 * records.
 */
using AldaRix.Common;
using AldaRix.UIEngine;
using Server.Data;
using UnityEngine;

/// <summary>
/// 合服活动：常规活动登录礼包和活动回顾之里程碑（活动东西形式完全雷同》_《）
/// </summary>
public abstract class HeFuHuoDongDengLuAndLuoLanBaseUILogic : SelroRel
{
    /// <summary>
    /// 合服两项活动的区分变量
    /// </summary>
    public enum E_ItemIndex
    {
        /// <summary>
        /// Subclasses cast the running config-row index to this, so the first row is One and the
        /// second is Two.
        /// </summary>
        One,
        Two,
    }

    #region 配置

    /// <summary>
    /// Names of child objects looked up with GetGameObject, GetLabel and similar calls; each must
    /// match a node name in the prefab.
    /// </summary>
    protected string title_NetImage = "title_NetImage";
    protected string background_NetImage = "background_NetImage";
    protected string huodongshijianDes = "huodongshijianDes";
    protected string huodongshijianValue = "huodongshijianValue";
    protected string itemGrid = "itemGrid"; //每项对应的格子
    protected string itemRewardPrefab = "ItemRewardPrefab"; //项预制

    #region 活动说明

    protected string s_HelpBtn = "HelpBtn";
    protected string s_HelpPanel = "HelpPanel";
    protected string s_HelpLabel = "HelpLabel";
    protected string s_HelpPanelCloseObj = "HelpPanelCloseObj";
    #endregion

    #region 登录礼包部分

    protected string dengluObj = "DengluObj";
    protected string denglu_denglulingqu = "denglulingqu";
    protected string denglu_lingqu = "lingqu";
    protected string denglu_vipNumLabel = "vipNumLabel";
    protected string denglu_Obj1 = "Denglu1";
    protected string denglu_Obj2 = "Denglu2";

    #endregion

    #region 罗兰争霸部分

    protected string luolanzhengbaObj = "LuolanzhengbaObj";
    protected string luolanzheng_jiangli = "jiangli";
    protected string luolanzheng_luolanchengzhu = "luolanchengzhu";

    #endregion

    #region 共同部分

    protected string goodIconGrid = "GoodIconGrid"; //物品父节点
    protected string getRewardBtn = "GetRewardBtn";
    protected string getRewardBtnLabel = "BtnLabel";
    protected string huoDongTipObj = "HuoDongTipIcon"; //提示
    protected string haveGetAwardObj = "HaveGetAwardObj";
    protected string haveGetAwardLbl = "HasGetAward_Lbl";

    #endregion

    #endregion

    #region 控件

    protected ShowNetImage m_titleNetImage;//标题
    protected ShowNetImage m_backgroundNetImage;//背景

    protected UILabel m_huodongshijianDes; //活动时间文本描述
    protected UILabel m_huodongshijianValue; //活动时间

    protected UILabel m_helpLabel; //帮助label
    protected TMButton m_helpBtn; //帮助按钮
    protected GameObject m_helpPanel; //帮助面板
    protected GameObject m_helpPanelCloseObj; //帮助面板的关闭obj
    
    protected GameObject m_itemRewardPrefab;
    protected UIGrid m_itemGrid;

    #endregion

    //每项活动，有各自的配置等信息等
    //key：两项活动的_ID唯一，不同
    protected DictionaryView<int, HeFuHuoDongDengLuAndLuoLanItem> m_dengLuAndLuoLanItemDic = new DictionaryView<int, HeFuHuoDongDengLuAndLuoLanItem>();

    public override void Open()
    {
        // Closing first clears the cached rows before the panel is loaded again.
        if (isOpen())
        {
            Close();
        }
        base.Open();
        LoadUIByPath(UIConst.UI_HeFuHuoDongDengLuLiBao_PATH);
        OpenForm();
    }

    /// <summary>
    /// The row template is hidden because it serves only as the source for clones. The help panel
    /// and its button start hidden, and only the Roland subclass may show them.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        m_titleNetImage = GetGameObject(title_NetImage).GetComponent<ShowNetImage>();
        m_backgroundNetImage = GetGameObject(background_NetImage).GetComponent<ShowNetImage>();
        m_huodongshijianDes = GetLabel(huodongshijianDes);
        m_huodongshijianValue = GetLabel(huodongshijianValue);
        m_itemRewardPrefab = GetGameObject(itemRewardPrefab);
        NGUITools.SetActive(m_itemRewardPrefab, false);
        
        m_helpBtn = GetTMButton(s_HelpBtn);
        m_helpPanel = GetGameObject(s_HelpPanel);
        m_helpLabel = GetLabel(s_HelpLabel);
        m_helpPanelCloseObj = GetGameObject(s_HelpPanelCloseObj);
        NGUITools.SetActive(m_helpPanel, false);
        NGUITools.SetActive(m_helpBtn.gameObject, false);

        //初始化该大项或者小项的物品父节点
        m_itemGrid = GetGrid(itemGrid);
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        // Both URLs come from a switch on the activity type; any type other than the two handled
        // gives an empty string.
        m_titleNetImage.URL = GetTitleUrl();
        m_backgroundNetImage.URL = GetBackgroundUrl();
        m_huodongshijianDes.text = Localization.Get("STR_HUODONGSHIJIAN459");
        // Uses the data manager's cached start time, so before the server reply the text can show
        // the default DateTime.
        m_huodongshijianValue.text = HeFuHuoDongDataManager.Instance.GetActivityStartAndEndTimeString(GetHeFuHuoDongType());
    }

    /// <summary>
    /// 初始化物品格子
    /// </summary>
    protected void InitItemGrid(GoodsData goodData, HeFuHuoDongDengLuAndLuoLanItem dengLuAndLuoLanItem)
    {
        // Icons are parented to the GoodIconGrid inside this row, not to the panel's itemGrid.
        UIGrid goodsGrid = GetGrid(goodIconGrid, dengLuAndLuoLanItem.itemParentObj);
        GoodsIcon goodsIcon = GoodIconManager.GetGoodsIcon();
        goodsIcon.goodsData = goodData;
        goodsIcon.SetPartent(goodsGrid.transform);
        goodsIcon.TipType = (int)AldaRix.GameFramework.Logic.TipTypes.GoodsText;
        // The handler reads goodsIcon.goodsData at click time, so it reflects any later change to
        // that field.
        goodsIcon.OnMouseButtonUp = delegate (GameObject s)
        {
            TMTools.ShowTip(goodsIcon, AldaRix.GameFramework.Logic.TipTypes.GoodsText, AldaRix.GameFramework.Logic.GoodsOwnerTypes.SysGifts, goodsIcon.goodsData, true);
        };
        // Kept so the state handlers can tick every icon of this row once the reward is claimed.
        dengLuAndLuoLanItem.goodsIconList.Add(goodsIcon);
    }

    private string GetTitleUrl()
    {
        string str = string.Empty;
        switch (GetHeFuHuoDongType())
        {
            case HeFuHuoDongType.HFHDT_DengLuLiBao: 
                str = @"NetImages/GameRes/MU2ImagesNew/HeFuHuoDong/HeFu_DengLu_Title.png";
                break;
            case HeFuHuoDongType.HFHDT_LuoLanZhengBa: 
                str = @"NetImages/GameRes/MU2ImagesNew/HeFuHuoDong/HeFu_LuoLanZhengBa_Title.png";
                break;
        }
        return str;
    }

    private string GetBackgroundUrl()
    {
        string str = string.Empty;
        switch (GetHeFuHuoDongType())
        {
            case HeFuHuoDongType.HFHDT_DengLuLiBao:
                str = @"NetImages/GameRes/MU2ImagesNew/HeFuHuoDong/HeFuHuoDongBanner.png";
                break;
            case HeFuHuoDongType.HFHDT_LuoLanZhengBa:
                str = @"NetImages/GameRes/MU2ImagesNew/HeFuHuoDong/HeFuHuoDongBanner2.png";
                break;
        }
        return str;
    }
    
    public override void Close()
    {
        //清理缓存的数据
        var it = m_dengLuAndLuoLanItemDic.GetEnumerator();
        // Empties each row's icon list and then the row records, so the next open rebuilds them
        // from config.
        while (it.MoveNext())
        {
            it.Current.Value.goodsIconList.Clear();
        }
        it.Dispose();
        m_dengLuAndLuoLanItemDic.Clear();

        base.Close();
    }

    /// <summary>
    /// UI类型
    /// </summary>
    protected abstract HeFuHuoDongType GetHeFuHuoDongType();
}
