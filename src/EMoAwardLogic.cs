/*
 * Drives a full-screen reward window that shows a score, money, experience and reward item icons,
 * and lets the player pick one of three multiplier options (1, 2 or 3) through checkbox buttons.
 * Open loads the layout, and InitializeComponent resolves the widgets and wires each checkbox to
 * SetTishiText. InitPartData then stores the type and experience, preselects an option from the
 * owned item count and fills the labels and grid; it dereferences widgets set only by a successful
 * InitializeComponent. SetTishiText picks cost values from comma-separated system params chosen by
 * type, then refreshes the experience label. SpriteGetDaimonSquareAwardCmd sends a claim command
 * to the server.
 */
using System;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.UIEngine;
using UnityEngine;
using AldaRix.GameEngine.Network;
using Server;
using AldaRix.GameEngine.Data;
using System.Collections.Generic;
using Server.Data;

public class EMoAwardLogic : SelroRel
{
    #region nameconst
    private const string Btn_SingleGet = "Btn_SingleGet";
    private const string Btn_CheckboxSingle = "Btn_CheckboxSingle";
    private const string Btn_CheckboxDouble = "Btn_CheckboxDouble";
    private const string Btn_CheckboxThird = "Btn_CheckboxThird";
    private const string Btn_MoreGet = "Btn_MoreGet";
    private const string Spr_CheckboxSingle = "Spr_CheckboxSingle";
    private const string Spr_CheckboxDouble = "Spr_CheckboxDouble";
    private const string Spr_CheckboxThird = "Spr_CheckboxThird";
    private const string Spr_MoneyType = "Spr_MoneyType";
    private const string LblAwardMoney = "LblAwardMoney";
    private const string LblAwardExp = "LblAwardExp";
    private const string LblScore = "LblScore";
    private const string Lbl_GetCount = "Lbl_GetCount";
    private const string AwardGrid = "AwardGrid";

    #endregion

    #region uinames
    private TMButton m_Btn_SingleGet;
    private TMButton m_Btn_CheckboxSingle;
    private TMButton m_Btn_CheckboxDouble;
    private TMButton m_Btn_CheckboxThird;
    private TMButton m_Btn_MoreGet;
    private UISprite m_Spr_CheckboxSingle;
    private UISprite m_Spr_CheckboxDouble;
    private UISprite m_Spr_CheckboxThird;
    private UISprite m_Spr_MoneyType;
    private UILabel m_LblAwardMoney;
    private UILabel m_LblAwardExp;
    private UILabel m_LblScore;
    private UILabel m_Lbl_GetCount;
    private UIGrid m_AwardGrid;
    #endregion

    /// <summary>
    /// 0 selects the "Blood..." params and item 3003, and any other value selects the "Demon..."
    /// params and item 3006; the checkbox handlers read whatever InitPartData stored last.
    /// </summary>
    private int type;
    private int Exp;

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_EMoAward;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    /// <summary>
    /// Closing an already open window first lets base.Open start again from a closed state before
    /// the layout is loaded.
    /// </summary>
    public override void Open()
    {
        m_bIsFullScreenUI = true;
        if (isOpen())
        {
            Close();
        }
        base.Open();

        LoadUIByPath(UIConst.UI_ACTIVITY_EMOAWARD_PATH);
        OpenForm();
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {

    }

    public override void Close()
    {
        base.Close();
    }


    /// <summary>
    /// On failure the window closes and every widget field stays null. Each checkbox handler
    /// updates the cost and buttons through SetTishiText, then shows only its own tick sprite.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        if (!bSuccess)
        {
            this.Close();
            return;
        }
        m_Btn_SingleGet = GetTMButton(Btn_SingleGet);
        m_Btn_CheckboxSingle = GetTMButton(Btn_CheckboxSingle);
        m_Btn_CheckboxDouble = GetTMButton(Btn_CheckboxDouble);
        m_Btn_CheckboxThird = GetTMButton(Btn_CheckboxThird);
        m_Btn_MoreGet = GetTMButton(Btn_MoreGet);
        m_Spr_CheckboxSingle = GetSprite(Spr_CheckboxSingle);
        m_Spr_CheckboxDouble = GetSprite(Spr_CheckboxDouble);
        m_Spr_CheckboxThird = GetSprite(Spr_CheckboxThird);
        m_Spr_MoneyType = GetSprite(Spr_MoneyType);
        m_LblAwardMoney = GetLabel(LblAwardMoney);
        m_LblAwardExp = GetLabel(LblAwardExp);
        m_LblScore = GetLabel(LblScore);
        m_Lbl_GetCount = GetLabel(Lbl_GetCount);
        m_AwardGrid = GetGrid(AwardGrid);

        m_Btn_CheckboxSingle.MouseLeftButtonUp = (GameObject s) =>
        {
            SetTishiText(1);
            m_Spr_CheckboxSingle.enabled = true;
            m_Spr_CheckboxDouble.enabled = false;
            m_Spr_CheckboxThird.enabled = false;
        };

        m_Btn_CheckboxDouble.MouseLeftButtonUp = (GameObject s) =>
        {
            SetTishiText(2);
            m_Spr_CheckboxSingle.enabled = false;
            m_Spr_CheckboxDouble.enabled = true;
            m_Spr_CheckboxThird.enabled = false;
        };

        m_Btn_CheckboxThird.MouseLeftButtonUp = (GameObject s) =>
        {
            SetTishiText(3);
            m_Spr_CheckboxSingle.enabled = false;
            m_Spr_CheckboxDouble.enabled = false;
            m_Spr_CheckboxThird.enabled = true;
        };
    }

	public void InitPartData(int Type, bool success,int score, int expr, int jinBi, string awardsString1, string awardsString2)
    {
        Exp = expr;
        // Must be set before SetTishiText runs below, since that method and getGoodsCount branch
        // on it.
        type = Type;
        string[] strs = null;
        if (Type == 0)
        {
            strs = ConfigSystemParam.GetSystemParamByName("BloodExpGoods", true).Split(new char[] { ',' });
        }
        else
        {
            strs = ConfigSystemParam.GetSystemParamByName("DemonExpGoods", true).Split(new char[] { ',' });
        }
        // Element 1 of the param is the required item count: if that element is 2 and the player
        // holds 2 or more, option 2 is preselected, otherwise option 1.
        if (getGoodsCount() >= Global.SafeConvertToInt32(strs[1]))
        {
            m_Spr_CheckboxSingle.enabled = false;
            m_Spr_CheckboxDouble.enabled = true;
            m_Spr_CheckboxThird.enabled = false;
            SetTishiText(2);
        }
        else
        {
            m_Spr_CheckboxSingle.enabled = true;
            m_Spr_CheckboxDouble.enabled = false;
            m_Spr_CheckboxThird.enabled = false;
            SetTishiText(1);
        }
        m_LblScore.text = string.Format(Global.GetLang("{0}"), score);
        m_LblAwardMoney.text = string.Format(Global.GetLang("{0}"), jinBi);
        // Cleared on every call so repeated calls do not stack icons; when success is false the
        // grid stays empty.
        m_AwardGrid.ClearListBox();
        if (success)
        {
            if (!string.IsNullOrEmpty(awardsString1))
            {
                // A non-empty first string is joined in front with "|"; an empty or null one
                // leaves awardsString2 as it is.
                awardsString2 = awardsString1 + "|" + awardsString2;
            }
            List<GoodsData> goodsList = UIHelper.ParseRewardGoodsList(awardsString2, 0, int.MaxValue);
            AddAwardGoods(goodsList);   
        }
    }

    /// <summary>
    /// Index 1 shows only the single-get button, and 2 or 3 shows the more-get button. For index 2,
    /// enough owned items show the item count with the "EMoPingZheng" sprite, otherwise cost
    /// element 0 is shown; index 3 shows cost element 1. The cost turns red when UserMoney is below
    /// it.
    /// </summary>
    private void SetTishiText(int index)
    {
        m_Btn_SingleGet.gameObject.SetActive(index == 1);
        m_Btn_MoreGet.gameObject.SetActive(index != 1);

        if (index != 1)
        {
            string[] expCosts = null;
            string[] expGoodsCosts = null;
            if (type == 0)
            {
                expCosts = ConfigSystemParam.GetSystemParamByName("BloodCastleExp", true).Split(new char[] { ',' });
                expGoodsCosts = ConfigSystemParam.GetSystemParamByName("BloodExpGoods", true).Split(new char[] { ',' });
            }
            else
            {
                expCosts = ConfigSystemParam.GetSystemParamByName("DemonExp", true).Split(new char[] { ',' });
                expGoodsCosts = ConfigSystemParam.GetSystemParamByName("DemonExpGoods", true).Split(new char[] { ',' });
            }
            if (index == 2)
            {
                if (getGoodsCount() >= Global.SafeConvertToInt32(expGoodsCosts[1]))
                {
                    m_Lbl_GetCount.text = string.Empty + Global.SafeConvertToInt32(expGoodsCosts[1]);
                    m_Lbl_GetCount.color = TMUITool.HexToColorEx(UIConst.Color_UInt_EquipWhite);
                    GoodVO m_VO = ConfigVO<GoodVO>.Instance.GetData(type != 0 ? 3006 : 3003);
                    m_Spr_MoneyType.spriteName = "EMoPingZheng";
                }
                else
                {
                    // The label shows the raw string while the colour test uses its converted
                    // value.
                    m_Lbl_GetCount.text = string.Empty + expCosts[0];
                    m_Spr_MoneyType.spriteName = "Zuanshi";
                    if (Global.Data.roleData.UserMoney < Global.SafeConvertToInt32(expCosts[0]))
                    {
                        m_Lbl_GetCount.color = TMUITool.HexToColorEx(UIConst.Color_UInt_Red);
                    }
                    else
                    {
                        m_Lbl_GetCount.color = TMUITool.HexToColorEx(UIConst.Color_UInt_EquipWhite);
                    }
                }
            }
            else
            {
                m_Lbl_GetCount.text = string.Empty + expCosts[1];
                m_Spr_MoneyType.spriteName = "Zuanshi";
                if (Global.Data.roleData.UserMoney < Global.SafeConvertToInt32(expCosts[1]))
                {
                    m_Lbl_GetCount.color = TMUITool.HexToColorEx(UIConst.Color_UInt_Red);
                }
                else
                {
                    m_Lbl_GetCount.color = TMUITool.HexToColorEx(UIConst.Color_UInt_EquipWhite);
                }
            }
        }
        // Runs for every index, including 1, so the experience label always matches the chosen
        // option.
        SetExpText(index);
    }

    private void AddAwardGoods(List<GoodsData> list)
    {
        // Every entry gets an icon and is added to the grid, even when no GoodVO exists for its
        // ID.
        for (int i = 0; i < list.Count; ++i)
        {
            GoodsIcon good = GoodIconManager.GetGoodsIcon();
            GoodVO gVO = ConfigVO<GoodVO>.Instance.GetData(list[i].GoodsID);
            if (gVO != null)
            {
                good.goodsData = list[i];
                // good is declared inside the loop, so each handler shows the tip for its own
                // icon.
                good.OnMouseButtonUp = (GameObject s) => {
                    TMTools.ShowTip(good, AldaRix.GameFramework.Logic.TipTypes.GoodsText, AldaRix.GameFramework.Logic.GoodsOwnerTypes.SysGifts, good.goodsData, true, null, true, true);
                };
            }
            else
            {
                // Without config data only the ID is set and no click handler is attached.
                good.GoodsId = list[i].GoodsID;
            }
            m_AwardGrid.AddChildToListBox(good);
        }
    }

	/// <summary>
	/// Returns the total held of item 3003 for type 0, or of item 3006 for any other type.
	/// </summary>
	public int getGoodsCount()
    {
        int id = type != 0 ? 3006 : 3003;
        return GoodsManager.GetTotalGoodsCountByID(id);
    }

    private void SetExpText(int index)
    {
        // With Exp 1200 and index 3 the label reads "1200 x 3"; index 1 (or less) shows just
        // "1200".
        if (index > 1)
        {
            m_LblAwardExp.text = string.Format(Global.GetLang("{0} x {1}"), Exp,index);
        }
        else
        {
            m_LblAwardExp.text = string.Format(Global.GetLang("{0}"),Exp);
        }
    }

    /// <summary>
    /// 领取魔神广场奖励
    /// </summary>
    /// <param name="nValue"></param>
    public void SpriteGetDaimonSquareAwardCmd(int nValue)
    {
        // Each of these checks returns without sending and without any message to the player.
        if (Global.Data.PlayGame == false)
        {
            return;
        }
        //正在切换中，不让发送
        if (PlayZone.OnPreChangeMap(-1, 0))
        {
            return;
        }

        if (GameUIFrameLogic.GetInstance().Net == null)
        {
            return;
        }
        // The parameter string joins the current session's role ID and nValue with ":" as the
        // separator.
        string nparams = TMTools.GetStringWithSplitStr(":", new object[] { GameUIFrameLogic.GetInstance().Net.GetCurrentSession().RoleID.ToString(), nValue });
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_GETDAIMONSQUAREAWARD, nparams);
    }

}
