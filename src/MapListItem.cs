/*
 * Backs one clickable row of a map list, holding its name label, icon and selection sprite. On
 * click, the row marks itself selected among its siblings and sends the role towards the target
 * encoded in Tag. Tag holds five comma-separated fields: an NPC ID, the X and Y of the
 * destination, a sprite-type name and a fifth field that is not read. When the VIP rule and the
 * current map allow it and the role has enough gold, the role is teleported to the point on its
 * current map; otherwise path-finding starts, with an action chosen from the sprite-type field and
 * monsterType.
 */
using System;
using UnityEngine;
using AldaRix.Drawing;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using Server.Data;

public class MapListItem : MonoBehaviour
{
    #region 内部定义

    public UILabel lblName;
    public UISprite texSelectedBak;
    public UISprite Icon;
    private String _tag;
    public GTextBlockOutLine _NameText;
    public ShowNetImage SelectedRect;
    public ShowNetImage bak;
    bool _SelectedState = false;
    private SpriteSL BakPanel;
    public string NameText
    {
        get { return lblName.text; }
        set
        {
            lblName.text = value;
        }
    }

    public string IconSpriteName
    {
        get { return Icon.spriteName; }
        set
        {
            Icon.spriteName = value;
        }
    }

    public String Tag
    { 
        get { return _tag; }
        set { _tag = value; }
    }
   

    private int _NpcID = 0;
    public int NpcID
    {
        get { return _NpcID; }
        set { _NpcID = value; }
    }

	public int monsterType;

    /// <summary>
    /// Setting the state recolours the label, ffffff when selected and 8dacc8 otherwise, and shows
    /// or hides texSelectedBak when one is assigned.
    /// </summary>
    public bool SelectedState
    {
        get { return _SelectedState
        ; }
        set
        {
            _SelectedState = value;
            if (_SelectedState)
            {
                lblName.color = NGUITools.ParseColor("ffffff", 0);
            }
            else
            {
                lblName.color = NGUITools.ParseColor("8dacc8", 0);
            }

            if (null != texSelectedBak)
            {
                NGUITools.SetActiveSelf(texSelectedBak.gameObject, _SelectedState);
            }
        }
    }

    
    // Use this for initialization
    void Start()
    {
        // The click is wired in Start, so a row that has not started yet takes no clicks.
        UIEventListener.Get(gameObject).onClick = IconMouseLeftButtonUp;
    }

    /// <summary>
    /// Always reads as an empty string and ignores writes.
    /// </summary>
    public string Tip
    {
        get { 
            return "";
        }
        set
        {
        }
    }

    private void IconMouseLeftButtonUp(GameObject sender)
    {
        GameObject parentNode = sender;
        //兼容其他地方的UIMapLine显示
        MapListItem mapItem = parentNode.GetComponent<MapListItem>();
        // A sender without a MapListItem returns before any selection changes.
        if (null == mapItem)
        {
            return;
        }
        Transform parent = parentNode.transform.parent;
        // Each sibling row with a MapListItem loses its selection sprite, and this row is skipped
        // and then shown as selected below; unlike SelectedState, this leaves the label colours
        // alone.
        for (int i = 0; i < parent.childCount; i++)
        {
            Transform child = parent.GetChild(i);
            if (child == transform)
            {
                continue;
            }

            MapListItem childItem = child.GetComponent<MapListItem>();
            if (null != childItem)
            {
                childItem.texSelectedBak.gameObject.SetActive(false);
            }
        }
        mapItem.texSelectedBak.gameObject.SetActive(true);
        String mapId = mapItem.Tag;
        // A row without a Tag, or one whose Tag does not split into exactly five parts, shows a
        // hint with the row's name and does nothing else.
        if (mapId == null)
        {
            Super.HintMainText(Server.Tools.StringUtil.substitute(Localization.Get("STR_WUFAZIDONGXUNLU6967"), mapItem.NameText));
            return;
        }
        String[] arr = mapId.Split(',');
        if (arr.Length != 5)
        {
            Super.HintMainText(Server.Tools.StringUtil.substitute(Localization.Get("STR_WUFAZIDONGXUNLU6967"), mapItem.NameText));
            return;
        }

        // For example, a Tag of "12,300,450,NPC,x" sets TargetNpcID to 12 and the destination to
        // (300, 450); if one of the first three fields is not an integer, Convert.ToInt32 throws.
        Global.Data.TargetNpcID = System.Convert.ToInt32(arr[0]);
        Point clickDestPoint = new Point(System.Convert.ToInt32(arr[1]), System.Convert.ToInt32(arr[2])); //寻路点
        //用水晶传动
        string strValue = ConfigSystemParam.GetSystemParamByName("VIPChuanSong");
        bool canUseVipXueZan = VipManager.GetVIPLeve() < Convert.ToInt32(strValue) ? false : true;
        // Teleporting is tried only when the VIP level reaches the VIPChuanSong value and
        // Super.CanTransport allows the current map; the cost is the current map's
        // ShiJieChuanSong, and too little Money1 or no config row falls through to path-finding.
        if (canUseVipXueZan && Super.CanTransport(Global.Data.roleData.MapCode, true, false, true))
        {
            SettingMapVO _stMap = ConfigVO<SettingMapVO>.Instance.GetData(Global.Data.roleData.MapCode);
            if (_stMap != null)
            {
                if (Global.Data.roleData.Money1 >= _stMap.ShiJieChuanSong)
                {
                    GameInstance.Game.SpriteTaskTransport(Global.Data.roleData.MapCode, clickDestPoint.X, clickDestPoint.Y, 0);
                    return;
                }
            }
        }

        String gotNpcName = arr[3];
        // The sprite-type field is compared with enum names: NPC uses EXTACTION_NPCDLG with 2,
        // None uses EXTACTION_NONE, and any other text uses EXTACTION_KILLMONSTER, or
        // EXTACTION_CAIJI when monsterType is 1601.
        if (gotNpcName.Equals(GSpriteTypes.NPC.ToString()))
        {
            Global.Data.GameScene.AutoFindRoad(Global.Data.roleData.MapCode, clickDestPoint, 2, ExtActionTypes.EXTACTION_NPCDLG, -1, true);
        }
        else if (gotNpcName.Equals(GSpriteTypes.None.ToString()))
        {
            Global.Data.GameScene.AutoFindRoad(Global.Data.roleData.MapCode, clickDestPoint, 0, ExtActionTypes.EXTACTION_NONE, -1, true);
        }
        else
        {
			if(monsterType == 1601){
				Global.Data.GameScene.AutoFindRoad (Global.Data.roleData.MapCode, clickDestPoint, 0, ExtActionTypes.EXTACTION_CAIJI, -1, true);
			}else
            Global.Data.GameScene.AutoFindRoad(Global.Data.roleData.MapCode, clickDestPoint, 0, ExtActionTypes.EXTACTION_KILLMONSTER, -1, true);
        }
    }
    #endregion
}
