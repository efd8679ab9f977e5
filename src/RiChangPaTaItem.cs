/*
 * List entry view holding a RiChangHuoDongData record and its index; SelectStat reads and writes
 * SelectBak's visibility, so SelectBak must be assigned.
 */
using System;
using AldaRix.Common;
using AldaRix.GameEngine.Logic;
using AldaRix.UIEngine;
using UnityEngine;

public class RiChangPaTaItem : UserControl
{
    public UISprite Bak;
    public SpriteSL SelectBak;
    public TextBlock TxtName;
    public GameObject lianZiObj;

    private int index;
    private RiChangHuoDongData riChangHuoDongData;

    public RiChangPaTaItem()
    {
    }

    public bool SelectStat
    {
        get { return SelectBak.Visibility; }
        set { SelectBak.Visibility = value; }
    }

    public RiChangHuoDongData Data
    {
        get { return riChangHuoDongData; }
        set { riChangHuoDongData = value; }
    }

    public int Index
    {
        get { return index; }
        set { index = value; }
    }
}
