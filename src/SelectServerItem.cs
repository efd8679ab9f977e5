/*
 * A row in the server selection list. Init hooks the button, hides all badges and records where
 * the "new" and "suggest" badges sit by default. RefreshUI then stores the server info, sets the
 * name and status sprite, and calls SetState to pick the background and badges. Init must run
 * before RefreshUI, because SetState places the badges using the positions Init saved.
 */
using System;
using UnityEngine;
using AldaRix.GameFramework.Logic;
using Server.Data;

public class SelectServerItem : MonoBehaviour
{
    public UISprite m_SpriteNew;            //新开服务器

    public UISprite m_SpriteSuggest;        //推荐服务器

    public UISprite m_SpriteRoleFlag;       //服务器是否有角色

    public TMButton m_SelfBtn;

    public TextBlock m_txtServerName;        //服务器名称

    public TextBlock m_txtState;             //状态

    public UISprite m_BackNormal;            //非维护状态时背景

    public UISprite m_BackWeiHu;             //处于维护状态时背景

    public UISprite m_StateSP;               //服务器当前状态图

    public UISprite m_PeopleSp;              //人数标识

    public DPSelectedItemEventHandler DPSelectedItem;

    private BuffServerInfo ServerInfo;
    
    /// <summary>
    /// The "new" badge's starting local position. It serves as the single slot used when only one
    /// badge is shown.
    /// </summary>
    private Vector3 vectorStateNew;

    /// <summary>
    /// The "suggest" badge's starting position, used only when both badges are shown.
    /// </summary>
    private Vector3 vectorStateSuggest;

    public void Init()
    {
        if (null != m_SelfBtn)
        {
            // Clicking raises DPSelectedItem with ID 1 and the info from the last RefreshUI, or
            // null before any.
            m_SelfBtn.MouseLeftButtonUp = (e) =>
            {

                if (DPSelectedItem != null)
                {
                    SelectServerItem sender = this;
                    DPSelectedItemEventArgs arg = new DPSelectedItemEventArgs();
                    arg.ID = 1;
                    arg.Data = ServerInfo;
                    DPSelectedItem(sender, arg);
                }
            };
        }

        if (null != m_PeopleSp)
        {
            NGUITools.SetActive(m_PeopleSp.gameObject, false);

        }

        if (m_SpriteNew != null)
            m_SpriteNew.gameObject.SetActive(false);

        if (m_SpriteSuggest != null)
            m_SpriteSuggest.gameObject.SetActive(false);

        if (m_SpriteRoleFlag != null)
            m_SpriteRoleFlag.gameObject.SetActive(false);

        // The maintenance background has no null check, unlike the badges, so it must be assigned.
        m_BackWeiHu.gameObject.SetActive(false);



        // The positions are read before any RefreshUI moves the badges. Later calls restore the
        // badges from these values.
        if (m_SpriteNew != null)
            vectorStateNew = m_SpriteNew.transform.localPosition;

        if (m_SpriteSuggest != null)
            vectorStateSuggest = m_SpriteSuggest.transform.localPosition;

    }

    public BuffServerInfo mServerInfo
    {
        get { return ServerInfo; }
    }

    public void RefreshUI(BuffServerInfo serverInfoVO)
    {
        ServerInfo = serverInfoVO;

        m_txtServerName.text = serverInfoVO.strServerName;
        ServerNum(serverInfoVO);
        LabelState = 0;
        SetState(serverInfoVO);
    }

    /// <summary>
    /// This mapping differs from the other server items. Here 1, 2 and 3 give "baoman", 4 gives
    /// "yongji", 5 and 6 give "tongchang", and newstatus is ignored. For example, status 1 shows
    /// "baoman" in this row, but "yongji" in MyServerInGameItem.
    /// </summary>
    public void ServerNum(BuffServerInfo info)
    {
        int nState = info.nStatus;
        if (nState == 7)
        {
            m_StateSP.spriteName = "weihu";
        }
        else if (nState == 6 || nState == 5)
        {
            m_StateSP.spriteName = "tongchang";
        }
        else if (nState == 4)
        {
            m_StateSP.spriteName = "yongji";
        }
        else if (nState == 3 || nState == 2 || nState == 1)
        {
            m_StateSP.spriteName = "baoman";
        }
        else
        {
            m_StateSP.spriteName = "tongchang"; ;
        }
    }

    /// <summary>
    /// Everything is hidden first, so badges from a previously shown server never carry over when a
    /// row is refreshed.
    /// </summary>
    private void SetState(BuffServerInfo info)
    {
        int nState = info.nStatus;

        m_BackNormal.gameObject.SetActive(false);

        if (m_SpriteSuggest != null)
            m_SpriteSuggest.gameObject.SetActive(false);

        m_BackWeiHu.gameObject.SetActive(false);

        if (m_SpriteNew != null)
            m_SpriteNew.gameObject.SetActive(false);

        if (m_SpriteRoleFlag != null)
            m_SpriteRoleFlag.gameObject.SetActive(ServerRoleInfo.Instance.RmsIsHaveServerData(info.nServerID));

        if (nState == 7)
        {
            m_BackWeiHu.gameObject.SetActive(true);
            ServerNum(info);

        }
        else
        {
            m_BackNormal.gameObject.SetActive(true);
        }
        // Either flag forces the normal background on. A server in maintenance that is also
        // suggested or new therefore shows both backgrounds.
        if (info.suggeststatus == "1")
        {
            m_BackNormal.gameObject.SetActive(true);
            if (m_SpriteSuggest != null)
            {
                m_SpriteSuggest.gameObject.SetActive(true);
            }
        }
        if (info.newstatus == "1")
        {
            m_BackNormal.gameObject.SetActive(true);
            if (m_SpriteNew != null)
            {
                m_SpriteNew.gameObject.SetActive(true);
            }
        }

        // With both flags, each badge returns to its own saved position. With one flag, that badge
        // moves into the "new" slot. For example, a suggested-only server shows its suggest badge
        // at vectorStateNew.
        bool bHasTwoStauts = (info.suggeststatus == "1" && info.newstatus == "1");
        if (bHasTwoStauts)
        {
            if (m_SpriteNew != null)
                m_SpriteNew.transform.localPosition = vectorStateNew;

            if (m_SpriteSuggest != null)
                m_SpriteSuggest.transform.localPosition = vectorStateSuggest;

        }
        else if (info.suggeststatus == "1")
        {
            if (m_SpriteSuggest != null)
                m_SpriteSuggest.gameObject.transform.localPosition = vectorStateNew;
        }
        else if (info.newstatus == "1")
        {
            if (m_SpriteNew != null)
                m_SpriteNew.gameObject.transform.localPosition = vectorStateNew;
        }
    }

    public int LabelState
    {
        set
        {
        }
    }

    /// <summary>
    /// Drops every character from a '[' through the next ']', then wraps the rest in a gray color
    /// tag. For example, "[ff0000]S1[-]" becomes "S1", and the method returns "[878787]S1[-]". An
    /// unclosed '[' drops the rest of the string.
    /// </summary>
    private string GetBtnLabelColorStr(string str, bool bPress = true)
    {
        string strResult = string.Empty;

        bool bIgnore = false;
        for (int i = 0; i < str.Length; i++)
        {
            if (Convert.ToString("[") == Convert.ToString(str[i]))
            {
                bIgnore = true;
            }
            if (!bIgnore)
            {
                strResult += Convert.ToString(str[i]);
            }

            if (Convert.ToString("]") == Convert.ToString(str[i]))
            {
                bIgnore = false;
            }
        }
        return "[878787]" + strResult + "[-]";
    }
}
