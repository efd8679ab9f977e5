/*
 * Shows a red-packet history window: it requests a record from the game server for one of several
 * channel indexes and fills in totals and a dated list from the reply. SetParam stores the index
 * and sends the request. The observer registered in RegisterSocketEvent deserializes the reply and
 * passes it to RefreshUI, which sets the title, the sent and picked totals per currency, and the
 * counts, then rebuilds the grid. Widgets are bound by name in OnUILoadFinish, so a reply that
 * arrives before the prefab has loaded would find them unset. A blurred background texture is
 * taken on load, closes the window when clicked, and is released on Close.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using AldaRix.UIEngine;
using Server.Data;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using Server;

public class RedBagRecordUILogic : SelroRel
{
    /// <summary>
    /// The role's record of the channel (RedPacketMyRecordData) reaches the open history.
    /// </summary>
    protected override void RegisterSocketEvent()
    {
        base.RegisterSocketEvent();
        // The whole payload from offset 0 is deserialized, and the refresh runs straight from the
        // socket callback.
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_RED_PACKET_GET_MY_RECORD, e => RefreshUI(DataHelperEx.BytesToObject<RedPacketMyRecordData>(e.bytesData, 0, e.bytesData.Length)));
    }

    protected const string n_moneyType = "moneyType";
    protected const string n_line = "line";
    protected const string n_name = "name";
    protected const string n_moneyLabel = "moneyLabel";
    protected const string n_BtnSendClose = "BtnSendClose";
    protected const string n_FinishNumberLabel = "FinishNumberLabel";
    protected const string n_FinishTypeGold = "FinishTypeGold";
    protected const string n_FinishTypeBind = "FinishTypeBind";
    protected const string n_FinishTypeDiamond = "FinishTypeDiamond";
    protected const string n_SendNumberLabel = "SendNumberLabel";
    protected const string n_SendTypeGold = "SendTypeGold";
    protected const string n_SendTypeBind = "SendTypeBind";
    protected const string n_SendTypeDiamond = "SendTypeDiamond";
    protected const string n_TitleName = "TitleName";
    protected const string n_OnClickClose = "OnClickClose";
    protected const string n_RedBagRecordItem = "RedBagRecordItem";
    protected const string n_NoLabel = "NoLabel";
    protected const string n_RecordGrid = "RecordGrid";


    /// <summary>
    /// These four fields are reassigned for every grid row in RefreshItem, so after a refresh they
    /// point at the widgets of the last row drawn.
    /// </summary>
    protected UISprite m_moneyType;
    protected UISprite m_line;
    protected UILabel m_name;
    protected UILabel m_moneyLabel;

    protected TMButton m_BtnSendClose;
    protected UILabel m_FinishNumberLabel;
    protected UILabel m_FinishTypeGold;
    protected UILabel m_FinishTypeBind;    
    protected UILabel m_FinishTypeDiamond;
    protected UILabel m_SendNumberLabel;
    protected UILabel m_SendTypeGold;
    protected UILabel m_SendTypeBind;
    protected UILabel m_SendTypeDiamond;
    protected UILabel m_TitleName;
    protected UITexture m_OnClickClose;
    protected GameObject m_RedBagRecordItem;
    protected GameObject m_NoLabel;
    protected UIGrid m_RecordGrid;

    /// <summary>
    /// Channel index passed in through SetParam; RefreshUI picks the title text from it (1, 2 or
    /// anything else) and OnRefreshClick sends it with the request.
    /// </summary>
    private int selectIndex;

    private void OnBtnSendCloseClick(GameObject go) 
    {
        Close();
    }

    /// <summary>
    /// An already open instance is closed first, so its blur texture is released before the prefab
    /// is loaded again.
    /// </summary>
    public override void Open()
    {
        if (isOpen())
        {
            Close();
        }
        m_bIsFullScreenUI = false;
        base.Open();
        LoadUIByPath(UIConst.UI_REDBAGRECORD_PATH);
        OpenForm();
    }

    public override void Close()
    {
        // The blur texture is released before the base close runs.
        CloseBak();
        base.Close();
    }

    public override void SetParam(object param)
    {
        // The parameter must be a boxed int, or the cast throws; the server request goes out at
        // once.
        selectIndex = (int)param;
        OnRefreshClick();
    }



    public void OnRefreshClick()
    {
        GameInstance.Game.SpriteRequestHongBaoRecordCmd(selectIndex);
    }


    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_RedBagRecordUI;
    }

    public override E_UIWindow_Level  UIWindowLevel()
    {
        return E_UIWindow_Level. E_UIWindow_Level_2996;
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        // Each widget is found by its child name, so renaming a node in the prefab leaves its
        // field null.
        m_BtnSendClose = GetTMButton(n_BtnSendClose);
        m_FinishNumberLabel = GetLabel(n_FinishNumberLabel);
        m_FinishTypeGold = GetLabel(n_FinishTypeGold);
        m_FinishTypeBind = GetLabel(n_FinishTypeBind);
        m_FinishTypeDiamond = GetLabel(n_FinishTypeDiamond);
        m_SendNumberLabel = GetLabel(n_SendNumberLabel);
        m_SendTypeGold = GetLabel(n_SendTypeGold);
        m_SendTypeBind = GetLabel(n_SendTypeBind);
        m_SendTypeDiamond = GetLabel(n_SendTypeDiamond);
        m_TitleName = GetLabel(n_TitleName);
        m_OnClickClose = GetUITexture(n_OnClickClose);
        m_RedBagRecordItem = GetGameObject(n_RedBagRecordItem);
        m_NoLabel = GetGameObject(n_NoLabel);
        m_RecordGrid = GetGrid(n_RecordGrid);


        m_BtnSendClose.MouseLeftButtonUp = OnBtnSendCloseClick;
        // AddBak needs m_OnClickClose to be bound already, so it comes after the lookups above.
        AddBak();

        InitSelectBtn();
    }

    /// <summary>
    /// Reads the int array "HongBaoFaFangType" and shows one sent-currency label per entry, up to
    /// three: entry 0 goes to the Gold label, 1 to Bind and 2 to Diamond. Each shown label gets its
    /// child "Sprite" set to that currency's icon. For example, a two-entry array shows Gold and
    /// Bind and hides Diamond. If the array is null, no label's visibility changes.
    /// </summary>
    public void InitSelectBtn()
    {
        int[] idArr = ConfigSystemParam.GetSystemParamIntArrayByName("HongBaoFaFangType", ',');
        if (idArr != null)
        {
            if (idArr.Length > 2)
            {
                m_SendTypeDiamond.gameObject.SetActive(true);
                if (m_SendTypeDiamond.transform.FindChild("Sprite") != null &&
                       m_SendTypeDiamond.transform.FindChild("Sprite").GetComponent<UISprite>() != null)
                {
                    m_SendTypeDiamond.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = UIHelper.GetCurrencyAtlasSpriteName(idArr[2]);
                }
            }
            else
            {
                m_SendTypeDiamond.gameObject.SetActive(false);
            }
            if (idArr.Length > 1)
            {
                m_SendTypeBind.gameObject.SetActive(true);
                if (m_SendTypeBind.transform.FindChild("Sprite") != null &&
                       m_SendTypeBind.transform.FindChild("Sprite").GetComponent<UISprite>() != null)
                {
                    m_SendTypeBind.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = UIHelper.GetCurrencyAtlasSpriteName(idArr[1]);
                }
            }
            else
            {
                m_SendTypeBind.gameObject.SetActive(false);
            }
            if (idArr.Length > 0)
            {
                m_SendTypeGold.gameObject.SetActive(true);
                if (m_SendTypeGold.transform.FindChild("Sprite") != null &&
                       m_SendTypeGold.transform.FindChild("Sprite").GetComponent<UISprite>() != null)
                {
                    m_SendTypeGold.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = UIHelper.GetCurrencyAtlasSpriteName(idArr[0]);
                }
            }
            else
            {
                m_SendTypeGold.gameObject.SetActive(false);
            }
        }
    }

    public void RefreshUI(RedPacketMyRecordData data)
    {
        string state="";

        // Only the values 1 and 2 have their own title text; 0 and any other index share the
        // third.
        if (selectIndex == 1)
        {
            state = Localization.Get("STR_SHIJIE1141");
        }
        else if (selectIndex == 2)
        {
            state = Localization.Get("STR_ZHANMENG172");
        }
        else
        {
            state = Localization.Get("STR_GEREN1789");
        }

        m_TitleName.text = string.Format(Localization.Get("STR_HONGBAOJILU304"), state);

        // A missing or empty dictionary leaves the labels with their previous text, and so do
        // counts of zero further down.
        if (data.HadSendMoneyDic != null && data.HadSendMoneyDic.Count>0)
        {
            Dictionary<int, int> sendMoneyDic = data.HadSendMoneyDic;
            // The order of this list has to match the indexes that RefreshMoney writes for each
            // money type.
            List<UILabel> sendList = new List<UILabel>();
            sendList.Add(m_SendTypeGold);
            sendList.Add(m_SendTypeBind);
            sendList.Add(m_SendTypeDiamond);
            RefreshMoney(sendMoneyDic, sendList);
        }

        if (data.HadPickedMoneyDic != null && data.HadPickedMoneyDic.Count > 0)
        {
            Dictionary<int, int> pickMoneyDic = data.HadPickedMoneyDic;
            List<UILabel> pickList = new List<UILabel>();
            pickList.Add(m_FinishTypeGold);
            pickList.Add(m_FinishTypeBind);
            pickList.Add(m_FinishTypeDiamond);
            RefreshMoney(pickMoneyDic, pickList);
        }

        if (data.HadPickedCount > 0)
        {
            m_FinishNumberLabel.text = string.Format(Localization.Get("STR_GE305"), data.HadPickedCount.ToString());
        }

        if (data.HadSendCount > 0)
        {
            m_SendNumberLabel.text = string.Format(Localization.Get("STR_GE305"), data.HadSendCount);
        }

        if (data.RecordList != null)
        {
            RefreshList(data.RecordList);
        }
    }

    
    /// <summary>
    /// Hides every existing grid child, then groups records by calendar day and lays them out as
    /// one header row per day followed by that day's records. Rows are reused by child index and
    /// cloned from m_RedBagRecordItem only past the original child count, so leftover rows stay
    /// hidden. For example, 3 old children and 2 days with 2 records each need 6 rows: 3 are reused
    /// and 3 are cloned.
    /// </summary>
    public void RefreshList(List<RedPacketSimpleData> RoleDataList)
    {
        m_NoLabel.SetActive(RoleDataList == null || RoleDataList.Count == 0);
        int childNum = m_RecordGrid.transform.childCount;

        for (int i = 0; i < childNum; i++)
        {
            m_RecordGrid.transform.GetChild(i).gameObject.SetActive(false);
        }

        Dictionary<string, List<RedPacketSimpleData>> dateDic = new Dictionary<string, List<RedPacketSimpleData>>();
        for (int i = 0; i < RoleDataList.Count; i++)
        {
            RedPacketSimpleData itemData = RoleDataList[i];
            List<RedPacketSimpleData> itemList = null;
            // A record with an empty time falls under the current corrected date. If parsing
            // fails, TryParse writes DateTime.MinValue, so the record is grouped under "1-1-1".
            DateTime time = Global.GetCorrectDateTime();
            if (itemData.MsgTime != null && itemData.MsgTime != string.Empty)
            {
                DateTime.TryParse(itemData.MsgTime, out time);
            }
            // The day key is not zero-padded, e.g. "2024-3-7", and the same string is shown as the
            // header text.
            string timeStr = string.Format("{0}-{1}-{2}", time.Year, time.Month, time.Day);
            if (dateDic != null && dateDic.Keys != null && dateDic.ContainsKey(timeStr))
            {
                itemList = dateDic[timeStr];
            }
            else
            {
                itemList = new List<RedPacketSimpleData>();
                dateDic.Add(timeStr, itemList);
            }
            itemList.Add(itemData);
        }

        int index = 0;
        foreach (KeyValuePair<string, List<RedPacketSimpleData>> temp in dateDic)
        {
            string sendTime = temp.Key;
            List<RedPacketSimpleData> itemList = temp.Value;

            GameObject dateItem = null;
            // childNum was read before any rows were added, so cloned rows always take the
            // AddChild branch.
            if (index < childNum)
            {
                dateItem = m_RecordGrid.transform.GetChild(index).gameObject;
            }
            else
            {
                dateItem = NGUITools.AddChild(m_RecordGrid.gameObject, m_RedBagRecordItem);
            }
            
            dateItem.SetActive(true);
            RefreshItem(dateItem, sendTime);
            index++;

            for (int i = 0; i < itemList.Count; i++)
	        {
                GameObject grid2 = null;
                if (index < childNum)
                {
                    grid2 = m_RecordGrid.transform.GetChild(index).gameObject;
                }
                else
                {
                    grid2 = NGUITools.AddChild(m_RecordGrid.gameObject, m_RedBagRecordItem);
                }
                grid2.SetActive(true);
                RefreshItem(grid2, itemList[i]);
                index++;
	        }
        }
        
        dateDic = null;
        // The grid lays out its visible children again on its next update.
        m_RecordGrid.repositionNow = true;
    }

    /// <summary>
    /// Header row: the currency icon and divider are hidden, and the day text is wrapped in an NGUI
    /// colour tag.
    /// </summary>
    void RefreshItem(GameObject item, string name)
    {
        m_moneyType = GetSprite(n_moneyType, item);
        m_line = GetSprite(n_line, item);
        m_name = GetLabel(n_name, item);
        m_moneyLabel = GetLabel(n_moneyLabel, item);

        m_moneyType.gameObject.SetActive(false);
        m_line.gameObject.SetActive(false);
        
        m_name.text = string.Format("[8DACC8]{0}[-]", name);
        
    }

    /// <summary>
    /// A null record leaves the row's widgets as they were. A type that is neither Send nor Pick
    /// sets the icon and amount but leaves the name text unchanged.
    /// </summary>
    void RefreshItem(GameObject item, RedPacketSimpleData rpd=null)
    {
        m_moneyType = GetSprite(n_moneyType, item);
        m_line = GetSprite(n_line, item);
        m_name = GetLabel(n_name, item);
        m_moneyLabel = GetLabel(n_moneyLabel, item);

        
        if (rpd!=null)
        {
            m_moneyType.gameObject.SetActive(true);
            m_line.gameObject.SetActive(true);

            m_moneyType.spriteName = UIHelper.GetCurrencyAtlasSpriteName(rpd.MoneyType);
            m_moneyLabel.text = rpd.MoneyCount.ToString();
            if (rpd.type == RedPacketSimpleData.Send)
            {
                m_name.text = Localization.Get("STR_FASONGHONGBAO41");
            }
            else if (rpd.type == RedPacketSimpleData.Pick)
            {
                m_name.text = string.Format(Localization.Get("STR_LINGQUDEHONGBAO306"), rpd.RoleName);
            }
        }
        
    }
    /// <summary>
    /// Writes a formatted total into one label per money type: key 1 goes to list[0], 50 to list[1]
    /// and 40 to list[2]. Other keys are skipped. A type missing from the dictionary keeps its
    /// label's earlier text.
    /// </summary>
    void RefreshMoney(Dictionary<int, int> dic, List<UILabel> list)
    {
        using (var rater = dic.GetEnumerator())
        {
            while (rater.MoveNext())
            {
                int type = rater.Current.Key;
                int count = dic[type];
                if (type == 1)
                {
                    list[0].text = GetNumberString(count);
                }
                else if (type == 50)
                {
                    list[1].text = GetNumberString(count);
                }
                else if (type == 40)
                {
                    list[2].text = GetNumberString(count);
                }
            }
        }
    }
    /// <summary>
    /// Amounts of 10,000,000 and up use the first format with tenths of that unit: 25,000,000 gives
    /// a = 2, formatted as 0.2. Amounts from 1,000 up use the second format: 35,000 gives b = 35,
    /// formatted as 3.5. Integer division drops the remainder, so 12,999 becomes 1.2. Anything
    /// below 1,000 is printed as is.
    /// </summary>
    string GetNumberString(int num)
    {
        string str = string.Empty;
        int a = num / 10000 / 1000;
        int b = num / 1000;
        if (a >= 1)
        {
            str = string.Format(Localization.Get("STR_SHULIANG_YI"), a * 0.1f);
        }
        else if (b >= 1)
        {
            str = string.Format(Localization.Get("STR_SHULIANG_WAN"), b * 0.1f); 
        }
        else
        {
            str = num.ToString();
        }
        return str;
    }

    /// <summary>
    /// Only runs while the texture slot is empty, so a second call neither fetches another
    /// background nor adds a second click handler. The flag chooses between the blurred UI and the
    /// blurred scene background.
    /// </summary>
    void AddBak(bool uiBackground = true)
    {
        if (m_OnClickClose != null && m_OnClickClose.mainTexture == null)
        {
            if (uiBackground)
                m_OnClickClose.mainTexture = UIManage.GetInstance().GetBlurUIBackground();
            else
                m_OnClickClose.mainTexture = UIManage.GetInstance().GetBlurSceneBackground();
            // Clicking the background closes the window the same way as the close button.
            UIEventListener.Get(m_OnClickClose.gameObject).onClick = (GameObject e) =>
                {
                    Close();
                };
        }
    }

    void CloseBak()
    {
        if (m_OnClickClose && m_OnClickClose.mainTexture)
        {
            // Clearing the slot after release lets the next AddBak fetch a fresh background.
            UIManage.GetInstance().ReleaseBlurSceneBackground(m_OnClickClose.mainTexture as RenderTexture, true);
            m_OnClickClose.mainTexture = null;
        }
    }

}
