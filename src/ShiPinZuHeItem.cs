/*
 * Builds one ornament-set entry from its vo. For each required ornament ID, it takes a pooled
 * GoodsIcon and grays it out when the bag lookup finds nothing. It clears isActive when any piece
 * is missing or has Using other than 1. It then writes the set name and a bonus text parsed from
 * vo.Property, and grays the background if the set is inactive. Start installs the custom icon
 * sort and runs InitZuHe before calling OnInitDone, so isActive is final by the time the callback
 * fires.
 */
using AldaRix.Common;
using AldaRix.GameFramework.Logic;
using Server.Data;
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class ShiPinZuHeItem : MonoBehaviour
{
    public ShiPinZuHeVO vo;
    public UIGrid grid;
    public UILabel zuheName;
    public UILabel property;
    private List<GoodsIcon> iconList = new List<GoodsIcon>();
    [HideInInspector]
    public bool isActive = true;
    public EventDelegate.Callback OnInitDone;

    void InitZuHe()
    {
        for (int i = 0; i < vo.NeedShiPinID.Length; i++)
        {
            GoodsIcon gi = GoodIconManager.GetGoodsIcon();

            iconList.Add(gi);
            gi.SetPartent(grid.transform);
            GoodsData gd = ShiPinManager.GetOrnamentFromBagListByGoodsID(vo.NeedShiPinID[i]);
            gi.GoodImg.GetComponent<UITexture>().GrayScale = gd == null;
            gi.BackgroundSprite.GrayScale = gd == null;
            if (gd == null)
            {
                // The handler reads gi.goodsData when clicked, which by then is the placeholder
                // carrying the required ID.
                gi.OnMouseButtonUp = delegate(GameObject obj)
                {
                    Super.ShowGuideWindow(gi.goodsData.GoodsID, null, string.Empty, string.Empty);
                    return;

                };
            }
            else
            {
                gi.OnMouseButtonUp = delegate(GameObject obj)
            {
                TMTools.ShowTip(gi, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, gi.goodsData, false, null, false, true);
                return;

            };
            }
            // A single missing or unworn piece leaves the whole set inactive.
            if (gd == null ||
                gd.Using != 1)
            {
                isActive = false;
            }
            if (gd == null)
            {
                // The placeholder with a count of 1 lets the icon still show which ornament is
                // required.
                gd = new GoodsData();
                gd.GoodsID = vo.NeedShiPinID[i];
                gd.GCount = 1;
            }
            gi.goodsData = gd;

        }
        grid.Reposition();
        zuheName.text = vo.GroupName;


        // The expected format is "field,value" pairs separated by '|'. With Type 1, "x,120.7"
        // becomes "+120"; with any other Type, "x,0.25" becomes "+25%".
        string[] p = vo.Property.Split(new char[] { '|' });
        StringBuilder sb = new StringBuilder();
        // For an inactive set, one gray tag wraps the whole text and is closed at the end. For an
        // active set, only each name is colored and closed with "[-]".
        if (!isActive)
        {
            sb.Append("[8e8e8f]");
        }
        for (int i = 0; i < p.Length; i++)
        {
            string[] pay = p[i].Split(new char[] { ',' });
            string zidian = pay[0];
            RoleTipVO v = RoleTipVO.GetVoByZiDuan(zidian);
            float fv = float.Parse(pay[1]);

            if (isActive)
            {
                sb.Append("[8dacc8]");
            }
            sb.Append(v.Name);
            if (isActive)
            {
                sb.Append("[-]");
            }
            sb.Append("+");

            if (v.Type == 1)
            {
                sb.Append((int)fv);
            }
            else
            {
                sb.Append(fv * 100).Append("%");
            }
            sb.Append("   ");
        }
        if (!isActive)
        {
            sb.Append("[-]");
        }
        property.text = sb.ToString();
        UITexture t = transform.FindChild("Bg").GetComponent<UITexture>();
        if (t)
        {
            t.GrayScale = !isActive;
        }
    }

    private void Start()
    {
        grid.sorting = UIGrid.Sorting.Custom;
        grid.onCustomSort = SortGridItem;
        InitZuHe();
        if (OnInitDone != null)
        {
            OnInitDone();
        }
    }

    private void OnDestory()
    {
        for (int i = 0; i < iconList.Count; i++)
        {
            GoodIconManager.ReleaseGoodsIcon(iconList[i]);
        }
    }


    int SortGridItem(Transform goodIcon1, Transform goodIcon2)
    {
        if (goodIcon1 == null || goodIcon2 == null) { return 0; }

        GoodsIcon gi1 = goodIcon1.GetComponent<GoodsIcon>();
        GoodsIcon gi2 = goodIcon2.GetComponent<GoodsIcon>();

        if (gi1 && gi2)
        {
            int id1 = gi1.GoodData.GoodsID;
            int id2 = gi2.GoodData.GoodsID;

            GoodsData gd1 = ShiPinManager.GetOrnamentFromBagListByGoodsID(gi1.GoodData.GoodsID);
            if (gd1 != null && gd1.Using == 1)
            {
                // Worn pieces get a large bias, so with the descending order below they come
                // first; within each group, higher IDs come first. For example, worn ID 5 against
                // unworn ID 900 returns a negative value, which puts the worn one first.
                id1 += 1000000000;
            }

            GoodsData gd2 = ShiPinManager.GetOrnamentFromBagListByGoodsID(gi2.GoodData.GoodsID);
            if (gd2 != null && gd2.Using == 1)
            {
                id2 += 1000000000;
            }

            return id2 - id1;
        }
        return 0;
    }
}
