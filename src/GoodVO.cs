/*
 * Holds one item's configuration row as plain public fields, one per column, plus two read-only
 * views. ToOccupation casts the stored occupation number to the enum, and GetEquipPropsBinString
 * writes EquipProps back out as text. GoodsManager reads Categoriy, HandType and ActionType from
 * these rows to pick equipment slots and to compare items.
 */
using System;
using System.Collections.Generic;
using System.Text;
using AldaRix.GameEngine.Logic;

/// <summary>
/// An item row of the binary table Config/GoodsBin; see ConfigGoods and VOBinOperator.
/// </summary>
public class GoodVO : TableVO
{
    /// <summary>
    /// Compared with ItemCategories values; GoodsManager treats SiFa through ChiShu as weapons and
    /// JieZhi as rings.
    /// </summary>
    public int Categoriy;
    public int FumoPos;
    public int BeiBaoType;
    public int PickUpType;
    /// <summary>
    /// Read by GetEquipPositionMySelf as 0 off-hand, 1 main hand and 2 either hand; any other value
    /// falls through to the main weapon slot.
    /// </summary>
    public int HandType;
    /// <summary>
    /// Read together with HandType; three action names force the main weapon slot.
    /// </summary>
    public int ActionType;
    public int SuitGroup;
    public string SuitName;
    public string Title;
    public string SuitStory;
    public string Description;
    public int ZhanLi;
    public string ResName;
    public string ResName1;
    public float ScaleRate;
    public string CloakResName;
    public string GuaJieDian;
    public string GuaJieTeXiao;
    public string ShaderID;
    public int[] ShaderIDArray;
    public int[] NewShaderIDArray;
    public int GridNum;
    public int PriceOne;
    public int PriceTwo;
    public int ZuanShiPrice;
    public int CDTime;
    public int PubCDTime;
    public int ShareGroupID;
    public int SuitID;
    public int ShouShiSuitID;
    public int QualityID;
    public string IconCode;
    public string FallGoodsIcon;
    public string GoodsColor;
    public string FallGoodsColor;
    public int ToZhuanSheng;
    public int ToLevel;
    public int _ToOccupation;
    public int ToSex;
    public string ToType;
    public string ToTypeProperty;
    public int Strength;
    public int Dexterity;
    public int Intelligence;
    public int Constitution;
    public int UsingMode;
    public string PiLiangUse;
    public int UsingNum;
    public string ExecMagic;
    public int TuoZhan;
    public int NewJinJie;
    public int JinJie;
    public int XiLian;
    public int BaoguoID;
    public int GlUI;
    public int Time;
    public int LieShaPrice;
    public int JinYuanPrice;
    public int JunGongPrice;
    public int JiFenPrice;
    public int ZhanHunPrice;
    public int ChangeJinYuan;
    public int ChangeZaiZao;
    public string Sound;
    public string XieXiaSound;
    public string DropSound;
    public string GetSound;
    public int TouBao;
    public int SaleStatus;
    public int GoodsQuality;
    public int SaleConfirm;
    public int ZhanGongDuiHuan;
    public int NeedTimeToUse;
    public int JingLianID;
    /// <summary>
    /// The equipment's base properties, by property index.
    /// </summary>
    public double[] EquipProps;


    /// <summary>
    /// The occupation that may use the item; -1 for any.
    /// </summary>
    public Occupation ToOccupation
    {
        // A plain cast with no range check, so a number with no named member still converts.
        get { return (Occupation)_ToOccupation; }
    }

    /// <summary>
    /// EquipProps as its comma-separated values.
    /// </summary>
    public string GetEquipPropsBinString
    {
        get
        {
            if (EquipProps == null)
            {
                // A null array gives an empty string, and so does an empty one.
                return string.Empty;
            }
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < EquipProps.Length; i++)
            {
                if (i > 0)
                {
                    sb.Append(',');
                }
                // Invariant culture keeps '.' as the decimal mark so commas only separate values:
                // {1.5, 20} gives 1.5,20.
                sb.Append(EquipProps[i].ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
            return sb.ToString();
        }
    }

    public int ElementExp;
    /// <summary>
    /// The model part variant of a worn piece, 0 for none; RoleResLoader packs it into the parts key.
    /// </summary>
    public int PartIndex;
}
