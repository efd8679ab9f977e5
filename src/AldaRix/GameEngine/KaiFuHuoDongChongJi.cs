/*
 * Builds an award list window from the KaiFuhuoDongChongJiVo config table. Each row shows its
 * MinLevel, a remaining count, its reward goods and a claim button. SetUIByCommd turns the
 * server's Items into two maps keyed by position: AwardState for the GetAward code and ShengYuDic
 * for LeftNum. MainLogic then rebuilds all rows from these maps. InitializeComponent either sends
 * a fresh query or, on a later open with an unchanged role level, renders the cached
 * Global.Data.NewZoneUpLevelData at once. MainLogic raises the red-dot tip only for claimable rows
 * that still have a count left.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using AldaRix.Common;
using AldaRix.UIEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using Server.Data;

namespace AldaRix.GameEngine
{
    public class KaiFuHuoDongChongJi : SelroRel
    {
        protected const string n_KaiFuPartChongJiDaRenItem = "KaiFuPartChongJiDaRenItem";
        protected const string n_panel = "panel";
        protected const string n_Award = "Award";
        protected const string n_GoodsIcon = "GoodsIcon";
        protected const string n_Gou = "Gou";
        protected const string n_time = "time";
        protected const string n_GetAwardTime = "GetAwardTime";

        protected GameObject m_KaiFuPartChongJiDaRenItem;
        protected GameObject m_GoodsIcon;
        protected UIScrollView m_panel;
        protected UIGrid m_Award;
        protected GameObject m_Gou;
        protected UILabel m_time;
        protected UILabel m_GetAwardTime;


        /// <summary>
        /// 拥有道具状态
        /// </summary>
        private Dictionary<int, string> AwardState = new Dictionary<int, string>();
        /// <summary>
        /// Holds LeftNum per row position. It is filled in the same loop as AwardState, so every
        /// key in AwardState is also a key here.
        /// </summary>
        private Dictionary<int, int> ShengYuDic = new Dictionary<int, int>();
        public override E_UIWindows_Type UIWinowsType()
        {
            return E_UIWindows_Type.E_UIWindow_KaiFuHuoDongChongJi;
        }
        public override E_UIWindow_Level UIWindowLevel()
        {
            return E_UIWindow_Level.E_UIWindow_Level_NormalTop;
        }

        /// <summary>
        /// On failure the window closes. Otherwise the query is sent on the first open, which also
        /// clears the shared static flag, or when the role's level differs from
        /// KaiFuHuoDongMainUI.g_RoleLevel. In every other case the cached data is rendered
        /// directly. This method never updates g_RoleLevel itself.
        /// </summary>
        protected override void InitializeComponent(bool bSuccess)
        {

            if (!bSuccess)
            {
                this.Close();
                return;
            }
            m_KaiFuPartChongJiDaRenItem = GetGameObject(n_KaiFuPartChongJiDaRenItem);
            m_GoodsIcon = GetGameObject(n_GoodsIcon);
            m_panel = GetUIScrollView(n_panel);
            m_Award = GetGrid(n_Award);
            m_Gou = GetGameObject(n_Gou);
            m_time = GetLabel(n_time);
            m_GetAwardTime = GetLabel(n_GetAwardTime);
            if (KaiFuHuoDongMainUI.g_IsFirshOpen == true)
            {
                KaiFuHuoDongMainUI.g_IsFirshOpen = false;
                GameInstance.Game.SpriteQueryNewZoneLevelKing();
            }
            else
            {
                if (Global.Data.roleData.Level != KaiFuHuoDongMainUI.g_RoleLevel)
                {
                    GameInstance.Game.SpriteQueryNewZoneLevelKing();
                }
                else
                {
                    SetUIByCommd(Global.Data.NewZoneUpLevelData);
                }
            }
        }
        /// <summary>
        /// 主逻辑
        /// </summary>
        private void MainLogic()
        {
            m_Award.ClearListBox();

            GameObject tempd = null;
            TMButton BtnGet;
            GameObject claimedMark;
            GameObject HongDian;
            UIGrid goodsGrid;
            UILabel minlevel;
            UILabel Shengyu_Lab;
            UILabel TiShi_Lab;
            UIGrid tickGrid;
            string str = null;
            string stremp = null;
            // Set only by an IsActive row whose remaining count is above 0. It becomes the 0 or 1
            // reported for key 6001.
            bool init_hongd = false;
            ListView<KaiFuhuoDongChongJiVo> allData = KaiFuhuoDongChongJiVo.GetAllData();

            for (int i = 0; i < allData.Count; i++)
            {

                // The clone is named after its config ID. The animation sorts rows by this name,
                // and GetAward_Click reads the same ID from the button's name.
                tempd = NGUITools.AddChild(m_Award.gameObject, m_KaiFuPartChongJiDaRenItem);
                tempd.name = allData[i].ID.ToString();
                Shengyu_Lab = GetLabel("ShengyuNum", tempd);
                TiShi_Lab = GetLabel("shengyu", tempd);
                int leftNum;
                // TryGetValue leaves leftNum at 0 when the row has no server item, so such rows
                // show 0 followed by the localized suffix.
                ShengYuDic.TryGetValue(i, out leftNum);
                Shengyu_Lab.text = leftNum.ToString() + Localization.Get("STR_FEN6267"); //分
                BtnGet = GetTMButton("BtnGet", tempd);
                BtnGet.name = allData[i].ID.ToString();
                BtnGet.MouseLeftButtonUp = delegate(GameObject s)
                {
                    GetAward_Click(s);
                };


                claimedMark = GetGameObject("yiwancheng", tempd);
                HongDian = GetGameObject("HongDian", tempd);

                minlevel = GetLabel("LevelLable", tempd);
                minlevel.text = allData[i].MinLevel.ToString();
                str = allData[i].GoodsOne;


                goodsGrid = GetGrid("goods", tempd);
                tickGrid = GetGrid("goodsGou", tempd);

                List<GoodsData> goods = UIHelper.ParseRewardGoodsList(str);
                for (int j = 0; j < goods.Count; j++)
                {
                    // A claimed row gets one tick per reward goods entry in its tick grid.
                    if (AwardState.ContainsKey(i) && AwardState[i] == "IsGeted" && tickGrid)
                    {
                        GameObject gou = null;
                        gou = NGUITools.AddChild(tickGrid.gameObject, m_Gou);
                        gou.SetActive(true);
                    }
                    GoodsIcon GoodsIcon_2 = GetGoodsIcon(goods[j]);

                    if (goodsGrid)
                    {
                        GoodsIcon_2.SetIconParent(goodsGrid.transform);
                    }
                    GoodsIcon_2.OnMouseButtonUp = delegate(GameObject s)
                    {
                        TMTools.ShowTip(GoodsIcon_2, TipTypes.GoodsText, AldaRix.GameFramework.Logic.GoodsOwnerTypes.SysGifts, GoodsIcon_2.goodsData);
                    };
                }
                // Rows with no entry fall back to NoActive. The IsActive and IsGeted cases do not
                // touch the button's enabled state, so those rows keep whatever the prefab sets.
                stremp = AwardState.ContainsKey(i) ? AwardState[i] : "NoActive";
                switch (stremp)
                {
                    // Code -1: the count and its caption turn red, and the button is shown
                    // disabled.
                    case "IsNull":
                        TiShi_Lab.color = new Color(1, 0, 0);
                        Shengyu_Lab.color = new Color(1, 0, 0);
                        BtnGet.gameObject.SetActive(true);
                        HongDian.gameObject.SetActive(false);
                        BtnGet.isEnabled = false;
                        break;
                    case "NoActive":
                        BtnGet.gameObject.SetActive(true);
                        HongDian.gameObject.SetActive(false);
                        BtnGet.isEnabled = false;
                        break;
                    case "IsActive":          
                        BtnGet.gameObject.SetActive(true);
                        HongDian.gameObject.SetActive(true);
                        // This indexer always finds the key, because ShengYuDic gets every
                        // position that AwardState gets. A claimable row with 0 left still shows
                        // its own red dot but does not count toward the tip.
                        if (ShengYuDic[i] > 0)
                        {
                            init_hongd = true;
                        }

                        break;
                    case "IsGeted":
                        claimedMark.SetActive(true);
                        HongDian.gameObject.SetActive(false);
                        break;
                }
                tempd.SetActive(true);
            }

            m_Award.Reposition();

            //激活道具显示动画
            StartCoroutine(ShoeItemTweenAnim(false), "KaiFuHuoDongChongJi.ShoeItemTweenAnim", false);
            //刷新红点提示
            ActivityTipManager.OnChangeItemCountValue(6001, (init_hongd == false) ? 0 : 1);
            
        }
        /// <summary>
        /// Same reveal as the boss window. Active rows collapse to zero height, then grow one at a
        /// time, 0.2 s apart, in string order of their names, so 10 comes before 2.
        /// </summary>
        private IEnumerator ShoeItemTweenAnim(bool frist = false)
        {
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
            for (int n = 0; n < strs.Count; n++)
            {
                if (m_Award.transform.FindChild(strs[n]).gameObject.activeSelf)
                {
                    yield return new WaitForSeconds(0.2f);
                    m_Award.transform.FindChild(strs[n]).GetComponent<TweenScale>().PlayForward();
                }
            }
        }

        /// <summary>
        /// Sends 33 with the config ID parsed from the button name. A name that is not numeric
        /// makes Convert.ToInt32 throw.
        /// </summary>
        private void GetAward_Click(GameObject obj)
        {
            GameInstance.Game.SpriteFetchNewZoneActivityAward(33, Convert.ToInt32(obj.name));
        }

        /// <summary>
        /// 分割字符串并返回分割后数组
        /// </summary>
        /// <returns></returns>
        private string[] GetStringSplit(char s, string myStr)
        {
            // Text that contains no s gives a one-element array holding the whole string.
            string[] str = myStr.Split(s);
            return str;
        }

        /// <summary>
        /// Marks the window full-screen and closes an open instance, so the prefab is loaded again.
        /// It then loads and shows the window.
        /// </summary>
        public override void Open()
        {
            m_bIsFullScreenUI = true;
            if (isOpen())
            {
                Close();
            }
            base.Open();
            m_nWindowAllColse = true;
            LoadUIByPath(UIConst.UI_KaiFuHuoDongChongJi);
            OpenForm();
        }
        public override void Close()
        {
            base.Close();
        }
        protected override void OnUILoadFinish(bool bSuccess)
        {
        }
        #region 更新UI数据
        internal void SetUIByCommd(NewZoneUpLevelData upLevelData)
        {
            if (upLevelData != null)
            {
                // Convert.ToDateTime throws on a string it cannot parse, and this happens before
                // either map is cleared, so the old rows remain.
                DateTime StartTime = Convert.ToDateTime(upLevelData.ActiveStartTime);
                DateTime EndTime = Convert.ToDateTime(upLevelData.ActiveEndTime);

                m_time.text = StartTime.ToString("yyyy.MM.dd HH:mm")
                            + "-" + EndTime.ToString("yyyy.MM.dd HH:mm");
                m_GetAwardTime.text = StartTime.ToString("yyyy.MM.dd HH:mm")
                            + "-" + EndTime.ToString("yyyy.MM.dd HH:mm");

                AwardState.Clear();
                ShengYuDic.Clear();
                if (upLevelData.Items != null)
                {
                    // Example: items with (GetAward, LeftNum) of (1, 3), (-1, 0), (2, 0) give
                    // AwardState {0: IsActive, 1: IsNull, 2: IsGeted} and ShengYuDic {0: 3, 1: 0,
                    // 2: 0}. A code outside -1..2 adds no state entry, so that row shows as
                    // NoActive, but its LeftNum is still stored.
                    for (int i = 0; i < upLevelData.Items.Count; i++)
                    {
                        ShengYuDic.Add(i, upLevelData.Items[i].LeftNum);
                        if (upLevelData.Items[i].GetAward == (-1))
                        {
                            AwardState.Add(i, "IsNull");

                        }
                        else if (upLevelData.Items[i].GetAward == 0)
                        {
                            AwardState.Add(i, "NoActive");

                        }
                        else if (upLevelData.Items[i].GetAward == 1)
                        {
                            AwardState.Add(i, "IsActive");

                        }
                        else if (upLevelData.Items[i].GetAward == 2)
                        {
                            AwardState.Add(i, "IsGeted");

                        }

                    }
                }
                // MainLogic runs only with non-null data. A null argument leaves the rows as they
                // were.
                MainLogic();
            }
        }
        private void SetParent(GameObject par, GameObject obj)
        {
            obj.transform.parent = par.transform;
            obj.transform.localScale = new Vector3(1, 1, 1);
        }
        #endregion
    }
}
