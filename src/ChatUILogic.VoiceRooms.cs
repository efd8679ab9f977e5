/*
 * Adds role popup menu actions, chat bubble sizing and the MaiWang and QiangMai voice room tabs to
 * ChatUILogic. ClickBtnFun turns a menu index into a server request or a window, then hides the
 * menu. ReSizeBackGround, ResizeWide, ResizeBak, GetHeigt and LeftAlign size each bubble from the
 * NGUIHTML's child widgets and move those widgets. The voice handlers read MUVoice's room state to
 * choose between play and stop. They share quitToJoinRoomType, qiangMaiCoolDownSec and
 * requestQMDataFlag with the QiangMai countdown refresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using AldaRix.UIEngine;
using AldaRix.GameEngine.Logic;
using Server.Data;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine;
using AldaRix.GameFramework.Logic;
using AldaRix.Tools;
using Msdk;
using AldaRix.JavaPlugins;

public partial class ChatUILogic:SelroRel
{
    /// <summary>
    /// Runs menu choice index 1 to 10 for the clicked RoleID. state is read only by index 4, and
    /// showName only by indexes 2, 5, 6, 7 and 8. Any case that ends with break, and any unknown
    /// index, reaches the final line that hides m_RoleInfoCaiDan.
    /// </summary>
    public void ClickBtnFun(int index, int state, string showName, int RoleID)
    {
        switch (index)
        {
            case 1:
                // Asks for the other role's attributes, but not when role info is turned off
                // globally and not when the clicked role is the player.
                if (!Global.Data.DisableRoleInfo)
                {
                    if (Global.Data.RoleID != RoleID)
                    {
                        GameInstance.Game.SpriteGetOtherAttrib(RoleID);
                    }
                }
                break;
            case 2:
                // Private chat needs a name, so an empty showName does nothing apart from closing
                // the menu.
                if (0 < showName.Length)
                {
                    // A refused action uses break rather than return, so the hint appears and the
                    // menu still closes.
                    if (Global.GetMapSceneUIClass() == SceneUIClasses.HuanYingSiYuan)
                    {
                        Super.HintMainText(Localization.Get("STR_DANGQIANBUNENGJINXING3268"));
                        break;
                    }
                    // A cached chat message from this role gives its zone, occupation, sex, openid
                    // and head icon URL. Without one, only the player's own zone ID is passed.
                    ChatMsg Msg = ChatManager.GetInstance().GetChatMsg(RoleID);
                    if (Msg != null)
                    {
                        PlayZone.GetInstance().ShowPrivateChat(RoleID, showName, Msg.SpeakZoneID,0, Msg.occupation, Msg.roleSex, Msg.openid, Msg.headIconURL);
                    }
                    else
                    {
                        //看下玩家自己是否有区服ID，如果有，直接自己的区服ID
                        PlayZone.GetInstance().ShowPrivateChat(RoleID, showName, Global.Data.roleData.ZoneID,0);
                    }
                }
                break;
            case 3:
                // Case 3 calls SpriteGoodsExchange with RoleID and 1, but not in HuanYingSiYuan or
                // KFXuHuanFuBen scenes.
                if (Global.GetMapSceneUIClass() == SceneUIClasses.HuanYingSiYuan || Global.GetMapSceneUIClass() == SceneUIClasses.KFXuHuanFuBen)
                {
                    Super.HintMainText(Localization.Get("STR_DANGQIANBUNENGJINXING3268"));
                    break;
                }
                GameInstance.Game.SpriteGoodsExchange(RoleID, 1);
                break;
            case 4:
                // State 1 sends an invite to the clicked role. The scenes listed below turn down
                // invites.
                if (state == 1)
                {
                    if (Global.GetMapSceneUIClass() == SceneUIClasses.KFXuHuanFuBen || Global.GetMapSceneUIClass() == SceneUIClasses.LuoLanChengZhan || Global.GetMapSceneUIClass() == SceneUIClasses.PKKing || Global.GetMapSceneUIClass() == SceneUIClasses.TieXueLuJing || LostCityInfoUILogic.InLostCity(Global.GetMapSceneUIClass()))
                    {
                        Super.HintMainText(Localization.Get("STR_DANGQIANBUNENGJINXING3268"));
                        break;
                    }

                    // This refusal returns instead of breaking, so m_RoleInfoCaiDan is left active
                    // in this one path.
                    if (TeamUIManager.IsPlayerInCopyTeam(RoleID))
                    {
                        Super.HintMainText(Localization.Get("STR_GAIWANJIAYIJINGZAI3919"));
                        return;
                    }
                    TeamUIManager.RequestInviteRole(RoleID);
                }
                else if (state == 2)
                {
                    // State 2 reads the clicked role from OtherRoles and requests that role's
                    // TeamID.
                    RoleData CurRoleData = null;
                    if (Global.Data.OtherRoles.ContainsKey(RoleID))
                    {
                        CurRoleData = Global.Data.OtherRoles[RoleID];
                    }
                    
                    // In HuanYingSiYuan the request is refused only when the two roles are on
                    // different BattleWhichSide. In every other listed scene it is refused
                    // outright.
                    if ((Global.GetMapSceneUIClass() == SceneUIClasses.HuanYingSiYuan && Global.Data.roleData.BattleWhichSide != CurRoleData.BattleWhichSide) ||
                        (Global.GetMapSceneUIClass() == SceneUIClasses.KFXuHuanFuBen ||
                        Global.GetMapSceneUIClass() == SceneUIClasses.LuoLanChengZhan ||
                        Global.GetMapSceneUIClass() == SceneUIClasses.PKKing ||
                        Global.GetMapSceneUIClass() == SceneUIClasses.TieXueLuJing ||
                        LostCityInfoUILogic.InLostCity(Global.GetMapSceneUIClass())))
                    {
                        Super.HintMainText(Localization.Get("STR_DANGQIANBUNENGJINXING3268"));
                        break;
                    }
                    TeamUIManager.RequestJoinTeam(CurRoleData.TeamID);
                }
                break;
            case 5:
                // && binds tighter than ||, so this allows the request when the player has a
                // nonzero Faction and a non-empty BHName, or when the player is in KFXuHuanFuBen.
                // Clicking on oneself is ignored without a hint.
                if (Global.Data.roleData.Faction != 0 && Global.Data.roleData.BHName != string.Empty || Global.GetMapSceneUIClass() == SceneUIClasses.KFXuHuanFuBen)
                {
                    if (RoleID != Global.Data.roleData.RoleID)
                    {
                        GameInstance.Game.SpriteAddBHMember(Global.Data.roleData.Faction, RoleID, showName);
                    }
                }
                else
                {
                    Super.HintMainText(Localization.Get("STR_NIDANGQIANMEIYOUZHAN5574"));
                }
                break;
            case 6:
                // Adding a friend is refused only in KFXuHuanFuBen.
                if (Global.GetMapSceneUIClass() == SceneUIClasses.KFXuHuanFuBen)
                {
                    Super.HintMainText(Localization.Get("STR_DANGQIANBUNENGJINXING3268"));
                    break;
                }
                GameInstance.Game.SpriteAddFriend(RoleID, showName);
                break;
            case 7:
            //复制
                QMQJJava.SetClipBoardData(showName);
                break;
            case 8:
                // Sends the one-key add command with the SearchShield source and the role ID as a
                // string.
                GameInstance.Game.SpriteOneKeyAddFriendCmd(FriendsSearchResultDataSource.SearchShield, RoleID.ToString(), showName);
                break;
            case 9:
                // Opens the JuBao window first and then fetches its instance. The chat type and
                // role are set only if the window reports it is open.
                TMUITool.UI(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_JuBaoUI);
                JuBaoUILogic win = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_JuBaoUI) as JuBaoUILogic;
                if (win != null && win.isOpen())
                {
                    win.InitWinType(JuBaoWinType.chatWin, RoleID);
                }
                break;
            case 10:
            //订婚
                RoleData roleData = null;
                // A role not found in OtherRoles gets a minimal RoleData. Its name, level and
                // occupation come from this class's nCurClick fields, not from the arguments, so
                // only RoleID comes from this call.
                if (Global.Data.OtherRoles != null && Global.Data.OtherRoles.ContainsKey(RoleID))
                {
                    roleData = Global.Data.OtherRoles[RoleID];
                }
                else
                {
                    //这里的玩家因为可能是周围的玩家，所以都不能拿到roleData通过原来的方式，所以我们在这里创建数据类以保存名字等级等数据必须1
                    roleData = new RoleData();
                    roleData.RoleID = RoleID;
                    roleData.RoleName = nCurClickRoleName;
                    roleData.Level = nCurClickRoleLevel;
                    roleData.Occupation = nCurClickOccu;
                }
                SceneUIClasses sceneType = Global.GetMapSceneUIClass();

                if (roleData != null)
                {
                    // The marry request UI opens only on a Normal scene map. Any other scene shows
                    // a hint.
                    if (sceneType != SceneUIClasses.Normal)
                    {
                        Super.HintMainText(Localization.Get("STR_DANGQIANDITUBUNENG328"));
                    }
                    else
                    {
                        MarrySystemUIManager.ShowRequestMarryUI(roleData, RequestMarryUILogic.MarryUIType.RequestMarry);
                    }

                }
                break;
        }
        // Runs after every break, whatever the case.
        m_RoleInfoCaiDan.SetActive(false);
    }

    //重置背景框大小，因为文本内容是从外部下载，长度固定大小可能不够
    private void ReSizeBackGround(NGUIHTML html, UISprite bak, bool isVoice = false)
    {
        // Measures all widgets under the html relative to itself. It pads them by 40 in width and
        // 30 in height, then raises the result to the BG_ minimums. For example, bounds of 200x50
        // (not voice) give width max(BG_SIZE_WIDTH, 240) and height max(BG_SIZE_HEIGHT, 80).
        Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(html.transform, true);

        int width, height, x;

        width = (int)bounds.size.x + 40;
        height = (int)bounds.size.y + 30;
        if (isVoice)
        {
            bak.width = Mathf.Max(BG_VOICE_SIZE_WIDTH, width);
        }
        else
        {
            bak.width = Mathf.Max(BG_SIZE_WIDTH, width);
        }

        // The clamped height, without the voice padding, is also used below to centre the html
        // vertically.
        height = Mathf.Max(BG_SIZE_HEIGHT, height);

        if (isVoice)
        {
            // A voice bubble is 30 taller than its text height, which leaves room for the voice
            // row.
            bak.height = height + 30;
        }
        else
        {
            bak.height = height;
        }

        //html显示的起始位置
        x = -(int)bounds.size.x;
        //确定坐标
        if (html.isOthers)
        {
            // Other players' text is placed at x 28. -height/2 - bounds.center.y puts the
            // content's centre on the bubble's middle. Voice bubbles shift it a further 30 down.
            if (isVoice)
            {
                html.transform.localPosition = new Vector3(28, -height / 2 - bounds.center.y - 30, 0);
            }
            else
            {
                html.transform.localPosition = new Vector3(28, -height / 2 - bounds.center.y, 0);
            }
        }
        else
        {
            // The player's own text starts 20 units inside the left edge of a background that
            // extends leftwards by bak.width. The vertical rule is the same as for other players.
            if (isVoice)
            {
                html.transform.localPosition = new Vector3(-(bak.width - 20), -height / 2 - bounds.center.y - 30, 0);
            }
            else
            {
                html.transform.localPosition = new Vector3(-(bak.width - 20), -height / 2 - bounds.center.y, 0);
            }

        }
    }
    /// <summary>
    /// 进行宽度的确定，高度在外面确认
    /// </summary>
    /// <param name="html"></param>
    /// <param name="bak"></param>
    public void ResizeWide(NGUIHTML html, UISprite bak)
    {
        int widthZi = 30;  //文字的宽度
        int widthAnim = 0;  //动画的宽度
        // Adds up each child label's width, and 40 for each child named "anim". Other children add
        // nothing.
        for (int i = 0; i < html.gameObject.transform.childCount; ++i)
        {
            Transform current = html.gameObject.transform.GetChild(i);
            if (current.gameObject.GetComponent<UILabel>())
            {
                widthAnim += current.gameObject.GetComponent<UILabel>().width;
            }
            else if (current.gameObject.name == "anim")
            {
                widthAnim += 40;
            }
        }
        //先调一下字的宽度
        if (widthAnim >= 210)
        {
            // Content of 210 or more is capped at 260. Below that, the width is content + 30 + 20,
            // so 100 gives 150 and 209 gives 259, which meets the cap with no jump.
            bak.width = 260;
        }
        else
        {
            bak.width = widthAnim + widthZi;
            bak.width += 20;
        }
    }

    /// <summary>
    /// Sets only bak.height, and every path adds 30 at the end. It also changes the children:
    /// labels get a left pivot, collider children get drag scrolling, and label colliders are
    /// refit. This must run after the html has built its children.
    /// </summary>
    public void ResizeBak(NGUIHTML html, UISprite bak)
    {
        //先判断是不是带有表情，这个是必须的，因为可能也有看着是文字的表情
        if (html._html.Contains("biaoqing") && html.transform.childCount == 1)
        {
            // A single child whose source contains "biaoqing" gets the fixed 47 before the final
            // +30, so it ends at 77.
            bak.height = 47;
        }
        else
        {
            int widthAnim = 0;  //动画的宽度
            bool HaveZi = false; //是否含有文字
            bool HaveAnim = false; // 是否含动画
            for (int i = 0; i < html.gameObject.transform.childCount; ++i)
            {
                Transform current = html.gameObject.transform.GetChild(i);
                if (current.gameObject.GetComponent<UILabel>())
                {
                    widthAnim += current.gameObject.GetComponent<UILabel>().width;
                    HaveZi = true;
                    // A left pivot makes each label's localPosition its left edge, which LeftAlign
                    // relies on when it compares x values.
                    current.gameObject.GetComponent<UILabel>().pivot = UIWidget.Pivot.Left;
                }
                else if (current.gameObject.name == "anim")
                {
                    widthAnim += 40;
                    HaveAnim = true;
                }

                // A collider would otherwise take the drag. UIDragScrollView passes the drag to
                // the surrounding scroll view, and it is added only once.
                if (current.gameObject.GetComponent<BoxCollider>() != null)
                {
                    if (current.gameObject.GetComponent<UIDragScrollView>() == null)
                    {
                        current.gameObject.AddComponent<UIDragScrollView>();
                    }
                }
                if (current.gameObject.GetComponent<UILabel>() && current.gameObject.GetComponent<BoxCollider>())
                {
                    // Refits the label's collider after the pivot change, so clicks still match
                    // the text.
                    current.gameObject.GetComponent<UILabel>().ResizeCollider();
                }
            }
            //先调一下字的宽度
            int hang = widthAnim / 220;

            int yu = widthAnim % 220;
            if (yu != 0)
            {
                hang = hang + 1;
            }
            //判断直接是不是带有动画或者是文字，这个的行数可能是多行
            if (HaveZi == true && HaveAnim == true)
            {
                // Mixed text and animation uses the measured height of the children plus 7.
                bak.height = 7 + GetHeigt(html, bak);
            }
            //如果只有文字的话就是直接调整h就可以行,gameObject.transform.childCount为孩子的总数
            else if (HaveZi == true)
            {
                // Text only uses the same height, then lines up the start of each row with the
                // first child.
                bak.height = 7 + GetHeigt(html, bak);
                LeftAlign(1, html);
            }
            //如果只有动画的情况
            else if (HaveAnim == true)
            {
                // Animation only assumes 4 per row at 40 each and counts every child. For example,
                // 5 children give 2 rows, 7 + 80 = 87, then 117 after the final +30.
                int hangAnim = html.gameObject.transform.childCount / 4;
                int yuAnim = html.gameObject.transform.childCount % 4;
                if (yuAnim > 0)
                {
                    hangAnim = hangAnim + 1;
                }
                bak.height = 7 + hangAnim * 40;
            }
        }
        bak.height += 30;
    }

    //获取高度根据真实的位置
    private int GetHeigt(NGUIHTML html, UISprite bak)
    {
        List<float> h = new List<float>();
        List<float> l = new List<float>();
        // Starting at the int extremes lets the first widget found set both max and min.
        float max = int.MinValue;
        float min = int.MaxValue;
        // For each label, or each sprite when there is no label, NGUI's worldCorners[1] (top-left)
        // is a candidate for the top and worldCorners[0] (bottom-left) for the bottom. Both are
        // read in screen pixels through the UI camera.
        for (int i = 0; i < html.gameObject.transform.childCount; ++i)
        {
            Transform current = html.gameObject.transform.GetChild(i);

            UILabel label = current.gameObject.GetComponent<UILabel>();
            if (label != null)
            {
                if (max < Global.UICamera.WorldToScreenPoint(label.worldCorners[1]).y)
                {
                    max = Global.UICamera.WorldToScreenPoint(label.worldCorners[1]).y;
                }
                if (min > Global.UICamera.WorldToScreenPoint(label.worldCorners[0]).y)
                {
                    min = Global.UICamera.WorldToScreenPoint(label.worldCorners[0]).y;
                }
            }
            else
            {
                UISprite sprite = current.gameObject.GetComponent<UISprite>();

                if (sprite != null)
                {
                    if (max < Global.UICamera.WorldToScreenPoint(sprite.worldCorners[1]).y)
                    {
                        max = Global.UICamera.WorldToScreenPoint(sprite.worldCorners[1]).y;
                    }
                    if (min > Global.UICamera.WorldToScreenPoint(sprite.worldCorners[0]).y)
                    {
                        min = Global.UICamera.WorldToScreenPoint(sprite.worldCorners[0]).y;
                    }
                }
            }
        }
        // This is the screen pixel span from the highest top to the lowest bottom.
        float shu = Mathf.Abs(max - min);
    
        // Screen pixels per UI unit, taking 1334 as the reference width. For example, on a
        // 2668-wide screen a 120 pixel span becomes 60, which is then truncated to an int.
        float bili = Screen.width / 1334f;

        int hang = (int)(shu / bili);
        return hang;
    }

    //根据不同的type来排列进行左对齐
    private void LeftAlign(int type, NGUIHTML html)
    {
        // Only type 1 does anything. Any other value leaves the children where they are.
        switch (type)
        {
            case 1:
                // The first child gives the reference x, and the y of the current row.
                Transform transform = html.gameObject.transform.GetChild(0);
                Vector3 pos = transform.localPosition;
                float shuPos = pos.y;
                float hengPos = pos.x;
                for (int i = 0; i < html.gameObject.transform.childCount; ++i)
                {
                    Transform current = html.gameObject.transform.GetChild(i);
                    // A child at the current row's y belongs to the same row and is left alone.
                    if (shuPos == current.transform.localPosition.y)
                    {
                        continue;
                    }
                    else
                    {
                        // A child at a new y starts a row. It is moved to the reference x only if
                        // it is not already there, and its y becomes the new current row. For
                        // example, children at (0,0), (50,0) and (12,-20) end with the third at
                        // (0,-20).
                        if (hengPos == current.transform.localPosition.x)
                        {
                            shuPos = current.transform.localPosition.y;
                        }
                        else
                        {
                            current.transform.localPosition = new Vector3(hengPos, current.transform.localPosition.y, current.transform.localPosition.z);
                            shuPos = current.transform.localPosition.y;
                        }
                    }
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Static, so it works even when no chat window exists. It stops recording in the voice
    /// manager, then stops this window's recording if it is open, then closes the speaker overlay
    /// if there is one.
    /// </summary>
    public static void ProcessApplicationPause()
    {
        MUVoiceManager.GetInstance().StopRecord();
        if (Instance != null && Instance.isOpen())
        {
            Instance.StopRecord(null);
        }
        if (SpeakeringObjUILogic.Instance != null)
        {
            SpeakeringObjUILogic.Instance.Close();
        }
    }

    public void OnFMPlayingStateChange(int playingState)
    {
    }

    private void OnPlayMoreBtnClick(GameObject g)
    {
        // Clears the GFMOnLive activity tip before showing the live view.
        ActivityTipManager.SetActivityTipItemActive(ActivityTipTypes.GFMOnLive, false);
        GFMPlugin.Instance.ShowLive();
    }

    private void OnPlayBtnClick(GameObject g)
    {
        // Joining is refused on a cross-server map.
        if (Global.isKuaFuMap())
        {
            Super.HintMainText(Localization.Get("STR_SHENYUANSHIJIEZHONGWU5575"));
            return;
        }
        // While in a GFM room, a confirm box shows first. Confirming closes the live stream,
        // stores MaiWang in quitToJoinRoomType, then requests the king room ID. Cancel, with a
        // null callback, does nothing.
        if (MUVoice.realTimeRoomType == RealTimeRoomType.GFM)
        {
            TMUITool.MessageBox(Localization.Get("STR_DANGQIANZHENGZAISHOUTING5576"),
                (GameObject o) =>
                {
                    GFMPlugin.Instance.CloseLive();
                    quitToJoinRoomType = RealTimeRoomType.MaiWang;
                    MaiWangDataManager.RequestKingRoomID();
                }, null);
        }
        else
        {
            MaiWangDataManager.RequestKingRoomID();
        }
    }

    private void OnStopBtnClick(GameObject g)
    {
        // Leaves the current real-time room whatever its type, and does nothing when not in a
        // room.
        if (MUVoice.IsInRoom)
        {
            MUVoice.ExitRealTimeScene();
        }
    }

    private void RefreshZhuBoPlayOrStop()
    {
        // Counts as playing only when in a room whose type is MaiWang. Being in a QiangMai or GFM
        // room still shows Play here.
        bool isPlaying = false;
        if (MUVoice.IsInRoom && MUVoice.realTimeRoomType == RealTimeRoomType.MaiWang)
        {
            isPlaying = true;
        }
        m_Play_Button.gameObject.SetActive(!isPlaying);
        m_Stop_Button.gameObject.SetActive(isPlaying);
        if (isPlaying)
        {
            m_ZhuBoStateLb.text = string.Format(Localization.Get("STR_SHOUTINGZHONG5577"));
        }
        else
        {
            m_ZhuBoStateLb.text = string.Empty;
        }
    }

    public void RefreshZhuBoInfo()
    {
        // With no MaiWang king data, only the empty placeholder shows, and the play and stop
        // buttons are left as they are.
        if (MaiWangDataManager.MaiWangKingData != null)
        {
            m_HaveZhuBoObj.SetActive(true);
            m_NoHaveZhuBoObj.SetActive(false);
            // Passes Occupation.Warrior with the king's OpenID and head icon string. The remaining
            // size and flag arguments are the same as on the QiangMai tab.
            SetHeadIconTex(
                m_ZhuBoHeadTex.gameObject,
                AldaRix.GameEngine.Logic.Occupation.Warrior,
                MaiWangDataManager.MaiWangKingData.OpenID,
                MaiWangDataManager.MaiWangKingData.RoleHeadIconStr,
                80, 80, 5, true, true, true
                );
            m_ZhuBoNameLb.text = MaiWangDataManager.MaiWangKingData.RoleNameStr;
            RefreshZhuBoPlayOrStop();
        }
        else
        {
            m_HaveZhuBoObj.SetActive(false);
            m_NoHaveZhuBoObj.SetActive(true);
        }
    }

    //设置头像图片
    private void OnHeadImgLoadCallBack(CacheImgManager.CacheImgItem imgItem)
    {
        try
        {
            // JPG and PNG are set as they are, without resizing. GIF reuses or adds one
            // UniGifTexture and decodes the raw bytes. Other types do nothing, and any exception
            // is only logged.
            switch (imgItem.imgType)
            {
                case CacheImgManager.CacheImgItem.ImgType.JPG:
                case CacheImgManager.CacheImgItem.ImgType.PNG:
                    SetTexture(m_ZhuBoHeadTex, imgItem.texture, false);
                    break;
                case CacheImgManager.CacheImgItem.ImgType.GIF:
                    UniGifTexture uniGifTexture = NGUITools.AddMissingComponent<UniGifTexture>(m_ZhuBoHeadTex.gameObject);
                    uniGifTexture.rawImage = m_ZhuBoHeadTex;
                    SetGifTexture(uniGifTexture, imgItem.bytes);
                    break;
            }
        }
        catch (Exception ex)
        {
            MUDebug.LogException(ex);
        }
    }
    private void SetTexture(UITexture uiTex, Texture2D tex, bool autoSize = true)
    {
        // A null target or texture returns without change. autoSize forces 80x80 after setting the
        // texture.
        if (uiTex == null || tex == null)
            return;
        uiTex.mainTexture = tex;
        if (autoSize)
        {
            uiTex.height = 80;
            uiTex.width = 80;
        }
    }

    private void SetGifTexture(UniGifTexture uiTex, byte[] bytes)
    {
        if (uiTex == null || bytes == null)
            return;
        // The GIF coroutine runs on aTmUIPanel. When that panel is missing, Unity's bool test is
        // false and the GIF is not started.
        if (aTmUIPanel)
        {
            aTmUIPanel.StartCoroutine(uiTex.SetGifFromBytesCoroutine(bytes));
        }
    }

    /// <summary>
    /// 麦话界面按钮事件回调 
    /// </summary>
    private void OnQMQiangMai_ButtonClick(GameObject go)
    {
        // With no ConfigVO the click returns without a hint. Below NeedLv, a hint shows the level
        // needed.
        if (QiangMaiDataManager.ConfigVO == null ||
            Global.Data.roleData.Level < QiangMaiDataManager.ConfigVO.NeedLv)
        {
            if (QiangMaiDataManager.ConfigVO != null)
            {
                Super.HintMainText(string.Format(Localization.Get("STR_YISHANGKECANYUQIANG310"), Global.SetLevel(QiangMaiDataManager.ConfigVO.NeedLv, true, true)));
            }
            return;
        }
        // qiangMaiCoolDownSec is updated by UpdateQiangMaiUIInfo during the WaitMic stage. Any
        // positive value blocks the request and shows the time left.
        if (qiangMaiCoolDownSec > 0)
        {
            Super.HintMainText(
                string.Format(
                    Localization.Get("STR_HOUKEYIQIANGMAI5579"), UIHelper.FormatSecs(qiangMaiCoolDownSec, "-")
                ));
            return;
        }

        //直接获取当前账号的信息
        PersonInfo userData = Global.Data.RolePlatformData;
        if (userData != null)
        {
            QiangMaiDataManager.RequestOnMic(
                Global.Data.UserID,
                Global.Data.RoleID,
                Global.Data.RoleName,
                userData.pictureLarge
            );
        }
        else
        {
            UnityEngine.Debug.LogError("平台数据为null");
            return;
        }
    }


    private void OnQMMore_ButtonClick(GameObject go)
    {
        // Does the same as OnPlayMoreBtnClick: clears the GFMOnLive tip and shows the live view.
        ActivityTipManager.SetActivityTipItemActive(ActivityTipTypes.GFMOnLive, false);
        GFMPlugin.Instance.ShowLive();
    }


    private void OnQMPlay_ButtonClick(GameObject go)
    {
        if (Global.isKuaFuMap())
        {
            Super.HintMainText(Localization.Get("STR_SHENYUANSHIJIEZHONGWU5580"));
            return;
        }
        // Follows the MaiWang play handler, but records QiangMai and requests the QiangMai room
        // ID.
        if (MUVoice.realTimeRoomType == RealTimeRoomType.GFM)
        {
            TMUITool.MessageBox(Localization.Get("STR_DANGQIANZHENGZAISHOUTING5581"),
                (GameObject o) =>
                {
                    GFMPlugin.Instance.CloseLive();
                    quitToJoinRoomType = RealTimeRoomType.QiangMai;
                    QiangMaiDataManager.RequestRoomID();
                }, null);
        }
        else
        {
            QiangMaiDataManager.RequestRoomID();
        }
    }

    private void OnQMStop_ButtonClick(GameObject go)
    {
        if (MUVoice.IsInRoom)
        {
            MUVoice.ExitRealTimeScene();
        }
    }

    private void RefreshQMPlayOrStopBtn()
    {
        // Counts as playing only when in a room whose type is QiangMai.
        bool isPlaying = false;
        if (MUVoice.IsInRoom && MUVoice.realTimeRoomType == RealTimeRoomType.QiangMai)
        {
            isPlaying = true;
        }
        m_QMPlay_Button.gameObject.SetActive(!isPlaying);
        m_QMStop_Button.gameObject.SetActive(isPlaying);
    }

    public void RefreshQiangMaiUI()
    {
        // Clearing the flag lets the next time-out in UpdateQiangMaiUIInfo send one new data
        // request.
        requestQMDataFlag = false;
        m_QMCountDownTimeLb.text = string.Empty;
        bool showOnMicInfo = false;
        // The host panel shows only in the OnMic stage. No data, or any other stage, shows the
        // cost panel instead.
        if (QiangMaiDataManager.QMData != null && QiangMaiDataManager.QMData.stage == QiangMaiDataManager.QiangMaiStage.OnMic)
        {
            showOnMicInfo = true;
        }
        m_QMHaveObj.SetActive(showOnMicInfo);
        m_QMNoHaveObj.SetActive(!showOnMicInfo);
        if (showOnMicInfo)
        {
            QiangMaiRoleData curQMData = QiangMaiDataManager.QMData;
            if (curQMData != null)
            {
                SetHeadIconTex(
                m_QMZhuBoHeadTex.gameObject,
                AldaRix.GameEngine.Logic.Occupation.Warrior,
                curQMData.openID,
                curQMData.pictureStr,
                80, 80, 5, true, true, true
                );
                m_QMZhuBoNameLb.text = curQMData.nameStr;
                // Fills the remaining-time label straight away instead of waiting for the next
                // update.
                UpdateQiangMaiUIInfo();
                RefreshQMPlayOrStopBtn();
            }
        }
        else
        {
            // With no ConfigVO or no goods listed, haveEnoughCost stays true, so the QiangMai
            // button shows and the not-enough marker hides.
            bool haveEnoughCost = true;
            if (QiangMaiDataManager.ConfigVO != null)
            {
                //显示抢麦消耗信息
                List<GoodsData> goodsList = UIHelper.ParseRewardGoodsList(QiangMaiDataManager.ConfigVO.NeedGoods, 0);
                for (int i = 0; i < goodsList.Count; i++)
                {
                    GoodsIcon icon = GoodIconManager.GetGoodsIcon();
                    icon.goodsData = goodsList[i];
                    icon.SetPartent(m_QMCostGoodIconParent.transform);
                    icon.TipType = (int)AldaRix.GameFramework.Logic.TipTypes.GoodsText;
                    // icon is declared inside the loop, so each lambda captures its own icon and
                    // shows that icon's goods.
                    icon.OnMouseButtonUp = (GameObject s) =>
                    {
                        TMTools.ShowTip(
                            icon, AldaRix.GameFramework.Logic.TipTypes.GoodsText,
                            AldaRix.GameFramework.Logic.GoodsOwnerTypes.SysGifts,
                            icon.goodsData
                        );
                    };

                    // Sets a need of 1 before reading IsNeedEnough. The button needs every listed
                    // item to be enough.
                    icon.NeedGoodsCount = 1;
                    haveEnoughCost = haveEnoughCost && icon.IsNeedEnough;

                }
            }

            m_CostNotEnougthObj.SetActive(!haveEnoughCost);
            m_QMQiangMai_Button.gameObject.SetActive(haveEnoughCost);
        }
    }

    private void UpdateQiangMaiUIInfo()
    {
        // Does nothing unless the QiangMai panel is active and there is data.
        if (m_QiangMaiObj.activeSelf && QiangMaiDataManager.QMData != null)
        {
            switch (QiangMaiDataManager.QMData.stage)
            {
                case QiangMaiDataManager.QiangMaiStage.None:
                    break;


                case QiangMaiDataManager.QiangMaiStage.OnMic:
                    
                    // timeTick and GetCorrectLocalTime are in milliseconds, so elapsed seconds are
                    // subtracted from Times. For example, Times 300 with 120500 ms elapsed gives
                    // 300 - 120 = 180.
                    int lastTime = QiangMaiDataManager.ConfigVO.Times - (int)((Global.GetCorrectLocalTime() - QiangMaiDataManager.QMData.timeTick)/1000);
                    if (lastTime >= 0)
                    {
                        m_QMZhuBoLastTimeLb.text = string.Format(Localization.Get("STR_SHENGYUSHIJIAN5582"), UIHelper.FormatSecs1(lastTime, "-"));
                    }
                    else
                    {
                        //客户端时间比服务端时间晚0.2~0.3秒
                        if (!requestQMDataFlag)
                        {
                            // The flag limits this to one request for each expiry, until
                            // RefreshQiangMaiUI clears it.
                            QiangMaiDataManager.RequestOnMicPeopleData();
                        }
                        requestQMDataFlag = true;
                    }
                    break;


                case QiangMaiDataManager.QiangMaiStage.WaitMic:
                    if (QiangMaiDataManager.QMData.timeTick > 0)
                    {
                        // Cooldown is QiangMaiJianGe minus elapsed seconds. For example, 60 with
                        // 45000 ms elapsed gives 15. A timeTick of 0 or less sets -1, which leaves
                        // the countdown empty and lets a click through.
                        qiangMaiCoolDownSec = QiangMaiDataManager.ConfigVO.QiangMaiJianGe - (int)((Global.GetCorrectLocalTime() - QiangMaiDataManager.QMData.timeTick) / 1000);
                    }
                    else
                    {
                        qiangMaiCoolDownSec = -1;
                    }
                    if (qiangMaiCoolDownSec >= 0)
                    {
                        m_QMCountDownTimeLb.text = string.Format(Localization.Get("STR_QIANGMAIKAIQIDAOJI5583"), UIHelper.FormatSecs(qiangMaiCoolDownSec, "-"));
                    }
                    else
                    {
                        m_QMCountDownTimeLb.text = string.Empty;
                    }
                    break;
            }
        }
    }

    //设置头像图片
    private void OnQMHeadImgLoadCallBack(CacheImgManager.CacheImgItem imgItem)
    {
        // Does the same as OnHeadImgLoadCallBack, but targets the QiangMai host head texture.
        try
        {
            switch (imgItem.imgType)
            {
                case CacheImgManager.CacheImgItem.ImgType.JPG:
                case CacheImgManager.CacheImgItem.ImgType.PNG:
                    SetTexture(m_QMZhuBoHeadTex, imgItem.texture, false);
                    break;
                case CacheImgManager.CacheImgItem.ImgType.GIF:
                    UniGifTexture uniGifTexture = NGUITools.AddMissingComponent<UniGifTexture>(m_QMZhuBoHeadTex.gameObject);
                    uniGifTexture.rawImage = m_QMZhuBoHeadTex;
                    SetGifTexture(uniGifTexture, imgItem.bytes);
                    break;
            }
        }
        catch (Exception ex)
        {
            MUDebug.LogException(ex);
        }
    }

    private void OnRealTimeTypeChange()
    {
        // Refreshes the play and stop buttons only for the tab now showing. Other tabs do nothing.
        if (CurChatUITab == ChatUILogic.ENUM_ChatUI.MaiWang)
        {
            RefreshZhuBoPlayOrStop();
        }
        else if (CurChatUITab == ChatUILogic.ENUM_ChatUI.QiangMai)
        {
            RefreshQMPlayOrStopBtn();
        }
    }
}
