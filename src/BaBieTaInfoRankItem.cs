/*
 * Holds the label and sprite references of one rank row, for other code to set.
 */
using UnityEngine;
using AldaRix.UIEngine;
using AldaRix.GameFramework;
using AldaRix.Common;

public class BaBieTaInfoRankItem : MonoBehaviour
{
    public UILabel rankLb;
    public UISprite rankSp;
    public UILabel nameLb;
    public UILabel damageLb;
}
