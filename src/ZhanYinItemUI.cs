/*
 * Drives one entry in the ZhanYin grid. InitData takes the parent window and a ZhanYinVO, styles
 * the entry by comparing its ID with the role's CurrZhanYin, and fills a nested pooled list of
 * achievement rows. Each achievement's state comes from bit flags in the role's achievement data,
 * and GetOverNum turns those states into a progress bar and a yes or no for the activate button.
 * Clicks go back to the parent: the entry body calls SeleteZhanYinItem, the name label calls
 * ShowItemInfo, and the button sends a request to the server.
 */
using System.Collections.Generic;
using AldaRix.Common;
using AldaRix.GameEngine;
using UnityEngine;

/// <summary>
/// 战印ITEM
/// </summary>
public class ZhanYinItemUI : MonoBehaviour 
{
    public UILabel NameLabel;
    public GameObject ZhanYinInfoObj;
    public UIScrollView ZhanYinChengJiuItemSC;
    public UIGrid ZhanYinChengJiuGrid;
    public ShowNetImage CenterSpr;
    public TMButton JiHuoBtn;
    public UILabel JiHuoTiaoJian;
    public UISlider JinDuSlider;
    public UILabel YiJiHuoLabel;
    public GameObject ZhanYinChengJiuItemObj;

	/// <summary>
	/// InitData sets this to the ZhanYinVO ID; it stays -1 until then.
	/// </summary>
	public int index=-1;

    /// <summary>
    /// Pool of achievement rows under ZhanYinChengJiuGrid; rows are hidden and reused, never
    /// removed.
    /// </summary>
    System.Collections.Generic.List<ZhanYinChengJiuInfoItemUI> ChengJiuList = new System.Collections.Generic.List<ZhanYinChengJiuInfoItemUI>();

    /// <summary>
    /// True while the detail area is shown; only ShowInfoMsg changes it.
    /// </summary>
    public bool currState=false;

    AldaRix.GameEngine.ZhanYinUILogic Pobj;

    ZhanYinVO CurrVo;

	// Use this for initialization
	void Start () 
    {
        UIEventListener.Get(this.gameObject).onClick = ClickZhanYinItem;

        UIEventListener.Get(NameLabel.gameObject).onClick = ShowZhanYinInfo;

        // The button reads CurrVo at click time, so InitData must have set it before the button is
        // pressed.
        JiHuoBtn.MouseLeftButtonUp = (s) =>
        {
            this.TitleHandler(CurrVo.ID);
        };
	}

    /// <summary>
   /// 称号请求
   /// </summary>
   /// <param name="zhanyinid"></param>
    void TitleHandler(int zhanyinid)
    {
        if(!AldaRix.GameEngine.Logic.Global.Data.PlayGame)
        {
            return;
        }
        string str = string.Empty;

        // The ID is formatted by TMTools.GetStringWithSplitStr with ':' and then sent as the text
        // body of command 1613, built from the client's out-packet pool.
        str = TMTools.GetStringWithSplitStr(":", zhanyinid);

        AldaRix.GameEngine.Network.GameInstance.Game.GameClient.SendData(AldaRix.GameEngine.Network.Protocol.TCPOutPacket.MakeTCPOutPacket(AldaRix.GameEngine.Network.GameInstance.Game.GameClient.OutPacketPool, str, 1613));

    }




    void ClickZhanYinItem(GameObject obj)
    {
        // Does nothing until InitData has supplied the parent window.
        if (Pobj != null)
        {
            Pobj.SeleteZhanYinItem(this);
        }
    }

    /// <summary>
    /// 初始化数据
    /// </summary>
    public void InitData(AldaRix.GameEngine.ZhanYinUILogic obj, ZhanYinVO ZhanYinvo)
    {
        Pobj = obj;
        
        if (ZhanYinvo != null)
        {
            CurrVo = ZhanYinvo;
            NameLabel.text = ZhanYinvo.Name;
			index=ZhanYinvo.ID;
                        // With CurrZhanYin at 4, ID 3 takes the first branch with STR_YIJIHUO, ID
                        // 4 the second with STR_YIPEIDAI, ID 5 the third and ID 6 or above the
                        // last. Every branch uses the same sprite name and differs only in gray
                        // scale and which widgets are shown.
                        if (ZhanYinvo.ID < AldaRix.GameEngine.Logic.Global.Data.roleData.CurrZhanYin)
            {
                this.gameObject.GetComponent<UISprite>().spriteName = "Zanyin_Yijihuo";
                this.gameObject.GetComponent<UISprite>().GrayScale = false;
                CenterSpr.URL = "NetImages/GameRes/Images/ZhanYin/" + ZhanYinvo.ZhanYin;
                CenterSpr.gameObject.GetComponent<UITexture>().GrayScale = false;
                YiJiHuoLabel.gameObject.SetActive(true);
                JiHuoBtn.gameObject.SetActive(false);
                YiJiHuoLabel.text = TMUITool.GetStringByLocalization("STR_YIJIHUO");
            }
            else if (ZhanYinvo.ID ==  AldaRix.GameEngine.Logic.Global.Data.roleData.CurrZhanYin)
            {
                this.gameObject.GetComponent<UISprite>().spriteName = "Zanyin_Yijihuo";
                this.gameObject.GetComponent<UISprite>().GrayScale = false;
                CenterSpr.URL = "NetImages/GameRes/Images/ZhanYin/" + ZhanYinvo.ZhanYin;
                CenterSpr.gameObject.GetComponent<UITexture>().GrayScale = false;
                YiJiHuoLabel.gameObject.SetActive(true);
                JiHuoBtn.gameObject.SetActive(false);
                YiJiHuoLabel.text = TMUITool.GetStringByLocalization("STR_YIPEIDAI");
            }
            else if (ZhanYinvo.ID == AldaRix.GameEngine.Logic.Global.Data.roleData.CurrZhanYin + 1)
            {
                // The next ID is grayed out. The button shows only when all of its achievements
                // are done; otherwise the progress bar shows.
                this.gameObject.GetComponent<UISprite>().spriteName = "Zanyin_Yijihuo";
                this.gameObject.GetComponent<UISprite>().GrayScale = true;
                CenterSpr.URL = "NetImages/GameRes/Images/ZhanYin/" + ZhanYinvo.ZhanYin;
                CenterSpr.gameObject.GetComponent<UITexture>().GrayScale = true;
                YiJiHuoLabel.gameObject.SetActive(false);
                //通过。。。激活战印

                if (GetOverNum())
                {
                    JiHuoBtn.gameObject.SetActive(true);
                    JinDuSlider.gameObject.SetActive(false);
                    JiHuoTiaoJian.gameObject.SetActive(false);
                }
                else
                {
                    JiHuoBtn.gameObject.SetActive(false);
                    JinDuSlider.gameObject.SetActive(true);
                    JiHuoTiaoJian.gameObject.SetActive(false);
                }
            }
            else if (ZhanYinvo.ID > AldaRix.GameEngine.Logic.Global.Data.roleData.CurrZhanYin + 1)
            {
                // Later IDs stay grayed out with progress and condition text. GetOverNum is called
                // here only to update the slider, and its result is ignored.
                this.gameObject.GetComponent<UISprite>().spriteName = "Zanyin_Yijihuo";
                this.gameObject.GetComponent<UISprite>().GrayScale = true;
                CenterSpr.URL = "NetImages/GameRes/Images/ZhanYin/" + ZhanYinvo.ZhanYin;
                CenterSpr.gameObject.GetComponent<UITexture>().GrayScale = true;

                GetOverNum();
                JiHuoBtn.gameObject.SetActive(false);
                JinDuSlider.gameObject.SetActive(true);
                JiHuoTiaoJian.gameObject.SetActive(true);
                // Prepose must parse as an integer. When it is -1, or no ZhanYinVO matches it,
                // JiHuoTiaoJian keeps its previous text.
                if (int.Parse(ZhanYinvo.Prepose) != -1)
                {
                    ZhanYinVO vo = ZhanYinVO.GetZhanYinVO(int.Parse(ZhanYinvo.Prepose));
                    if(vo != null)
                    {
                        JiHuoTiaoJian.text = TMUITool.GetStringByLocalization("STR_WANCHENG") + "【" + vo.Name + "】";
                    }
                }
            }
        }

        if (obj != null)
        {
            // The nested list panel is set 10 depth units above the parent's scroll view so it
            // draws over that view.
            ZhanYinChengJiuItemSC.GetComponent<UIPanel>().depth = obj.m_ScrollView.gameObject.GetComponent<UIPanel>().depth + 10;
        }
        if (ZhanYinvo != null)
        {
            InitChengJiuItem(ZhanYinVO.GetChengJiuID(ZhanYinvo.ID));
        }
    }

    /// <summary>
    /// A null or empty list leaves the existing rows untouched. Otherwise all rows are hidden, one
    /// row is taken per ID and given its VO and state, and then the grid and scroll view are reset.
    /// </summary>
    public void InitChengJiuItem(List<int> _chengjiuList)
    {
        if (_chengjiuList != null && _chengjiuList.Count > 0)
        {
            foreach (ZhanYinChengJiuInfoItemUI item in ChengJiuList)
            {
                item.gameObject.SetActive(false);
            }
            for (int i = 0; i < _chengjiuList.Count; ++i)
            {
                ZhanYinChengJiuInfoItemUI rowItem = ZhanYinChengJiuPool();
                ChengJiuVO vo = ChengJiuVO.GetChengJiuVOByID(_chengjiuList[i]);
                // A row can be null when no template is set, and that ID is then skipped.
                if (rowItem != null)
                {
                    rowItem.InitData(vo, GetChengJiuState(_chengjiuList[i]));
                }
            }


            ZhanYinChengJiuGrid.Reposition();
            ZhanYinChengJiuItemSC.ResetPosition();
        }
    }

    /// <summary>
    /// The first hidden row is reused. When no row is free, this returns null if
    /// ZhanYinChengJiuItemObj is unset, and otherwise adds a template copy under the grid and pools
    /// it.
    /// </summary>
    ZhanYinChengJiuInfoItemUI ZhanYinChengJiuPool()
    {
        ZhanYinChengJiuInfoItemUI newRow = null;
        for (int i = 0; i < ChengJiuList.Count; ++i)
        {
            ZhanYinChengJiuInfoItemUI temp = ChengJiuList[i];
            if (!temp.gameObject.activeSelf)
            {
                temp.gameObject.SetActive(true);
                return temp;
            }
        }
        if (ZhanYinChengJiuItemObj == null)
        {
            return null;
        }

        newRow = NGUITools.AddChild(ZhanYinChengJiuGrid.gameObject, ZhanYinChengJiuItemObj).GetComponent<ZhanYinChengJiuInfoItemUI>();
        newRow.gameObject.SetActive(true);
        ChengJiuList.Add(newRow);

        return newRow;
    }

    /// <summary>
    /// 展示详细信息
    /// </summary>
    /// <param name="state"></param>
    public void ShowInfoMsg(bool state)
    {

        // Asking for the current state is a no-op, which keeps currState and the tween in step.
        // Otherwise the tween plays forward to open or in reverse to close.
        if (state == currState)
        {
            return;
        }
        if (state)
        {
            ZhanYinInfoObj.GetComponent<TweenScale>().enabled = true;
            ZhanYinInfoObj.GetComponent<TweenScale>().PlayForward();
        }
        else
        {
            ZhanYinInfoObj.GetComponent<TweenScale>().enabled = true;
            ZhanYinInfoObj.GetComponent<TweenScale>().PlayReverse();
        }

        currState = !currState;
    }

    void ShowZhanYinInfo(GameObject obj)
    {

        if (CurrVo != null)
        {
            string infoStr = CurrVo.ZhanYinShuXing;

            if (Pobj != null)
            {
                Pobj.ShowItemInfo(infoStr);
            }
        }
        
    }

   /// <summary>
   /// 激活战印
   /// </summary>
   /// <returns></returns>
    public bool GetOverNum()
    {

        // States above 1, that is 2 or 3, count as done. With 3 of 4 done the slider reads 0.75
        // with the text 3/4, and the result is false. Without CurrVo it returns false and leaves
        // the slider unchanged.
        if (CurrVo != null)
        {
           int overNum = 0;
           int NoOverNum = 0;

           List<int> ChengJiuList = ZhanYinVO.GetChengJiuID(CurrVo.ID);

            for (int i = 0; i < ChengJiuList.Count; ++i)
            {
                int state = GetChengJiuState(ChengJiuList[i]);
                if (state > 1)
                {
                    overNum += 1;
                }
                else
                {
                    NoOverNum += 1; ;
                }
            }
            JinDuSlider.value = (float)overNum / (float)ChengJiuList.Count;
            JinDuSlider.GetComponentInChildren<UILabel>().text = overNum.ToString() + "/" + ChengJiuList.Count.ToString();

            if (overNum == ChengJiuList.Count)
            {
                return true;
            }
            else
            {
                return false;
            }

        }
        return false;
    }

    /// <summary>
    /// Tests bit index of state: state 5 with index 2 gives true, and with index 1 gives false.
    /// </summary>
    public bool isReal(ulong state, int index)
    {
        ulong bit = (ulong)1;
        return (state & (bit << index)) != 0;
    }

    /// <summary>
		/// 获取称号状态
		/// 1--（未激活状态）
		/// 2--（激活未领取状态）
		/// 3--（激活已经领取状态）
		/// </summary>
		/// <returns>每个称号的领取状态</returns>
		/// <param name="chengJiuID">称号id</param>
    int GetChengJiuState(int chengJiuID)
    {
        // The achievement's position in the list for its type is its bit index in finishState and
        // rewardState. A finished bit without a reward bit gives 2, both bits give 3, and anything
        // else gives 1.
        ChengJiuVO tempCJVO = ChengJiuVO.GetChengJiuVOByChengJiuID(chengJiuID);
        int type = tempCJVO.ChengJiuType;

        ListView<ChengJiuVO> chengJiuList = ChengJiuVO.GetChengJiuVOByChengJiuType(type);

        // A type absent from the dictionary, or a null entry, counts as not activated.
        if (!AldaRix.GameEngine.Logic.Global.Data.ChengJiuData.AchievementDic.ContainsKey(tempCJVO.ChengJiuType) || AldaRix.GameEngine.Logic.Global.Data.ChengJiuData.AchievementDic[tempCJVO.ChengJiuType] == null)
        {
            return 1;
        }
        AchievementInfo info = AldaRix.GameEngine.Logic.Global.Data.ChengJiuData.AchievementDic[tempCJVO.ChengJiuType];
        for (int i = 0; i < chengJiuList.Count; ++i)
        {
            if (chengJiuList[i].ID == chengJiuID)
            {
                if (isReal(AldaRix.GameEngine.Logic.Global.Data.ChengJiuData.AchievementDic[tempCJVO.ChengJiuType].finishState, i))
                {
                    if (!isReal(AldaRix.GameEngine.Logic.Global.Data.ChengJiuData.AchievementDic[tempCJVO.ChengJiuType].rewardState, i))
                    {
                        return 2;
                    }
                    else
                    {
                        return 3;
                    }
                }
                else
                {
                    return 1;
                }
            }
        }
        // An ID not found in its type's list counts as not activated.
        return 1;
    }
}
