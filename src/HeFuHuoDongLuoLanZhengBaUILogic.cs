/*
 * Roland variant of the merge panel, with one row per MergeRolandVO keyed by its Identity. Loading
 * requests the player's state, builds rows whose label depends on their position, and shows a help
 * button only when the rule text localises to a non-empty string. The state reply enables and
 * marks only the row whose key equals the server's identity flag. Every row's claim button sends
 * the same award request with id 0. The claim reply updates the row whose key matches the identity
 * it returns.
 */
using AldaRix.Common;
using AldaRix.UIEngine;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 合服活动大活动之活动回顾里程碑
/// </summary>
public class HeFuHuoDongLuoLanZhengBaUILogic : HeFuHuoDongDengLuAndLuoLanBaseUILogic
{
    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_HeFuHuoDong_LuoLanZhengBa;
    }

    protected override HeFuHuoDongType GetHeFuHuoDongType()
    {
        return HeFuHuoDongType.HFHDT_LuoLanZhengBa;
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        base.OnUILoadFinish(bSuccess);

        //向服务器请求活动初始化数据
        HeFuRecordUpManager.Instance.CMD_SPR_MERGESERVER_INFOS_UpMsg(HeFuHuoDongType.HFHDT_LuoLanZhengBa);

        //根据配置表添加项
        int itemIndex = 0;
        GameObject itemObject = null;
        HeFuHuoDongDengLuAndLuoLanItem itemData = null;
        // The enumeration order of MergeRolandVO decides which row gets the first label.
        DictionaryView<int, MergeRolandVO>.Enumerator it = MergeRolandVO.GetEnumrator();
        while (it.MoveNext())
        {
            itemData = new HeFuHuoDongDengLuAndLuoLanItem();
            itemData.rolandVO = it.Current.Value;
            itemObject = NGUITools.AddChild(m_itemGrid.gameObject, m_itemRewardPrefab);
            NGUITools.SetActive(itemObject, true);
            itemData.itemParentObj = itemObject;

            //红点
            itemData.redPointObj = GetGameObject(huoDongTipObj, itemData.itemParentObj);
            NGUITools.SetActive(itemData.redPointObj, false);

            // Identity must be unique across rows; it is compared with nIdentityFlags and with the
            // identity in claim replies.
            m_dengLuAndLuoLanItemDic.Add(itemData.rolandVO.Identity, itemData);
            InitItem((E_ItemIndex)(itemIndex), itemData);
            ++itemIndex;

        }
        it.Dispose();

        m_itemGrid.repositionNow = true;


        string guiZhe = Localization.Get("STR_HeFuLuoLanZhengBaGuiZeDes");
        // An empty or missing rule string keeps the help button hidden.
        if (!string.IsNullOrEmpty(guiZhe))
        {
            NGUITools.SetActive(m_helpBtn.gameObject, true);
            m_helpBtn.MouseLeftButtonUp = delegate (GameObject go)
            {
                NGUITools.SetActive(m_helpPanel, true);
            };

            UIEventListener.Get(m_helpPanelCloseObj).onClick = (go) =>
            {
                NGUITools.SetActive(m_helpPanel, false);
            };

            // Turns literal backslash-n pairs in the localised text into real line breaks.
            m_helpLabel.text = guiZhe.Replace(@"\n", "\n");
        }
        else
        {
            NGUITools.SetActive(m_helpBtn.gameObject, false);
        }
    }
    /// <summary>
    /// 初始化每组对象
    /// </summary>
    void InitItem(E_ItemIndex itemIndex, HeFuHuoDongDengLuAndLuoLanItem dengLuAndLuoLanItem)
    {
        GameObject dengLuObj = GetGameObject(dengluObj, dengLuAndLuoLanItem.itemParentObj);
        GameObject luoLanZhengBaObj = GetGameObject(luolanzhengbaObj, dengLuAndLuoLanItem.itemParentObj);
        NGUITools.SetActive(dengLuObj, false);
        NGUITools.SetActive(luoLanZhengBaObj, true);
        
        UILabel luolanLbl= GetLabel(luolanzheng_luolanchengzhu, dengLuAndLuoLanItem.itemParentObj);
        // Row index 0 gets the first localisation key, and every other row gets the second.
        luolanLbl.text = ((int)itemIndex == 0) ? Localization.Get("STR_HeFuHuoDong_luolanzhengba_luolanchengzhu") : Localization.Get("STR_HeFuHuoDong_luolanzhengba_luolanguizu");

        UILabel jingLiLbl = GetLabel(luolanzheng_jiangli, dengLuAndLuoLanItem.itemParentObj);
        jingLiLbl.text = Localization.Get("STR_HeFuLuoLanZhengBa_JiangLi");

        UILabel tipLbl = GetLabel(haveGetAwardLbl, dengLuAndLuoLanItem.itemParentObj);
        tipLbl.text = Localization.Get("STR_TASK_DAILYTASK_ALREAD_GET");

        dengLuAndLuoLanItem.haveGetRewardObj = GetGameObject(haveGetAwardObj, dengLuAndLuoLanItem.itemParentObj);
        NGUITools.SetActive(dengLuAndLuoLanItem.haveGetRewardObj, false);

        dengLuAndLuoLanItem.btnGetReward = GetTMButton(getRewardBtn, dengLuAndLuoLanItem.itemParentObj);
        // Hidden and disabled until a state reply arrives.
        NGUITools.SetActive(dengLuAndLuoLanItem.btnGetReward.gameObject, false);
        dengLuAndLuoLanItem.btnGetReward.isEnabled = false;
        dengLuAndLuoLanItem.btnGetReward.MouseLeftButtonUp = delegate (GameObject s)
        {
            // Sends 0 rather than the row's Identity, so every row issues the same request.
            HeFuRecordUpManager.Instance.CMD_SPR_MERGESERVER_AWARD_UpMsg(HeFuHuoDongType.HFHDT_LuoLanZhengBa, 0);
        };

        //初始化格子
        for (int i = 0; i < dengLuAndLuoLanItem.rolandVO.goodsStrArr.Length; i++)
        {
            InitItemGrid(dengLuAndLuoLanItem.rolandVO.GetGoodsData(dengLuAndLuoLanItem.rolandVO.goodsStrArr[i]), dengLuAndLuoLanItem);
        }
    }


    /// <summary>
    /// Applies only to the rows already built in OnUILoadFinish; with no rows nothing changes.
    /// </summary>
    public void ReturnGetInitData(ResNYActivityLuoLanData data)
    {
        if (data.resCode == (int)MergeActivityErrorCode.SUCCESS)
        {
            int index = 0;
            HeFuHuoDongDengLuAndLuoLanItem itemData = null;
            var iter = m_dengLuAndLuoLanItemDic.GetEnumerator();

            while (iter.MoveNext())
            {
                KeyValuePair<int, HeFuHuoDongDengLuAndLuoLanItem> kv = iter.Current;
                index = kv.Key;
                itemData = iter.Current.Value;
                // Rows other than the server's identity keep getReward false and whatever enabled
                // state they already had, which is false after InitItem. Their button is therefore
                // shown but cannot be pressed.
                bool getReward = false;

                //只有自己账户达成的成就设置
                if (index == data.nIdentityFlags)
                {
                    getReward = data.nAwardTakeFlags == (int)MergeRewardState.ALREADY_TAKE;
                    // NOT_TAKE enables the button; any other value, including ALREADY_TAKE, leaves
                    // it disabled.
                    itemData.btnGetReward.isEnabled = data.nAwardTakeFlags == (int)MergeRewardState.NOT_TAKE;
                }

                NGUITools.SetActive(itemData.haveGetRewardObj, getReward);
                NGUITools.SetActive(itemData.btnGetReward.gameObject, !getReward);

                //任务格子状态设置
                int i;
                for (i = 0; i < itemData.goodsIconList.Count; i++)
                {
                    // Same test as getReward, so only the matching, already-claimed row is ticked.
                    itemData.goodsIconList[i].SetSelectSprite((index == data.nIdentityFlags && data.nAwardTakeFlags == (int)MergeRewardState.ALREADY_TAKE), GoodsIcon.GoodsIconSelectType.DuiGou);
                }
                // The red point follows the button's enabled state.
                NGUITools.SetActive(itemData.redPointObj, itemData.btnGetReward.isEnabled);
            }
            iter.Dispose();
        }
        else
        {
            // An error reply only shows a message; rows are left as they are.
            HeFuRecordUpManager.Instance.ShowErrorCodeMsg((MergeActivityErrorCode)data.resCode);
        }
    }

    /// <summary>
    /// 领取奖励返回
    /// </summary>
    /// <param name="identity">唯一标识（0表示账户达成唯一）</param>
    /// <param name="returnCode">返回参数</param>
    public void ReturnGetReward(int identity, int returnCode)
    {
        if (returnCode == (int)MergeActivityErrorCode.SUCCESS)
        {
            int itemKey = 0;
            HeFuHuoDongDengLuAndLuoLanItem itemData = null;
            var iter = m_dengLuAndLuoLanItemDic.GetEnumerator();
            while (iter.MoveNext())
            {
                KeyValuePair<int, HeFuHuoDongDengLuAndLuoLanItem> kv = iter.Current;
                itemKey = kv.Key;
                itemData = iter.Current.Value;
                // Matches on the identity in the reply, not on the 0 sent with the request, so the
                // reply decides which row is marked claimed.
                if (itemKey == identity)
                {
                    itemData.btnGetReward.isEnabled = false;
                    NGUITools.SetActive(itemData.redPointObj, false);
                    NGUITools.SetActive(itemData.haveGetRewardObj, true);
                    NGUITools.SetActive(itemData.btnGetReward.gameObject, false);
                    //任务格子状态设置
                    for (int i = 0; i < itemData.goodsIconList.Count; i++)
                    {
                        itemData.goodsIconList[i].SetSelectSprite(true, GoodsIcon.GoodsIconSelectType.DuiGou);
                    }
                }
            }
        }
        else
        {
            HeFuRecordUpManager.Instance.ShowErrorCodeMsg((MergeActivityErrorCode)returnCode);
        }
    }
}
