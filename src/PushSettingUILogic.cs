/*
 * Shows a settings window with one toggle row for each entry in the remote TuiSong.xml whose
 * InRemind attribute is 1, plus an all-toggle. Once the UI loads, a coroutine downloads and parses
 * the XML and builds rows from pooled copies of the PushItem template, naming each row after its
 * ID. It then restores each row's ticked state from the comma-separated id list saved under the
 * PlayerPrefs key "PushSettingStr". Any toggle change rebuilds that list from the rows, saves it
 * and passes the parsed ids to LocalPushManager.SetLocalPush.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Mellalia.Xml;
using AldaRix.UIEngine;
using ICSharpCode.SharpZipLib.GZip;
using ICSharpCode.SharpZipLib.Zip;
using AldaRix.GameEngine.Logic;

public class PushSettingUILogic : SelroRel
{
    protected const string n_CloseBtn = "CloseBtn";
    protected const string n_AllToggle = "AllToggle";
    protected const string n_PushItem = "PushItem";
    protected const string n_Grid = "Grid";

    protected const string n_Bg = "Bg";
    protected const string n_NameLabel = "NameLabel";
    protected const string n_TimesLabel = "TimesLabel";
    protected const string n_TimeLabel = "TimeLabel";
    protected const string n_Toggle = "Toggle";
    /// <summary>
    /// Pool of every row ever created by PushItemPool. Inactive entries are reused, and nothing
    /// here removes entries; ChangeAllBtn and ChangeToggle walk it to read each row's toggle.
    /// </summary>
    private List<GameObject> itemList = new List<GameObject>();
    protected TMButton m_CloseBtn;
    protected UIToggle m_AllToggle;
    protected GameObject m_PushItem;
    protected UIGrid m_Grid;
    /// <summary>
    /// Computed once when the class initialises and recomputed at the start of each
    /// OnLoadConfigAndSetPush run.
    /// </summary>
    static string _configurl = PathUtils.WebPath(Server.Tools.StringUtil.substitute("TuiSong.xml"));


    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindow_PushSettingUI;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_MsgBox;
    }

    /// <summary>
    /// Closes first if already open, so a second Open reloads the prefab rather than stacking;
    /// InitializeComponent later receives the load result.
    /// </summary>
    public override void Open()
    {
        if (isOpen())
        {
            Close();
        }
        base.Open();
        LoadUIByPath(UIConst.UI_PushSetting_PATH);
        OpenForm();
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
    }

    public override void Close()
    {		
        base.Close();
    }

    /// <summary>
    /// The lambda assigned second replaces OnCloseBtnClick, so clicking the close button closes the
    /// window. The coroutine is started only when the panel is active in the hierarchy, because
    /// Unity cannot run coroutines on inactive objects.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        if (!bSuccess)
        {
            Close();
            return;
        }

        m_CloseBtn = GetTMButton(n_CloseBtn);
        m_AllToggle = GetToggle(n_AllToggle);
        m_PushItem = GetGameObject(n_PushItem);
        m_Grid = GetGrid(n_Grid);
        m_CloseBtn.MouseLeftButtonUp = OnCloseBtnClick;
        m_CloseBtn.MouseLeftButtonUp = (go) => Close();
        if (m_aTMPanel.gameObject.activeInHierarchy)
            StartCoroutine(OnLoadConfigAndSetPush(), "PushSettingUILogic.OnLoadConfigAndSetPush");
        EventDelegate.Add(m_AllToggle.onChange, ChangeAllBtn);
    }

    void OnCloseBtnClick(GameObject go)
    {
    }

    /// <summary>
    /// Applies the all-toggle's state to every pooled row and rebuilds the saved list. For example,
    /// with rows 3 and 7 and the all-toggle on, str becomes "3,7,"; the split yields "3", "7" and
    /// "", and the empty piece is skipped, giving [3, 7]. With the all-toggle off, str stays empty
    /// and SetLocalPush receives an empty list.
    /// </summary>
    void ChangeAllBtn()
    {
        if (itemList != null
            && itemList.Count > 0)
        {
            string str = string.Empty;
            for (int i = 0; i < itemList.Count; i++)
            {
                UIToggle tmpToggle = GetToggle(n_Toggle, itemList[i]);
                if (tmpToggle != null)
                {
                    if (m_AllToggle.value)
                    {
                        tmpToggle.value = true;
                        str += tmpToggle.transform.parent.name + ",";
                    }
                    else
                    {
                        tmpToggle.value = false;
                    }
                }
               
            }
            PlayerPrefs.SetString("PushSettingStr", str);
            List<int> list = new List<int>();
            if (str != string.Empty)
            {
                string[] tmplist = str.Split(',');
                for (int i = 0; i < tmplist.Length; i++)
                {
                    if (tmplist[i] != string.Empty)
                    {
                        list.Add(Global.SafeConvertToInt32(tmplist[i]));
                    }
                }
            }
            LocalPushManager.Instance.SetLocalPush(list);
        }
    }

    /// <summary>
    /// Ends silently if the download reports an error, leaving the grid empty.
    /// </summary>
    IEnumerator OnLoadConfigAndSetPush()
    {
        _configurl = PathUtils.WebPath(Server.Tools.StringUtil.substitute("TuiSong.xml"));

        WWW www = new WWW(_configurl);
        yield return www;
        XElement xml = null;
        if (!String.IsNullOrEmpty(www.error))
        {
            yield break;
        }
        string con = Global.GetUTF8StringFromBytes(www.bytes);
        xml = XElement.Parse(con);
        www = null;

        if (xml == null)
        {
            yield break;
        }
        List<int> lastsetting = new List<int>();
        // An unset key reads as an empty string, so no ids are restored.
        string pushsetting = PlayerPrefs.GetString("PushSettingStr");
        if (pushsetting != string.Empty)
        {
            string[] tmplist = pushsetting.Split(',');
            for (int i = 0; i < tmplist.Length; i++)
            {
                if (tmplist[i] != string.Empty)
                {
                    lastsetting.Add(Global.SafeConvertToInt32(tmplist[i]));
                }
            }
        }
        List<XElement> pushlist = XmlManager.GetXElementList(xml, "TuiSong");
        // Counts every XML entry, including those whose InRemind is not 1. The background striping
        // therefore follows XML position: the second, fourth and later even entries that are shown
        // get their Bg hidden.
        int index = 0;
        bool isChooseAll = true;
        for (int i = 0; i < pushlist.Count; i++)
        {
            index++;
            XElement item = pushlist[i];
            int id = XmlManager.GetXElementAttributeInt(item, "ID");
            int InRemind = XmlManager.GetXElementAttributeInt(item, "InRemind");

            if (InRemind == 1)
            {
                GameObject obj = PushItemPool();
                obj.name = id.ToString();
                string Name = XmlManager.GetXElementAttributeStr(item, "Name");
                string WeekDays = XmlManager.GetXElementAttributeStr(item, "WeekDays");
                string HuoDongTime = XmlManager.GetXElementAttributeStr(item, "HuoDongTime");

                UILabel nameLabel = GetLabel(n_NameLabel, obj);
                UILabel timeLabel = GetLabel(n_TimeLabel, obj);
                UILabel timesLabel = GetLabel(n_TimesLabel, obj);
                GameObject bg = GetGameObject(n_Bg, obj);
                UIToggle toggle = GetToggle(n_Toggle, obj);
                if (index % 2 == 0)
                {
                    bg.SetActive(false);
                }
                nameLabel.text = Name;
                timesLabel.text = WeekDays;
                timeLabel.text = HuoDongTime;
                // A shown row whose ID was not saved marks the set as incomplete. If no rows are
                // shown, isChooseAll stays true.
                if (lastsetting.Contains(id))
                {
                    if (toggle)
                    {
                        toggle.value = true;
                    }
                }
                else
                {
                    if (toggle)
                    {
                        toggle.value = false;
                    }
                    isChooseAll = false;
                }
                if (toggle)
                {
                    // Added after the value is set, so restoring the saved state above does not
                    // run ChangeToggle for this row.
                    EventDelegate.Add(toggle.onChange, ChangeToggle);
                }

            }
        }
        if (isChooseAll)
        {
            m_AllToggle.value = true;
        }

        //按策划需求，第一次打开这个界面时自动勾选“全选本套设置”
        m_Grid.Reposition();
        // GetInt returns 0 when the key is absent, so this block runs only until the flag is
        // stored. ChangeAllBtn is called explicitly so that the full list is saved and applied.
        if (PlayerPrefs.GetInt("PushSettingState") == 0)
        {
            m_AllToggle.value = true;
            ChangeAllBtn();
            PlayerPrefs.SetInt("PushSettingState", 1);
        }
        yield break;
    }

    /// <summary>
    /// Rebuilds the saved list from the rows' current states, in the same way as ChangeAllBtn. The
    /// all-toggle is set on only when every row found has its toggle ticked.
    /// </summary>
    void ChangeToggle()
    {
        if (itemList != null
              && itemList.Count > 0)
        {
            bool isAllOK = true;
            string str = string.Empty;
            for (int i = 0; i < itemList.Count; i++)
            {
                UIToggle tmpToggle = GetToggle(n_Toggle, itemList[i]);
                if (tmpToggle != null)
                {
                    if (tmpToggle.value)
                    {
                        str += tmpToggle.transform.parent.name + ",";
                    }
                    if (!tmpToggle.value)
                    {
                        isAllOK = false;
                    }
                }
            }
            m_AllToggle.value = isAllOK;
            PlayerPrefs.SetString("PushSettingStr", str);
            List<int> list = new List<int>();
            if (str != string.Empty)
            {
                string[] tmplist = str.Split(',');
                for (int i = 0; i < tmplist.Length; i++)
                {
                    if (tmplist[i] != string.Empty)
                    {
                        list.Add(Global.SafeConvertToInt32(tmplist[i]));
                    }
                }
            }
            LocalPushManager.Instance.SetLocalPush(list);
        }
    }

    /// <summary>
    /// Returns the first inactive pooled row after reactivating it. Otherwise it clones m_PushItem
    /// under the grid, activates the clone and adds it to itemList.
    /// </summary>
    GameObject PushItemPool()
    {
        for (int i = 0; i < itemList.Count; i++)
        {
            if (!(itemList[i].activeSelf))
            {
                itemList[i].SetActive(true);
                return itemList[i];
            }
        }
        GameObject pushItem = NGUITools.AddChild(m_Grid.gameObject, m_PushItem).gameObject;
        pushItem.SetActive(true);
        itemList.Add(pushItem);
        return pushItem;
    }

}
