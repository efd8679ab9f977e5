/*
 * Shows the faction ranking of the tower in a window derived from SelroRel. Open closes an open
 * instance first and then loads the prefab. Once loaded, OnUILoadFinish binds the widgets and
 * InitializeComponent requests rank data for the current role. SetRankInfo, called with the rank
 * list, fits the number of row objects to the data, fills each row, and finds the player's own
 * faction row for the summary labels.
 */
using System.Collections.Generic;
using UnityEngine;

using Client;

using Server.Data;
using AldaRix.UIEngine;
using AldaRix.GameFramework.Logic;
using Mellalia.Contract.Data;
using AldaRix.GameEngine.Logic;

namespace UI_FastSingle_BaBieTa
{
    /// <summary>
    /// 爬塔排行界面
    /// </summary>
    public class BaBieTaRankUILogic : SelroRel
    {
        /// <summary>
        /// Window-level child names that InitRankUI looks up.
        /// </summary>
        protected const string n_btnClose = "btnClose";
        protected const string n_QJBG = "QJBG";
        protected const string n_MiaoShu = "MiaoShu";

        protected const string n_MyRankLb = "MyRankLb";
        protected const string n_MyMultiKillLb = "MyMultiKillLb";

        protected const string n_RewardLb = "RewardLb";
        protected const string n_Mask = "Mask";
        protected const string n_NoRank = "NoRank";
        protected const string n_NotInRank = "NotInRank";
        protected const string n_NotInRank2 = "NotInRank2";
        protected const string n_HaveRank = "HaveRank";
        protected const string n_RankItem = "RankItem";
        protected const string n_listBox = "listBox";
        protected const string n_RewardNetImg = "RewardNetImg";

        protected TMButton m_btnClose;
        protected UISprite m_QJBG;
        protected UILabel m_MiaoShu;

        protected UILabel m_MyRankLb;
        protected UILabel m_MyMultiKillLb;
        protected UILabel m_RewardLb;
        protected UITexture m_Mask;
        protected GameObject m_NotInRank;
        protected GameObject m_NotInRank2;
        protected GameObject m_NoRank;
        protected GameObject m_HaveRank;
        protected GameObject m_RankItem;
        protected UIGrid m_listBox;
        protected ShowNetImage m_RewardNetImg;

        private const int REWARD_TITLE_ID = 2004003;
        private void OnbtnCloseClick(GameObject go)
        {
            Close();
        }

        /// <summary>
        /// Binds the widgets and the close handler. The description text is the localized prefix
        /// with the BaBieTaMinLayer system parameter appended directly after it.
        /// </summary>
        private void InitRankUI()
        {
            m_btnClose = GetTMButton(n_btnClose);
            m_QJBG = GetSprite(n_QJBG);
            m_MiaoShu = GetLabel(n_MiaoShu);
            m_MyRankLb = GetLabel(n_MyRankLb);
            m_MyMultiKillLb = GetLabel(n_MyMultiKillLb);
            m_RewardLb = GetLabel(n_RewardLb);
            m_Mask = GetUITexture(n_Mask);
            m_NotInRank = GetGameObject(n_NotInRank);
            m_NotInRank2 = GetGameObject(n_NotInRank2);
            m_NoRank = GetGameObject(n_NoRank);
            m_HaveRank = GetGameObject(n_HaveRank);
            m_RankItem = GetGameObject(n_RankItem);
            m_listBox = GetGrid(n_listBox);
            
            m_RewardNetImg = GetNetImage(n_RewardNetImg);

            m_btnClose.MouseLeftButtonUp = OnbtnCloseClick;
            m_MiaoShu.text = Localization.Get("STR_SHANGBANGZUIDITONGGUAN354") + ConfigSystemParam.GetSystemParamIntNumByName("BaBieTaMinLayer");
        }

        #region componentName
        /// <summary>
        /// Names looked up inside each cloned rank row rather than from the window root.
        /// </summary>
        protected const string n_rankicon = "rankicon";
        protected const string n_ranknum = "ranknum";
        protected const string n_serverNameLb = "serverNameLb";
        protected const string n_zmNameLb = "zmNameLb";
        protected const string n_passLayerLb = "passLayerLb";
        protected const string n_passTimeLb = "passTimeLb";
        protected const string n_texBak = "texBak";
        #endregion

        protected UISprite m_rankicon;
        protected UILabel m_ranknum;
        protected UILabel m_serverNameLb;
        protected UILabel m_zmNameLb;
        protected UILabel m_passLayerLb;
        protected UILabel m_passTimeLb;
        protected GameObject m_texBak;

        /// <summary>
        /// Does nothing while the window is closed. Otherwise the number of rows is fitted to the
        /// data: missing rows are cloned from m_RankItem and surplus rows are hidden. E.g. 10
        /// existing rows and 7 entries hide rows 7 to 9, while 12 entries add 2 clones.
        /// </summary>
        public void SetRankInfo(List<BabelTowerRankItemData> rankData)
        {
            if (!this.isOpen())
                return;
            int curRank = 0;//当前玩家排名
            BabelTowerRankItemData curData = null;          
            bool haveRank = (rankData != null && rankData.Count > 0);

            if (haveRank)
            {
                m_NoRank.SetActive(false);
                m_HaveRank.SetActive(true);
                int dataNum = rankData.Count;    //排行榜数量
                int itemNum = m_listBox.GetChildList().Count;   //预设中已有的item数量
                int addNum = dataNum - itemNum;
                if (addNum > 0)     //预设中的item数量小于排行榜数量,生成新item填充
                {
                    //Add Items
                    for (int i = 0; i < addNum; i++)
                    {
                        GameObject curItem = NGUITools.AddChild(m_listBox.gameObject, m_RankItem);
                    }
                }
                else   //预设中的item数量大于等于排行榜数量
                {
                    //Clear Items
                    for (int i = dataNum; i < itemNum; i++)
                    {
                        Transform cur = m_listBox.GetChild(i);
                        if ((bool)cur)
                        {
                            cur.gameObject.SetActive(false);
                        }
                    }
                }

                m_listBox.Reposition();

                //Set Items
                for(int i=0; i < rankData.Count;i++)
                {
                    if(rankData[i] == null) continue;
                    // The player's entry is the one whose BHID equals the role's Faction; if
                    // several match, the last match wins.
                    if (rankData[i].BHID == Global.Data.roleData.Faction)
                    {
                        curRank = i + 1;
                        curData = rankData[i];
                    }
                    GameObject curItem = m_listBox.GetChild(i).gameObject;
                    curItem.SetActive(true);
                    UISprite rankicon = GetSprite(n_rankicon,curItem);
                    UILabel ranknum = GetLabel(n_ranknum,curItem);
                    UILabel serverNameLb = GetLabel(n_serverNameLb,curItem);
                    UILabel zmNameLb = GetLabel(n_zmNameLb,curItem);
                    UILabel passLayerLb = GetLabel(n_passLayerLb,curItem);
                    UILabel passTimeLb = GetLabel(n_passTimeLb, curItem);
                    GameObject texBak = GetGameObject(n_texBak, curItem);

                    BabelTowerRankItemData itemData = rankData[i];
                    int rank = i + 1;
                    // Ranks 1 to 3 use the PaiMing sprites and later ranks use the number label.
                    // texBak shows on even ranks, which alternates the row backgrounds.
                    if (rank < 4)
                    {
                        ranknum.gameObject.SetActive(false);
                        rankicon.gameObject.SetActive(true);
                        rankicon.spriteName = "PaiMing_0" + rank;
                        rankicon.MakePixelPerfect();                     
                    }
                    else
                    {
                        rankicon.gameObject.SetActive(false);
                        ranknum.gameObject.SetActive(true);
                        ranknum.text = rank + "";
                    }
                    texBak.SetActive(rank % 2 == 0);
                    zmNameLb.text = itemData.BHName;
                    passTimeLb.text = UIHelper.FormatSecs3(itemData.PassTime, "-");
                    passLayerLb.text = itemData.PassLayer + "";
                    // The server name is written only when both the server data and the server
                    // entry exist; otherwise the label keeps its earlier text.
                    if (Global.Data.ServerData != null)
                    {
                        var serverData = Global.Data.ServerData.GetServerInfo(itemData.ServerID);
                        if (serverData != null)
                        {
                            serverNameLb.text = serverData.strServerName;
                        }

                    }                   
                }

                // curRank and curData are set together, so both summary sections show or hide the
                // not-ranked hints together.
                if (curRank > 0)
                {
                    m_NotInRank.SetActive(false);
                    m_MyRankLb.text = curRank.ToString();
                }
                else
                {
                    m_NotInRank.SetActive(true);
                    m_MyRankLb.text = string.Empty;
                }

                if (curData != null)
                {
                    // Shows the passed layer and the formatted pass time of the player's faction.
                    m_MyMultiKillLb.text = string.Format(Localization.Get("STR_CENG355"), curData.PassLayer, UIHelper.FormatSecs3(curData.PassTime, "-"));
                    m_NotInRank2.SetActive(false);
                }
                else
                {
                    m_NotInRank2.SetActive(true);
                }
            }
            else
            {
                //设置没有数据
                m_NoRank.SetActive(true);
                m_HaveRank.SetActive(false);
            }
        }

        public override E_UIWindows_Type UIWinowsType()
        {
            return E_UIWindows_Type.E_UIWindows_BaBieTaRank;
        }

        public override E_UIWindow_Level UIWindowLevel()
        {
            return E_UIWindow_Level.E_UIWindow_Level_NormalTop;
        }

        /// <summary>
        /// An already open window is closed first, so every Open reloads the prefab.
        /// </summary>
        public override void Open()
        {
            if (isOpen())
            {
                Close();
            }
            base.Open();

            LoadUIByPath(UIConst.UI_BABIETA_RANK_PATH);
            this.OpenForm();
        }

        /// <summary>
        /// Stops coroutines running on the panel before the base close.
        /// </summary>
        public override void Close()
        {
            if (this.aTmUIPanel != null)
            {
                this.aTmUIPanel.StopAllCoroutines();
            }
            base.Close();
        }

        /// <summary>
        /// A failed load closes the window; a successful one requests the rank data for the current
        /// role.
        /// </summary>
        protected override void InitializeComponent(bool bSuccess)
        {
            if (!bSuccess)
            {
                Close();
                return;
            }
            BaBieTaDataManager.RequestRankUIData(Global.Data.RoleID);
        }
        /// <summary>
        /// Binds the widgets whatever bSuccess is.
        /// </summary>
        protected override void OnUILoadFinish(bool bSuccess)
        {
            this.InitRankUI();
        }
    }
}
