/*
 * Keeps a short list of recent chat contact names in PlayerPrefs, with each slot key suffixed by
 * the role name plus zone ID so that every role on the device has its own list.
 * InitializeComponent builds that suffix. It also hides the panel when the mask is clicked, raises
 * DPSelectedItem with a slot's shown text when that slot is clicked, and seeds the rotation
 * counter key with "0". Init shows only the slots that have a saved name. setLinkMan and the
 * static setStaticLinkMan skip the player's own name and names already stored. They fill the first
 * empty slot, or else overwrite the slot at a saved rotating index that wraps after 6.
 * GetChatLinkMan tells whether any slot holds a non-empty name.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using System.Windows;

using AldaRix.GameFramework;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;

using UnityEngine;

public class ChatLinkMan : UserControl
{
    public UISprite BakGround;
    public UILabel BtnName;
    public UISprite Mark;
    public UISprite Mask;
    public DPSelectedItemEventHandler DPSelectedItem;
    public List<LinkManItem> ListLinkMan  = new List<LinkManItem>();

    static string ChatLinkManDel = "ChatLinkManDel";
    /// <summary>
    /// Role name followed by zone ID, appended to every slot key. It is static, so instances and
    /// the static methods share it, and setLinkMan relies on it being set before it runs.
    /// </summary>
    static string DiffStr = string.Empty;
    /// <summary>
    /// Next slot to overwrite once all slots are full; it is reloaded from the ChatLinkManDel key
    /// before each use when that key exists.
    /// </summary>
    static int index = 0;
    /// <summary>
    /// Slot key names used by the static methods in place of the slot objects' names; filled lazily
    /// with six entries.
    /// </summary>
    static List<string> SListLinkMan =new List<string>();
    protected override void InitializeComponent()
    {
        DiffStr = AldaRix.GameEngine.Logic.Global.Data.roleData.RoleName + AldaRix.GameEngine.Logic.Global.Data.roleData.ZoneID;
        ChatLinkManDel = DiffStr + "ChatLinkManDel";
        BtnName.text = Localization.Get("STR_ZUIXINLIANXIREN2391"); //"最新联系人";
        UIEventListener.Get(Mask.gameObject).onClick = delegate(GameObject e)
        {
            if (this.gameObject.activeSelf == true)
            {
                this.gameObject.SetActive(false);
            }
        };

        for (int i = 0; i < ListLinkMan.Count; i++)
        {
            LinkManItem item = ListLinkMan[i];
            UIEventListener.Get(item.gameObject).onClick = delegate(GameObject e)
            {
                string _name = item.Name.text;
                DPSelectedItem(this, new DPSelectedItemEventArgs()
                {
                    Title = _name,
                });
            };
        }

        if (!PlayerPrefs.HasKey(ChatLinkManDel))
        {
            PlayerPrefs.SetString(ChatLinkManDel, "0");
        }
     }
    /// <summary>
    /// Start runs Init, so the slots show saved names as soon as the panel becomes active.
    /// </summary>
    void Start()
    {
        Init();
    }

    
    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
            for (int i = 0; i < ListLinkMan.Count; i++)
            {
                // A missing key means the slot was never filled for this role, so the slot is
                // hidden rather than left showing stale text.
                if (PlayerPrefs.HasKey(ListLinkMan[i].gameObject.name + DiffStr))
                {
                    ListLinkMan[i].Name.text = PlayerPrefs.GetString(ListLinkMan[i].gameObject.name + DiffStr);
                    ListLinkMan[i].gameObject.SetActive(true);
                }
                else
                {
                    ListLinkMan[i].gameObject.SetActive(false);
                }
            }
    }
    public void setLinkMan(string name)
    {
        // The player's own display name, e.g. zone 12 gives "s12." followed by the role name; it
        // is never stored as a contact.
        string _name = string.Format("s{0}.{1}", AldaRix.GameEngine.Logic.Global.Data.roleData.ZoneID, AldaRix.GameEngine.Logic.Global.Data.roleData.RoleName);
        if (_name == name)
        {
            return;
        }
        for (int i = 0; i < ListLinkMan.Count; i++)
        {
            // Stops on a name already stored in any slot, so no name appears twice.
            if (PlayerPrefs.HasKey(ListLinkMan[i].gameObject.name + DiffStr) && PlayerPrefs.GetString(ListLinkMan[i].gameObject.name + DiffStr) == name)
            {
                return;
            }
        }
        for (int i = 0; i < ListLinkMan.Count; i++)
        {
            // The first slot without a key takes the name, so slots fill in list order before any
            // overwrite happens.
            if (!PlayerPrefs.HasKey(ListLinkMan[i].gameObject.name + DiffStr))
            {
                PlayerPrefs.SetString(ListLinkMan[i].gameObject.name + DiffStr, name);
                ListLinkMan[i].Name.text = name;
                ListLinkMan[i].gameObject.SetActive(true);
                return;
            }
        }

         // When every slot is full, the saved counter picks the oldest slot. For example, if it
         // holds "5", slot 5 is overwritten, index becomes 6, wraps to 0, and "0" is saved.
         if(PlayerPrefs.HasKey(ChatLinkManDel))
         {
             index = int.Parse(PlayerPrefs.GetString(ChatLinkManDel));
         }
        PlayerPrefs.SetString(ListLinkMan[index].gameObject.name + DiffStr, name);
        ListLinkMan[index].Name.text = name;
        ListLinkMan[index].gameObject.SetActive(true);
        index++;
        if (index >=6)
        {
            index = 0;
        }

        // The counter is saved as a string because it is read back with int.Parse.
        PlayerPrefs.SetString(ChatLinkManDel, index.ToString());  
    }


    /// <summary>
    /// Same store logic as setLinkMan, but it only writes PlayerPrefs and touches no UI, so it
    /// works without a panel instance.
    /// </summary>
    public static void setStaticLinkMan(string name)
    {
        if (SListLinkMan.Count <= 0)
        {
            SListLinkMan.Clear();
            SListLinkMan.Add("linkMan_1");
            SListLinkMan.Add("linkMan_2");
            SListLinkMan.Add("linkMan_3");
            SListLinkMan.Add("linkMan_4");
            SListLinkMan.Add("linkMan_5");
            SListLinkMan.Add("linkMan_6");
        }
        // Recomputed here so the keys match the role that is current at the time of the call.
        DiffStr = AldaRix.GameEngine.Logic.Global.Data.roleData.RoleName + AldaRix.GameEngine.Logic.Global.Data.roleData.ZoneID;
        ChatLinkManDel = DiffStr + "ChatLinkManDel";

        if (!PlayerPrefs.HasKey(ChatLinkManDel))
        {
            PlayerPrefs.SetString(ChatLinkManDel, "0");
        }

        string _name = string.Format("s{0}.{1}", AldaRix.GameEngine.Logic.Global.Data.roleData.ZoneID, AldaRix.GameEngine.Logic.Global.Data.roleData.RoleName);
        if (_name == name)
        {
            return;
        }
        for (int i = 0; i < SListLinkMan.Count; i++)
        {
            if (PlayerPrefs.HasKey(SListLinkMan[i] + DiffStr) && PlayerPrefs.GetString(SListLinkMan[i] + DiffStr) == name)
            {
                return;
            }
        }
        for (int i = 0; i < SListLinkMan.Count; i++)
        {
            if (!PlayerPrefs.HasKey(SListLinkMan[i] + DiffStr))
            {
                PlayerPrefs.SetString(SListLinkMan[i] + DiffStr, name);
                return;
            }
        }

        if (PlayerPrefs.HasKey(ChatLinkManDel))
        {
            index = int.Parse(PlayerPrefs.GetString(ChatLinkManDel));
        }
        PlayerPrefs.SetString(SListLinkMan[index] + DiffStr, name);
        index++;
        if (index >= 6)
        {
            index = 0;
        }

        PlayerPrefs.SetString(ChatLinkManDel, index.ToString());
    }

    /// <summary>
    /// Returns true as soon as any of the six keys for the current role holds a non-empty string. A
    /// key that holds "" counts as no contact.
    /// </summary>
    public bool GetChatLinkMan()
    {
        if (SListLinkMan.Count <= 0)
        {
            SListLinkMan.Clear();
            SListLinkMan.Add("linkMan_1");
            SListLinkMan.Add("linkMan_2");
            SListLinkMan.Add("linkMan_3");
            SListLinkMan.Add("linkMan_4");
            SListLinkMan.Add("linkMan_5");
            SListLinkMan.Add("linkMan_6");
        }
        DiffStr = AldaRix.GameEngine.Logic.Global.Data.roleData.RoleName + AldaRix.GameEngine.Logic.Global.Data.roleData.ZoneID;
        for (int i = 0; i < SListLinkMan.Count; i++)
        {
            if (PlayerPrefs.HasKey(SListLinkMan[i] + DiffStr) && PlayerPrefs.GetString(SListLinkMan[i] + DiffStr) != string.Empty)
            {
                return true;
            }
        }
        return false;
    }

    public void SelectBtn()
    {
    }

    public void UnSelectBtn()
    {
    }

    public void updateLinkMan()
    {
    }
    
}
