/*
 * Builds a ranking reward window from server activity data. When the component loads, it either
 * asks the server for fresh data, if the shared flag on KaiFuHuoDongMainUI allows it and then
 * clears that flag, or rebuilds from the cached Global.Data.newZoneActiveData. SetUIByCommd copies
 * the activity times, claim state, own rank, own value and up to three leader names into fields,
 * then calls MainLogic. MainLogic reads those fields to build one row per MuZhanLiVO entry, with
 * reward icons and claim controls. Those fields must be filled before MainLogic runs. Afterwards a
 * coroutine scales the visible rows in one by one, and the activity tip counter is set from
 * whether any row offered a claimable reward.
 */
using AldaRix.Common;
using AldaRix.GameEngine.Data;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using Server.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace AldaRix.GameEngine
{
    public class KaiFuHuoDongZhanLi : SelroRel
    {
        protected const string n_KaiFuPartZhanLiJiangLiItem = "KaiFuPartZhanLiJiangLiItem";
        protected const string n_panel = "panel";
        protected const string n_Award = "Award";
        protected const string n_WoDePaiMing = "WoDePaiMing";
        protected const string n_WoDeZhanLi = "WoDeZhanLi";
        protected const string n_time = "time";

        protected GameObject m_KaiFuPartZhanLiJiangLiItem;
        protected UIScrollView m_panel;
        protected UIGrid m_Award;
        protected UILabel m_WoDePaiMing;
        protected UILabel m_WoDeZhanLi;
        protected UILabel m_time;
        protected UILabel m_GetAwardTime;

        /// <summary>
        /// Set from GetState in SetUIByCommd: -1 "zanwu", 0 "NoActive", 1 "IsActive", 2 "IsGeted";
        /// any other value keeps the previous string.
        /// </summary>
        string AwardState;
        int zhanLi;
        /// <summary>
        /// The player's rank from the server; MainLogic shows it as a number only when it lies in
        /// 1..10.
        /// </summary>
        int paiMing;

        /// <summary>
        /// One row per leading place, indexed 0..2. Column 0 holds the index as text, column 1 the
        /// role name and column 2 the value as text. A null name means the place has no holder.
        /// </summary>
        string[,] fristThree = new string[3, 3];

        #region 初始化
        public override E_UIWindows_Type UIWinowsType()
        {
            return E_UIWindows_Type.E_UIWindow_KaiFuHuoDongZhanLi;
        }

        public override E_UIWindow_Level UIWindowLevel()
        {
            return E_UIWindow_Level.E_UIWindow_Level_NormalTop;
        }

        /// <summary>
        /// On a failed load the window closes at once and no labels are looked up.
        /// </summary>
        protected override void InitializeComponent(bool bSuccess)
        {
            if (!bSuccess)
            {
                Close();
                return;
            }

            m_KaiFuPartZhanLiJiangLiItem = GetGameObject(n_KaiFuPartZhanLiJiangLiItem);
            m_panel = GetUIScrollView(n_panel);
            m_Award = GetGrid(n_Award);
            m_WoDePaiMing = GetLabel(n_WoDePaiMing);
            m_WoDeZhanLi = GetLabel(n_WoDeZhanLi);
            m_time = GetLabel(n_time);
            m_GetAwardTime = GetLabel("GetAwardTime");

            if (KaiFuHuoDongMainUI.g_CanRefresh)
            {
                GameInstance.Game.SpriteQueryNewZoneZhanLiKing();
                KaiFuHuoDongMainUI.g_CanRefresh = false;
            }
            else
            {
                SetUIByCommd(Global.Data.newZoneActiveData);
            }
        }
        #endregion

        #region 业务方法
        private void MainLogic()
        {
            bool IsSub = false;
            m_Award.ClearListBox();
            // Rank 0 or a rank such as 15 shows the localized placeholder instead of a number.
            if (paiMing <= 0 || paiMing > 10)
            {
                m_WoDePaiMing.text = Localization.Get("STR_RANK_WEISHANGBANG");
            }
            else
            {
                m_WoDePaiMing.text = paiMing.ToString();
            }
            m_WoDeZhanLi.text = zhanLi.ToString();

            TMButton m_BtnGet = null;
            UIGrid m_Grid_Reward = null;
            UILabel m_Lbl_Rank = null;
            UILabel m_Lbl_Name = null;
            UILabel m_Lbl_Zhanli = null;
            UILabel m_weidacheng = null;
            UILabel m_shangbangzheText = null;
            GameObject rowObj = null;
            GameObject m_goods = null;
            GameObject m_shangbangzhe = null;
            GameObject m_yiwancheng = null;
            string goods = null;

            // Each config entry becomes one row named by its ID. ShoeItemTweenAnim later sorts
            // rows by these names as strings.
            ListView<MuZhanLiVO> vo = MuZhanLiVO.GetAllData();
            for (int a = 0; a < vo.Count; a++)
            {
                rowObj = NGUITools.AddChild(m_Award.gameObject, m_KaiFuPartZhanLiJiangLiItem);
                rowObj.name = vo[a].ID.ToString();
                rowObj.SetActive(true);
                m_BtnGet = GetTMButton("BtnGet", rowObj);
                m_goods = GetGameObject("DiMing", rowObj);
                m_weidacheng = GetLabel("zanwu", rowObj);
                // Every row's button sends the same request through GetAward_Click; the row itself
                // is not passed on.
                m_BtnGet.MouseLeftButtonUp = delegate (GameObject go)
                {
                    GetAward_Click(go);
                };
                m_yiwancheng = GetGameObject("yiwancheng", rowObj);
               
                m_Lbl_Rank = GetLabel("LevelLable", rowObj);
                m_Lbl_Rank.gameObject.SetActive(true);
                m_shangbangzhe = GetGameObject("shangbangzhe", rowObj);
                m_shangbangzheText = GetLabel("shangbangzheText", rowObj);

                // A single-place entry such as 1..1 shows "<1>" at size 33 and hides DiMing. A
                // span such as 4..10 shows "4-10" at size 22 and shows DiMing.
                if (vo[a].Rankmin == vo[a].Rankmax)
                {
                    m_goods.SetActive(false);
                    m_Lbl_Rank.text = "<" + vo[a].Rankmin.ToString()+">";
                    m_Lbl_Rank.fontSize = 33;
                }
                else
                {
                    m_goods.SetActive(true);
                    m_Lbl_Rank.text = vo[a].Rankmin.ToString() +"-"+ vo[a].Rankmax.ToString();
                    m_Lbl_Rank.fontSize = 22;
                }

                goods = vo[a].GoodsTwo;
                m_Grid_Reward = GetGrid("goods", rowObj);


                // Only rewards that IsGoodsToOccupation accepts for the player's occupation and
                // sex get an icon.
                List<GoodsData> goodsDataList = GoodsManager.GetDummyGoodsDataList(goods);
                if (goodsDataList != null)
                {
                    for (int i = 0; i < goodsDataList.Count; i++)
                    {
                        if (IsGoodsToOccupation(goodsDataList[i].GoodsID))
                        {
                            GoodsIcon item = GetGoodsIcon(goodsDataList[i]);
                            if (m_Grid_Reward)
                            {
                                item.SetIconParent(m_Grid_Reward.transform);
                            }
                            item.OnMouseButtonUp = (GameObject go) =>
                            {
                                TMTools.ShowTip(item, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, item.goodsData, true, null, false, true);
                            };
                        }
                    }
                }

                // The first three rows are matched to fristThree by position, so config order is
                // taken as places 1, 2 and 3.
                if (a < 3)
                {
                    if (fristThree[a,1] != null)
                    {
                        // On the player's own place the claim state decides the row. IsActive
                        // shows the button with its red dot and marks IsSub, and IsGeted shows the
                        // done marker. Any other state shows the name and value like the other
                        // rows.
                        if (paiMing == (a + 1))
                        {
                            if (AwardState != "IsActive" && AwardState != "IsGeted")
                            {
                                m_Lbl_Name = GetLabel("Name", rowObj);
                                m_Lbl_Name.text = fristThree[a , 1];
                                m_Lbl_Zhanli = GetLabel("ZhanliNum", rowObj);
                                m_Lbl_Zhanli.text = fristThree[a , 2];
                                m_shangbangzhe.SetActive(true);
                            }
                            else if (AwardState == "IsActive")
                            {
                                m_BtnGet.gameObject.SetActive(true);
                                m_BtnGet.transform.FindChild("HongDian").gameObject.SetActive(true);
                                IsSub = true;
                            }
                            else if (AwardState == "IsGeted")
                            {
                                m_yiwancheng.SetActive(true);
                                m_BtnGet.gameObject.SetActive(false);
                                m_BtnGet.transform.FindChild("HongDian").gameObject.SetActive(false);
                            }
                        }
                        else
                        {
                            m_Lbl_Name = GetLabel("Name", rowObj);
                            m_Lbl_Name.text = fristThree[a , 1];
                            m_Lbl_Zhanli = GetLabel("ZhanliNum", rowObj);
                            m_Lbl_Zhanli.text = fristThree[a , 2];
                            m_shangbangzhe.SetActive(true);
                            // The "zanwu" state picks one caption for the holder; every other
                            // state picks the other.
                            if (AwardState == "zanwu")
                            {
                                m_shangbangzheText.text = Localization.Get("STR_SHANGBANGZHE633");
                            }
                            else
                            {
                                m_shangbangzheText.text = Localization.Get("STR_HUOJIANGZHE6268");
                            }
                        }
                    }
                    else
                    {
                        m_weidacheng.gameObject.SetActive(true);
                    }
                }
                else
                {
                    // From the fourth row on, both the row position and the player's rank must lie
                    // in the entry's range. For example, a=3 with range 4..10 and paiMing 7
                    // passes, while a=3 with range 11..20 fails because 4 is below 11.
                    if ((a + 1) >= vo[a].Rankmin && (a + 1) <= vo[a].Rankmax && paiMing >= vo[a].Rankmin && paiMing <= vo[a].Rankmax)
                    {
                        switch (AwardState)
                        {
                            // NoActive shows the button disabled without a red dot. "zanwu" and
                            // unknown states fall to default and leave the row without controls.
                            case "NoActive":
                                m_BtnGet.gameObject.SetActive(true);
                                m_BtnGet.isEnabled = false;
                                m_BtnGet.transform.FindChild("HongDian").gameObject.SetActive(false);
                                break;
                            case "IsActive":
                                m_BtnGet.gameObject.SetActive(true);
                                m_BtnGet.isEnabled = true;
                                m_BtnGet.transform.FindChild("HongDian").gameObject.SetActive(true);
                                IsSub = true;
                                break;
                            case "IsGeted":
                                m_yiwancheng.SetActive(true);
                                m_BtnGet.gameObject.SetActive(false);
                                m_BtnGet.transform.FindChild("HongDian").gameObject.SetActive(false);
                                break;
                            default:
                                break;
                        }
                    }
                }
            }

            m_Award.Reposition();
            StartCoroutine(ShoeItemTweenAnim(false), "KaiFuHuoDongZhanLi.ShoeItemTweenAnim", false);
            // The counter is set to 1 when any row had a claimable reward, otherwise 0.
            ActivityTipManager.OnChangeItemCountValue(6008, IsSub ? 1 : 0);
        }

        /// <summary>
        /// item播放tween
        /// </summary>
        private IEnumerator ShoeItemTweenAnim(bool frist = false)
        {
            // Hidden rows are skipped. Visible rows are first flattened to y scale 0, so they stay
            // invisible until their tween plays.
            List<string> strs = new List<string>();
            for (int i = 0; i < m_Award.transform.childCount; i++)
            {
                if (m_Award.transform.GetChild(i).gameObject.activeSelf)
                {
                    strs.Add(m_Award.transform.GetChild(i).name);
                    m_Award.transform.GetChild(i).localScale = new Vector3(1, 0, 1);
                }
            }
            strs.Sort();

            for (int i = 0; i < strs.Count; i++)
            {
                //找到对应的那个item
                Transform item = m_Award.transform.FindChild(strs[i]);
                if (item.gameObject.activeSelf)
                {
                    // There is a 0.2 second pause before each row, so five rows finish starting
                    // after about one second. Each row needs a TweenScale component.
                    yield return new WaitForSeconds(0.2f);
                    item.GetComponent<TweenScale>().PlayForward();
                }
            }
        }
        #endregion

        #region 窗口基本方法
        //打开
        public override void Open()
        {
            m_bIsFullScreenUI = true;

            // An already open window is closed first, so the prefab is loaded again and rebuilt
            // from scratch.
            if (isOpen())
            {
                Close();
            }

            base.Open();
            m_nWindowAllColse = true;
            LoadUIByPath(UIConst.UI_KaiFuHuoDongZhanLi);
            OpenForm();
        }
        //关闭
        public override void Close()
        {
            base.Close();
        }
        protected override void OnUILoadFinish(bool bSuccess)
        {
        }
        #endregion

        #region 回调方法
        private void GetAward_Click(GameObject obj)
        {
            // The request uses fixed arguments, whatever the row or rank.
            GameInstance.Game.SpriteFetchNewZoneActivityAward(47, 0);
        }
        #endregion

        internal void SetUIByCommd(NewZoneActiveData activeData)
        {
            if (activeData != null)
            {
                // The times arrive as strings; Convert.ToDateTime parses them with the current
                // culture and throws FormatException on text it cannot read.
                DateTime ActiveStartTime = Convert.ToDateTime(activeData.ActiveStartTime);
                DateTime ActiveEndTime = Convert.ToDateTime(activeData.ActiveEndTime);
                m_time.text = ActiveStartTime.ToString("yyyy.MM.dd HH:mm") + "-" + ActiveEndTime.ToString("yyyy.MM.dd HH:mm");
                // The claim window runs from midnight of the day after the end to the same clock
                // time as the end on that day. An end at 22:30 gives "next day 00:00" to "next day
                // 22:30".
                m_GetAwardTime.text = ActiveEndTime.AddDays(1).ToString("yyyy.MM.dd 00:00") + "-" + ActiveEndTime.AddDays(1).ToString("yyyy.MM.dd HH:mm");
                switch (activeData.GetState)
                {
                    case -1:
                        AwardState = "zanwu";
                        break;
                    case 0:
                        AwardState = "NoActive";
                        break;
                    case 1:
                        AwardState = "IsActive";
                        break;
                    case 2:
                        AwardState = "IsGeted";
                        break;
                    default:
                        break;
                }
                zhanLi = activeData.zhanli;
                paiMing = activeData.rank;
                fristThree[0, 0] = "0";
                fristThree[1, 0] = "1";
                fristThree[2, 0] = "2";
                if (activeData.Ranklist != null)
                {
                    // At most three entries are copied; a list of two leaves place 3 as it was.
                    for (int i = 0; i < (activeData.Ranklist.Count <= 3 ? activeData.Ranklist.Count : 3); i++)
                    {
                        fristThree[i, 1] = activeData.Ranklist[i].RoleName;
                        fristThree[i, 2] = activeData.Ranklist[i].Val1.ToString();
                    }
                }
                MainLogic();
            }
        }

        /// <summary>
        /// 判断是否是自己物品
        /// </summary>
        private bool IsGoodsToOccupation(int nGoodsID)
        {
            // A non-positive ID or a missing config entry is rejected. In the config, -1 for
            // occupation or sex means any.
            if (nGoodsID <= 0)
                return false;

            GoodVO vo = ConfigVO<GoodVO>.Instance.GetData(nGoodsID);
            if (vo == null)
                return false;
            int nOccupation = (int)vo.ToOccupation;
            int nSex = vo.ToSex;
            if (nOccupation == -1 && nSex == -1)
            {
                return true;
            }

            // The player's occupation is reduced to its original ID before comparing. An item with
            // occupation -1 and sex 1 is accepted for any player whose RoleSex is 1.
            int myOccupation = (int)Global.CalcOriginalOccupationID(Global.Data.roleData.Occupation);
            if ((myOccupation == nOccupation && Global.Data.roleData.RoleSex == nSex) || (myOccupation == nOccupation && nSex == -1) || (nOccupation == -1 && Global.Data.roleData.RoleSex == nSex))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 添加节点
        /// </summary>
        private void SetParent(GameObject par, GameObject obj)
        {
            // The scale is reset to 1 after reparenting, so the child is not left at a changed
            // local scale.
            obj.transform.parent = par.transform;
            obj.transform.localScale = new Vector3(1, 1, 1);
        }
    }
}
