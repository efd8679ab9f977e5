/*
 * A popup menu: callers queue item IDs and texts with AddMenuItem, then RenderMenuUpdate copies
 * them onto GTxtMenuItem objects that already exist in ListItem and routes each item's click to
 * MyMenuItemClick. A click stores the item's ID in SelectIndex and passes the click on to
 * MenuItemClick. A click on the Bak sprite hides the whole part and raises MenuItemSelece. The ID
 * and text lists are filled together, so entry i of each describes the same item.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GTxtFrindMenuPart : MonoBehaviour
{
    public UITable MenuList;
    public UISprite Bak;

    private Transform BakTrans;

    public EventHandler MenuItemClick;
    public EventHandler MenuItemSelece;

    private int _SelectIndex;

    public bool Visibility
    {
        get
        {
            return this.gameObject.activeSelf;
        }
        set
        {
            this.gameObject.SetActive(value);
        }
    }

    #region 菜单项

    //菜单项ID，自己先把菜单项的数据加进列表中，再用RenderMenu方法渲染整组菜单列表
    private List<int> ItemIDList = new List<int>();
    //菜单项文本
    private List<string> ItemTextList = new List<string>();
    //菜单项容器
    public List<GTxtMenuItem> ListItem = new List<GTxtMenuItem>();

    //菜单项数量
    /// <summary>
    /// 菜单项数量
    /// </summary>
    public int ItemCount
    {
        get
        {
            return ItemIDList.Count;
        }
    }
    /// <summary>
    /// 选择的菜单项，注意：（设置会让项消失）
    /// </summary>
    public int SelectIndex
    {
        // Any assignment turns off the background highlight of every child of MenuList, whatever
        // the value; the value itself is only stored.
        set
        {
            _SelectIndex = value;

            GTxtMenuItem MyObj = null;
            var MyList = MenuList.GetChildList();
            for (int i = 0; i < MyList.Count; i++)
            {
                MyObj = MyList[i].GetComponent<GTxtMenuItem>();
                MyObj.BakVisible = false;
            }
        }
        get
        {
            return _SelectIndex;
        }
    }

    private int _ItemHeight;
    /// <summary>
    /// 单项高
    /// </summary>
    public int ItemHeight
    {
        set
        {
            _ItemHeight = value;
        }
    }

    /// <summary>
    /// 添加菜单项(把菜单数据存入表中)
    /// </summary>
    /// <param name="id"></param>
    /// <param name="text"></param>
    public void AddMenuItem(int id, string text)
    {
        ItemIDList.Add(id);
        ItemTextList.Add(text);
    }

    /// <summary>
    /// 渲染菜单列表项(更新菜单)
    /// </summary>
    public void RenderMenuUpdate()
    {
        // ListItem must already hold at least ItemCount entries, because entry i of the ID and
        // text lists is written onto ListItem[i]; ListItem entries past that count are not
        // touched.
        for (int i = 0; i < ItemIDList.Count; i++)
        {
            GTxtMenuItem menuItem = ListItem[i];
            menuItem.gameObject.SetActive(true);

            menuItem.MenuItemID = ItemIDList[i];
            menuItem.MenuItemText = ItemTextList[i];
            menuItem.MenuItemClick = MyMenuItemClick;

            menuItem.BakVisible = false;
        }        
    }

    /// <summary>
    /// 渲染菜单列表
    /// </summary>
    public void RenderMenu()
    {
    }

    #endregion

    private void Awake()
    {
        // Bak must be assigned before Awake runs, since both lines dereference it.
        BakTrans = Bak.transform;
        UIEventListener.Get(Bak.gameObject).onClick = ClickBak;
    }

    void MyMenuItemClick(System.Object sender, System.Object e)
    {
        // With no subscriber the click is dropped and SelectIndex keeps its value; SelectIndex
        // receives the item's ID, not its position in the list.
        if (MenuItemClick != null)
        {
            var SenderObj = sender as GTxtMenuItem;
            SelectIndex = SenderObj.MenuItemID;
            MenuItemClick.Invoke(sender, e as EventArgs);
        }
    }

    public void ClickBak(GameObject g)
    {
        // The active check means only the click that actually hides the part raises
        // MenuItemSelece, and it passes null event data.
        if (this.gameObject.activeSelf)
        {
            this.gameObject.SetActive(false);
            if (MenuItemSelece != null)
            {
                MenuItemSelece.Invoke(this, null);
            }
        }
    }
}
