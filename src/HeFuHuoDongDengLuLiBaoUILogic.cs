/*
 * Login-gift variant of the merge panel, with one row per MergeLoginVO keyed by its ID. On load it
 * asks the server for the player's claim state, then builds rows. The first row shows the plain
 * login-gift text and the second shows the VIP gift with its VIP level. ReturnGetInitData and
 * ReturnGetReward take the server replies and toggle each row's claim button, red point, claimed
 * mark and icon ticks. Clicking a row's button sends an award request with that row's ID.
 */
using AldaRix.Common;
using AldaRix.UIEngine;
using UnityEngine;


/// <summary>
/// 合服登录礼包活动界面
/// </summary>
public class HeFuHuoDongDengLuLiBaoUILogic : HeFuHuoDongDengLuAndLuoLanBaseUILogic
{
    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_HeFuHuoDong_DengLuLiBao;
    }
    
    protected override HeFuHuoDongType GetHeFuHuoDongType()
    {
        return HeFuHuoDongType.HFHDT_DengLuLiBao;
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        base.OnUILoadFinish(bSuccess);
        
        //向服务器请求活动初始化数据
        HeFuRecordUpManager.Instance.CMD_SPR_MERGESERVER_INFOS_UpMsg(HeFuHuoDongType.HFHDT_DengLuLiBao);

        //根据配置表添加项
        int itemIndex = 0;
        GameObject itemObject = null;
        HeFuHuoDongDengLuAndLuoLanItem itemData = null;
        // Rows follow the enumeration order of MergeLoginVO, and that order decides which row is
        // One and which is Two.
        DictionaryView<int, MergeLoginVO>.Enumerator it = MergeLoginVO.GetEnumrator();
        while (it.MoveNext())
        {
            itemData = new HeFuHuoDongDengLuAndLuoLanItem();
            itemData.loginVO = it.Current.Value;
            // Each row is an active copy of the hidden template, added under itemGrid.
            itemObject = NGUITools.AddChild(m_itemGrid.gameObject, m_itemRewardPrefab);
            NGUITools.SetActive(itemObject, true);
            itemData.itemParentObj = itemObject;

            //红点
            itemData.redPointObj = GetGameObject(huoDongTipObj, itemData.itemParentObj);
            NGUITools.SetActive(itemData.redPointObj, false);

            // The ID must be unique across rows; ReturnGetReward also matches replies against it.
            m_dengLuAndLuoLanItemDic.Add(itemData.loginVO.ID, itemData);
            // A third or later row casts to a value that is neither One nor Two. It hides both
            // Denglu1 and Denglu2 but still takes the else-branch text.
            InitItem((E_ItemIndex)(itemIndex), itemData);
            ++itemIndex;
        }
        it.Dispose();
        // Asks the grid to lay out its newly added children again.
        m_itemGrid.repositionNow = true;
        
    }

    /// <summary>
    /// 初始化每组对象
    /// </summary>
    void InitItem(E_ItemIndex itemIndex, HeFuHuoDongDengLuAndLuoLanItem dengLuAndLuoLanItem)
    {
        GameObject dengLuObj = GetGameObject(dengluObj, dengLuAndLuoLanItem.itemParentObj);
        GameObject luoLanZhengBaObj = GetGameObject(luolanzhengbaObj, dengLuAndLuoLanItem.itemParentObj);
        NGUITools.SetActive(dengLuObj, true);
        NGUITools.SetActive(luoLanZhengBaObj, false);

        //设置登陆礼包两种物品的类型
        GameObject deleng1Obj = GetGameObject(denglu_Obj1, dengLuAndLuoLanItem.itemParentObj);
        GameObject deleng2Obj = GetGameObject(denglu_Obj2, dengLuAndLuoLanItem.itemParentObj);
        // For rows One and Two, exactly one of the two variants is visible.
        NGUITools.SetActive(deleng1Obj, (itemIndex == E_ItemIndex.One));
        NGUITools.SetActive(deleng2Obj, (itemIndex == E_ItemIndex.Two));

        if (itemIndex == E_ItemIndex.One)
        {
            //登录礼包的上方文本不变，直接配表
            UILabel dengLuLiBaoLbl1 = GetLabel(denglu_denglulingqu, dengLuAndLuoLanItem.itemParentObj);
            dengLuLiBaoLbl1.text = Localization.Get("STR_HeFuHuoDong_denglu_denglulingqu");
        }
        else
        {
            UILabel dengLuLiBaoLbl2 = GetLabel(denglu_lingqu, dengLuAndLuoLanItem.itemParentObj);
            dengLuLiBaoLbl2.text = Localization.Get("STR_TASK_DAILYTASK_GETAWARD");

            UILabel vipNumLabel = GetLabel(denglu_vipNumLabel, dengLuAndLuoLanItem.itemParentObj);
            vipNumLabel.text = dengLuAndLuoLanItem.loginVO.VIP.ToString();//vip等级
        }

        //领取按钮
        UILabel btnLbl = GetLabel(getRewardBtnLabel, dengLuAndLuoLanItem.itemParentObj);
        btnLbl.text = Localization.Get("STR_HeFuHuoDong_denglu_lingqu");

        UILabel tipLbl = GetLabel(haveGetAwardLbl, dengLuAndLuoLanItem.itemParentObj);
        tipLbl.text = Localization.Get("STR_TASK_DAILYTASK_ALREAD_GET");

        dengLuAndLuoLanItem.haveGetRewardObj = GetGameObject(haveGetAwardObj, dengLuAndLuoLanItem.itemParentObj);
        NGUITools.SetActive(dengLuAndLuoLanItem.haveGetRewardObj, false);

        dengLuAndLuoLanItem.btnGetReward = GetTMButton(getRewardBtn, dengLuAndLuoLanItem.itemParentObj);
        // The button starts hidden and disabled; only ReturnGetInitData shows and enables it.
        NGUITools.SetActive(dengLuAndLuoLanItem.btnGetReward.gameObject, false);
        dengLuAndLuoLanItem.btnGetReward.isEnabled = false;
        // The delegate captures this row, so each button claims its own loginVO.ID.
        dengLuAndLuoLanItem.btnGetReward.MouseLeftButtonUp = delegate (GameObject s)
        {
            HeFuRecordUpManager.Instance.CMD_SPR_MERGESERVER_AWARD_UpMsg(HeFuHuoDongType.HFHDT_DengLuLiBao, dengLuAndLuoLanItem.loginVO.ID);
        };

        //初始化格子
        for (int i = 0; i < dengLuAndLuoLanItem.loginVO.goodsStrArr.Length; i++)
        {
            // One icon per goods string, in config order.
            InitItemGrid(dengLuAndLuoLanItem.loginVO.GetGoodsData(dengLuAndLuoLanItem.loginVO.goodsStrArr[i]), dengLuAndLuoLanItem);
        }
    }

    /// <summary>
    /// 服务器返回初始的状态数据
    /// </summary>
    public void ReturnGetInitData(ResMergeServerLoginData loginData)
    {
        if (loginData.resCode == (int)MergeActivityErrorCode.SUCCESS)
        {
            bool getReward = false;
            HeFuHuoDongDengLuAndLuoLanItem itemData = null;
            var iter = m_dengLuAndLuoLanItemDic.GetEnumerator();
            while (iter.MoveNext())
            {
                itemData = iter.Current.Value;
                // A VIP of 0 or below marks the ordinary gift, driven by loginState. Any positive
                // VIP uses vipLoginState, so all VIP rows share one state.
                if (itemData.loginVO.VIP <= 0)
                {
                    getReward = loginData.loginState == (int)MergeRewardState.ALREADY_TAKE;
                    // A state that is neither ALREADY_TAKE nor NOT_TAKE leaves the button shown
                    // but disabled, with no red point and no ticks.
                    itemData.btnGetReward.isEnabled = loginData.loginState == (int)MergeRewardState.NOT_TAKE;
                }
                else
                {
                    getReward = loginData.vipLoginState == (int)MergeRewardState.ALREADY_TAKE;
                    itemData.btnGetReward.isEnabled = loginData.vipLoginState == (int)MergeRewardState.NOT_TAKE;
                }
                NGUITools.SetActive(itemData.haveGetRewardObj, getReward);
                NGUITools.SetActive(itemData.btnGetReward.gameObject, !getReward);
                // The red point is on exactly when the button is enabled.
                NGUITools.SetActive(itemData.redPointObj, itemData.btnGetReward.isEnabled);
                for (int i = 0; i < itemData.goodsIconList.Count; i++)
                {
                    itemData.goodsIconList[i].SetSelectSprite(getReward, GoodsIcon.GoodsIconSelectType.DuiGou);
                }
            }
            iter.Dispose();
        }
        else
        {
            // On failure only an error message appears; rows keep their current state.
            HeFuRecordUpManager.Instance.ShowErrorCodeMsg((MergeActivityErrorCode)loginData.resCode);
        }
    }

    /// <summary>
    /// 向服务器领取奖励返回
    /// </summary>
    /// <param name="id">领取的奖励id</param>
    /// <param name="returnCode">返回参数</param>
    public void ReturnGetReward(int id, int returnCode)
    {
        if (returnCode == (int)MergeActivityErrorCode.SUCCESS)
        {
            HeFuHuoDongDengLuAndLuoLanItem itemData=null;
            var iter = m_dengLuAndLuoLanItemDic.GetEnumerator();
            while (iter.MoveNext())
            {
                itemData = iter.Current.Value;
                // Only the row whose ID matches is marked claimed; an unknown ID changes nothing.
                if (itemData.loginVO.ID == id)
                {
                    for (int i = 0; i < itemData.goodsIconList.Count; i++)
                    {
                        itemData.goodsIconList[i].SetSelectSprite(true, GoodsIcon.GoodsIconSelectType.DuiGou);
                    }
                    itemData.btnGetReward.isEnabled = false;
                    NGUITools.SetActive(itemData.redPointObj, false);
                    NGUITools.SetActive(itemData.haveGetRewardObj, true);
                    NGUITools.SetActive(itemData.btnGetReward.gameObject, false);
                }
            }
            iter.Dispose();
        }
        else
        {
            HeFuRecordUpManager.Instance.ShowErrorCodeMsg((MergeActivityErrorCode)returnCode);
        }
    }
}
