/*
 * Shows the New Year recharge ranking window. It is a scrolling list with one row per configured
 * rank, and each row has a rank badge, the ranked player's name, guild and amount, and its reward
 * icons; the player's own rank also gets a claim button or a done marker. Opening loads the
 * prefab, and InitializeComponent binds the controls and requests the activity info. The list is
 * built only when SetUIByCommd receives server data and a config dictionary, which it keeps in
 * fields for MainLogic. A claim click sends the row's config ID back through RequestGetNYInfo, and
 * the rows scale in one after another.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using AldaRix.UIEngine;
using Server.Data;
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;

namespace AldaRix.GameEngine
{
    public class XinChunChongZhiWang : SelroRel
    {
        /// <summary>
        /// Names of nodes in the loaded prefab that InitializeComponent and MainLogic look up; each
        /// must match the prefab's node name exactly.
        /// </summary>
        protected const string n_KaiFuPartBossKeXingItem = "KaiFuPartBossKeXingItem";
        protected const string n_panel = "panel";
        protected const string n_Award = "Award";
        protected const string n_GoodsIcon = "GoodsIcon";
        protected const string n_Gou = "Gou";
        protected const string n_chongZhiNum = "chongZhiNum";
        protected const string n_time = "time";
        protected const string n_GetAwardTime = "GetAwardTime";
        protected const string n_HongDian = "HongDian";
        protected const string n_BtnChongZhi = "BtnChongZhi";
        protected const string n_MinChongZhi = "MinChongZhi";

        /// <summary>
        /// Row template that MainLogic clones once per config entry.
        /// </summary>
        protected GameObject m_KaiFuPartBossKeXingItem;
        protected GameObject m_GoodsIcon;
        /// <summary>
        /// Checkmark template, cloned into a row's goodsGou grid once per reward item when that
        /// reward has been claimed.
        /// </summary>
        protected GameObject m_Gou;
        /// <summary>
        /// Red-dot object of whichever row MainLogic is building; it is reassigned per row, so
        /// after the loop it refers to the last row.
        /// </summary>
        protected GameObject M_HongDian;
        protected UIScrollView m_panel;
        protected UIGrid m_Award;
        protected UILabel m_chongZhiNum;
        protected UILabel m_time;
        protected UILabel m_GetAwardTime;
        protected TMButton m_BtnChongZhi;
        protected UILabel m_MinChongZhi;

        /// <summary>
        /// Latest ranking response, stored by SetUIByCommd; MainLogic reads hasChargeValue,
        /// curRank, awardValue and rankList from it.
        /// </summary>
        private ResNYActivityChargeKingData n_ServerData;
        /// <summary>
        /// Config entries keyed by int. MainLogic makes one row per entry in the dictionary's
        /// enumeration order, and that order, not the key, decides each row's rank. The field keeps
        /// its last value when a later SetUIByCommd call brings no config.
        /// </summary>
        private Dictionary<int, NewYearChargeKingActivityItem> newYearChargeKingDic;

        public override E_UIWindows_Type UIWinowsType()
        {
            return E_UIWindows_Type.E_UIWindow_XinChunChongZhiWang;
        }

        public override E_UIWindow_Level UIWindowLevel()
        {
            return E_UIWindow_Level.E_UIWindow_Level_NormalTop;
        }

        /// <summary>
        /// When bSuccess is false the window closes instead of binding controls. The
        /// MinChongZhiZuanShi system parameter is shown as an integer through SafeConvertToInt32.
        /// The final request only asks for the charge-king data; nothing in the list is drawn here.
        /// </summary>
        protected override void InitializeComponent(bool bSuccess)
        {
            if (bSuccess == false)
            {
                Close();
                return;
            }

            m_KaiFuPartBossKeXingItem = GetGameObject(n_KaiFuPartBossKeXingItem);
            m_GoodsIcon = GetGameObject(n_GoodsIcon);

            m_panel = GetUIScrollView(n_panel);
            m_Award = GetGrid(n_Award);
            m_chongZhiNum = GetLabel(n_chongZhiNum);
            m_time = GetLabel(n_time);
            m_GetAwardTime = GetLabel(n_GetAwardTime);
            m_Gou = GetGameObject(n_Gou);
            m_BtnChongZhi = GetTMButton(n_BtnChongZhi);
            m_BtnChongZhi.MouseLeftButtonUp = BtnChongZhi_Click;
            m_MinChongZhi = GetLabel(n_MinChongZhi);
            m_MinChongZhi.text = Global.SafeConvertToInt32(ConfigSystemParam.GetSystemParamByName("MinChongZhiZuanShi")).ToString();
            GameInstance.Game.RequestNYInfo((Int32)NY_ActivityType.NYAType_ChargeKingNY);
        }

        /// <summary>
        /// Rebuilds the whole list from n_ServerData and newYearChargeKingDic, so both must be set
        /// first, which SetUIByCommd checks. mingCi counts rows from 0, and row mingCi stands for
        /// rank mingCi + 1. It also indexes rankList, so the third config entry shows rankList[2].
        /// </summary>
        private void MainLogic()
        {
            m_Award.ClearListBox();
            GameObject itemPre = null;

            TMButton btnGet = null;
            GameObject nGet = null;
            UIGrid Grid = null;
            UILabel dhNum = null;
            UIGrid gouGrid = null;
            UISprite spite = null;
            UILabel mingciNum = null;
            string GoodsIDs = null;
            m_chongZhiNum.text = n_ServerData.hasChargeValue.ToString();
            bool FirstHongdian = false;
            var sdic = newYearChargeKingDic.GetEnumerator();
            int mingCi = 0;
            while (sdic.MoveNext())
            {
                itemPre = NGUITools.AddChild(m_Award.gameObject, m_KaiFuPartBossKeXingItem);
                // The row is named after its config ID, and ShoeItemTweenAnim sorts rows by these
                // names.
                itemPre.name = sdic.Current.Value.ID.ToString();
                M_HongDian = GetGameObject(n_HongDian, itemPre);
                {
                    var ele = sdic.Current;
                    GoodsIDs = ele.Value.GoodsID;
                    List<GoodsData> goodsList = UIHelper.ParseRewardGoodsList(GoodsIDs);
                    spite = GetSprite("MingCiSpite", itemPre);
                    mingciNum = GetLabel("MingCiNum", itemPre);
                    // Ranks 1 to 3 get their own badge sprite. From rank 4 on, a shared badge is
                    // used with the number written on it; for example, the fifth row (mingCi 4)
                    // shows badge 04 with the text "5".
                    spite.spriteName = GetMingCiSpite(mingCi + 1);
                    Grid = GetGrid("goods", itemPre);
                    gouGrid = GetGrid("goodsGou", itemPre);
                    if (mingCi > 2)
                    {
                        mingciNum.gameObject.SetActive(true);
                        mingciNum.text = (mingCi + 1).ToString();
                    }
                    else
                    {
                        mingciNum.gameObject.SetActive(false);
                    }
                    btnGet = GetTMButton("BtnGet", itemPre);
                    // The button's name carries the config ID, which GetAward_Click parses back
                    // into the int sent to the server.
                    btnGet.name = sdic.Current.Value.ID.ToString();
                    btnGet.MouseLeftButtonUp = delegate (GameObject gameObject)
                        {
                            GetAward_Click(gameObject);
                        };
                    nGet = GetGameObject("yiwancheng", itemPre);
                    // Only the row whose rank equals curRank shows a claim button or done marker;
                    // rows for other ranks hide both.
                    if (n_ServerData.curRank != mingCi + 1)
                    {
                        btnGet.gameObject.SetActive(false);
                        nGet.gameObject.SetActive(false);
                    }
                    else
                    {
                        // Value 0 leaves the button visible but disabled. Value 1 enables it and
                        // lights the row's red dot, which is also recorded in FirstHongdian. Value
                        // 2 swaps the button for the done marker, and any other value changes
                        // nothing.
                        switch (n_ServerData.awardValue)  //0不能领取  1可以领取  2已领取
                        {
                            case 0:
                                btnGet.gameObject.SetActive(true);
                                M_HongDian.SetActive(false);
                                btnGet.isEnabled = false;
                                nGet.SetActive(false);
                                break;
                            case 1:
                                btnGet.gameObject.SetActive(true);
                                M_HongDian.SetActive(true);
                                if (FirstHongdian == false)
                                {
                                    FirstHongdian = true;
                                }
                                btnGet.isEnabled = true;
                                nGet.SetActive(false);
                                break;
                            case 2:
                                btnGet.gameObject.SetActive(false);
                                M_HongDian.SetActive(false);
                                btnGet.isEnabled = false;
                                nGet.SetActive(true);
                                break;
                            default:
                                break;
                        }
                        // Checkmarks are added only for a claimed reward (awardValue 2): one per
                        // reward item goes into goodsGou at 0.8 scale, so three rewards give three
                        // marks. For other states the loop runs but adds nothing.
                        for (int i = 0; i < goodsList.Count; i++)
                        {
                            if (n_ServerData.awardValue == 2)
                            {
                                if (gouGrid)
                                {
                                    GameObject m_gou = null;
                                    m_gou = NGUITools.AddChild(gouGrid.gameObject, m_Gou);
                                    m_gou.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                                    m_gou.SetActive(true);
                                }
                            }
                        }
                    }

                    UILabel m_ChongZhiNumLable = GetLabel("ChongZhiNumLable", itemPre);
                    UILabel m_ZhanMengName = GetLabel("ZhanMengName", itemPre);
                    UILabel m_RoleName = GetLabel("RoleName", itemPre);
                    // rankList may be shorter than the config. Rows past its end show empty labels
                    // and a hidden guild block; for example, row 6 does this when only 5 players
                    // are ranked.
                    if (n_ServerData.rankList.Count > mingCi)
                    {
                        m_ZhanMengName.text = n_ServerData.rankList[mingCi].bhName;
                        m_ChongZhiNumLable.text = n_ServerData.rankList[mingCi].totalNumber.ToString();
                        m_RoleName.text = n_ServerData.rankList[mingCi].roleName.ToString();

                        // The guild label's parent is hidden when the ranked player has no guild
                        // name.
                        if (string.IsNullOrEmpty(n_ServerData.rankList[mingCi].bhName))
                        {
                            m_ZhanMengName.transform.parent.gameObject.SetActive(false);
                        }
                        else
                        {
                            m_ZhanMengName.transform.parent.gameObject.SetActive(true);
                        }
                    }
                    else
                    {
                        m_ZhanMengName.text = string.Empty;
                        m_ChongZhiNumLable.text = string.Empty;
                        m_RoleName.text = string.Empty;
                        m_ZhanMengName.transform.parent.gameObject.SetActive(false);
                    }


                    // Each reward item gets its own icon in the goods grid at 0.8 scale, and
                    // clicking it opens a goods tip for that item's data.
                    for (int i = 0; i < goodsList.Count; i++)
                    {
                        GoodsIcon item = GetGoodsIcon(goodsList[i]);
                        item.OnMouseButtonUp = delegate (GameObject obj)
                            {
                                TMTools.ShowTip(item, TipTypes.GoodsText,
                                GoodsOwnerTypes.SysGifts, item.goodsData, true);
                            };
                        if (Grid)
                        {
                            item.SetIconParent(Grid.transform);
                            item.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                        }
                    }
                    itemPre.SetActive(true);

                    mingCi++;
                }
               
            }
            // Reposition lays out the new rows before the animation collapses them and scales them
            // back in.
            m_Award.Reposition();
            StartCoroutine(ShoeItemTweenAnim(), "XinChunChongZhiWang.ShoeItemTweenAnim");
            // Passes 1 to the tip manager under this id if any row showed a claimable reward, and
            // 0 otherwise.
            ActivityTipManager.OnChangeItemCountValue(22055,
                FirstHongdian == false ?0: 1);
        }

        /// <summary>
        /// Collapses every active row to zero height, then plays each row's TweenScale forward 0.2
        /// seconds apart. Names are sorted as strings, so a row named "10" plays before one named
        /// "2". Every active row must carry a TweenScale component.
        /// </summary>
        IEnumerator ShoeItemTweenAnim(bool frist = false)
        {
            List<string> strs = new List<string>();
            for (int i = 0; i < m_Award.transform.childCount; i++)
            {
                if (m_Award.transform.GetChild(i).gameObject.activeSelf)
                {
                    strs.Add(m_Award.transform.GetChild(i).name);
                    m_Award.transform.GetChild(i).localScale = new Vector3(1.0f, 0.0f, 1.0f);
                }
            }
            strs.Sort();

            for (int i = 0; i < strs.Count; i++)
            {
                if (m_Award.transform.FindChild(strs[i]).gameObject.activeSelf)
                {
                    yield return new WaitForSeconds(0.2f);
                    m_Award.transform.FindChild(strs[i]).GetComponent<TweenScale>().PlayForward();
                }
            }
        }

        /// <summary>
        /// Opens the recharge window.
        /// </summary>
        private void BtnChongZhi_Click(GameObject obj)
        {
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_ChongZhi, true);
        }

        /// <summary>
        /// obj is the claim button whose name MainLogic set to the config ID; Convert.ToInt32
        /// throws if that name is not numeric.
        /// </summary>
        private void GetAward_Click(GameObject obj)
        {
            GameInstance.Game.RequestGetNYInfo((Int32)NY_ActivityType.NYAType_ChargeKingNY, Convert.ToInt32(obj.name));
        }

        /// <summary>
        /// An already open instance is closed first. m_bIsFullScreenUI is set before base.Open and
        /// m_nWindowAllColse after it, and then the UI_XinChunChongZhiWang prefab is loaded and the
        /// form shown.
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
            LoadUIByPath(UIConst.UI_XinChunChongZhiWang);
            OpenForm();
        }

        public override void Close()
        {

            base.Close();
        }

        protected override void OnUILoadFinish(bool bSuccess)
        {

        }

        /// <summary>
        /// Shows the activity period only when both dates are present, formatted with the localized
        /// pattern and followed by a localized suffix; DateTime.Parse throws if either string
        /// cannot be parsed. Null ServerData leaves the list untouched. A null config keeps the
        /// dictionary from an earlier call, and MainLogic runs only once some dictionary exists.
        /// </summary>
        internal void SetUIByCommd(ResNYActivityChargeKingData ServerData, NewYearChargeKingActivityCfg m_data)
        {
            NewYearOpenTime nyOpen = Global.Data.GetOpenTime((Int32)NY_ActivityType.NYAType_ChargeKingNY);
            if (nyOpen != null && !string.IsNullOrEmpty(nyOpen.fromDate)&& !string.IsNullOrEmpty(nyOpen.toDate))
            {
                DateTime fromTime = DateTime.Parse(nyOpen.fromDate);
                DateTime toTime = DateTime.Parse(nyOpen.toDate);
                m_time.text = fromTime.ToString(Localization.Get("STR_NIANYUERISHI385")) + "-" + toTime.ToString(Localization.Get("STR_NIANYUERISHI385")) + Localization.Get("STR_HUODONGJIESHUHOULIANG335");

            }

            if (ServerData != null)
            {
                this.n_ServerData = ServerData;
                if (m_data != null && m_data.CfgDic != null)
                {
                    newYearChargeKingDic = m_data.CfgDic;
                }
                if (newYearChargeKingDic != null)
                {
                    MainLogic();
                }
            }
        }

        /// <summary>
        /// Reparents obj under par and resets its local scale to 1.
        /// </summary>
        void SetParent(GameObject par, GameObject obj)
        {
            obj.transform.parent = par.transform;
            obj.transform.localScale = new Vector3(1f, 1f, 1f);
        }

        /// <summary>
        /// Maps a 1-based rank to its badge sprite; any rank above 3, and also 0 or a negative,
        /// gets badge 04.
        /// </summary>
        string GetMingCiSpite(int n)
        {
            switch (n)
            {
                case 1:
                    return "PaiHang_MingCi_01";
                case 2:
                    return "PaiHang_MingCi_02";
                case 3:
                    return "PaiHang_MingCi_03";
                default:
                    return "PaiHang_MingCi_04";
            }
        }
    }
}
