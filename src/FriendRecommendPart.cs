/*
 * Lists the roles held in Global.Data.FriendRecommendDataList as rows cloned from a hidden
 * template, each with a button that sends a friend request for that role. RefreshCecommendList
 * destroys the old rows and rebuilds them from the shared list, so it must run again whenever that
 * list changes. Requests go out through SpriteOneKeyAddFriendCmd, tagged with the source set by
 * SetFriendSearchDataSource. In OneKeyFriends mode a single add also asks FriendsManager for the
 * next recommendation.
 */
using System.Collections.Generic;
using System.Text;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using Server.Data;
using UnityEngine;

/// <summary>
/// The roles a search or the one-key recommendation found: one row each with an add button, and an
/// add-all button. An added recommended role is swapped for the next recommendation.
/// </summary>
public class FriendRecommendPart : MonoBehaviour
{
    public GameObject noFriendObj;
    public UILabel _NoFriendMiaoShu;
    public UILabel _MiaoShu;
    public UILabel _TitleLb;
    public UIGrid ItemGrid;
    public GameObject ItemTemplate;
    public TMButton BtnAddAll;

    /// <summary>
    /// Stays OneKeyFriends until SetFriendSearchDataSource is called. It decides both the tag sent
    /// with each request and whether a single add asks for a replacement.
    /// </summary>
    private FriendsSearchResultDataSource m_DataSource = FriendsSearchResultDataSource.OneKeyFriends;
    private List<GameObject> m_Items = new List<GameObject>();

    void Awake()
    {
        if (ItemTemplate != null)
        {
            // The template stays hidden; each clone is activated on its own in
            // RefreshCecommendList.
            ItemTemplate.SetActive(false);
        }
        if (BtnAddAll != null)
        {
            BtnAddAll.MouseLeftButtonUp = go => AddAll();
        }
    }

    /// <summary>
    /// The list the found roles are added to.
    /// </summary>
    public void SetFriendSearchDataSource(FriendsSearchResultDataSource dataSource)
    {
        m_DataSource = dataSource;
    }

    /// <summary>
    /// Builds the rows again from the roles found.
    /// </summary>
    public void RefreshCecommendList()
    {
        for (int i = 0; i < m_Items.Count; i++)
        {
            // Entries that are already destroyed are skipped.
            if (m_Items[i] != null)
            {
                NGUITools.Destroy(m_Items[i]);
            }
        }
        m_Items.Clear();
        List<OneKeyFindFriendData> datas = Global.Data.FriendRecommendDataList;
        // With no list, template or grid, the old rows are still removed and nothing new is drawn.
        if (datas == null || ItemTemplate == null || ItemGrid == null)
        {
            return;
        }
        for (int i = 0; i < datas.Count; i++)
        {
            OneKeyFindFriendData data = datas[i];
            GameObject item = NGUITools.AddChild(ItemGrid.gameObject, ItemTemplate);
            item.SetActive(true);
            UILabel nameLb = item.GetLabel("Name");
            if (nameLb != null)
            {
                nameLb.text = data.RoleName;
            }
            UILabel levelLb = item.GetLabel("Level");
            if (levelLb != null)
            {
                levelLb.text = Global.SetLevel(data.Level, true);
            }
            GameObject addBtn = item.GetGameObject("AddBtn");
            if (addBtn != null)
            {
                // Each lambda captures its own data, which is declared inside the loop, so every
                // button adds the role of its own row.
                addBtn.GetComponent<TMButton>().MouseLeftButtonUp = go => AddOne(data);
            }
            m_Items.Add(item);
        }
        ItemGrid.repositionNow = true;
    }

    private void AddOne(OneKeyFindFriendData data)
    {
        // RoleID is sent as text, the same form AddAll joins with commas.
        GameInstance.Game.SpriteOneKeyAddFriendCmd(m_DataSource, data.RoleID.ToString(), data.RoleName);
        if (m_DataSource == FriendsSearchResultDataSource.OneKeyFriends)
        {
            // This method does not remove the row; the rows change only when RefreshCecommendList
            // runs again.
            FriendsManager.RequestNextRecommonFriend(data.RoleID);
        }
    }

    private void AddAll()
    {
        List<OneKeyFindFriendData> datas = Global.Data.FriendRecommendDataList;
        if (datas == null || datas.Count <= 0)
        {
            return;
        }
        StringBuilder ids = new StringBuilder();
        StringBuilder names = new StringBuilder();
        // IDs and names are joined with commas in the same order, so the n-th ID pairs with the
        // n-th name. For roles 101 and 102 named A and B, the command receives "101,102" and
        // "A,B".
        for (int i = 0; i < datas.Count; i++)
        {
            if (i > 0)
            {
                ids.Append(',');
                names.Append(',');
            }
            ids.Append(datas[i].RoleID);
            names.Append(datas[i].RoleName);
        }
        // One command covers every listed role and, unlike AddOne, asks for no next
        // recommendation.
        GameInstance.Game.SpriteOneKeyAddFriendCmd(m_DataSource, ids.ToString(), names.ToString());
    }
}
