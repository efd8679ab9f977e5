using System.Collections.Generic;
using System.Text;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;
using Server.Data;
using UnityEngine;

/// <summary>
/// The tip of a piece of equipment: picture, name, level, the base attributes and the combat
/// power, with the compare lines against the worn piece and the switch between the left and
/// right hand worn pieces (raised as DPSelectedItemType.ID9, Flag = the hand). The bottom buttons
/// (Menus) are those the owner's handler takes, as the goods' tip gives them (GGoodTips).
/// </summary>
public class GEquipTips : TMUIModulePanel
{
    /// <summary>
    /// The hand (0 left, 1 right) whose worn piece the tip is compared with.
    /// </summary>
    public static int CompareTipLeftAndRight;

    public DPSelectedItemEventHandler DPCloseTipsPart;
    public DPSelectedItemEventHandler DPSelectedItem;

    public GameObject Bak;
    public GameObject Menus;
    public GameObject FootIntro;
    public ShowNetImage GoodsImg;
    public UILabel GoodsName;
    public UILabel GoodsLevel;
    public UILabel txtAttributes;
    public UILabel txtCompare;
    public UILabel txtZhandouli;
    public UISprite JianDingIcon;
    public UIScrollView TipsScroll;
    public TMButton SwitchHandIcon;
    public TMButton BtnClose;

    public GoodsData ShowData;

    /// <summary>
    /// The base attributes of the shown piece by attribute id.
    /// </summary>
    public Dictionary<int, double> myBaseAttribute = new Dictionary<int, double>();

    private int m_SwitchHand = -1;

    public static void ChangeHand(Dictionary<int, int> tipsResultDict, int hand)
    {
        if (tipsResultDict != null)
        {
            tipsResultDict[GoodIconTip.HandKey] = hand;
        }
        CompareTipLeftAndRight = hand;
    }

    /// <summary>
    /// The value of an attribute as shown: rates in percent, others as whole numbers.
    /// </summary>
    public static string SetMingWenPropTxt(int propID, double value)
    {
        return RoleTipVO.IsRate(propID) ? (value * 100).ToString("0.##") + "%" : ((long)value).ToString();
    }

    private void Raise(DPSelectedItemEventHandler handler, DPSelectedItemEventArgs args)
    {
        if (handler != null)
        {
            handler(this, args);
        }
    }

    public void AddBak(bool show)
    {
        if (Bak != null)
        {
            Bak.SetActive(show);
            UIEventListener.Get(Bak).onClick = go => Raise(DPCloseTipsPart, new DPSelectedItemEventArgs());
        }
    }

    public void CloseBak()
    {
        MoveBakToIn();
        AddBak(false);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Lifts the background out of the tip, so it stays put while the tip moves.
    /// </summary>
    public void MoveBakToOut()
    {
        if (Bak != null && Bak.transform.parent == transform)
        {
            Bak.transform.SetParent(transform.parent, true);
        }
    }

    public void MoveBakToIn()
    {
        if (Bak != null && Bak.transform.parent != transform)
        {
            Bak.transform.SetParent(transform, true);
        }
    }

    public void ResetTipsScroll()
    {
        if (TipsScroll != null)
        {
            TipsScroll.ResetPosition();
        }
    }

    public void ShowEquip(bool show)
    {
        gameObject.SetActive(true);
    }

    public void RenderTips(GoodsOwnerTypes goodsOwner, GoodsData data, bool selfBagOnly = true, string priceInfo = null, int goodsHand = -1,
        bool isSelfData = true, RoleEquipData RoleEquipPartData = null, int MaxBuyNum = 0, IGoodTipSender icon = null)
    {
        if (data == null)
        {
            return;
        }
        ShowData = data;
        GoodVO vo = ConfigVO<GoodVO>.Instance.GetData(data.GoodsID);
        if (vo == null)
        {
            return;
        }
        if (BtnClose != null)
        {
            BtnClose.MouseLeftButtonUp = go => Raise(DPSelectedItem, new DPSelectedItemEventArgs() { IDType = (int)DPSelectedItemType.Close });
        }
        if (GoodsImg != null)
        {
            GoodsImg.URL = GoodsManager.GetGoodsIconName(data.GoodsID);
        }
        if (GoodsName != null)
        {
            GoodsName.text = string.Format("[{0}]{1}[-]", GoodsManager.GetGoodsQualityColor(vo.GoodsQuality), vo.Title);
        }
        if (GoodsLevel != null)
        {
            GoodsLevel.text = vo.ToLevel.ToString();
            GoodsLevel.color = Global.Data.roleData.Level < vo.ToLevel ? TMUITool.HexToColorEx(UIConst.NewUI_UInt_Red) : Color.white;
        }
        myBaseAttribute.Clear();
        StringBuilder sb = new StringBuilder();
        if (vo.EquipProps != null)
        {
            for (int i = 0; i < vo.EquipProps.Length; i++)
            {
                if (vo.EquipProps[i] == 0)
                {
                    continue;
                }
                myBaseAttribute[i] = vo.EquipProps[i];
                sb.AppendFormat("{0}{1}:[-] {2}\n", UIConst.NewUI_Str_Normal, MingWenLogic.GetPropertyName(i), SetMingWenPropTxt(i, vo.EquipProps[i]));
            }
        }
        if (txtAttributes != null)
        {
            txtAttributes.text = sb.ToString().TrimEnd('\n');
        }
        if (txtZhandouli != null)
        {
            txtZhandouli.text = ((long)GoodsManager.GetEquipZhanLi(data, isSelfData)).ToString();
        }
        if (txtCompare != null)
        {
            txtCompare.text = string.Empty;
        }
        if (JianDingIcon != null)
        {
            JianDingIcon.gameObject.SetActive(data.nIdentified != 1);
        }
        if (FootIntro != null)
        {
            FootIntro.SetActive(!string.IsNullOrEmpty(priceInfo));
        }
        if (Menus != null)
        {
            GGoodTips.ShowOperations(Menus, GGoodTips.GetOperations(goodsOwner, data, selfBagOnly, icon, true), args => Raise(DPSelectedItem, args),
                () => Raise(DPCloseTipsPart, new DPSelectedItemEventArgs()), icon, data, priceInfo);
        }
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Adds the change of each base attribute against the other piece's attributes.
    /// </summary>
    public void ShowBasePropertyCompare(Dictionary<int, double> other)
    {
        if (txtCompare == null)
        {
            return;
        }
        StringBuilder sb = new StringBuilder();
        HashSet<int> ids = new HashSet<int>(myBaseAttribute.Keys);
        if (other != null)
        {
            ids.UnionWith(other.Keys);
        }
        foreach (int id in ids)
        {
            double mine;
            double theirs = 0;
            myBaseAttribute.TryGetValue(id, out mine);
            if (other != null)
            {
                other.TryGetValue(id, out theirs);
            }
            double diff = mine - theirs;
            if (diff == 0)
            {
                continue;
            }
            sb.AppendFormat("{0}{1}[-] {2}{3}{4}[-]\n", UIConst.NewUI_Str_Normal, MingWenLogic.GetPropertyName(id),
                diff > 0 ? UIConst.NewUI_Str_C : UIConst.NewUI_Str_Red, diff > 0 ? "+" : "-", SetMingWenPropTxt(id, System.Math.Abs(diff)));
        }
        txtCompare.text = sb.ToString().TrimEnd('\n');
    }

    /// <summary>
    /// Shows this piece's combat power against the other piece's.
    /// </summary>
    public void SetZhanLiCompare(string otherZhanLi)
    {
        long mine;
        long theirs;
        if (txtZhandouli == null || !long.TryParse(txtZhandouli.text, out mine) || !long.TryParse(otherZhanLi, out theirs))
        {
            return;
        }
        long diff = mine - theirs;
        if (diff != 0)
        {
            txtZhandouli.text = string.Format("{0} {1}{2}{3}[-]", mine, diff > 0 ? UIConst.NewUI_Str_C : UIConst.NewUI_Str_Red, diff > 0 ? "+" : "-", System.Math.Abs(diff));
        }
    }

    /// <summary>
    /// -1 hides the switch; 0 or 1 is the hand now compared, and a click compares the other.
    /// </summary>
    public void SetSwitchHandIcon(int hand)
    {
        m_SwitchHand = hand;
        if (SwitchHandIcon == null)
        {
            return;
        }
        SwitchHandIcon.gameObject.SetActive(hand == 0 || hand == 1);
        if (hand != 0 && hand != 1)
        {
            return;
        }
        SwitchHandIcon.Text = Localization.Get(hand == 0 ? "STR_DUIBIYOUSHOU2674" : "STR_DUIBIZUOSHOU1323");
        SwitchHandIcon.MouseLeftButtonUp = go =>
        {
            int other = m_SwitchHand == 0 ? 1 : 0;
            SetSwitchHandIcon(other);
            Raise(DPSelectedItem, new DPSelectedItemEventArgs() { IDType = (int)DPSelectedItemType.ID9, Flag = other });
        };
    }

    /// <summary>
    /// Shows the shown piece again after it was appraised.
    /// </summary>
    public void RefreshJianDingState()
    {
        if (ShowData != null)
        {
            RenderTips(GoodsOwnerTypes.None, ShowData);
        }
    }
}
