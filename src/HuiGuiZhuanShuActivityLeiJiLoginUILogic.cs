/*
 * Shows the reward tiers of one activity as a pooled list of rows. Each row has a name, a
 * Condition1 figure in its day label, the award icons for the player's occupation, a claim button
 * and check marks once the tier is claimed. SetParam stores the activity tab and asks the server
 * for its info. Replies to that request and to a claim come through socket observers into the
 * static UpdateUI, which passes them to the open window. OnUILoadFinish creates the row pool that
 * updateUI depends on, and it also fills the banner images and the date range.
 */
using UnityEngine;
using System.Collections.Generic;
using AldaRix.UIEngine;
using Server.Data;

public class HuiGuiZhuanShuActivityLeiJiLoginUILogic : SelroRel
{

    #region Reference Variables
    /// <summary>
    /// Child names looked up in the loaded prefab by InitializeComponent; huiguiItem and Gou are
    /// templates that are cloned for rows and check marks.
    /// </summary>
    protected const string n_huiguiItem = "huiguiItem";

    protected const string n_Gou = "Gou";

    protected const string n_ActivityTime = "ActivityTime";

    protected const string n_AwardGrid = "AwardGrid";
    protected const string n_AwardScrollView = "AwardScrollView";
    protected const string n_kuang = "kuang";
    protected const string n_zi = "zi";
    protected GameObject m_huiguiItem;
    protected GameObject m_Gou;
    protected UILabel m_ActivityTime;
    protected UIGrid m_AllAwardGrid;
    protected UIScrollView m_AwardScrollView;
    protected ShowNetImage m_kuang;
    protected ShowNetImage m_zi;

    #endregion

    /// <summary>
    /// Pool of row objects under the award grid, where inactive entries are free for reuse; it is
    /// created in OnUILoadFinish, so updateUI needs the load to have finished.
    /// </summary>
    private List<GameObject> listAllItemGo;

    /// <summary>
    /// Tab item given through SetParam; its images, dates and ActID drive the window.
    /// </summary>
    private MActivityTabItem curActivityTabVO;

    /// <summary>
    /// The activity's awards, and again after a claim, reach the window while it is open.
    /// </summary>
    protected override void RegisterSocketEvent()
    {
        base.RegisterSocketEvent();
        // Info replies pass isFirst true so that rows play their staggered entry tween; claim
        // replies rebuild the list without it.
        RegisterObserver((int)AldaRix.GameEngine.Network.TCPGameServerCmds.CMD_SPR_ACTIVITY_GET_INFO, e => UpdateUI(DataHelperEx.BytesToObject<MsgMActivityRsp>(e.bytesData, 0, e.bytesData.Length), true));
        RegisterObserver((int)AldaRix.GameEngine.Network.TCPGameServerCmds.CMD_SPR_ACTIVITY_AWARD, e => UpdateUI(DataHelperEx.BytesToObject<MsgMActivityRsp>(e.bytesData, 0, e.bytesData.Length)));
    }

    public override AldaRix.UIEngine.E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_HuiGuiZhuanShuActivityLeiJiLogin;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    public override void Open()
    {
        m_bIsFullScreenUI = true;
        // Reopening a window that is already open closes it first, so the prefab loads again.
        if (isOpen())        
            Close();        

        base.Open();
        LoadUIByPath(UIConst.UI_HuiGuiZhuanShuActivityLeiJiLoginUI);

        OpenForm();
    }

    protected override void InitializeComponent(bool bSuccess)
    {

        base.InitializeComponent(bSuccess);

        m_huiguiItem = GetGameObject(n_huiguiItem);
        m_Gou = GetGameObject(n_Gou);

        m_ActivityTime = GetLabel(n_ActivityTime);
        m_AllAwardGrid = GetGrid(n_AwardGrid);
        m_AwardScrollView = GetUIScrollView(n_AwardScrollView);
        m_kuang = GetNetImage(n_kuang);
        m_zi = GetNetImage(n_zi);
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        // A fresh list on each load drops references to rows from an earlier load.
        listAllItemGo = new List<GameObject>();
        if(curActivityTabVO != null)
        {
            StringBuilderTool tool = StringBuilderTool.Instance;
           

            tool.Clear();
            // Background and Image are both formatted into PATH_FULI to build the network image
            // paths.
            tool.AppendFormat(UIConst.PATH_FULI, curActivityTabVO.Background);
            m_kuang.ShowImage(tool.ParseString());

            tool.Clear();
            tool.AppendFormat(UIConst.PATH_FULI, curActivityTabVO.Image);
            m_zi.ShowImage(tool.ParseString());

            tool.Clear();

            System.DateTime fromDate = curActivityTabVO.FromDate;
            System.DateTime endDate = curActivityTabVO.ToDate;
            // The label reads start-end in yyyy.MM.dd, with the ended string appended once the
            // corrected current time is past ToDate.
            System.DateTime currDate = AldaRix.GameEngine.Logic.Global.GetCorrectDateTime();
            tool.Append(fromDate.ToString("yyyy.MM.dd"));
            tool.Append("-");
            tool.Append(endDate.ToString("yyyy.MM.dd"));
            if (currDate > endDate)
            {
                tool.Append(Localization.Get("STR_HUODONGYIJIESHU322"));
            }
            m_ActivityTime.text = tool.ParseString();
            tool.Clear();
        }
    }

    public override void SetParam(object param)
    {
        // Cleared first, so a param that is not an MActivityTabItem leaves no tab and sends no
        // request.
        this.curActivityTabVO = null;
        if(param != null && param is MActivityTabItem)
        {
            this.curActivityTabVO = param as MActivityTabItem;
            // The reply arrives through the GET_INFO observer with isFirst true.
            AldaRix.GameEngine.Network.GameInstance.Game.CMD_SPR_ACTIVITY_GET_INFO(this.curActivityTabVO.ActID);
        }

    }
    
    #region level up activity
    private void updateUI(MsgMActivityRsp vActivityData, bool isFirst = false)
    {

        if (vActivityData == null)
        {

            return;

        }


        // Every pooled row is hidden, then one is reactivated per achievement, so extra rows from
        // a longer earlier list stay hidden.
        releaseAllItemGameObject();

        Dictionary<int, MActivityRoleAchievement> dicRoleAch = null;

        MRoleActivity roleActivity = vActivityData.m_roleActivity;

        if (roleActivity != null)
        {

            dicRoleAch = roleActivity.m_achievements;

        }


        Dictionary<int, MsgAchievementItem> dicAch = vActivityData.m_archiements;


        if (dicAch != null)
        {
            int i = 0;
            // Rows follow the dictionary's enumeration order, and i counts them from 0.
            foreach (KeyValuePair<int, MsgAchievementItem> pair in dicAch)
            {


                int key = pair.Key;


                MsgAchievementItem arch = pair.Value;

                MActivityRoleAchievement rolArch = null;

                if (dicRoleAch != null)
                {

                    // With no progress entry, rolArch stays null, and updateItemUI leaves the
                    // row's button and red dot as they were.
                    dicRoleAch.TryGetValue(key, out rolArch);
                }


                GameObject activeItem = getItemGameObject();
                //给Item赋唯一标识
                AldaRix.GameEngine.Logic.Global.SetParamOb<int>(activeItem, i);

                updateItemUI(activeItem, arch, rolArch, isFirst);
                i++;
            }

            // The grid repositions once, after all rows are filled.
            m_AllAwardGrid.repositionNow = true;
        }

    }
    private void updateItemUI(GameObject goItem, MsgAchievementItem configData, MActivityRoleAchievement roleData, bool isFirst = false)
    {
        if (goItem == null)
            return;
        
        GameObject goHongDian = GetGameObject("HongDian", goItem);
        TMButton tmButton = GetTMButton("BtnGet", goItem);

        UILabel nameLb = GetLabel("Name", goItem);
        UIGrid goodsGrid = GetGrid("GoodsGrid", goItem);

        UIGrid gouGrid = GetGrid("GouGrid",goItem);
        UILabel dayLabel = GetLabel("day", goItem);
        if (isFirst)
        {
            TweenScale ts = goItem.GetComponent<TweenScale>();

            if (ts != null)
            {
                //播放动画的延迟，以及动画
                int index = AldaRix.GameEngine.Logic.Global.GetParamOb<int>(goItem);

                // Example: the row at index 2 starts after 0.3 + 2 × 0.1 = 0.5 seconds.
                ts.delay = 0.3f + index * 0.1f;
                ts.PlayForward();

            }
        }
        if (configData != null)
        {

            nameLb.text = configData.Name;

            dayLabel.text = string.Format("{0}", configData.Condition1);

        }

        bool isGouShow = false;

        if (roleData != null)
        {
            // m_awardState 1 enables the button and shows the red dot; 2 shows check marks and the
            // already-claimed text; any other value disables the button and keeps the claim text.
            isGouShow = roleData.m_awardState == 2;
            tmButton.isEnabled = roleData.m_awardState == 1;
            tmButton.Text = !isGouShow ? Localization.Get("STR_TASK_DAILYTASK_GETAWARD") : Localization.Get("STR_TASK_DAILYTASK_ALREAD_GET");
            goHongDian.SetActive(roleData.m_awardState == 1);

        }


        // The button carries its config, so clickBtn can recover ActID and ID from the clicked
        // object.
        AldaRix.GameEngine.Logic.Global.SetParamOb<MsgAchievementItem>(tmButton.gameObject, configData);
        tmButton.MouseLeftButtonUp = clickBtn;
        // 梯次 礼包不可见处理
        GoodsIcon[] goodsIconArr = goodsGrid.GetComponentsInChildren<GoodsIcon>(true);

        if (goodsIconArr != null && goodsIconArr.Length > 0)
        {
            for (int i = 0; i < goodsIconArr.Length; i++)
            {
                if (goodsIconArr[i] != null)
                {
                    // Icons from this pooled row's previous fill, inactive ones included, are
                    // handed back before new ones are made.
                    ReleaseGoodIcons(goodsIconArr[i]);
                }
            }
        }


        int gouCount = gouGrid.transform.childCount;

        if (gouCount > 0)
        {
            for (int j = 0; j < gouCount; j++)
            {

                // All check marks start hidden, so a reused row shows none unless this tier is
                // claimed.
                gouGrid.transform.GetChild(j).gameObject.SetActive(false);
            }

        }


        List<GoodsData> awardsList = null;
        // Awards are keyed by the role's Occupation; with no entry for it, or no role data, the
        // row gets no icons or marks.
        if (configData.Awards != null && AldaRix.GameEngine.Logic.Global.Data != null && AldaRix.GameEngine.Logic.Global.Data.roleData != null && configData.Awards.TryGetValue(AldaRix.GameEngine.Logic.Global.Data.roleData.Occupation, out awardsList))
        {

            if (awardsList == null)
            {

                return;
            }

            for (int k = 0; k < awardsList.Count; k++)
            {

                GoodsIcon goodsIcon = GetGoodsIcon(awardsList[k]);

                goodsIcon.SetPartent(goodsGrid.transform);

                goodsIcon.OnMouseButtonUp = clickIcon;

            }

            goodsGrid.repositionNow = true;

            // 勾

            if (isGouShow)
            {

                // One check mark per award: existing children are reused and extra ones are cloned
                // from m_Gou. Example: 3 awards with 2 existing marks turn both on and add one.
                for (int l = 0; l < awardsList.Count; l++)
                {

                    if (l < gouGrid.transform.childCount)
                    {

                        gouGrid.transform.GetChild(l).gameObject.SetActive(true);
                    }
                    else
                    {
                        GameObject gougo = NGUITools.AddChild(gouGrid.gameObject, m_Gou);
                        gougo.SetActive(true);
                    }

                }

                gouGrid.repositionNow = true;
            }
        }

        
    }

    /// <summary>
    /// Shows a goods tip for the clicked award icon; objects without a GoodsIcon are ignored.
    /// </summary>
    private void clickIcon(GameObject obj)
    {

        if (obj == null)
        {

            return;

        }
        GoodsIcon icon = obj.GetComponent<GoodsIcon>();

        if (icon == null)
        {

            return;
        }

        //请求Tips信息
        TMTools.ShowTip(icon, AldaRix.GameFramework.Logic.TipTypes.GoodsText, AldaRix.GameFramework.Logic.GoodsOwnerTypes.SysGifts, icon.goodsData);

    }

    private void clickBtn(GameObject go)
    {
        if (go == null)
        {
            return;
        }

        MsgAchievementItem configData = AldaRix.GameEngine.Logic.Global.GetParamOb<MsgAchievementItem>(go);

        if (configData == null)
        {
            return;
        }

        // The reply comes back through the AWARD observer, which rebuilds the whole list.
        AldaRix.GameEngine.Network.GameInstance.Game.CMD_SPR_ACTIVITY_AWARD(configData.ActID, configData.ID);

    }


    public static void UpdateUI(MsgMActivityRsp mActivityData, bool isFirst = false)
    {

        // Looks up the registered window of this type and updates it only while it is open, so
        // replies after closing change nothing.
        HuiGuiZhuanShuActivityLeiJiLoginUILogic logic = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_HuiGuiZhuanShuActivityLeiJiLogin) as HuiGuiZhuanShuActivityLeiJiLoginUILogic;
        if (logic != null && logic.isOpen())
        {

            logic.updateUI(mActivityData, isFirst);

        }



    }



    /// <summary>
    /// Rows are hidden rather than destroyed so that getItemGameObject can reuse them.
    /// </summary>
    public void releaseAllItemGameObject()
    {


        for (int i = 0; i < listAllItemGo.Count; i++)
        {

            if (listAllItemGo[i].activeSelf)
            {

                listAllItemGo[i].SetActive(false);
            }

        }

    }

    /// <summary>
    /// Returns the first inactive pooled row after reactivating it; otherwise it clones
    /// m_huiguiItem under the award grid, adds the clone to the pool and returns it.
    /// </summary>
    public GameObject getItemGameObject()
    {

        int i = 0;

        for (i = 0; i < listAllItemGo.Count; i++)
        {

            if (!listAllItemGo[i].activeSelf)
            {

                listAllItemGo[i].SetActive(true);

                return listAllItemGo[i];

            }

        }

        GameObject item = NGUITools.AddChild(m_AllAwardGrid.gameObject, m_huiguiItem);
        item.SetActive(true);

        listAllItemGo.Add(item);

        return item;

    }
    #endregion



    /// <summary>
    /// Close
    /// </summary>
    public override void Close()
    {
        base.Close();
    }

}
