/*
 * Fills one row of a promotion or resource-gathering list and opens another UI when its button is
 * pressed. InitPromoteItemData or InitGetResource copies the name, icon path and text from its
 * data object and stores the target UI in link. Start wires the button to open that UI and then
 * close the parent PromoteUIlogic.
 */
using UnityEngine;
using Server.Data;
using AldaRix.GameEngine;
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine.Logic;
using System;
using AldaRix.UIEngine;
public class PromoteItemUIlogic : MonoBehaviour
{
    public UILabel itemName;
    public ShowNetImage itemIcon;
    public UILabel needDic;
    public UILabel PromoteDic;
    public TMButton GoBtn;
    public GameObject HongDianobj;
    public GetRespurcesData data;
    public PromoteStandardData PromoteData;
    public PromoteUIlogic PObject;
    /// <summary>
    /// This stays -1 until an Init method runs, and the button casts it to ChuanQiUI as it stands.
    /// </summary>
    int link = -1;
    // Use this for initialization
    void Start()
    {
        GoBtn.MouseLeftButtonUp = delegate(GameObject s) {
            PlayZone.GetInstance().ShowUI((ChuanQiUI)link, 0);

            if (PObject != null)
            {
                PObject.Close();
            }
        };
    }
    /// <summary>
    /// 初始化提升物品UI
    /// </summary>
    public void InitPromoteItemData()
    {
        if (PromoteData == null)
        {
            return;
        }
        itemName.text = PromoteData.name;
        // The icon path is built from the data's url under a fixed NetImages folder, with a .png
        // suffix.
        itemIcon.URL = "NetImages/GameRes/Images/Hybrid/" + PromoteData.url + ".png";
        needDic.text = PromoteData.text;

        PromoteDic.gameObject.SetActive(true);
        
        PromoteDic.text = PromoteData.Dic;
        // The description color depends on which of three localized texts it equals; any other
        // text keeps the label's current color.
        if (PromoteData.Dic.Equals( Localization.Get("STR_JIXUTISHENG6595")))
        {
            PromoteDic.color = TMUITool.HexToColorEx(0x9e2d1e);
        }
        else if (PromoteData.Dic.Equals(Localization.Get("STR_YOUDAITISHENG6596")))
        {
            PromoteDic.color = TMUITool.HexToColorEx(0xe0a11a);
        }
        else if (PromoteData.Dic.Equals(Localization.Get("STR_WANMEIWUXIA6597")))
        {
            PromoteDic.color = TMUITool.HexToColorEx(0x3eb431);
        }
        link = PromoteData.link;
    }
    /// <summary>
    /// 初始化获取资源
    /// </summary>
    public void InitGetResource()
    {
        if(data == null)
        {
            return;
        }

        itemName.text = data.name;
        itemIcon.URL = "NetImages/GameRes/Images/Hybrid/" + data.url + ".png";
        needDic.text = data.Text;
        // Resource rows hide the description label that promotion rows show.
        PromoteDic.gameObject.SetActive(false);
        link = data.Link;
    }
}
