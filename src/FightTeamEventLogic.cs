/// <summary>
/// 战盟事件表
/// </summary>
using UnityEngine;
using System.Collections.Generic;
using AldaRix.UIEngine;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.Logic;
using Server.Data;
using AldaRix.GameEngine.Data;
using AldaRix.GameFramework.Logic;

/// <summary>
/// Window listing the guild's event log and, for a leader or deputy, the pending requests. Event
/// pages arrive through the socket observer, and the guild detail arrives through
/// RefreshZhanMengInfo. The agree and refuse buttons submit every checked request row.
/// </summary>
public class FightTeamEventLogic : SelroRel
{
    /// <summary>
    /// 注册网络通信处理函数: the guild's events reach the window while it is open.
    /// </summary>
    protected override void RegisterSocketEvent()
    {
        base.RegisterSocketEvent();
        // The observer decodes the whole reply byte array as a List<ZhanMengShiJianData> and hands
        // it to DisplayEventList, which appends the rows to the grid.
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_GETZHANMENGSHIJIAN, e => DisplayEventList(DataHelperEx.BytesToObject<List<ZhanMengShiJianData>>(e.bytesData, 0, e.bytesData.Length)));
    }

    #region UI名称定义 
    /// <summary>
    /// These constants are widget names resolved by GetTMButton, GetSprite, GetLabel and similar
    /// lookups, both on the window and inside cloned rows.
    /// </summary>
    private const string BtnTab_Event = "BtnTab_Event";
    private const string BtnTab_Apply = "BtnTab_Apply";
    //成员选中
    private const string Apply_Btn_SelectAll = "Apply_Btn_SelectAll";
    private const string Btn_ApplyAgree = "Btn_ApplyAgree";
    private const string Btn_ApplyRefuse = "Btn_ApplyRefuse";
    private const string Event_Item_Spr_MengZhu = "Event_Item_Spr_MengZhu";
    private const string Event_Item_Spr_FuMengZhu = "Event_Item_Spr_FuMengZhu";
    private const string Apply_Item_Spr_CheckBox = "Apply_Item_Spr_CheckBox";
    private const string Apply_Spr_SelectAll = "Apply_Spr_SelectAll";

    private const string Event_Item_Lbl_Time = "Event_Item_Lbl_Time";
    private const string Event_Item_Lbl_PlayerName = "Event_Item_Lbl_PlayerName";
    private const string Event_Item_Lbl_VIP = "Event_Item_Lbl_VIP";
    private const string Event_Item_Lbl_Info = "Event_Item_Lbl_Info";
    private const string Apply_Item_Lbl_VIP = "Apply_Item_Lbl_VIP";
    private const string EventPanel = "EventPanel";
    private const string Event_Item = "Event_Item";
    private const string ApplyPanel = "ApplyPanel";
    private const string Apply_Item = "Apply_Item";
    private const string Event_ScrollBar = "Event_ScrollBar";
    private const string Event_ScrollView = "Event_ScrollView";
    private const string Apply_ScrollView = "Apply_ScrollView";
    private const string Event_Grid = "Event_Grid";
    private const string Apply_Grid = "Apply_Grid";

    private const string Apply_Item_NetImg_Photo = "Apply_Item_NetImg_Photo";
    #endregion

    #region UI资源
    //Tab btn
    private TMButton m_BtnTab_Event;
    private TMButton m_BtnTab_Apply;
    private TMButton m_Apply_Btn_SelectAll;
    private TMButton m_Btn_ApplyAgree;
    private TMButton m_Btn_ApplyRefuse;

    //Event Item
    private UISprite m_Event_Item_Spr_MengZhu;
    private UISprite m_Event_Item_Spr_FuMengZhu;
    private UISprite m_Apply_Item_Spr_CheckBox;
    private UISprite m_Apply_Spr_SelectAll;

    private UILabel m_Event_Item_Lbl_Time;
    private UILabel m_Event_Item_Lbl_PlayerName;
    private UILabel m_Event_Item_Lbl_VIP;
    private UILabel m_Event_Item_Lbl_Info;
    private UILabel m_Apply_Item_Lbl_VIP;

    private GameObject m_EventPanel;
    private GameObject m_Event_Item;
    private GameObject m_ApplyPanel;
    private GameObject m_Apply_Item;
    private GameObject m_Event_ScrollBar;
    private UIScrollView m_Event_ScrollView;
    private UIScrollView m_Apply_ScrollView;
    private UIGrid m_Event_Grid;
    private UIGrid m_Apply_Grid;
    //申请
    private ShowNetImage m_Apply_Item_NetImg_Photo;




    //滚动条
    private UIScrollBar m_Scrollbar;
    #endregion 

    #region 逻辑数据

    /// <summary>
    /// Page number sent with each log request. DisplayEventList increments it after each non-empty
    /// reply, and the event tab resets it to 0.
    /// </summary>
    private int CurrentPage = 0;//当前战盟日志位置
    /// <summary>
    /// Rows built by the last DisplayApplyList call. It stays null until the request tab is first
    /// shown, and the submit handlers remove rows from it as they are processed.
    /// </summary>
    private List<FightTeamEventItem> ApplyItemList;//申请列表
    /// <summary>
    /// Set by RefreshZhanMengInfo. While it is null, clicking the request tab does nothing.
    /// </summary>
    private BangHuiDetailData ZhanMengData;//战盟数据
    
    #endregion 
	#region 系统函数
	
    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_FightTeamEvent;
    }
    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    /// <summary>
    /// If the window is already open, it is closed before base.Open runs, so each Open starts from
    /// a fresh UI load.
    /// </summary>
    public override void Open()
    {
        m_bIsFullScreenUI  =true;
        if (isOpen())
        {
            Close();
        }
        base.Open();
        LoadUIByPath(UIConst.UI_FightTeamEvent_PATH);
        OpenForm();
        
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
    }

    public override void Close()
    {
        base.Close();
    }

    #endregion 
    #region initial
    /// <summary>
    /// A failed load closes the window. Otherwise the method resolves widgets by name and hides the
    /// request tab until RefreshZhanMengInfo decides who may see it. The event tab clears the grid
    /// and reloads from page 0. A drag that ends with the scrollbar value above 0.92 requests the
    /// current page, which appends more rows. Finally it requests log page 0 and the guild detail
    /// for the player's Faction.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        if (!bSuccess)
        {
            Close();
            return;
        }
    
        m_BtnTab_Event = GetTMButton(BtnTab_Event);
        m_BtnTab_Apply = GetTMButton(BtnTab_Apply);
        m_Apply_Btn_SelectAll = GetTMButton(Apply_Btn_SelectAll);
        m_Btn_ApplyAgree = GetTMButton(Btn_ApplyAgree);
        m_Btn_ApplyRefuse = GetTMButton(Btn_ApplyRefuse);

        //Event Item

        m_Event_Item_Spr_MengZhu = GetSprite(Event_Item_Spr_MengZhu);
        m_Event_Item_Spr_FuMengZhu = GetSprite(Event_Item_Spr_FuMengZhu);
        m_Apply_Item_Spr_CheckBox = GetSprite(Apply_Item_Spr_CheckBox);
        m_Apply_Spr_SelectAll = GetSprite(Apply_Spr_SelectAll);
        m_Event_Item_Lbl_Time = GetLabel(Event_Item_Lbl_Time);
        m_Event_Item_Lbl_PlayerName = GetLabel(Event_Item_Lbl_PlayerName);
        m_Event_Item_Lbl_VIP = GetLabel(Event_Item_Lbl_VIP);
        m_Event_Item_Lbl_Info = GetLabel(Event_Item_Lbl_Info);
        m_Apply_Item_Lbl_VIP = GetLabel(Apply_Item_Lbl_VIP);

        m_EventPanel = GetGameObject(EventPanel);
        m_Event_Item = GetGameObject(Event_Item);
        m_ApplyPanel = GetGameObject(ApplyPanel);
        m_Apply_Item = GetGameObject(Apply_Item);
        m_Event_ScrollBar = GetGameObject(Event_ScrollBar);
        m_Event_ScrollView = GetUIScrollView(Event_ScrollView);
        m_Apply_ScrollView = GetUIScrollView(Apply_ScrollView);
        m_Event_Grid = GetGrid(Event_Grid);
        m_Apply_Grid = GetGrid(Apply_Grid);

        m_Scrollbar = m_Event_ScrollBar.GetComponent<UIScrollBar>();
        m_BtnTab_Event.Pressed = true;
        m_BtnTab_Apply.Pressed = false;
        m_BtnTab_Apply.gameObject.SetActive(false);
        #region 按钮
        m_BtnTab_Event.MouseLeftButtonUp = (GameObject s) =>
        {
            m_BtnTab_Event.Pressed = true;
            m_BtnTab_Apply.Pressed = false;
            CurrentPage = 0;
            m_Event_ScrollView.ResetPosition();
            m_Event_Grid.gameObject.transform.ClearAllChild();
            GameInstance.Game.SpriteGetZhanMengShiJianDetailCmd(CurrentPage);
            m_ApplyPanel.SetActive(false);
            return;
        };
        m_BtnTab_Apply.MouseLeftButtonUp = (GameObject s) =>
        {
            if (ZhanMengData == null)
                return;
            m_BtnTab_Event.Pressed = false;
            m_BtnTab_Apply.Pressed = true;
            DisplayApplyList();
            m_EventPanel.SetActive(false);
            
            return;
        };
        m_Apply_Btn_SelectAll.MouseLeftButtonUp = (GameObject s) =>
        {
            m_Apply_Spr_SelectAll.enabled = !m_Apply_Spr_SelectAll.enabled;
            OnClickSelectAll(m_Apply_Spr_SelectAll.enabled);
            return;
        };
        m_Btn_ApplyAgree.MouseLeftButtonUp = (GameObject s) =>
        {
            OnSubmitAgree();
            return;
        };
        m_Btn_ApplyRefuse.MouseLeftButtonUp = (GameObject s) =>
        {
            OnSubmitRefuse();
            return;
        };

        m_Event_ScrollView.onDragFinished = () =>
        {
            if (m_Scrollbar.value > 0.92)
            {
               GameInstance.Game.SpriteGetZhanMengShiJianDetailCmd(CurrentPage);
            }
        };
        #endregion



        //请求数据
        GameInstance.Game.SpriteGetZhanMengShiJianDetailCmd(CurrentPage);

        //请求战盟详细数据
        GameInstance.Game.SpriteQueryBangHuiDetail(Global.Data.roleData.Faction);
	}

    #endregion 
    #region uiData
    public void RefreshZhanMengInfo(BangHuiDetailData data)
    {
        ZhanMengData = data;
        // The request tab is shown only when the player is the guild leader or holds the
        // BHZW_FUBANGZHU post in this guild's data.
        m_BtnTab_Apply.gameObject.SetActive(Global.IsBangHuiLeader(Global.Data.roleData, data) || Global.GetBangHuiZhiWuByRoleID(Global.Data.roleData, ZhanMengData) == (int)E_BangHuiZhiWu.BHZW_FUBANGZHU);
    }

    /// <summary>
    /// 显示战盟事件列表
    /// </summary>
    /// <param name="list"></param>
    public void DisplayEventList(List<ZhanMengShiJianData> list)
    {
        // The panel is activated before the empty check. An empty or null reply therefore shows
        // the panel, adds no rows and leaves CurrentPage unchanged.
        m_EventPanel.SetActive(true);
        if (list == null || list.Count == 0)
            return;
        for (int i = 0; i < list.Count; i++)
        {
            string showText = string.Empty;
            // ShiJianType selects the text for the row. A type with no case leaves showText empty,
            // but the row is still added with its time and name.
            switch (list[i].ShiJianType)
            {
                case (int)ZhanMengSJLoogType.ZhanMengSJLoogType_Created:
                    showText = Localization.Get("STR_CHUANGJIANLIAOZHANMENG2969");//创建了战盟
                    break;
                case (int)ZhanMengSJLoogType.ZhanMengSJLoogType_LiKai:
                    showText = Localization.Get("STR_LIKAILIAOZHANMENG2970");
                    break;
                case (int)ZhanMengSJLoogType.ZhanMengSJLoogType_Add:
                    showText = Localization.Get("STR_JIARULIAOZHANMENG2971");
                    break;
                case (int)ZhanMengSJLoogType.ZhanMengSJLoogType_CX:
                    string currencyText = string.Empty;
                    // SubValue2 picks the currency label: 1 gives the gold string and 2 the other
                    // currency string. Any other value adds no label.
                    if (list[i].SubValue2 == 1)
                    {
                        currencyText = Localization.Get("STR_Common_Gold");
                    }
                    else if (list[i].SubValue2 == 2)
                    {
                        currencyText = Localization.Get("STR_GUAJI_ZuanShi");
                    }
                    // A SubValue3 of -1 leaves out the gained-contribution part. For example, with
                    // SubValue1 100 and SubValue3 5, the text is the donate string, then 100 plus
                    // the currency, then a comma, the gain string, 5 and the contribution string.
                    if (list[i].SubValue3 == -1)
                    {
                        showText = Localization.Get("STR_JUANZENGLIAO2972") + (list[i].SubValue1 + currencyText);
                    }
                    else
                    {
                        showText = Localization.Get("STR_JUANZENGLIAO2972") + (list[i].SubValue1 + currencyText) + "," + Localization.Get("STR_HUODE853") + list[i].SubValue3 + Localization.Get("STR_ZHANMENGGONGXIAN2973") + "[-]";
                    }
                    break;
                case (int)ZhanMengSJLoogType.ZhanMengSJLoogType_Chenweifumengzhu:
                    // SubValue1 holds the post id that GetBHZhiWu turns into a post name, placed
                    // after OtherRoleName.
                    showText = Localization.Get("STR_WEIREN2974") + list[i].OtherRoleName + Localization.Get("STR_CHENGWEILIAO2975") + Global.GetBHZhiWu(list[i].SubValue1);
                    break;
                case (int)ZhanMengSJLoogType.ZhanMengSJLoogType_Chenweimengzhu:
                    showText = Localization.Get("STR_XIANBUZUO2976");
                    break;
                case (int)ZhanMengSJLoogType.ZhanMengSJLoogType_Feedingzhanqi:
                    string itemText = Localization.Get("STR_DAOJU156");
                    // This uses the same -1 rule as currency donations, with SubValue1 holding the
                    // goods id whose name is looked up.
                    if (list[i].SubValue3 == -1)
                    {
                        showText = Localization.Get("STR_JUANZENGLIAO2972") + (GoodVOLogic.GetGoodsNameByID(list[i].SubValue1))+ (itemText) + "[-]";
                    }
                    else
                    {
                        showText = Localization.Get("STR_JUANZENGLIAO2972") + GoodVOLogic.GetGoodsNameByID(list[i].SubValue1) + (itemText) + "," + Localization.Get("STR_HUODE853") + list[i].SubValue3 + Localization.Get("STR_ZHANMENGGONGXIAN2973");
                    }
                     break;

                case (int)ZhanMengSJLoogType.ZhanMengSJLoogType_Mengzhubatujitiaozhan:
                    // SubValue1 holds a MonsterVO config id, and the monster's SName is localised
                    // through Global.GetLang.
                    MonsterVO monsterData = ConfigVO<MonsterVO>.Instance.GetData(list[i].SubValue1);

                    string sName = monsterData.SName;

                    showText = Localization.Get("STR_JIBAILIAOZHANMENG364") + "【" + Global.GetLang(sName) + "】";
                    break;
                case (int)ZhanMengSJLoogType.ZhanMengSJLoogType_BatiChuZhanMeng:
                    // OtherRoleName fills the placeholder of the localised format string.
                    showText = string.Format(Localization.Get("STR_BATICHUZHANMENG5784"), list[i].OtherRoleName);
                    break;
                case (int)ZhanMengSJLoogType.ZhanMengSJLoogType_TishengZhanMengZhi://提升战盟值
                    showText = string.Format(Localization.Get("STR_TISHENGZHANMENGZHI2980"), list[i].SubValue1);
                    break;
            }
            // Each row is cloned from the m_Event_Item template under the grid. The grid is
            // cleared only by the event tab, so rows from successive pages accumulate.
            GameObject goItem = NGUITools.AddChild(m_Event_Grid.gameObject, m_Event_Item);
            goItem.SetActive(true);
            // CreateTime is split at the first space and then at '-'. For example, a value shaped
            // "yyyy-MM-dd HH:mm:ss" gives year, month and day for the three placeholders of the
            // date format.
            string[] createTimeParts = list[i].CreateTime.Split(' ');
            string[] dateParts = createTimeParts[0].Split('-');
            GetLabel(Event_Item_Lbl_Time, goItem).text =string.Format(Localization.Get("STR_NIANYUERI2981"),dateParts[0],dateParts[1],dateParts[2]);

            // RoleZhiWu shows the leader badge for BHZW_BANGZHU and the deputy badge for
            // BHZW_FUBANGZHU. Any other post hides the deputy badge.
            if (list[i].RoleZhiWu == (int)E_BangHuiZhiWu.BHZW_BANGZHU)
            {
                GetSprite(Event_Item_Spr_MengZhu, goItem).gameObject.SetActive(true);
            }
            else if (list[i].RoleZhiWu == (int)E_BangHuiZhiWu.BHZW_FUBANGZHU)
            {
                GetSprite(Event_Item_Spr_FuMengZhu, goItem).gameObject.SetActive(true);
            }
            else
            {
                GetSprite(Event_Item_Spr_FuMengZhu, goItem).gameObject.SetActive(false);
            }
            GetLabel(Event_Item_Lbl_PlayerName, goItem).text = list[i].RoleName;
            GetLabel(Event_Item_Lbl_Info, goItem).text = showText;
        }


        // The page advances after each non-empty reply and is capped at 9. Starting at 0, the
        // tenth reply lifts it to 10, which is set back to 9, so later drags keep requesting page
        // 9.
        CurrentPage++;
        if (CurrentPage >= 9)
            CurrentPage = 9;
        // Reposition lays out the rows just added to the grid.
        m_Event_Grid.Reposition();
    }

    /// <summary>
    /// 显示请求列表
    /// </summary>
    public void DisplayApplyList()
    {
        // Without a shared request queue, no panel or rows are built for the request tab.
        if (Super.GData.BangHuiUIItemQueue == null)
            return;
        m_ApplyPanel.SetActive(true);
        m_Apply_ScrollView.ResetPosition();

        // The grid and ApplyItemList are rebuilt on every call, so the rows mirror the queue as it
        // is at this moment, including removals made by earlier submits.
        m_Apply_Grid.gameObject.transform.ClearAllChild();
        ApplyItemList = new List<FightTeamEventItem>();
        
        for (int i = 0; i < Super.GData.BangHuiUIItemQueue.Count; i++)
        {
            GameObject goItem = NGUITools.AddChild(m_Apply_Grid.gameObject, m_Apply_Item);
            goItem.SetActive(true);
            FightTeamEventItem item = goItem.GetComponent<FightTeamEventItem>();
            item.SetItemInfo(Super.GData.BangHuiUIItemQueue[i]);

            //按钮
            item.Btn_Agree.MouseLeftButtonUp = (GameObject s) =>
            {
                item.Spr_CheckBox.enabled = !item.Spr_CheckBox.enabled;
                return;
            };

            ApplyItemList.Add(item);
        }
        m_Apply_Grid.Reposition();
    }

    /// <summary>
    /// 全选(反选)
    /// </summary>
    private void OnClickSelectAll(bool isActive)
    {
        //全选
        if (ApplyItemList != null)
        {
            // Every row's checkbox is set to the flag passed in, which is the select-all sprite's
            // new enabled state.
            for (int i = 0; i < ApplyItemList.Count; i++)
            {
                ApplyItemList[i].Spr_CheckBox.enabled = isActive;
            }
        }
    }

    /// <summary>
    /// 同意提交
    /// </summary>
    private void OnSubmitAgree()
    {
        // Counts how many checked rows were submitted, which decides which hint is shown at the
        // end.
        int index = 0;
        for (int i = 0; i < ApplyItemList.Count; i++)
        {
            if (ApplyItemList[i].Spr_CheckBox.enabled)
            {
                // A BangHuiCmd of 1 is accepted through AddBHMember. Any other value goes through
                // SpriteAgreeToBHMember with a final argument of 1, where the refuse path passes
                // 0.
                if (ApplyItemList[i].BangHuiUIData.BangHuiCmd == 1)
                {
                    GameInstance.Game.AddBHMember(ApplyItemList[i].BangHuiUIData.BHID, ApplyItemList[i].BangHuiUIData.OtherRoleID, ApplyItemList[i].BangHuiUIData.OtherRoleName);
                }else
                {
                    GameInstance.Game.SpriteAgreeToBHMember(ApplyItemList[i].BangHuiUIData.OtherRoleID, ApplyItemList[i].BangHuiUIData.BHID, ApplyItemList[i].BangHuiUIData.BHName, 1);
                }
                // The record is removed from the shared queue so later rebuilds of the list drop
                // it. When the queue empties, activity tip item 15002 is switched off.
                if (Super.GData.BangHuiUIItemQueue != null)
                {
                    Super.GData.BangHuiUIItemQueue.Remove(ApplyItemList[i].BangHuiUIData);
                    if (Super.GData.BangHuiUIItemQueue.Count == 0)
                    {
                        AldaRix.GameEngine.Logic.ActivityTipManager.SetActivityTipItemActive(15002, false);
                    }
                }
                // The row is destroyed and dropped from ApplyItemList so a later submit skips it.
                DestroyImmediate(ApplyItemList[i].gameObject);//销毁根节点
                // After RemoveAt, the next row shifts into slot i, so i is decremented to examine
                // it. For example, with checked rows A and B at 0 and 1, A is removed, i returns
                // to 0 and B is handled next.
                ApplyItemList.RemoveAt(i);
                i--;
                index++;
            }
        }
        // The grid is repositioned only when rows were removed. Otherwise a hint reports that
        // nothing was selected.
        if (index > 0)
        {
            Super.HintMainText(Localization.Get("STR_SHENPIWANCHENG5786"), 0, MainHintLogic.HintIconType.Goods);//审批完成
            m_Apply_Grid.Reposition();
        }else
        {
            Super.HintMainText(Localization.Get("STR_WEIXUANZHONGRENHEYONG5785"), 0, MainHintLogic.HintIconType.Goods);//未选中任何人员
        }
       
    }
 

    /// <summary>
    /// 拒绝提交
    /// </summary>
    private void OnSubmitRefuse()
    {
        // Counts how many checked rows were refused, which decides which hint is shown at the end.
        int index = 0;
        for (int i = 0; i < ApplyItemList.Count; i++)
        {
            if (ApplyItemList[i].Spr_CheckBox.enabled)
            {
                index++;
                // A BangHuiCmd of 1 is refused through SpriteRefuseApplyToBHMember. Any other
                // value goes through SpriteAgreeToBHMember with a final argument of 0.
                if (ApplyItemList[i].BangHuiUIData.BangHuiCmd == 1)
                {
                    GameInstance.Game.SpriteRefuseApplyToBHMember(ApplyItemList[i].BangHuiUIData.BHID, ApplyItemList[i].BangHuiUIData.OtherRoleID);
                }
                else
                {
                    GameInstance.Game.SpriteAgreeToBHMember(ApplyItemList[i].BangHuiUIData.OtherRoleID, ApplyItemList[i].BangHuiUIData.BHID, ApplyItemList[i].BangHuiUIData.BHName, 0);
                }

                // Uses the same queue removal and tip 15002 switch-off as the agree path.
                if (Super.GData.BangHuiUIItemQueue != null)
                {
                    Super.GData.BangHuiUIItemQueue.Remove(ApplyItemList[i].BangHuiUIData);
                    if (Super.GData.BangHuiUIItemQueue.Count == 0)
                    {
                        AldaRix.GameEngine.Logic.ActivityTipManager.SetActivityTipItemActive(15002, false);
                    }
                }
                DestroyImmediate(ApplyItemList[i].gameObject);//销毁根节点
                ApplyItemList.RemoveAt(i);
                // The row has been removed from the list, so i is decremented to examine the row
                // that shifted into its slot.
                i--;
            }
        }
        // The grid is repositioned only when rows were removed. Otherwise a hint reports that
        // nothing was selected.
        if (index > 0)
        {
            Super.HintMainText(Localization.Get("STR_SHENPIWANCHENG5786"), 0, MainHintLogic.HintIconType.Goods);//审批完成
            m_Apply_Grid.Reposition();
        }
        else
        {
            Super.HintMainText(Localization.Get("STR_WEIXUANZHONGRENHEYONG5785"), 0, MainHintLogic.HintIconType.Goods);//未选中任何人员
        }
    }
    #endregion 
}
