/*
 * Holds one reward row's widgets, which KuaFuZhanPaiHangAwardLogic fills in.
 */
using UnityEngine;

public class PaiHangBangAwardItem : MonoBehaviour 
{
    public UISprite G_MinCiIcon;
    public UILabel G_MingCiLabel;
    public UIPanel G_AwardGoodsScrollView;
    public UIGrid G_AwardGoodsGrid;
}
