/*
 * Shows one goods slot. SetData stores a ShiPinIconData, rewires the click and remove handlers,
 * and shows only the child objects that match its state. A pooled GoodsIcon is taken from
 * GoodIconManager when the slot is EQUIPED and released in every other state. The owner sets Index
 * and reads goodsData and shiPinIconData back.
 */
using System;
using UnityEngine;

using Server.Data;
using AldaRix.GameEngine.Logic;

public class ShiPinIconItem: MonoBehaviour {

    public enum ShiPinIconState
    {
        NONE, 
        LOCK_LEVEL, 
        LOCK_COST, 
        NOTEQUIP, 
        EQUIPED ,
    }

    /// <summary>
    /// param is read per state. LOCK_LEVEL needs param[0] as a boxed int level. LOCK_COST needs
    /// param[0] as the money type and param[1] as the cost, both boxed ints, because the (int)
    /// casts unbox them.
    /// </summary>
    public struct ShiPinIconData
    {
        public ShiPinIconState state;
        public object[] param;
        public GoodsData goodData;
        public UIEventListener.VoidDelegate OnIconItemClick;
        public ButtonUpEventHandler OnRemoveBtnClick;
    }

    public int Index { get; set; }

    public Transform IconParent;

    public UISprite status;
    /// <summary>
    /// Pooled icon: null while the slot is not EQUIPED, and reused across repeated EQUIPED calls.
    /// </summary>
    public GoodsIcon icon;

    public GameObject selectGo;

    public GameObject lockObj;
    public UILabel OpenLv;

    public GameObject newObj;

    public UISprite flagSprite;

    public GameObject redPoint;

    public GameObject AddBtn;
    public TMButton RemoveBtn;

    public TMButton CancelBtn;

    public UILabel AddBtnLb;
    public UISprite AddBtnSp;

    public GameObject CostBtn;
    public UISprite CostBtnSp;
    public UILabel CostBtnLb;

    private ShiPinIconData m_shiPinIconData;

    public GoodsData goodsData { get { return m_shiPinIconData.goodData; } }

    public ShiPinIconData shiPinIconData { get { return m_shiPinIconData; } }
    public void  SetData(ShiPinIconData iconData)
    {
        this.m_shiPinIconData = iconData;

        // Replaced on every call; a null OnIconItemClick removes the click handler.
        UIEventListener.Get(gameObject).onClick = this.m_shiPinIconData.OnIconItemClick;

        RemoveBtn.MouseLeftButtonUp = this.m_shiPinIconData.OnRemoveBtnClick;
        if (CancelBtn)
        {
            CancelBtn.MouseLeftButtonUp = this.m_shiPinIconData.OnRemoveBtnClick;
            // The cancel button shows only for an EQUIPED slot that has a remove callback.
            CancelBtn.gameObject.SetActive(this.m_shiPinIconData.state == ShiPinIconState.EQUIPED && this.m_shiPinIconData.OnRemoveBtnClick != null);
        }
        
        lockObj.SetActive(this.m_shiPinIconData.state == ShiPinIconState.LOCK_LEVEL);
        CostBtn.SetActive(this.m_shiPinIconData.state == ShiPinIconState.LOCK_COST);
        AddBtn.SetActive(this.m_shiPinIconData.state == ShiPinIconState.NOTEQUIP);

        switch (this.m_shiPinIconData.state)
        {
            case ShiPinIconState.NONE:
                break;
            case ShiPinIconState.LOCK_LEVEL:
                // Missing params log an error and return early, which skips the icon handling at
                // the end.
                if (this.m_shiPinIconData.param == null || this.m_shiPinIconData.param.Length < 1)
                {
                    Debug.LogError("ShiPinIconItem参数错误"+this.m_shiPinIconData.state);
                    return;
                }
                int lockLevel = (int)(this.m_shiPinIconData.param[0]);
                OpenLv.text = string.Format("{0}", Global.SetLevel(lockLevel,true,true));
                break;
            case ShiPinIconState.LOCK_COST:
                if (this.m_shiPinIconData.param == null || this.m_shiPinIconData.param.Length < 2)
                {
                    Debug.LogError("ShiPinIconItem参数错误" + this.m_shiPinIconData.state);
                    return;
                }
                int moneyType = (int)(this.m_shiPinIconData.param[0]);
                int costValue = (int)(this.m_shiPinIconData.param[1]);
                long haveValue = Global.GetRoleOwnNumByMoneyType(moneyType);

                CostBtnSp.spriteName = UIHelper.GetCurrencyAtlasSpriteName(moneyType);
                // The cost is drawn white when affordable, red otherwise; having 50 against a cost
                // of 80 gives red.
                CostBtnLb.text = (haveValue >= costValue ? "[FFFFFF]" : "[F94F4F]") + costValue;
                
                UITable tbale = NGUITools.FindInParents<UITable>(CostBtnSp.gameObject);
                if (tbale)
                    tbale.Reposition();
                break;
            case ShiPinIconState.NOTEQUIP:
                break;
            case ShiPinIconState.EQUIPED:
                if (this.CancelBtn)
                {
                    this.CancelBtn.gameObject.SetActive(this.m_shiPinIconData.OnRemoveBtnClick != null);
                }
                break;
            default:
                break;
        }

        if (this.m_shiPinIconData.state == ShiPinIconState.EQUIPED)
        {
            // First EQUIPED call: take an icon from the pool and disable its collider, so the icon
            // itself does not take clicks.
            if (icon == null)
            {
            icon = GoodIconManager.GetGoodsIcon();
            icon.SetPartent(IconParent);
            icon.Collider.enabled = false;
            }

            icon.goodsData = this.m_shiPinIconData.goodData;
            //重置左键点击
            icon.OnMouseButtonUp = null;
        }
        else
        {
            // Returns the pooled icon whenever the slot leaves EQUIPED.
            if (icon != null)
            {
                GoodIconManager.ReleaseGoodsIcon(icon);
            }
            icon = null;

        }

    }
    
}
