/*
 * Builds an award list window from the MuBossVO config table. Each table row becomes a cloned item
 * that shows its MinBoss value, its reward goods and a claim button. Data enters only through
 * SetUIByCommd. It formats the event period, stores KillBossNum and turns each server item's
 * GetAward code into a state string in AwardState, keyed by position. It then calls MainLogic,
 * which rebuilds every row from that state, starts the staggered row animation and reports whether
 * any row can be claimed. A click on a claim button sends the row's config ID back through
 * GetAward_Click.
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
    public class KaiFuHuoDongBOSS : SelroRel
    {
        /// <summary>
        /// These are the names of child objects in the loaded prefab that InitializeComponent looks
        /// up. Each one must match a child name exactly.
        /// </summary>
        protected const string n_KaiFuPartBossKeXingItem = "KaiFuPartBossKeXingItem";
        protected const string n_panel = "panel";
        protected const string n_Award = "Award";
        protected const string n_GoodsIcon = "GoodsIcon";
        protected const string n_Gou = "Gou";
        protected const string n_jishaNum = "jishaNum";
        protected const string n_time = "time";
        protected const string n_GetAwardTime = "GetAwardTime";
        protected const string n_HongDian = "HongDian";


        protected GameObject m_KaiFuPartBossKeXingItem;
        protected GameObject m_GoodsIcon;
        protected GameObject m_Gou;
        /// <summary>
        /// MainLogic reassigns this for every row. After a rebuild it holds only the last row's
        /// red-dot object.
        /// </summary>
        protected GameObject M_HongDian;
        protected UIScrollView m_panel;
        protected UIGrid m_Award;
        protected UILabel m_jishaNum;
        protected UILabel m_time;
        protected UILabel m_GetAwardTime;

        /// <summary>
        /// SetUIByCommd sets this from KillBossNum and MainLogic shows it. Before the first update
        /// it shows 0.
        /// </summary>
        private int jishaCount=0;
        /// <summary>
        /// Maps a row position to NoActive, IsActive or IsGeted. It is cleared and refilled on each
        /// SetUIByCommd call.
        /// </summary>
        private Dictionary<int, string> AwardState = new Dictionary<int, string>();
        public override E_UIWindows_Type UIWinowsType()
        {
            return E_UIWindows_Type.E_UIWindow_KaiFuHuoDongBoss;
        }
        public override E_UIWindow_Level UIWindowLevel()
        {
            return E_UIWindow_Level.E_UIWindow_Level_NormalTop;
        }

        /// <summary>
        /// This runs with the load result, and on failure the window closes without sending
        /// anything. On success it binds the widgets and sends the list query. The rows appear only
        /// once SetUIByCommd is called, because that is the only caller of MainLogic.
        /// </summary>
        protected override void InitializeComponent(bool bSuccess)
        {

            if (!bSuccess)
            {
                this.Close();
                return;
            }
            m_KaiFuPartBossKeXingItem = GetGameObject(n_KaiFuPartBossKeXingItem);
            m_GoodsIcon = GetGameObject(n_GoodsIcon);
            m_panel = GetUIScrollView(n_panel);
            m_Award = GetGrid(n_Award);
            m_jishaNum = GetLabel(n_jishaNum);
            m_time = GetLabel(n_time);
            m_GetAwardTime = GetLabel(n_GetAwardTime);
            m_Gou = GetGameObject(n_Gou);

            //界面查询
            GameInstance.Game.SpriteQueryNewZoneBossKing();

        }
        /// <summary>
        /// 主逻辑
        /// </summary>
        private void MainLogic()
        {
            m_Award.ClearListBox();

            GameObject tempd = null;
            TMButton BtnGet;
            GameObject doneMark;
            UIGrid goodsGrid;
            UILabel minlevel;
            UIGrid tickGrid;
            string str = null;
            string stremp = null;

            //击杀次数
            m_jishaNum.text = jishaCount.ToString();

            // This becomes true as soon as any row is in IsActive. It decides whether 0 or 1 is
            // passed to the red-dot tip at the end.
            bool init_hongd = false;
            ListView<MuBossVO> allData = MuBossVO.GetAllData();

            for (int i = 0; i < allData.Count; i++)
            {

                // Each row is a clone of the item template, named after its config ID.
                // ShoeItemTweenAnim sorts rows by this name.
                tempd = NGUITools.AddChild(m_Award.gameObject, m_KaiFuPartBossKeXingItem);
                tempd.name = allData[i].ID.ToString();
                //领取按钮
                 BtnGet = GetTMButton("BtnGet", tempd);
                 M_HongDian = GetGameObject(n_HongDian, tempd);

                // The button is also named with the ID, because GetAward_Click receives only the
                // button object and parses the ID from its name.
                BtnGet.name = allData[i].ID.ToString();
                BtnGet.MouseLeftButtonUp = delegate(GameObject s)
                {
                    GetAward_Click(s);
                };


                doneMark = GetGameObject("yiwancheng", tempd);


                minlevel = GetLabel("LevelLable", tempd);
                minlevel.text = allData[i].MinBoss.ToString();
                str = allData[i].GoodsOne;


                goodsGrid = GetGrid("goods", tempd);
                tickGrid = GetGrid("goodsGou", tempd);

                List<GoodsData> goods = UIHelper.ParseRewardGoodsList(str);
                for (int j = 0; j < goods.Count; j++)
                {
                    // AwardState is keyed by the position in the server's Items list, and it is
                    // read here by the position in the config table. The two lists must be in the
                    // same order; a row with no entry is shown as not reached.
                    if (AwardState.ContainsKey(i) && AwardState[i] == "IsGeted" && tickGrid)
                    {
                        GameObject gou = null;
                        // One tick is added per reward goods entry. A claimed row with three goods
                        // gets three ticks in its tick grid.
                        gou = NGUITools.AddChild(tickGrid.gameObject, m_Gou);
                        gou.SetActive(true);
                    }
                    GoodsIcon GoodsIcon_2 = GetGoodsIcon(goods[j]);

                    // Each closure captures its own GoodsIcon_2, so a click shows the tip for that
                    // icon's goods only.
                    GoodsIcon_2.OnMouseButtonUp = delegate(GameObject s)
                    {
                        TMTools.ShowTip(GoodsIcon_2, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, GoodsIcon_2.goodsData);
                    };
                    if (goodsGrid)
                    {
                        GoodsIcon_2.SetIconParent(goodsGrid.transform);
                    }
                }
                // A row with no AwardState entry falls back to NoActive, which shows the button
                // disabled with no red dot.
                stremp = AwardState.ContainsKey(i) ? AwardState[i] : "NoActive";
                switch (stremp)
                {
                    case "NoActive":
                        BtnGet.gameObject.SetActive(true);
                        M_HongDian.SetActive(false);
                        BtnGet.isEnabled = false;
                        doneMark.SetActive(false);
                        break;
                    case "IsActive":
                        BtnGet.gameObject.SetActive(true);
                        M_HongDian.SetActive(true);          
                        if (!init_hongd)
                        {          
                            init_hongd = true;
                        }
                        BtnGet.isEnabled = true;
                        doneMark.SetActive(false);
                        break;
                    // Claimed rows hide the button entirely and show the done mark in its place.
                    case "IsGeted":

                        BtnGet.gameObject.SetActive(false);
                        M_HongDian.SetActive(false);
                        BtnGet.isEnabled = false;
                        doneMark.SetActive(true);
                        break;
                }
                tempd.SetActive(true);
            }

            // The grid is repositioned only after all rows exist. Then the reveal animation
            // starts, and key 6002 gets 1 if any row was claimable, else 0.
            m_Award.Reposition();

            //激活道具显示动画
            StartCoroutine(ShoeItemTweenAnim(false), "KaiFuHuoDongBOSS.ShoeItemTweenAnim", false);
            //刷新红点提示
            
            ActivityTipManager.OnChangeItemCountValue(6002, (init_hongd == false) ? 0 : 1);
        }
        /// <summary>
        /// Collapses every active row to zero height, then grows the rows one by one, 0.2 s apart,
        /// in order of their names. Names are sorted as strings, so IDs 1, 2 and 10 animate as 1,
        /// 10, 2. Rows that were inactive at the start are never touched.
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
                // FindChild returns the first child with that name, so each row needs a distinct
                // config ID for every row to animate.
                if (m_Award.transform.FindChild(strs[n]).gameObject.activeSelf)
                {
                    yield return new WaitForSeconds(0.2f);
                    m_Award.transform.FindChild(strs[n]).GetComponent<TweenScale>().PlayForward();
                }
            }
        }

        /// <summary>
        /// Sends 36 with the row's config ID, parsed from the button name. Convert.ToInt32 throws
        /// if the name is not numeric.
        /// </summary>
        private void GetAward_Click(GameObject obj)
        {
            GameInstance.Game.SpriteFetchNewZoneActivityAward(36, Convert.ToInt32(obj.name));
        }    
        /// <summary>
        /// An open instance is closed first, so each Open loads the prefab again and
        /// InitializeComponent rebinds the fields.
        /// </summary>
        public override void Open()
        {
            if (isOpen())
            {
                Close();
            }
            m_bIsFullScreenUI = true;
            base.Open();
            m_nWindowAllColse = true;
            LoadUIByPath(UIConst.UI_KaiFuHuoDongBOSS);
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
        /// <summary>
        /// The state codes are 0 = not reached, 1 = can claim and 2 = claimed. Any other code adds
        /// no entry, so MainLogic shows that row as not reached.
        /// </summary>
        internal void SetUIByCommd(NewZoneUpLevelData upLevelData)
        {
            if (upLevelData != null)
            {
                // Both strings go through Convert.ToDateTime. A string that does not parse throws
                // before AwardState is cleared, so the previous rows stay on screen.
                DateTime StartTime = Convert.ToDateTime(upLevelData.ActiveStartTime);
                DateTime EndTime = Convert.ToDateTime(upLevelData.ActiveEndTime);

                // Both labels get the same text: two yyyy.MM.dd HH:mm values joined by a hyphen.
                m_time.text = StartTime.ToString("yyyy.MM.dd HH:mm")
                            + "-" + EndTime.ToString("yyyy.MM.dd HH:mm");
                m_GetAwardTime.text = StartTime.ToString("yyyy.MM.dd HH:mm")
                            + "-" + EndTime.ToString("yyyy.MM.dd HH:mm");

                AwardState.Clear();

                jishaCount = upLevelData.KillBossNum;
                if (upLevelData.Items != null)
                {
                    // Example: codes 1, 2, 0 give {0: IsActive, 1: IsGeted, 2: NoActive}. A code
                    // of 3 adds nothing for that position.
                    for (int i = 0; i < upLevelData.Items.Count; i++)
                    {
                        if (upLevelData.Items[i].GetAward == 0)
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
                // The whole list is rebuilt on every update. A null argument skips all of this,
                // and the current rows remain.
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
