/*
 * Shows a full-screen spending activity: a featured 3D model, two display goods, the cumulative
 * spending toward the next tier and a list of reward tiers, each with its own claim button. The
 * activity row comes in through SetParam before Open, and OnUILoadFinish reads its comma-separated
 * Param into the award key, tier size, model and display goods before it asks the server for the
 * activity's data. The replies to get-info and to a tier claim arrive through RegisterSocketEvent,
 * are filtered by activity id and go to RefreshItem. RefreshItem rebuilds the grid, the counts,
 * the claim button and the activity tip from the reply. The static HasGetAward sets the same tip
 * without an open window, reading config row 826 directly.
 */
using System;
using System.Collections.Generic;
using System.Text;
using AldaRix.UIEngine;
using UnityEngine;
using AldaRix.GameEngine.Network;
using Server.Data;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine.AssetManagement;

public class HunQiJiangLinActivityNewUILogic : SelroRel
{
    protected const string n_BtnGet = "BtnGet";
    protected const string n_activityTimeLabelDes = "activityTimeLabelDes";
    protected const string n_ModalShow = "ModalShow";

    protected TMButton m_BtnGet;
    Modal3DShow m_Role3DModal;
    protected UILabel m_activityTimeLabelDes;

    protected const string n_GoodIcon = "GoodIcon";
    protected UnityEngine.GameObject m_GoodIcon;
    protected const string n_beijing = "beijing";
    protected const string n_banner = "banner";
    protected UnityEngine.GameObject m_beijing;
    protected UnityEngine.GameObject m_banner;

    protected const string n_ChongZhiCount = "ChongZhiCount";
    protected const string n_CanGetCount = "CanGetCount";

    protected UILabel m_ChongZhiCount;
    protected UILabel m_CanGetCount;

    protected const string n_Item = "Item";
    protected const string n_Grid = "Grid";
    protected UnityEngine.GameObject m_Item;
    protected UIGrid m_Grid;

    protected const string n_GoodIcon1 = "GoodIcon1";
    protected const string n_GoodIcon2 = "GoodIcon2";
    protected UnityEngine.GameObject m_GoodIcon1;
    protected UnityEngine.GameObject m_GoodIcon2;

    protected const string n_point = "point";
    protected UnityEngine.GameObject m_point;

    protected const string n_des1 = "des1"; 
    protected const string n_des2 = "des2"; 
    protected UILabel m_des1;
    protected UILabel m_des2;

    protected const string n_GoodsIcon = "GoodsIcon";
    protected const string n_itemGoodsIcon = "itemGoodsIcon";
    protected const string n_zhezhao = "zhezhao";
    protected const string n_duigou = "duigou";
    protected UnityEngine.GameObject m_itemGoodsIcon;


    /// <summary>
    /// The activity's data, and again after a tier's claim, reach the window while it is open.
    /// </summary>
    protected override void RegisterSocketEvent()
    {
        base.RegisterSocketEvent();
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_ACTIVITY_GET_INFO, e => RefreshOwnItem(DataHelperEx.BytesToObject<MsgMActivityRsp>(e.bytesData, 0, e.bytesData.Length)));
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_ACTIVITY_AWARD, e => RefreshOwnItem(DataHelperEx.BytesToObject<MsgMActivityRsp>(e.bytesData, 0, e.bytesData.Length)));
    }

    // Another activity's data (another window asked it) is not this window's.
    private void RefreshOwnItem(MsgMActivityRsp mActivityData)
    {
        // Replies with a null part are dropped silently, as are replies for other activity ids.
        if (mActivityData != null && m_activityTabVO != null && mActivityData.m_activity != null && mActivityData.m_activity.m_Id == m_activityTabVO.ActID)
        {
            RefreshItem(mActivityData);
        }
    }

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_HunQiJiangLinNewUI;
    }

    /// <summary>
    /// Stays null unless SetParam got an MActivityTabItem. In that case OnUILoadFinish fills
    /// nothing, and RefreshOwnItem drops every reply.
    /// </summary>
    private MActivityTabItem m_activityTabVO; //当前的界面的值对象

    public ShowNetImage m_beijingShowNetImage;
    public ShowNetImage m_bannerShowNetImage;


    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }
    public override void SetParam(object param)
    {
        // A param of any other type is ignored, and the row set by an earlier call is kept.
        if (param != null && param is MActivityTabItem)
        {
            MActivityTabItem vo = (MActivityTabItem)param;
            if (vo != null)
            {
                m_activityTabVO = vo;
            }
        }
    }

    public override void Open()
    {
        // A second Open while the window is showing first closes it, so the layout loads again
        // from a closed state.
        if (isOpen())
        {
            Close();
        }
        base.Open();
        LoadUIByPath(UIConst.UI_HunQiJiangLinNewUI_PATH);
        OpenForm();
    }

    /// <summary>
    /// GoodAwardKey selects the featured goods in m_awardsGoods, and AwardNeedCount is the spending
    /// per draw. Both stay 0 until Param has at least three fields.
    /// </summary>
    private int GoodAwardKey = 0;
    private int AwardNeedCount = 0;

    /// <summary>
    /// Model offset and scale for the loaded object. Param fields 3 to 5 replace them when Param
    /// has six or more fields. The load callback reads them when the load finishes.
    /// </summary>
    private float modalX = -50f;
    private float modalY = 60f;
    private float modalS = 1.25f;

    /// <summary>
    /// Goods ids for the two display icons, from Param fields 6 and 7 when there are eight or more
    /// fields; otherwise the icons get id 0.
    /// </summary>
    private int GoodIconShow1 = 0;
    private int GoodIconShow2 = 0;

    void LoadModel(int GoodsID)
    {
        // An id with no GoodVO returns before any load, so the model area stays empty.
        GoodVO good = ConfigVO<GoodVO>.Instance.GetData(GoodsID);

        if (good == null)
        {
            return;
        }

        // The callback is set before the load starts, so it is in place when the model finishes
        // loading. It places the model at (modalX, modalY), turns it 180 degrees about Y and
        // raises the collider centre to 108. It then moves and scales the container even when no
        // GameObject came back.
        m_Role3DModal.LoadCompleteCallBack = delegate(System.Object e, DPSelectedItemEventArgs s)
        {
            GameObject p_Object = e as GameObject;
            if (null != p_Object)
            {
                p_Object.transform.localPosition = new Vector3(modalX, modalY, 0f);
                p_Object.transform.localRotation = Quaternion.Euler(0f, -180f, 0f);
                Vector3 c = m_Role3DModal.GetComponent<BoxCollider>().center;
                c.y = 108f;
                m_Role3DModal.GetComponent<BoxCollider>().center = c;
            }

            Vector3 p = new Vector3(-190f, -79.09f, -870f);
            float modelScale = modalS;
            m_Role3DModal.transform.localPosition = p;
            m_Role3DModal.transform.localScale = new Vector3(modelScale, modelScale, modelScale);
        };
        string bundleId = MuAssetManager.GetBundleID("UIModel", good.ResName);
        // LoadModelComplete is the completion handler; it starts the model's idle animation.
        UIHelper.LoadModelResource1(m_Role3DModal, bundleId, 330f, (string)good.ResName, new OnLoadUIModelComplete(this.LoadModelComplete), false, false, false);
    }

    public void LoadModelComplete(UIModelLoaderData data, GameObject model)
    {
        // Only a model with an Animation component gets the camera-facing effect update. Among
        // those, only one with a clip named "anim" plays it, looping.
        if (model != null && model.GetComponentInChildren<Animation>() != null)
        {
            if (model.GetComponentInChildren<Animation>().GetClip("anim") != null)
            {
                model.GetComponentInChildren<Animation>().Play("anim");
                model.GetComponentInChildren<Animation>().wrapMode = WrapMode.Loop;
            }
            UIHelper.UpdateFxLookAtCamera(model, UISceneManager.Instance.UISceneCamera.transform, true);
        }
    }

    protected override void InitializeComponent(bool bSuccess)
    {
        m_BtnGet = GetTMButton(n_BtnGet);
        m_activityTimeLabelDes = GetLabel(n_activityTimeLabelDes);

        m_ChongZhiCount = GetLabel(n_ChongZhiCount);
        m_CanGetCount = GetLabel(n_CanGetCount);
        
        m_beijing = GetGameObject(n_beijing);
        m_banner = GetGameObject(n_banner);
        m_GoodIcon = GetGameObject(n_GoodIcon);
        m_Role3DModal = GetGameObject(n_ModalShow).GetComponent<Modal3DShow>();

        m_beijingShowNetImage = GetGameObject(n_beijing).GetComponent<ShowNetImage>();
        m_bannerShowNetImage = GetGameObject(n_banner).GetComponent<ShowNetImage>();

        m_Item = GetGameObject(n_Item);
        m_Grid = GetGrid(n_Grid);

        m_GoodIcon1 = GetGameObject(n_GoodIcon1);
        m_GoodIcon2 = GetGameObject(n_GoodIcon2);
        m_point = GetGameObject(n_point);

        m_des1 = GetLabel(n_des1);
        m_des2 = GetLabel(n_des2);

        m_itemGoodsIcon = GetGameObject(n_itemGoodsIcon);

        m_BtnGet.MouseLeftButtonUp = OnBtnGetClick;
        base.InitializeComponent(bSuccess);
    }

    private void OnBtnGetClick(GameObject go)
    {
        // Sends the bulk award command for this activity with the single entry 1.
        List<int> list = new List<int>();
        list.Add(1);
        GameInstance.Game.CMD_SPR_ACTIVITY_AWARDS(m_activityTabVO.ActID, list);
    }
    private void OnBtnGoClick(GameObject go)
    {
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_ChongZhi);
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        m_des1.text = Localization.Get("STR_HUNQIJIANGLIN_DES1");
        m_des2.text = Localization.Get("STR_HUNQIJIANGLIN_DES2");

        if (m_activityTabVO != null)
        {
            // One builder is reused for both image URLs and the date text, and is emptied after
            // each use so the texts don't run together.
            StringBuilder m_url = new StringBuilder();
            m_url.AppendFormat(UIConst.PATH_FULI, m_activityTabVO.Background);
            m_beijingShowNetImage.URL = m_url.ToString();
            m_url.Remove(0, m_url.Length);

            m_url.AppendFormat(UIConst.PATH_FULI, m_activityTabVO.Image);
            m_bannerShowNetImage.URL = m_url.ToString();
            m_url.Remove(0, m_url.Length);

            DateTime fromDate = m_activityTabVO.FromDate;
            DateTime toDate = m_activityTabVO.ToDate;

            // The date range reads year.month.day, a hyphen, then the end date in the same form.
            m_url.Append(fromDate.ToString("yyyy.MM.dd"));
            m_url.Append("-");
            m_url.Append(toDate.ToString("yyyy.MM.dd"));

            m_activityTimeLabelDes.text = Localization.Get("STR_HUODONGSHIJIAN5260") + m_url.ToString();
            m_url.Remove(0, m_url.Length);

            #region 3D初始

            // Param fields by position: 0 award key, 1 spending per draw, 2 model goods id, 3 to 5
            // model x, y and scale, 6 and 7 display goods ids. For example "5,1000,123" sets key 5
            // and tier 1000 and loads model 123 at the default placement. With fewer than three
            // fields nothing is parsed and no model loads. A field that isn't a number makes
            // int.Parse or float.Parse throw.
            if (!string.IsNullOrEmpty(m_activityTabVO.Param))
            {
                string[] temp = m_activityTabVO.Param.Split(',');
                if (temp.Length >= 3)
                {
                    // The placement fields are read before LoadModel is called, so the callback
                    // uses them.
                    if (temp.Length >= 6)
                    {
                        modalX = float.Parse(temp[3]);
                        modalY = float.Parse(temp[4]);
                        modalS = float.Parse(temp[5]);
                    }
                    if (temp.Length >= 8)
                    {
                        GoodIconShow1 = int.Parse(temp[6]);
                        GoodIconShow2 = int.Parse(temp[7]);
                    }
                    GoodAwardKey = int.Parse(temp[0]);
                    AwardNeedCount = int.Parse(temp[1]);
                    LoadModel(int.Parse(temp[2]));
                }
            }
            #endregion

            #region 物品展示
            // The two display icons are built whatever Param held, with goods id 0 when Param had
            // fewer than eight fields.
            GoodsIcon GoodsIcon1 = GetGoodsIcon();
            GoodsIcon1.GoodsId = GoodIconShow1;
            GoodsIcon1.SetPartent(m_GoodIcon1.transform);
            GoodsIcon1.transform.localScale = new Vector3(0.78f, 0.78f, 0.78f);
            GoodsIcon1.OnMouseButtonUp = (obj) =>
            {
                TMTools.ShowTip(GoodsIcon1, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, GoodsIcon1.goodsData);
            };

            GoodsIcon GoodsIcon2 = GetGoodsIcon();
            GoodsIcon2.GoodsId = GoodIconShow2;
            GoodsIcon2.SetPartent(m_GoodIcon2.transform);
            GoodsIcon2.transform.localScale = new Vector3(0.78f, 0.78f, 0.78f);
            GoodsIcon2.OnMouseButtonUp = (obj) =>
            {
                TMTools.ShowTip(GoodsIcon2, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, GoodsIcon2.goodsData);
            };
            #endregion

            //更新数据内容
            RequestActivityData(m_activityTabVO);
        }
    }

    public void RefreshItem(MsgMActivityRsp mActivityData)
    {
        if (mActivityData == null)
        {
            return;
        }

        // The featured icon shows the first goods listed under GoodAwardKey and is placed under
        // m_GoodIcon.
        if (mActivityData.m_awardsGoods != null && mActivityData.m_awardsGoods.ContainsKey(GoodAwardKey) && mActivityData.m_awardsGoods[GoodAwardKey].Count > 0)
        {
            GoodsIcon GoodsIcon1 = GetGoodsIcon(mActivityData.m_awardsGoods[GoodAwardKey][0]);
            GoodsIcon1.SetPartent(m_GoodIcon.transform);
            GoodsIcon1.transform.localScale = new Vector3(0.78f, 0.78f, 0.78f);
            GoodsIcon1.OnMouseButtonUp = (obj) =>
            {
                TMTools.ShowTip(GoodsIcon1, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, GoodsIcon1.goodsData);
            };
        }

        // Shows only the progress within the current tier: the remainder of cumulative spending
        // divided by AwardNeedCount. For example, with a value of 2350 and an AwardNeedCount of
        // 1000, the label reads "350/1000". AwardNeedCount stays 0 unless Param had at least three
        // fields, and then the full value is shown.
        m_ChongZhiCount.text = string.Format(Localization.Get("STR_XIAOFEIZUANSHISHU290"), AwardNeedCount > 0 ? mActivityData.m_roleActivity.m_value % AwardNeedCount : mActivityData.m_roleActivity.m_value, AwardNeedCount);

        // Stays 0 when spending is not positive or AwardNeedCount is 0, so the top button then
        // stays gray.
        int count = 0;
        if (mActivityData.m_roleActivity.m_value > 0 && AwardNeedCount > 0)
        {
            // Whole tiers reached so far, minus the number already claimed, which m_custom holds
            // as a decimal integer. For example, with a value of 2350, an AwardNeedCount of 1000
            // and m_custom "1", count is 1. No draws are counted when AwardNeedCount is 0.
            count = (int)mActivityData.m_roleActivity.m_value / AwardNeedCount;

            if (!string.IsNullOrEmpty(mActivityData.m_roleActivity.m_custom))
            {
                count -= int.Parse(mActivityData.m_roleActivity.m_custom);
            }
        }
        // Removes the previous rows, so each reply replaces the list instead of adding to it.
        m_Grid.Clear();

        bool hasAward = false;

        // Tier states, as SpawnPlayerProperty treats them: 0 not reached, 1 claimable, 2 claimed.
        // Claimed tiers are held back and added after all the others, so they sit at the end of
        // the grid. The rest keep the dictionary's enumeration order.
        List<MsgAchievementItem> hasGetList = null;
        if (mActivityData.m_archiements != null)
        {
            foreach (var item in mActivityData.m_archiements)
            {
                MsgAchievementItem achievementData = item.Value;
                int awardID = item.Key;
                int state = 0;
                if (mActivityData.m_roleActivity.m_achievements.ContainsKey(awardID))
                {
                    state = mActivityData.m_roleActivity.m_achievements[awardID].m_awardState;
                }

                if (state == 2)
                {
                    if (hasGetList == null)
                    {
                        hasGetList = new List<MsgAchievementItem>();
                    }
                    hasGetList.Add(achievementData);
                    continue;
                }
                SpawnPlayerProperty(achievementData.Condition1, awardID, state, mActivityData.m_roleActivity.m_value, achievementData.Awards);
                // hasAward becomes true when any unclaimed tier is claimable; it lights the tip
                // even when no draws remain.
                if (state == 1)
                {
                    hasAward = true;
                }
            }

            if (hasGetList != null)
            {
                for (int i = 0; i < hasGetList.Count; i++)
                {
                    MsgAchievementItem achievementData = hasGetList[i];
                    // Claimed rows take their id from the item's ID field rather than from the
                    // dictionary key.
                    SpawnPlayerProperty(achievementData.Condition1, achievementData.ID, 2, mActivityData.m_roleActivity.m_value, achievementData.Awards);
                }
            }

            m_Grid.Reposition();
        }

        showBtnState(count, hasAward);
        m_CanGetCount.text = string.Format(Localization.Get("STR_KELINGQUCISHU291"), count);
    }

    /// <summary>
    /// Clones the m_Item template into the window grid and names the row by its tier id. The row's
    /// title, goods, marks and button follow the tier's state.
    /// </summary>
    void SpawnPlayerProperty(int Condition, int id, int m_awardState, int value, Dictionary<int, List<GoodsData>> Awards)
    {
        GameObject itemObj = NGUITools.AddChild(m_Grid.gameObject, m_Item);
        itemObj.name = id.ToString();
        UILabel labelTitle = GetLabel("title", itemObj);

        string color = m_awardState != 0 ? "[7ae47a]" : "[f94f4f]";

        // Progress is capped at the goal. For example, spending 350 toward a goal of 500 reads
        // "350/500", and spending 700 reads "500/500". This form appears only in state 0, in red;
        // the other states show only the goal, in green.
        int n = Mathf.Min(value, Condition);

        if (m_awardState == 0)
        {
            labelTitle.text = string.Format(Localization.Get("STR_LEIJIXIAOFEI292") + color + "{0}/{1}[-]", n, Condition);
        }
        else
        {
            labelTitle.text = string.Format(Localization.Get("STR_LEIJIXIAOFEI292") + color + "{0}[-]", Condition);
        }

        TMButton btnGet = GetTMButton(n_BtnGet, itemObj);
        GameObject point = GetGameObject("HuoDongTipIcon", itemObj);
        GameObject hasGet = GetGameObject("yilingquYueKa", itemObj);

        // Only the rewards for the player's occupation are shown, and a tier with none for it gets
        // an empty goods row. The local m_Grid here is the row's own "grid" child, not the
        // window's field.
        if (Awards != null && Awards.ContainsKey(Global.Data.roleData.Occupation))
        {
            List<GoodsData> list = Awards[Global.Data.roleData.Occupation];
            UIGrid m_Grid = GetGrid("grid", itemObj);
            for (int i = 0; i < list.Count; i++)
            {
                GameObject newItem = NGUITools.AddChild(m_Grid.gameObject, m_itemGoodsIcon);
                newItem.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
                GoodsIcon goodIcon = GetGoodsItemIcon(newItem, list[i]);

                // Claimed goods get the mask and check mark shown on top of them.
                if (m_awardState == 2)
                {
                    GameObject go = GetGameObject(n_zhezhao, newItem);
                    go.SetActive(true);

                    GameObject gou = GetGameObject(n_duigou, newItem);
                    gou.SetActive(true);
                }
            }
            m_Grid.Reposition();
        }

        // A claimable tier shows the red dot and a live button that claims this tier's id. The
        // reply returns through the CMD_SPR_ACTIVITY_AWARD observer and rebuilds the list.
        if (m_awardState == 1)
        {
            point.SetActive(true);
            hasGet.SetActive(false);
            btnGet.gameObject.SetActive(true);
            btnGet.MouseLeftButtonUp = (obj2) =>
            {
                GameInstance.Game.CMD_SPR_ACTIVITY_AWARD(m_activityTabVO.ActID, id);
            };
        }
        else if (m_awardState == 2)
        {
            hasGet.SetActive(true);
            point.SetActive(false);
            btnGet.gameObject.SetActive(false);
            btnGet.gameObject.GetComponent<UISprite>().GrayScale = true;
        }
        else if (m_awardState == 0)
        {
            hasGet.SetActive(false);
            point.SetActive(false);
            btnGet.gameObject.SetActive(true);
            btnGet.gameObject.GetComponent<UISprite>().GrayScale = true;
        }
    }

    /// <summary>
    /// The top button is gray and its dot hidden unless draws remain. The activity tip is lit when
    /// draws remain or any tier is claimable.
    /// </summary>
    private void showBtnState(int count, bool hasAward)
    {
        if (count > 0)
        {
            m_point.SetActive(true);
            m_BtnGet.gameObject.GetComponent<UISprite>().GrayScale = false;
        }
        else
        {
            m_point.SetActive(false);
            m_BtnGet.gameObject.GetComponent<UISprite>().GrayScale = true;
        }
        ActivityTipManager.SetActivityTipItemActive(ActivityTipTypes.HunQiJiangLinNewActivity, count > 0 ? true : hasAward);
    }

    /// <summary>
    /// 获取物品成一个新的道具
    /// </summary>
    private GoodsIcon GetGoodsItemIcon(GameObject obj, GoodsData goodsData)
    {
        // The icon sits under the "GoodsIcon" child of the cloned item template. Its goodsData is
        // set only when both arguments are non-null. The press offset effect is turned off for it.
        GoodsIcon icon = GetGameObject(n_GoodsIcon, obj).GetComponent<GoodsIcon>();

        if (icon != null)
        {
            if (obj != null && goodsData != null)
            {
                icon.goodsData = goodsData;
            }
            icon.OnMouseButtonUp = delegate(GameObject e)
            {
                ShowGoodsTip(e);
            };

            UIButtonOffset offset = icon.GetComponentInChildren<UIButtonOffset>();
            if (null != offset)
            {
                offset.enabled = false;
            }
        }

        return icon;
    }

    /// <summary>
    /// Receives the clicked GameObject and returns quietly when it has no GoodsIcon or no goods
    /// data.
    /// </summary>
    private void ShowGoodsTip(GameObject icon)
    {
        GoodsIcon select = icon.GetComponent<GoodsIcon>();
        if (null == select)
        {
            return;
        }

        GoodsData goodsData = select.goodsData;
        if (goodsData == null)
        {
            return;
        }

        TMTools.ShowTip(select.GetComponent<GoodsIcon>(), TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, goodsData);
    }

    #region 静态

    /// <summary>
    /// Sends the get-info request. The reply reaches RefreshItem only while a window for the same
    /// activity is open.
    /// </summary>
    public static void RequestActivityData(MActivityTabItem activityTabVO)
    {
        if (activityTabVO == null)
        {
            return;
        }

        GameInstance.Game.CMD_SPR_ACTIVITY_GET_INFO(activityTabVO.ActID);
    }

    /// <summary>
    /// Works out the tip state from a reply alone, without any instance state. It takes the divisor
    /// from Param field 1, the field the window reads as spending per draw. With fewer than three
    /// fields the divisor stays 10000000, so it counts no draws below that spending. Unlike
    /// RefreshItem, it doesn't parse fields 0 and 2 here.
    /// </summary>
    public static void HasGetAward(MsgMActivityRsp mActivityData)
    {
        if (mActivityData == null)
        {
            return;
        }

        // The activity's config row is found by UI id 826; with no such row the tip is turned off.
        MActivityTabItem activityTabVO = ActivityTabData.GetDataByUIID(826);

        if (activityTabVO != null)
        {
            int GoodAwardKey = 10000000;
            string[] temp = activityTabVO.Param.Split(',');
            if (temp.Length >= 3)
            {
                GoodAwardKey = int.Parse(temp[1]);
            }

            int count = 0;
            if (mActivityData.m_roleActivity.m_value > 0)
            {
                count = (int)mActivityData.m_roleActivity.m_value / GoodAwardKey;

                if (!string.IsNullOrEmpty(mActivityData.m_roleActivity.m_custom))
                {
                    count -= int.Parse(mActivityData.m_roleActivity.m_custom);
                }
            }

            bool hasAward = false;

            if (mActivityData.m_archiements != null)
            {
                // Stops at the first claimable tier, since one is enough to light the tip.
                foreach (var item in mActivityData.m_archiements)
                {
                    int awardID = item.Key;
                    int state = 0;
                    if (mActivityData.m_roleActivity != null && mActivityData.m_roleActivity.m_achievements != null && mActivityData.m_roleActivity.m_achievements.ContainsKey(awardID))
                    {
                        state = mActivityData.m_roleActivity.m_achievements[awardID].m_awardState;
                    }
                    if (state == 1)
                    {
                        hasAward = true;
                        break;
                    }
                }
            }

            ActivityTipManager.SetActivityTipItemActive(ActivityTipTypes.HunQiJiangLinNewActivity, count > 0 ? true : hasAward);
        }
        else
        {
            ActivityTipManager.SetActivityTipItemActive(ActivityTipTypes.HunQiJiangLinNewActivity, false);
        }
    }
    #endregion
}
