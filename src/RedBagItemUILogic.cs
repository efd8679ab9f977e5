/*
 * Shows one red packet in two states: a closed panel with the sender and a grab button, and an
 * opened panel with amounts, pick counts and the list of pickers. ShowCloseItem fills the closed
 * panel, and its button sends the open request. ShowOpenItem fills the opened panel from pick
 * data, records the packet in RedBagUILogic.RedPacketDic.HadPickedList and asks an open
 * RedBagUILogic window to refresh that packet. Close uses curRedBagType and isPrivate, as left by
 * the last Show call, to drop the packet from RedPacketDic and set the chat tips. OnUILoadFinish
 * must run before any Show call, since both use widgets it looks up.
 */
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using Server;
using Server.Data;
using System;
using System.Collections.Generic;
using UnityEngine;


public class RedBagItemUILogic : SelroRel
{
    protected const string n_ClosePanel = "ClosePanel";
    protected const string n_OpenPanel = "OpenPanel";
    protected const string n_RedBagItem = "RedBagItem";
    protected const string n_OnClickClose = "OnClickClose";
    protected const string n_CloseBtnLabel = "CloseBtnLabel";
    protected const string n_CloseBtnName = "CloseBtnName";
    protected const string n_CloseRoleLevel = "CloseRoleLevel";
    protected const string n_BtnState = "BtnState";
    protected const string n_CloseRoleVIP = "CloseRoleVIP";
    protected const string n_BtnRob = "BtnRob";
    protected const string n_CloseRole = "CloseRole";
    protected const string n_CloseRoleIcon = "CloseRoleIcon";
    protected const string n_alreadyType = "alreadyType";
    protected const string n_TotalType = "TotalType";
    protected const string n_OpenLabelPass = "OpenLabelPass";
    protected const string n_OpenLabelGet = "OpenLabelGet";
    protected const string n_OpenRoleLevel = "OpenRoleLevel";
    protected const string n_OpenRoleVIP = "OpenRoleVIP";
    protected const string n_OpenBtnName = "OpenBtnName";
    protected const string n_OpenBtnLabel = "OpenBtnLabel";
    protected const string n_alreadyLabel = "alreadyLabel";
    protected const string n_TotalLabel = "TotalLabel";
    protected const string n_Finish = "Finish";
    protected const string n_Total = "Total";
    protected const string n_ItemGrid = "ItemGrid";
    protected const string n_OpenRoleIcon = "OpenRoleIcon";
    protected const string n_moneyType = "moneyType";
    protected const string n_ItemRoleFrame = "ItemRoleFrame";
    protected const string n_line = "line";
    protected const string n_fine = "fine";
    protected const string n_name = "name";
    protected const string n_moneyLabel = "moneyLabel";
    protected const string n_ItemRoleVIP = "ItemRoleVIP";
    protected const string n_ItemRoleLevel = "ItemRoleLevel";
    protected const string n_ItemRoleIcon = "ItemRoleIcon";

    protected GameObject m_ClosePanel;
    protected GameObject m_OpenPanel;
    protected GameObject m_RedBagItem;
    protected GameObject m_OnClickClose;
    protected UILabel m_CloseBtnLabel;
    protected UILabel m_CloseBtnName;
    protected UILabel m_CloseRoleLevel;
    protected UILabel m_BtnState;
    protected UILabel m_CloseRoleVIP;
    protected TMButton m_BtnRob;
    protected GameObject m_CloseRole;
    protected ShowNetImage m_CloseRoleIcon;
    protected UISprite m_alreadyType;
    protected UISprite m_TotalType;
    protected UILabel m_OpenLabelPass;
    protected UILabel m_OpenLabelGet;
    protected UILabel m_OpenRoleLevel;
    protected UILabel m_OpenRoleVIP;
    protected UILabel m_OpenBtnName;
    protected UILabel m_OpenBtnLabel;
    protected UILabel m_TotalLabel;
    protected UILabel m_alreadyLabel;
    protected GameObject m_Finish;
    protected GameObject m_Total;
    protected UIGrid m_ItemGrid;
    protected ShowNetImage m_OpenRoleIcon;
    protected UISprite m_moneyType;
    protected UISprite m_ItemRoleFrame;
    protected UISprite m_line;
    protected UISprite m_fine;
    protected UILabel m_name;
    protected UILabel m_moneyLabel;
    protected UILabel m_ItemRoleVIP;
    protected UILabel m_ItemRoleLevel;
    protected ShowNetImage m_ItemRoleIcon;

    /// <summary>
    /// Packet type from the last Show call; Close maps 1 to the world chat tip, 2 to faction chat
    /// and any other positive value to private chat.
    /// </summary>
    private long curRedBagID;
    private int curRedBagType;

    /// <summary>
    /// Packet currently shown; read by the grab button when clicked, by Close and by the
    /// RedBagUILogic refresh.
    /// </summary>
    public long CurRedBagID
    {
        get { return curRedBagID; }
        set { curRedBagID = value; }
    }

    public override void Open()
    {
        // Reopening closes first, which also runs the RedPacketDic bookkeeping in Close if the
        // opened panel was showing.
        if (isOpen())
        {
            Close();
        }
        m_bIsFullScreenUI = false;
        base.Open();
        LoadUIByPath(UIConst.UI_REDBAGITEM_PATH);
        OpenForm();
    }

    /// <summary>
    /// ShowOpenItem sets this to 0 for a type-3 packet sent by the local role and to 1 otherwise;
    /// ShowCloseItem resets it to -1. Close removes the packet from RedPacketDic only when it is
    /// above zero.
    /// </summary>
    private int isPrivate = -1;
    public override void Close()
    {
        // The bookkeeping runs only while the opened panel is showing, so closing from the closed
        // panel leaves RedPacketDic and the tips untouched.
        if (m_OpenPanel.activeSelf)
        {
            if (isPrivate > 0)
            {
                RedBagUILogic.RedPacketDic.RemoveRedBagID(CurRedBagID);
            }

            if (curRedBagType > 0)
            {

                if (curRedBagType == 1)
                {
                    // Each tip is set to whatever IsRedPointBtType reports for the same type,
                    // after any removal above.
                    bool ret = RedBagUILogic.RedPacketDic.IsRedPointBtType(1);

                    ActivityTipManager.SetActivityTipItemActive(ActivityTipTypes.ChatWorld, ret);
                }
                else if (curRedBagType == 2)
                {
                    bool ret = RedBagUILogic.RedPacketDic.IsRedPointBtType(2);
                    ActivityTipManager.SetActivityTipItemActive(ActivityTipTypes.ChatFaction, ret);
                }
                else
                {
                    bool ret = RedBagUILogic.RedPacketDic.IsRedPointBtType(3);
                    ActivityTipManager.SetActivityTipItemActive(ActivityTipTypes.ChatPrivate, ret);
                }
            }

        }

        base.Close();
    }
    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_RedBagItemUI;
    }
    public override E_UIWindow_Level UIWindowLevel()
    {
        return (E_UIWindow_Level)2994;
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        // m_RedBagItem is kept as the row template that RefreshList clones; the other widgets are
        // looked up inside the panel they belong to.
        m_ClosePanel = GetGameObject(n_ClosePanel);
        m_OpenPanel = GetGameObject(n_OpenPanel);
        m_RedBagItem = GetGameObject(n_RedBagItem);
        m_OnClickClose = GetGameObject(n_OnClickClose);
        // A background click goes through Close, so the RedPacketDic bookkeeping still runs.
        UIEventListener.Get(m_OnClickClose).onClick = (e) =>
        {
            Close();
        };
        m_CloseBtnLabel = GetLabel(n_CloseBtnLabel, m_ClosePanel);
        m_CloseBtnName = GetLabel(n_CloseBtnName, m_ClosePanel);
        m_CloseRoleLevel = GetLabel(n_CloseRoleLevel, m_ClosePanel);
        m_BtnState = GetLabel(n_BtnState, m_ClosePanel);
        m_CloseRoleVIP = GetLabel(n_CloseRoleVIP, m_ClosePanel);
        m_BtnRob = GetTMButton(n_BtnRob, m_ClosePanel);
        m_CloseRole = GetGameObject(n_CloseRole, m_ClosePanel);
        m_CloseRoleIcon = GetNetImage(n_CloseRoleIcon, m_ClosePanel);
        m_alreadyType = GetSprite(n_alreadyType, m_OpenPanel);
        m_TotalType = GetSprite(n_TotalType, m_OpenPanel);
        m_OpenLabelPass = GetLabel(n_OpenLabelPass, m_OpenPanel);
        m_OpenLabelGet = GetLabel(n_OpenLabelGet, m_OpenPanel);
        m_OpenRoleLevel = GetLabel(n_OpenRoleLevel, m_OpenPanel);
        m_OpenRoleVIP = GetLabel(n_OpenRoleVIP, m_OpenPanel);
        m_OpenBtnName = GetLabel(n_OpenBtnName, m_OpenPanel);
        m_OpenBtnLabel = GetLabel(n_OpenBtnLabel, m_OpenPanel);
        m_TotalLabel = GetLabel(n_TotalLabel, m_OpenPanel);
        m_alreadyLabel = GetLabel(n_alreadyLabel, m_OpenPanel);
        m_Finish = GetGameObject(n_Finish, m_OpenPanel);
        m_Total = GetGameObject(n_Total, m_OpenPanel);
        m_ItemGrid = GetGrid(n_ItemGrid, m_OpenPanel);
        m_OpenRoleIcon = GetNetImage(n_OpenRoleIcon, m_OpenPanel);
        // Both panels start hidden; each Show call turns exactly one of them on.
        m_ClosePanel.SetActive(false);
        m_OpenPanel.SetActive(false);
    }

    /// <summary>
    /// Null data closes the window. On a cross-server map only a hint is shown and the panels keep
    /// their previous state, though CurRedBagID has already been updated.
    /// </summary>
    public void ShowCloseItem(RedPacketLookUpData data)
    {
        if (data == null)
        {
            Close();
            return;
        }
        CurRedBagID = data.RedPacketId;
        if ((Global.isKuaFuMap() == true))
        {
            Super.HintMainText(Localization.Get("STR_SHENYUANSHIJIEZHONGWU255"), 0, MainHintLogic.HintIconType.Goods);
            return;
        }

        // Without RedPacket the lucky text and curRedBagType keep the values of the previous
        // packet.
        if (data.RedPacket != null)
        {
            m_CloseBtnLabel.text = data.RedPacket.LuckyTxt;
            curRedBagType = data.RedPacket.RedPacketType;
        }

        // Reset until ShowOpenItem decides it again, so Close removes nothing for a packet only
        // seen closed.
        isPrivate = -1;
     
        if (data.RoleData != null)
        {
            MUDebug.LogError(new string[]{"data.RoleData.HeadURL："+data.RoleData.HeadURL});
            // A RoleId of zero or less gets a fixed placeholder image instead of a head icon, and
            // further down its level label is cleared as well.
            if (data.RoleData.RoleId > 0)
            {
                SetHeadIconTex(m_CloseRoleIcon.gameObject, (Occupation)data.RoleData.Occupation,data.RoleData.UserID, data.RoleData.HeadURL, 80, 80, 5);
            }
            else
            {
                //占位替换图
                m_CloseRoleIcon.URL = "NetImages/GameRes/MU2ImagesNew/RedBag/HongBao_MU.png";
            }

            m_CloseBtnName.text = string.Format(Localization.Get("STR_DEHONGBAO302"), (object)data.RoleData.RoleName);

            // VIP shows as "v" plus the level, e.g. "v3"; zero or less leaves the label empty.
            if (data.RoleData.RoleVIP > 0)
            {
                m_CloseRoleVIP.text = string.Format("v{0}", data.RoleData.RoleVIP);
            }
            else
            {
                m_CloseRoleVIP.text = string.Empty;
            }
            if (data.RoleData.RoleId > 0 && data.RoleData.RoleLevel > 0)
            {
                m_CloseRoleLevel.text = Global.SetLevel(data.RoleData.RoleLevel);
            }
            else
            {
                m_CloseRoleLevel.text = string.Empty;
            }
        }


        // Replaces any earlier handler; it reads CurRedBagID at click time, sends the open request
        // with argument 2 and hides the closed panel.
        m_BtnRob.MouseLeftButtonUp = (e) => {
            GameInstance.Game.SpriteOpenHongBaoCmd(CurRedBagID, 2);
            m_ClosePanel.SetActive(false);
        };
        m_ClosePanel.SetActive(true);
        m_OpenPanel.SetActive(false);
    }
    public void ShowOpenItem(RedPacketPickData data)
    {
        if (data == null)
        {
            Close();
            return;
        }
        if ((Global.isKuaFuMap() == true))
        {
            Super.HintMainText(Localization.Get("STR_SHENYUANSHIJIEZHONGWU255"), 0, MainHintLogic.HintIconType.Goods);
            return;
        }
        // Currency used for the row icons when the packet details are missing.
        int moneyType = 1;
        if (data.PacketData != null)
        {
            if (data.PacketData.RedPacket != null)
            {
                CurRedBagID = data.PacketData.PacketId;

                // The shared picked list is created on demand, and each positive packet ID is
                // added only once.
                if (RedBagUILogic.RedPacketDic.HadPickedList == null)
                {
                    RedBagUILogic.RedPacketDic.HadPickedList = new List<long>();
                }

                if(CurRedBagID > 0 && !RedBagUILogic.RedPacketDic.HadPickedList.Contains(CurRedBagID))
                {
                    RedBagUILogic.RedPacketDic.HadPickedList.Add(CurRedBagID);
                }
                
                curRedBagType = data.PacketData.RedPacket.RedPacketType;
                moneyType = data.PacketData.RedPacket.MoneyType;
                m_OpenBtnLabel.text = data.PacketData.RedPacket.LuckyTxt;
                // Fills the format with picks so far and the packet's total share count.
                m_OpenLabelGet.text = string.Format(Localization.Get("STR_YILINGQUGEGONG303"), data.PacketData.HadPickedTimes, data.PacketData.RedPacket.PacketCount);
                m_alreadyType.spriteName = UIHelper.GetCurrencyAtlasSpriteName(moneyType);
                m_TotalType.spriteName = UIHelper.GetCurrencyAtlasSpriteName(moneyType);
                // Picked money over total money, each shortened by GetNumberString: 45,000 of
                // 120,000 become the scaled values 4.5 and 12 in the STR_SHULIANG_WAN format.
                m_alreadyLabel.text = string.Format("{0}/{1}", GetNumberString(data.PacketData.HadPickedMoneyCount), GetNumberString(data.PacketData.RedPacket.TotalMoneyCount));
            }
            if (data.PacketData.RoleData != null)
            {
                var rpd = data.PacketData.RoleData;
                if (rpd.RoleId > 0)
                {
                    SetHeadIconTex(m_OpenRoleIcon.gameObject, (Occupation)rpd.Occupation,rpd.UserID, rpd.HeadURL, 80, 80, 5);
                }
                else
                {
                    //占位替换图
                    m_OpenRoleIcon.URL = "NetImages/GameRes/MU2ImagesNew/RedBag/HongBao_MU.png";
                }
                m_OpenBtnName.text = string.Format(Localization.Get("STR_DEHONGBAO302"), rpd.RoleName);
                if (rpd.RoleVIP > 0)
                {
                    m_OpenRoleVIP.text = string.Format("v{0}", rpd.RoleVIP);
                }
                else
                {
                    m_OpenRoleVIP.text = string.Empty;
                }
                if (rpd.RoleId > 0 && rpd.RoleLevel > 0)
                {
                    m_OpenRoleLevel.text = Global.SetLevel(rpd.RoleLevel);
                }
                else
                {
                    m_OpenRoleLevel.text = string.Empty;
                }
            }
            var d = data.PacketData;
            bool isWithinTime = false;
            // True once every share is handed out; a missing RedPacket counts as not finished.
            bool isPickedOver = (d.RedPacket != null && d.HadPickedTimes >= d.RedPacket.PacketCount);
            // 0 marks a private (type 3) packet sent by the local role; every other case,
            // including missing Global.Data, gives 1.
            isPrivate = ((d != null && d.RedPacket != null && d.RedPacket.RedPacketType == 3 && d.RoleData.RoleId > 0 && Global.Data != null && Global.Data.roleData != null && d.RoleData.RoleId == Global.Data.roleData.RoleID) ? 0 : 1);
            // DateTime.Parse throws FormatException if either time string is not a recognisable
            // date.
            DateTime sendTime = DateTime.Parse(d.SendPacketTime);
            DateTime endTime = DateTime.Parse(d.EndPacketTime);
            DateTime nowTime = Global.GetCorrectDateTime();

            // The window is inclusive at both ends, so a packet whose end time equals now still
            // counts as running.
            if (nowTime.Ticks >= sendTime.Ticks && nowTime.Ticks <= endTime.Ticks)
            {
                isWithinTime = true;
            }
                        
            if (isWithinTime == false)
            {
                // Outside the window only the expiry text shows, whatever the pick state.
                m_OpenLabelPass.text = Localization.Get("STR_GAIHONGBAOCHAOGUOXIAO33");
                m_OpenLabelPass.gameObject.SetActive(true);
                m_Total.SetActive(false);
                m_Finish.SetActive(false);
            }
            else
            {
                m_OpenLabelPass.gameObject.SetActive(false);
                if (data.RoleMyData != null)
                {
                    // The sender of their own private packet sees a fixed literal while
                    // RoleDataList is null or empty and a blank label once someone has picked;
                    // amounts stay hidden.
                    if (isPrivate == 0)
                    {
                        m_OpenLabelPass.text = (data.RoleDataList == null || data.RoleDataList.Count <= 0) ? "等待对方领取" : string.Empty;
                        m_OpenLabelPass.gameObject.SetActive(true);
                        m_Total.SetActive(false);
                        m_Finish.SetActive(false);
                    }
                    else if (isPickedOver && data.RoleMyData.PickMoneyCount <= 0)
                    {
                        // Reached when all shares are gone and the local role got nothing, e.g.
                        // PacketCount 5, HadPickedTimes 5, PickMoneyCount 0: only the finished
                        // mark shows.
                        m_OpenLabelPass.gameObject.SetActive(false);
                        m_Total.SetActive(false);
                        m_Finish.SetActive(true);
                    }
                    else
                    {
                        // The local role's own amount is shown in full, not shortened through
                        // GetNumberString.
                        m_TotalLabel.text = data.RoleMyData.PickMoneyCount.ToString();
                        m_Total.SetActive(true);
                        m_OpenLabelPass.gameObject.SetActive(false);
                        m_Finish.SetActive(false);
                    }
                }
                else
                {
                    // With no data for the local role, the packet is also shown as finished.
                    m_OpenLabelPass.gameObject.SetActive(false);
                    m_Total.SetActive(false);
                    m_Finish.SetActive(true);
                }
            }
        }

        // The list still refreshes when PacketData is null, with the default currency 1.
        if (data.RoleDataList != null)
        {
            RefreshList(data.RoleDataList, moneyType);
        }

        var openUI = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_RedBagUI) as RedBagUILogic;
        if(openUI != null && openUI.isOpen())
        {
            // Passes whether this is the local role's own private packet along with its ID.
            openUI.RefreshItem(CurRedBagID,(isPrivate == 0));
        }

        m_ClosePanel.SetActive(false);
        m_OpenPanel.SetActive(true);
    }
    /// <summary>
    /// Rows are reused by index, and m_RedBagItem is cloned only beyond the existing count. With
    /// three rows and five entries, all three are hidden, re-enabled for entries 0 to 2, and two
    /// clones are added. With fewer entries the surplus rows stay hidden. repositionNow makes the
    /// UIGrid lay out its children again.
    /// </summary>
    public void RefreshList(List<RedPacketPickBaseData> RoleDataList, int type)
    {
        int childCount = m_ItemGrid.transform.childCount;
        for (int i = 0; i < childCount; i++)
        {
            m_ItemGrid.transform.GetChild(i).gameObject.SetActive(false);
        }
        for (int i = 0; i < RoleDataList.Count; i++)
        {
            GameObject item = null;
            if (i < childCount)
            {
                item = m_ItemGrid.transform.GetChild(i).gameObject;
            }
            else
            {
                item = NGUITools.AddChild(m_ItemGrid.gameObject, m_RedBagItem);
            }
            item.SetActive(true);
            RefreshItem(item, RoleDataList[i], type, (i == RoleDataList.Count - 1));
        }
        m_ItemGrid.repositionNow = true;
    }

    /// <summary>
    /// Looks up the row's widgets into the shared m_ fields each time, so after a refresh they
    /// point at the last row handled. The separator line is hidden on the last row, and the best
    /// mark shows when IsBest is positive.
    /// </summary>
    void RefreshItem(GameObject item, RedPacketPickBaseData rpd = null, int type = 1, bool isLast = false)
    {
        m_moneyType = GetSprite(n_moneyType, item);
        m_ItemRoleFrame = GetSprite(n_ItemRoleFrame, item);
        m_line = GetSprite(n_line, item);
        m_fine = GetSprite(n_fine, item);
        m_name = GetLabel(n_name, item);
        m_moneyLabel = GetLabel(n_moneyLabel, item);
        m_ItemRoleVIP = GetLabel(n_ItemRoleVIP, item);
        m_ItemRoleLevel = GetLabel(n_ItemRoleLevel, item);
        m_ItemRoleIcon = GetNetImage(n_ItemRoleIcon, item);
        if (rpd.RoleData != null)
        {
            var d = rpd.RoleData;
            if (m_ItemRoleIcon != null)
            {
                SetHeadIconTex(m_ItemRoleIcon.gameObject, (Occupation)d.Occupation, d.UserID, d.HeadURL, 80, 80, 5);
            }
            m_name.text = d.RoleName;
            if (d.RoleVIP > 0)
            {
                m_ItemRoleVIP.text = string.Format("v{0}", d.RoleVIP);
            }
            else
            {
                m_ItemRoleVIP.text = string.Empty;
            }
            m_ItemRoleLevel.text = Global.SetLevel(d.RoleLevel);
        }
        m_moneyType.spriteName = UIHelper.GetCurrencyAtlasSpriteName(type);
        m_fine.gameObject.SetActive((rpd.IsBest > 0));
        m_line.gameObject.SetActive(!isLast);
        // The amount label is written only for a positive pick amount.
        if (rpd.PickMoneyCount > 0)
        {
            m_moneyLabel.text = GetNumberString(rpd.PickMoneyCount);
        }
    }

    /// <summary>
    /// Narrows to int before formatting.
    /// </summary>
    string GetNumberString(long num)
    {
        return GetNumberString((int)num);
    }

    /// <summary>
    /// From 10,000,000 up the result is wanyi = num / 10,000,000 times 0.1 in the STR_SHULIANG_YI
    /// format, e.g. 25,000,000 gives 0.2. From 1,000 up it is wan = num / 1000 times 0.1, e.g.
    /// 45,000 gives 4.5. Below 1,000, including negatives, the plain number is returned. Integer
    /// division drops remainders, so 1,999 gives 0.1.
    /// </summary>
    string GetNumberString(int num)
    {
        string numberText = string.Empty;
        int wanyi = num / 10000 / 1000;
        int wan = num / 1000;
        double scaledValue = 0;
        if (wanyi >= 1)
        {
            scaledValue = wanyi * 0.1;
            numberText = string.Format(Localization.Get("STR_SHULIANG_YI"), scaledValue);
        }
        else if (wan >= 1)
        {
            scaledValue = wan * 0.1;
            numberText = string.Format(Localization.Get("STR_SHULIANG_WAN"), scaledValue);
        }
        else
        {
            numberText = num.ToString();
        }
        return numberText;
    }
}
