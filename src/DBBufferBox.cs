/*
 * Keeps one icon per buff ID in a grid and uses each icon's Tag as the BuffData it shows. AddIcon
 * and RefreshData forward to each other: adding a known ID only swaps its Tag, and refreshing an
 * unknown ID adds it. RemoveBuff destroys the icon, and every change to the list asks the grid to
 * lay out again. Awake stores the component in the static _Instance, and OnDestroy clears it only
 * while it still points here.
 */
using System.Collections.Generic;
using AldaRix.GameEngine.Logic;
using Server.Data;
using UnityEngine;

/// <summary>
/// The buff box: one icon a buff with an icon, in the grid under the box. _Instance is the box
/// alive now, which the buff messages keep up to date.
/// </summary>
public class DBBufferBox : MonoBehaviour
{
    /// <summary>
    /// Cleared in OnDestroy only when it still refers to this box, so destroying an older box does
    /// not unset a newer one.
    /// </summary>
    public static DBBufferBox _Instance;

    private UIGrid m_Grid;
    /// <summary>
    /// Icons in the order they were added; FindIcon scans this list linearly and matches on the
    /// BuffID of each Tag.
    /// </summary>
    private List<GStillIcon> m_Icons = new List<GStillIcon>();

    void Awake()
    {
        _Instance = this;
        m_Grid = GetComponentInChildren<UIGrid>();
    }

    void OnDestroy()
    {
        if (_Instance == this)
        {
            _Instance = null;
        }
    }

    public void AddIcon(BuffData buffData)
    {
        if (FindIcon(buffData.BuffID) != null)
        {
            RefreshData(buffData);
            return;
        }
        BuffInfoVO buffInfoVO = BuffInfoVO.GetBuffInfoVO(buffData);
        GStillIcon icon = GStillIcon.NEW<GStillIcon>("Buff/DBBufferBoxItem", false);
        icon.ShowText = false;
        icon.ShowCDMask = false;
        // A buff without a BuffInfoVO still gets an icon, with an empty body URL.
        icon.BodyURL = buffInfoVO != null ? PathUtils.GetSkillBuffIconString(buffInfoVO.BuffIcon) : string.Empty;
        icon.IconType = GStillIcon.GSillIconType.Buff;
        // The Tag carries the buff identity, so FindIcon and RefreshData only work while it holds
        // a BuffData.
        icon.Tag = buffData;
        // Falls back to this object as the parent when Awake found no UIGrid.
        U3DUtils.AddChild(m_Grid != null ? m_Grid.gameObject : gameObject, icon.gameObject, true, false);
        m_Icons.Add(icon);
        Reposition();
    }

    public void RefreshData(BuffData buffData)
    {
        GStillIcon icon = FindIcon(buffData.BuffID);
        if (icon == null)
        {
            // This cannot loop: AddIcon returns to RefreshData only when FindIcon finds the ID,
            // and here it has just failed to find it.
            AddIcon(buffData);
            return;
        }
        // Only the Tag is swapped; the body URL set from the first BuffData stays as it was.
        icon.Tag = buffData;
    }

    public void RemoveBuff(int buffID)
    {
        GStillIcon icon = FindIcon(buffID);
        // An unknown buff ID is ignored.
        if (icon == null)
        {
            return;
        }
        m_Icons.Remove(icon);
        Destroy(icon.gameObject);
        Reposition();
    }

    private GStillIcon FindIcon(int buffID)
    {
        for (int i = 0; i < m_Icons.Count; i++)
        {
            // Entries that are destroyed or carry no BuffData are skipped, not matched.
            BuffData data = m_Icons[i] != null ? m_Icons[i].Tag as BuffData : null;
            if (data != null && data.BuffID == buffID)
            {
                return m_Icons[i];
            }
        }
        return null;
    }

    private void Reposition()
    {
        if (m_Grid != null)
        {
            // Only sets the flag; the grid lays itself out later.
            m_Grid.repositionNow = true;
        }
    }
}
