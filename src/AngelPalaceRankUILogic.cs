/*
 * Shows a small, non-full-screen ranking window. Open loads the layout, and InitializeComponent
 * then binds the widgets, wires the close button, requests rank data with SendRequestMoNengRank
 * and gives BgTexture a blurred background if it has none. ShowRankData fills the player's own
 * rank labels and clones the RankItem template under the grid once for each non-null list entry.
 * Close returns that background RenderTexture to UIManage and clears the reference, so each open
 * gets a new background from InitializeComponent.
 */
using UnityEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using Server.Data;
using AldaRix.UIEngine;

public class AngelPalaceRankUILogic : SelroRel
{
    #region Fields
    protected const string n_CloseBtn = "CloseBtn";
    protected const string n_MyRankLabel = "MyRankLabel";
    protected const string n_MyHurtNumLabel = "MyHurtNumLabel";
    protected const string n_RankItem = "RankItem";
    protected const string n_RankScrollView = "RankScrollView";
    protected const string n_Grid = "Grid";
    protected const string n_MyRankLabel1 = "MyRankLabel1";
    protected const string n_BgTexture = "BgTexture";
    protected const string n_NoDataObj = "NoDataObj";
    //玩家信息面板
    protected const string n_Bg = "Bg";
    /// <summary>
    /// These names are looked up inside each cloned RankItem, not in the window root; ShowRankData
    /// passes the clone as the search root.
    /// </summary>
    protected const string n_MingCiSpr = "MingCiSpr";
    protected const string n_RankLabel = "RankLabel";
    protected const string n_PlayerName = "PlayerName";
    protected const string n_HurtNumLabel = "HurtNumLabel";
    protected const string n_HurtBaiFenBiLabel = "HurtBaiFenBiLabel";
    protected const string n_OccSpr = "OccSpr";

    protected UISprite m_CloseBtn;
    protected UILabel m_MyRankLabel;
    protected UILabel m_MyHurtNumLabel;
    protected GameObject m_RankItem;
    protected UIScrollView m_RankScrollView;
    protected UIGrid m_Grid;
    protected UILabel m_MyRankLabel1;
    protected UITexture m_BgTexture;
    protected GameObject m_NoDataObj;
    #endregion

    #region Implementation of SelroRel
    public override AldaRix.UIEngine.E_UIWindows_Type UIWinowsType()
    {
        return AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_AngelPalaceRankUI;
    }

    public override AldaRix.UIEngine.E_UIWindow_Level UIWindowLevel()
    {
        return AldaRix.UIEngine.E_UIWindow_Level.E_UIWindow_Level_NormalTop;
    }

    public override void Open()
    {
        m_bIsFullScreenUI = false;
        // Calling Open on an already open window runs Close first, so the blurred background is
        // released before the layout loads again.
        if (isOpen())
        {
            Close();
        }
        base.Open();
        LoadUIByPath(UIConst.UI_AngelPalaceRank_PATH);
        OpenForm();
    }

    public override void Close()
    {
        if (m_BgTexture != null)
        {
            // The texture came from GetBlurUIBackground in InitializeComponent. It is returned
            // here and the field is set to null, so the null check in InitializeComponent assigns
            // a new one on the next open.
            UIManage.GetInstance().ReleaseBlurSceneBackground(m_BgTexture.mainTexture as RenderTexture, false);
            m_BgTexture.mainTexture = null;
        }
        base.Close();
    }

    /// <summary>
    /// If the layout failed to load, the window closes itself and nothing is bound.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        if (!bSuccess)
        {
            Close();
            return;
        }
        m_CloseBtn = GetSprite(n_CloseBtn);
        m_MyRankLabel = GetLabel(n_MyRankLabel);
        m_MyHurtNumLabel = GetLabel(n_MyHurtNumLabel);
        m_RankItem = GetGameObject(n_RankItem);
        m_RankScrollView = GetUIScrollView(n_RankScrollView);
        m_Grid = GetGrid(n_Grid);
        m_MyRankLabel1 = GetLabel(n_MyRankLabel1);
        m_BgTexture = GetUITexture(n_BgTexture);
        m_NoDataObj = GetGameObject(n_NoDataObj);

        UIEventListener.Get(m_CloseBtn.gameObject).onClick = delegate(GameObject s)
        {
            Close();
        };
        GameInstance.Game.SendRequestMoNengRank();
        if (m_BgTexture != null && m_BgTexture.mainTexture == null)
        {
            m_BgTexture.mainTexture = UIManage.GetInstance().GetBlurUIBackground();
        }
    }

    /// <summary>
    /// Nothing to do here; the rows are filled only when ShowRankData is called.
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess)
    {

    }

    #endregion

    #region Method

    /// <summary>
    /// A null data does nothing. A null self rank leaves the own labels unchanged. A null or empty
    /// rank list shows the no-data object.
    /// </summary>
    public void ShowRankData(AngelTempleLastRankInfo data)
    {
        if (data != null)
        {
            if (data.m_SelfRank != null)
            {
                // A rank of 0 or below counts as off the board. The number label is cleared and
                // MyRankLabel1 shows the localized text instead. For example, rank 5 shows "5" and
                // clears MyRankLabel1.
                if (data.m_SelfRank.m_Rank > 0)
                {
                    m_MyRankLabel.text = data.m_SelfRank.m_Rank.ToString();
                    m_MyRankLabel1.text = string.Empty;
                }
                else
                {
                    m_MyRankLabel.text = string.Empty;
                    m_MyRankLabel1.text = Localization.Get("STR_RANK_WEISHANGBANG");
                }
                m_MyHurtNumLabel.text = data.m_SelfRank.m_DamageValue.ToString();
            }
            if (data.m_RankList != null)
            {
                if (data.m_RankList.Count > 0)
                {
                    m_NoDataObj.SetActive(false);
                }
                else
                {
                    m_NoDataObj.SetActive(true);
                }

                for (int i = 0; i < data.m_RankList.Count; i++)
                {
                    if (data.m_RankList[i] != null)
                    {
                        // AddChild clones the RankItem template as a child of the grid object, so
                        // the row is laid out by the Reposition call after the loop.
                        GameObject item = NGUITools.AddChild(m_Grid.gameObject, m_RankItem);
                        item.SetActive(true);
                        // The row is named after its rank, zero-padded to three digits: rank 7
                        // gives "007", rank 123 gives "123", and ranks above 999 keep all their
                        // digits.
                        item.name = string.Format("{0:000}", data.m_RankList[i].m_Rank);
                        UISprite rankSpr = GetSprite(n_MingCiSpr, item);
                        UISprite bgSpr = GetSprite(n_Bg, item);
                        UILabel rankLabel = GetLabel(n_RankLabel, item);

                        // The background stripe alternates by list position, not by rank. Indices
                        // 0, 2 and 4 show Bg, and odd indices hide it.
                        if (i % 2 == 0)
                        {
                            bgSpr.gameObject.SetActive(true);
                        }
                        else
                        {
                            bgSpr.gameObject.SetActive(false);
                        }
                        // Ranks 1 to 3 get a medal sprite and an empty number label. Any other
                        // rank clears the sprite and prints the number instead.
                        if (data.m_RankList[i].m_Rank == 1)
                        {
                            rankSpr.spriteName = "PaiMing_01";
                            rankLabel.text = string.Empty;
                        }
                        else if (data.m_RankList[i].m_Rank == 2)
                        {
                            rankSpr.spriteName = "PaiMing_02";
                            rankLabel.text = string.Empty;
                        }
                        else if (data.m_RankList[i].m_Rank == 3)
                        {
                            rankSpr.spriteName = "PaiMing_03";
                            rankLabel.text = string.Empty;
                        }
                        else
                        {
                            rankSpr.spriteName = string.Empty;
                            rankLabel.text = data.m_RankList[i].m_Rank.ToString();
                        }

                        ShowNetImage occ = GetNetImage(n_OccSpr, item);
                        if (occ != null)
                        {
                            // The occupation and the change-life count together pick the title
                            // image through TouXianUILogic.GetZhiYeTitleTextureName.
                            occ.ShowImage(TouXianUILogic.GetZhiYeTitleTextureName(data.m_RankList[i].m_Occupation, data.m_RankList[i].m_ChangeLifeCount));
                        }

                        UILabel playerName = GetLabel(n_PlayerName, item);
                        if (playerName != null)
                        {
                            playerName.text = data.m_RankList[i].m_RoleName;
                        }

                        UILabel hurtNumLabel = GetLabel(n_HurtNumLabel, item);
                        if (hurtNumLabel != null)
                        {
                            hurtNumLabel.text = data.m_RankList[i].m_DamageValue.ToString();
                        }

                        UILabel hurtPercentBaiFenBiLabel = GetLabel(n_HurtBaiFenBiLabel, item);
                        if (hurtPercentBaiFenBiLabel != null)
                        {
                            // The fraction is multiplied by 100 and printed with default double
                            // formatting and no rounding, so 0.25 gives "25%".
                            hurtPercentBaiFenBiLabel.text = (data.m_RankList[i].m_DamagePercent * 100d).ToString() + "%";
                        }

                        // The row whose role id matches the logged-in role gets one color on its
                        // name, damage, percent and rank number. Every other row gets a second
                        // color, which is also set explicitly here.
                        if (data.m_RankList[i].m_RoleId == Global.Data.RoleID)
                        {
                            if (playerName != null)
                            {
                                playerName.color = TMUITool.HexToColorEx(0x7ae47a);
                            }

                            if (hurtNumLabel != null)
                            {
                                hurtNumLabel.color = TMUITool.HexToColorEx(0x7ae47a);
                            }

                            if (hurtPercentBaiFenBiLabel != null)
                            {
                                hurtPercentBaiFenBiLabel.color = TMUITool.HexToColorEx(0x7ae47a);
                            }

                            rankLabel.color = TMUITool.HexToColorEx(0x7ae47a);
                        }
                        else
                        {
                            if (playerName != null)
                            {
                                playerName.color = TMUITool.HexToColorEx(0x8dacc8);
                            }

                            if (hurtNumLabel != null)
                            {
                                hurtNumLabel.color = TMUITool.HexToColorEx(0x8dacc8);
                            }

                            if (hurtPercentBaiFenBiLabel != null)
                            {
                                hurtPercentBaiFenBiLabel.color = TMUITool.HexToColorEx(0x8dacc8);
                            }

                            rankLabel.color = TMUITool.HexToColorEx(0x8dacc8);
                        }
                    }

                }
                // Reposition runs once, after every row has been added, so the grid lays out all
                // the new children in one pass.
                m_Grid.Reposition();
            }
            else
            {
                // A null list is treated like an empty one: the no-data object is shown and the
                // grid is not repositioned.
                m_NoDataObj.gameObject.SetActive(true);
            }
        }
    }

    #endregion
}
