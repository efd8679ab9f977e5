/*
 * Builds the full-screen achievement list for one tab, with one subclass per tab fixing the list
 * ID. During component setup the subclass sets ChengJiuID and the server is asked for achievement
 * data. The query reply rebuilds the rows through LoadMainData. A claim button sends a fetch
 * request, and a successful reply shows a tip and rebuilds the list again. Each row's state comes
 * from bit masks in Global.Data.ChengJiuData, indexed by the achievement's position within its
 * type, and progress comes from the same dictionary.
 */
using System;
using System.Collections.Generic;
using AldaRix.Common;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using Server.Data;
using UnityEngine;

namespace AldaRix.GameEngine
{
    public abstract class NewChengJiuUILogic : SelroRel
    {
        protected const string n_RigthObj = "RigthObj";
        protected const string n_RightGrid = "RightGrid";
        protected const string n_Goods = "Goods";
        protected GameObject m_RigthObj;
        protected GameObject m_RightGrid;
        protected GameObject m_Goods;
        /// <summary>
        /// List ID passed to ChengJiuVO.GetChengJiuVOListByID; each subclass's GetChengJiuType sets
        /// it before the first data query.
        /// </summary>
        public int ChengJiuID;
        private DictionaryView<int, GameObject> DicRowItem = new DictionaryView<int, GameObject>();
        /// <summary>
        /// True until the first LoadMainData ends, so only the first build plays the row animation;
        /// rebuilds after a claim skip it.
        /// </summary>
        private bool playFanYieAnim = true;
        /// <summary>
        /// Claim button clicked last; LoadMainData hides it before rebuilding.
        /// </summary>
        private GameObject nowClickLingQu;
        /// <summary>
        /// Must set ChengJiuID; InitializeComponent calls it right before the data query whose
        /// reply reads that ID.
        /// </summary>
        protected abstract void GetChengJiuType();

        protected NewChengJiuUILogic()
        {
        }


        public override E_UIWindows_Type UIWinowsType()
        {
            return UIEngine.E_UIWindows_Type.E_UIWindows_ChengJiuBase;
        }

        /// <summary>
        /// 注册网络通信处理函数: the achievements' list (kept by the world in Global.Data.ChengJiuData) and a claim's
        /// result:chengJiuID.
        /// </summary>
        protected override void RegisterSocketEvent()
        {
            base.RegisterSocketEvent();
            // Every query reply rebuilds the list from the current data.
            RegisterObserver((int)TCPGameServerCmds.CMD_SPR_QUERY_CHENGJIU_DATA, e => RefreshChengJiuData());
            // fields[0] is the result and fields[1] the achievement ID; a negative result is
            // ignored and the list is not rebuilt.
            RegisterObserver((int)TCPGameServerCmds.CMD_SPR_FETCH_CHENGJIU_AWARD, e =>
            {
                if (Convert.ToInt32(e.fields[0]) >= 0)
                {
                    delayYiJianLingQu(Convert.ToInt32(e.fields[1]));
                }
            });
        }

        public override E_UIWindow_Level UIWindowLevel()
        {
            return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
        }

        public override void Open()
        {
            // An already open window is closed first, so base.Open always starts from a closed
            // window.
            this.m_bIsFullScreenUI = true;
            if (base.isOpen())
            {
                base.Close();
            }
            base.Open();
            base.LoadUIByPath(UIConst.UI_ChengJiu_Path);
            base.OpenForm();
            RalroTia.RalroTiaManager.Instance.PlaySound("INTERFACE_Mainmenu_OpenAchievement", 1f);
        }

        public override void Close()
        {
            // Stops a coroutine on the panel by its name, so it does not keep running after the
            // window closes.
            this.aTmUIPanel.StopCoroutine("YIJianLingQu");
            base.Close();
        }

        /// <summary>
        /// On failure the window closes. Otherwise the row template, grid and goods objects are
        /// looked up, and the subclass sets ChengJiuID before the data is queried, because the
        /// reply's handler reads ChengJiuID.
        /// </summary>
        protected override void InitializeComponent(bool bSuccess)
        {
            if (!bSuccess)
            {
                base.Close();
            }
            else
            {
                this.m_RigthObj = base.GetGameObject("RigthObj");
                this.m_RightGrid = base.GetGameObject("RightGrid");
                this.m_Goods = base.GetGameObject("Goods");
                this.GetChengJiuType();
                GameInstance.Game.SpriteQueryChengJiuData();
            }

        }

        public virtual void RefreshChengJiuData()
        {
            LoadMainData(ChengJiuID);
        }

        /// <summary>
        /// Clears the grid and adds one row per shown achievement of this list, chosen by its
        /// state, then repositions the grid.
        /// </summary>
        public void LoadMainData(int ChengJiuTypeId)
        {


            if (nowClickLingQu != null)
            {
                nowClickLingQu.SetActive(false);
            }

            int rowCount = 0;
            // Shared by the state 2 and state 1 branches, so once a type has an unclaimed or
            // unfinished row, later such entries of that type are skipped; claimed rows never set
            // it.
            int lastChengJiuType = 0;
            GameObject go = null;
            TMButton button = null;
            ShowNetImage netImage = null;
            ListView<ChengJiuVO> view = ChengJiuVO.GetChengJiuVOListByID(ChengJiuTypeId);
            m_RightGrid.GetComponent<UIGrid>().ClearListBox();
            for (int i = 0; i < view.Count; i++)
            {
                // 1 is not finished, 2 is finished but unclaimed, 3 is claimed.
                int chengJiuState = GetChengJiuState(view[i].ID);
                if (chengJiuState == 3)
                {
                    // A claimed entry shows only when it ends its chain (nextID -1). It gets the
                    // claimed sign and the GoodsZheDang cover for each reward kind present; other
                    // claimed entries add no row.
                    if (view[i].nextID == -1)
                    {
                        go = setChengjiuValue(view[i]);
                        // Name prefixes set the animation order in ShoeItemTweenAnim: "00_" rows
                        // sort before plain-ID rows, which sort before "z_" rows.
                        go.name = "z_" + view[i].ID.ToString();
                        GameObject gameObject = base.GetGameObject("GetedSign", go);
                        gameObject.SetActive(true);
                        if (view[i].bindZuanShi > 0)
                        {
                            GameObject goodZheDang = base.GetGameObject("GoodsZheDang2", go);
                            goodZheDang.SetActive(true);
                        }
                        if (view[i].bindMoney > 0)
                        {
                            GameObject goodZheDang2 = base.GetGameObject("GoodsZheDang1", go);
                            goodZheDang2.SetActive(true);
                        }
                        if (!string.IsNullOrEmpty(view[i].BindGoods))
                        {
                            GameObject goodZheDang3 = base.GetGameObject("GoodsZheDang3", go);
                            goodZheDang3.SetActive(true);
                        }
                        button = base.GetTMButton("BtnGet", go);
                        button.gameObject.SetActive(false);
                        rowCount++;
                    }
                    else
                    {
                        continue;
                    }
                }
                else if (chengJiuState == 2)
                {
                    // lastChengJiuType keeps only the first item of each ChengJiuType in a run, which assumes
                    // the list groups types together.
                    if (lastChengJiuType != view[i].ChengJiuType)
                    {
                        go = setChengjiuValue(view[i]);
                        go.name = "00_" + view[i].ID.ToString();
                        button = base.GetTMButton("BtnGet", go);
                        // "ID_name" lets BtnGet_Click read the ID back from the first piece.
                        button.name = view[i].ID.ToString() + "_" + view[i].name;
                        button.isEnabled = true;
                        button.transform.FindChild("HongDian").gameObject.SetActive(true);
                        button.MouseLeftButtonUp = delegate(GameObject s)
                        {
                            this.BtnGet_Click(s);
                        };
                        lastChengJiuType = view[i].ChengJiuType;
                        rowCount++;
                    }
                    else
                    {
                        continue;
                    }
                }
                else if (chengJiuState == 1)
                {
                    if (lastChengJiuType != view[i].ChengJiuType)
                    {
                        go = setChengjiuValue(view[i]);
                        go.name = view[i].ID.ToString();
                        button = base.GetTMButton("BtnGet", go);
                        // Unfinished rows keep the button visible but disabled and without the red
                        // dot.
                        button.gameObject.SetActive(true);
                        button.isEnabled = false;
                        button.transform.FindChild("HongDian").gameObject.SetActive(false);
                        lastChengJiuType = view[i].ChengJiuType;
                        rowCount++;
                    }
                    else
                    {
                        continue;
                    }
                }


                // Reached only after a row was built above, since every skipped entry hits
                // continue, so go is the new row.
                netImage = base.GetNetImage("ItemIcon", go);
                if (netImage != null)
                {
                    netImage.URL = string.Format("NetImages/GameRes/MU2Images/ChengJiuIcon/{0}.png", view[i].picID);
                }
                // ChengHao holds a goods ID whose Title is shown in 【】, e.g. "1234" shows the
                // Title of goods 1234; an empty value hides the label's parent.
                if (view[i].ChengHao == string.Empty)
                {
                    base.GetLabel("ChengHaoTxt", go).transform.parent.gameObject.SetActive(false);
                }
                else
                {
                    GoodVO data = ConfigVO<GoodVO>.Instance.GetData(Convert.ToInt32(view[i].ChengHao));
                    base.GetLabel("ChengHaoTxt", go).transform.parent.gameObject.SetActive(true);
                    base.GetLabel("ChengHaoTxt", go).text = string.Format("【{0}】", data.Title);
                }
                go.SetActive(true);
            }
            m_RightGrid.GetComponent<UIGrid>().Reposition();
            if (playFanYieAnim)
            { 
                ShoeItemTweenAnim();
            }
            playFanYieAnim = false;
        }

        /// <summary>
        /// Collapses every active row to zero height, then plays the scale tween on the first five
        /// names in sorted order with delays of 0.1, 0.2 … 0.5 s; rows from the sixth on snap back
        /// to full scale.
        /// </summary>
        private void ShoeItemTweenAnim()
        {
            List<string> anumList = new List<string>();
            Transform ts = m_RightGrid.transform;
            int idx;
            Transform trans;
            for (idx = 0; idx < ts.childCount; idx++)
            {
                trans = ts.GetChild(idx);
                if (trans.gameObject.activeSelf)
                {
                    anumList.Add(trans.name);
                    trans.localScale = new Vector3(1F, 0F, 1F);
                }
            }
            // Default string order, e.g. "00_7", "12", "5", "z_3".
            anumList.Sort();
            int tweenCount = 0;
            Transform go = null;
            for (int i = 0; i < anumList.Count; i++)
            {
                go = m_RightGrid.transform.FindChild(anumList[i]);
                if (go != null && go.gameObject.activeSelf)
                {
                    if (i < 5)
                    {
                        TweenScale tScale = go.GetComponent<TweenScale>();
                        if (tScale != null)
                        {
                            tScale.delay = 0.1f + tweenCount * 0.1f;
                            tScale.PlayForward();
                        }
                        tweenCount++;
                    }
                    else
                    {
                        go.localScale = new Vector3(1F, 1F, 1F);
                    }
                }
            }
        }


        /// <summary>
        /// Instantiates the row template under the grid and fills in the title, description,
        /// progress and reward icons; the caller adds the parts that depend on state.
        /// </summary>
        private GameObject setChengjiuValue(ChengJiuVO ChengJiuVO)
        {
            GameObject rowObj = NGUITools.AddChild(m_RightGrid, m_RigthObj);
            UILabel label = base.GetLabel("TitleTxt", rowObj);
            label.text = ChengJiuVO.name;
            UILabel label2 = base.GetLabel("ConditionTxt", rowObj);
            label2.text = ChengJiuVO.description;
            UILabel label3 = base.GetLabel("StepValue", rowObj);
            if (ChengJiuVO.ChengJiuType == 130)
            {
                Debug.Log(string.Empty);
            }
            // The text and the bar use the same type progress: progress 7 with Condition 10 gives
            // "7/10" and a bar at 0.7.
            label3.text = ((int)this.GetChengJinDuValue(ChengJiuVO.ChengJiuType)) + "/" + ChengJiuVO.Condition.ToString();
            GameObject jinDuTiaoObj = base.GetGameObject("JinDuTiao", rowObj);
            ((UIProgressBar)jinDuTiaoObj.GetComponent<UISlider>()).value = ((float)this.GetChengJinDuValue(ChengJiuVO.ChengJiuType)) / ((float)ChengJiuVO.Condition);
            GameObject goodsGridObj = base.GetGameObject("GoodsGrid", rowObj);
            if (ChengJiuVO.bindZuanShi > 0)
            {
                this.AddAwardGoods(goodsGridObj.GetComponent<UIGrid>(), null, 7005, ChengJiuVO.bindZuanShi);
            }
            if (ChengJiuVO.bindMoney > 0)
            {
               this.AddAwardGoods(goodsGridObj.GetComponent<UIGrid>(), null, 7007, ChengJiuVO.bindMoney);
            }
            // BindGoods is "ID,count", e.g. "2001,3" adds one bound icon for goods 2001 ×3; fewer
            // than two pieces adds none, and extra pieces are ignored.
            if (!string.IsNullOrEmpty(ChengJiuVO.BindGoods.Trim()))
            {
                string[] strArray = ChengJiuVO.BindGoods.Split(new char[] { ',' });
                if (strArray.Length >= 2)
                {
                    GoodsData gd = new GoodsData();
                    gd.Binding = 1;
                    this.AddAwardGoods(goodsGridObj.GetComponent<UIGrid>(), gd, int.Parse(strArray[0]), int.Parse(strArray[1]));
                }
            }

            return rowObj;
        }

        /// <summary>
        /// Keeps the button so the next rebuild hides it, and sends the ID from the name's first
        /// piece, e.g. "1203_Name" gives 1203; Convert.ToInt16 throws for IDs outside the Int16
        /// range.
        /// </summary>
        private void BtnGet_Click(GameObject s)
        {
            nowClickLingQu = s;
            GameInstance.Game.SpriteFetchChengJiuAward(Convert.ToInt16(this.GetStringSplit('_', s.name)[0]));
        }

        protected override void OnUILoadFinish(bool bSuccess)
        {
        }

        /// <summary>
        /// Type 1 always reports 0; a missing data object, a missing key or a null entry also gives
        /// 0.
        /// </summary>
        private long GetChengJinDuValue(int subType)
        {
            if (subType == 1)
            {
                return (long)0;
            }
            if ((Global.Data.ChengJiuData != null) && Global.Data.ChengJiuData.AchievementDic.ContainsKey(subType))
            {
                if (Global.Data.ChengJiuData.AchievementDic[subType] != null)
                {
                    return Global.Data.ChengJiuData.AchievementDic[subType].progress;
                }
                return (long)0;
            }
            return (long)0;
        }

        /// <summary>
        /// Tests one bit: state 5 (binary 101) is true for index 0 and 2 and false for 1. C# keeps
        /// only the low six bits of a ulong shift count, so index 64 tests bit 0.
        /// </summary>
        public static bool isReal(ulong state, int index)
        {
            ulong lowestBit = 1;
            return ((state & (lowestBit << index)) != 0L);
        }

        /// <summary>
        /// The bit index is the achievement's position in its type's list. For a type listing IDs
        /// 101, 102, 103, ID 102 uses bit 1, so finishState 3 with rewardState 1 gives 2. An ID not
        /// found in that list counts as 1.
        /// </summary>
        private int GetChengJiuState(int chengJiuID)
        {
            ChengJiuVO ChengJiuVO = ChengJiuVO.GetChengJiuVOByChengJiuID(chengJiuID);
            int ChengJiuType = ChengJiuVO.ChengJiuType;
            ListView<ChengJiuVO> view = ChengJiuVO.GetChengJiuVOByChengJiuType(ChengJiuType);
            // A type missing from the dictionary, or a null entry, counts as not finished.
            if (!Global.Data.ChengJiuData.AchievementDic.ContainsKey(ChengJiuType) || Global.Data.ChengJiuData.AchievementDic[ChengJiuType] == null)
            {
                return 1;
            }
            AchievementInfo info = Global.Data.ChengJiuData.AchievementDic[ChengJiuType];
            for (int i = 0; i < view.Count; i++)
            {
                if (view[i].ID == chengJiuID)
                {
                    if (!isReal(Global.Data.ChengJiuData.AchievementDic[ChengJiuType].finishState,i))
                    {
                        return 1;
                    }
                    if (isReal(Global.Data.ChengJiuData.AchievementDic[ChengJiuType].rewardState, i))
                    {
                        return 3;
                    }
                    return 2;
                }
            }
            return 1;
        }

        /// <summary>
        /// Builds one reward icon under the grid. A passed GoodsData keeps its other fields, such
        /// as Binding, but its GoodsID and GCount are overwritten.
        /// </summary>
        private void AddAwardGoods(UIGrid grid, GoodsData gd = null, int goodsID = 0, int GCount = 0)
        {
            GoodsIcon icon = base.GetGoodsIcon(null);
            if (gd == null)
            {
                gd = new GoodsData();
            }
            gd.GoodsID = goodsID;
            gd.GCount = GCount;
            icon.goodsData = gd;
            icon.OnMouseButtonUp = delegate(GameObject s)
            {
                TMTools.ShowTip(icon, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, icon.goodsData, true, null, true, true);
            };
            // Only the two currency IDs set the icon's display value; 7007 is drawn as 7003 while
            // goodsData keeps 7007, so the tip still uses 7007.
            if (goodsID == 7005) { 
                icon.SetGoodIconValue(7005, GCount);
            }else if(goodsID == 7007)
            {
                icon.SetGoodIconValue(7003, GCount);
            }
            icon.SetIconParent(grid.transform);
            icon.gameObject.SetActive(true);
            grid.Reposition();
        }


        private string[] GetStringSplit(char s, string myStr)
        {
            string[] pieces = myStr.Split(s);
            return pieces;
        }


        /// <summary>
        /// The id is not used: a successful claim shows the claim tip and rebuilds the whole list,
        /// which hides the clicked button.
        /// </summary>
        internal void delayYiJianLingQu(int id)
        {
            ActivityTipManager.ChengJiuGetTip();
            this.LoadMainData(ChengJiuID);
        }
    }


    /// <summary>
    /// Each subclass only fixes its window type and list ID: LianLu uses 4, Qiangzhe 2, ShengMing
    /// 5, XueYu 3 and YouLi 1.
    /// </summary>
    class NewChengJiuUILogicLianLu : NewChengJiuUILogic
    {
        public NewChengJiuUILogicLianLu()
        {
        }

        public override E_UIWindows_Type UIWinowsType()
        {
            return UIEngine.E_UIWindows_Type.E_UIWindow_ChengJiuUiLianLu;
        }

        protected override void GetChengJiuType()
        {
            ChengJiuID = 4;
        }
    }
    /// <summary>
    /// Shares list ID 2 with NewChengJiuLogicKuaFu, so both show the same rows under different
    /// window types.
    /// </summary>
    class NewChengJiuUILogicQiangzhe : NewChengJiuUILogic
    {
        public NewChengJiuUILogicQiangzhe()
        {
        }

        public override E_UIWindows_Type UIWinowsType()
        {
            return UIEngine.E_UIWindows_Type.E_UIWindow_ChengJiuUiQiangZhe;
        }

        protected override void GetChengJiuType()
        {
            ChengJiuID = 2;
        }
    }
    class NewChengJiuUILogicShengMing : NewChengJiuUILogic
    {
        public NewChengJiuUILogicShengMing()
        {
        }

        public override E_UIWindows_Type UIWinowsType()
        {
            return UIEngine.E_UIWindows_Type.E_UIWindow_ChengJiuUiShengMing;
        }

        protected override void GetChengJiuType()
        {
            ChengJiuID = 5;
        }
    }
    class NewChengJiuUILogicXueYu : NewChengJiuUILogic
    {
        public NewChengJiuUILogicXueYu()
        {
        }

        public override E_UIWindows_Type UIWinowsType()
        {
            return UIEngine.E_UIWindows_Type.E_UIWindow_ChengJiuUiXueYu;
        }

        protected override void GetChengJiuType()
        {
            ChengJiuID = 3;
        }
    }
    class NewChengJiuUILogicYouLi : NewChengJiuUILogic
    {
        public NewChengJiuUILogicYouLi()
        {
        }

        public override E_UIWindows_Type UIWinowsType()
        {
            return UIEngine.E_UIWindows_Type.E_UIWindow_ChengJiuUiYouLi;
        }

        protected override void GetChengJiuType()
        {
            ChengJiuID = 1;
        }
    }
}
