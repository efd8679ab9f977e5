/*
 * Holds a goods id, a canHecheng flag and a rate value.
 */
using UnityEngine;
using AldaRix.GameEngine;
using Server;

public class ComparePetItem
{
    public int goodsId;
    public bool canHecheng;

    public float rate;

}
