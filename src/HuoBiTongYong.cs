/*
 * Shows the role's balances in four fixed label slots plus one extra slot whose label and sprite
 * depend on _CostType. On Start it adds its GameObject to the shared UIGlobal.TongYongHuoBi list
 * and makes a click on the _YuanBao sprite open the ChongZhi UI; Destor removes that click
 * handler. Assigning CostType stores the type and calls setHuoBi, which reads the current values
 * from Global.Data.roleData and related lookups. ShowEffect takes an integer cost code and turns
 * on the matching UIRenderQueue effect, lighting the extra slot only when the code equals the
 * current _CostType.
 */
using UnityEngine;

public class HuoBiTongYong : MonoBehaviour
{
    public UISprite _YuanBao;
    public UILabel _YuanBaoLabel;
    public UIRenderQueue _YuanBaoEffect;

    public UISprite _BangDingYuanBao;
    public UILabel _BangDingYuanBaoLabel;
    public UIRenderQueue _BamgDingYuanBaoEffect;

    public UISprite _JinBi;
    public UILabel _JinBiLabel;
    public UIRenderQueue _JinBiEffect;

    public UISprite _BangDingJinBi;
    public UILabel _BangDingJinBiLabel;
    public UIRenderQueue _BangDingJinBiEffect;

    public UISprite _XiaoHaoHuoBi;
    public UILabel _XiaoHaoHuoBiLabel;
    public UIRenderQueue _XiaoHaoHuoBiEffect;

    /// <summary>
    /// Decides what the extra slot shows in setHuoBi, and is compared as an int against the codes
    /// passed to ShowEffect.
    /// </summary>
    AldaRix.GameEngine.CostType _CostType;
	// Use this for initialization
	void Start () {
        // The Contains check keeps a single entry for this GameObject in the shared list.
        if (!UIGlobal.TongYongHuoBi.Contains(this.gameObject))
        {
            UIGlobal.TongYongHuoBi.Add(this.gameObject);
        }
        // Plain assignment replaces any onClick already set on that object; Destor undoes it with
        // -=.
        UIEventListener.Get(_YuanBao.gameObject).onClick = ShowChongZhiUI;
	}

    /// <summary>
    /// The setter always refreshes, even for an unchanged value, and calls setHuoBi with valueNum
    /// 0, so cost types that display valueNum show "0" until setHuoBi is called again with a count.
    /// </summary>
    public AldaRix.GameEngine.CostType CostType
    {
        get
        {
            return _CostType;
        }
        set
        {
            _CostType = value;
            setHuoBi();
        }
    }

    public string YuanBaoLabel
    {
        get
        {
            return _YuanBaoLabel.text;
        }
        set
        {
            _YuanBaoLabel.text = value;
        }
    }

    public string BangDingYuanBaoLabel
    {
        get
        {
            return _BangDingYuanBaoLabel.text;
        }
        set
        {
            _BangDingYuanBaoLabel.text = value;
        }
    }

    public string JinBiLabel
    {
        get
        {
            return _JinBiLabel.text;
        }
        set
        {
            _JinBiLabel.text = value;
        }
    }

    public string BangDingJinBiLabel
    {
        get
        {
            return _BangDingJinBiLabel.text;
        }
        set
        {
            _BangDingJinBiLabel.text = value;
        }
    }

    /// <summary>
    /// Setting a sprite name also calls MakePixelPerfect, which resizes the sprite to the new
    /// image's native size.
    /// </summary>
    public string XiaoHaoHuoBi
    {
        get
        {
            return _XiaoHaoHuoBi.spriteName;
        }
        set
        {
            _XiaoHaoHuoBi.spriteName = value;
            _XiaoHaoHuoBi.MakePixelPerfect();
        }
    }

    public string XiaoHaoHuoBiLabel
    {
        get
        {
            return _XiaoHaoHuoBiLabel.text;
        }
        set
        {
            _XiaoHaoHuoBiLabel.text = value;
        }
    }

	//----------------我是分割线-------------------------

	public void setHuoBi(int valueNum = 0){
        // The mapping is crosswise: Money1 feeds BangDingJinBiLabel, YinLiang feeds JinBiLabel,
        // Gold feeds BangDingYuanBaoLabel and UserMoney feeds YuanBaoLabel.
        long BangDingYinLiang = AldaRix.GameEngine.Logic.Global.Data.roleData.Money1;
        long YinLiang = AldaRix.GameEngine.Logic.Global.Data.roleData.YinLiang;
        int BangDingYuanBao = AldaRix.GameEngine.Logic.Global.Data.roleData.Gold;
        int YuanBao = AldaRix.GameEngine.Logic.Global.Data.roleData.UserMoney;

		YuanBaoLabel = YuanBao.ToString();
		BangDingYuanBaoLabel = BangDingYuanBao.ToString();
		JinBiLabel = YinLiang.ToString();
        BangDingJinBiLabel = BangDingYinLiang.ToString();
		// The first four cases change nothing, so the extra slot keeps whatever label and sprite
		// it already had.
		switch(_CostType)
		{
		case AldaRix.GameEngine.CostType.YuanBao:
			break;
		case AldaRix.GameEngine.CostType.BYuanBao:
			break;
		case AldaRix.GameEngine.CostType.JinBi:
			break;
        case AldaRix.GameEngine.CostType.BJinBi:
			break;
		case AldaRix.GameEngine.CostType.RongLianZhi:
			// The count comes from a money-type lookup, not from roleData directly.
			long RongLianZhiCount = AldaRix.GameEngine.Logic.Global.GetRoleOwnNumByMoneyType(13);
			XiaoHaoHuoBiLabel = RongLianZhiCount.ToString();
			XiaoHaoHuoBi = "Motie";
			break;
		case AldaRix.GameEngine.CostType.ZhanGong:
			XiaoHaoHuoBiLabel = AldaRix.GameEngine.Logic.Global.Data.roleData.BangGong.ToString();
			XiaoHaoHuoBi = "ZhanGongZhi";
			break;
		case AldaRix.GameEngine.CostType.ChengJiu:
			int ChengJiupengDianCount = AldaRix.GameEngine.Logic.Global.GetRoleCommonUseParamsValue(AldaRix.GameEngine.Logic.RoleCommonUseIntParamsIndexs.ChengJiu);
			XiaoHaoHuoBiLabel = ChengJiupengDianCount.ToString();
			XiaoHaoHuoBi = "ChengJiu";
			break;
		case AldaRix.GameEngine.CostType.XunBaoJiFen:
			// XunBaoJiFen, ZhanChangBi and EquipPower show the caller's valueNum, so setHuoBi(250)
			// displays "250".
			XiaoHaoHuoBiLabel = valueNum.ToString();
			XiaoHaoHuoBi = "XunBaoJifen";
			break;
		case AldaRix.GameEngine.CostType.ShengWang:
			int ShengWangCount = AldaRix.GameEngine.Logic.Global.GetRoleCommonUseParamsValue(AldaRix.GameEngine.Logic.RoleCommonUseIntParamsIndexs.ShengWang);
			XiaoHaoHuoBiLabel = ShengWangCount.ToString();
			XiaoHaoHuoBi = "ShengWangZhi";
			break;
		case AldaRix.GameEngine.CostType.ZhanChangBi:
			XiaoHaoHuoBiLabel = valueNum.ToString();
			XiaoHaoHuoBi = "ZhangChangBi";
			break;
		case AldaRix.GameEngine.CostType.EquipPower:
			XiaoHaoHuoBiLabel = valueNum.ToString();
			XiaoHaoHuoBi = UIHelper.GetCurrencyAtlasSpriteName(_CostType);
			break;
        default:
			// Every other cost type looks up the owned amount by the enum's integer value and
			// takes its sprite from UIHelper.
			XiaoHaoHuoBiLabel = AldaRix.GameEngine.Logic.Global.GetRoleOwnNumByCostType ((int)_CostType).ToString ();
			XiaoHaoHuoBi = UIHelper.GetCurrencyAtlasSpriteName (_CostType);
			break;

		}
	}

	private	void ShowChongZhiUI(GameObject go){
		// The last argument passed to ShowUI is 0.
		PlayZone.GetInstance().ShowUI(AldaRix.GameEngine.Logic.ChuanQiUI.ChongZhi, 0);
	}

	public void Destor(){
		UIEventListener.Get(_YuanBao.gameObject).onClick -= ShowChongZhiUI;
	}

    public void ShowEffect(int mCostType)
    {
        // An early exit for -1, before any code is matched.
        if (mCostType == -1)
        {
            return;
        }
          switch(mCostType)
        {
            // Some codes light a fixed slot no matter what _CostType is.
            case 8:
                this._JinBiEffect.ShowEffect = true;
                break;
            case 5:
            case 110:
            case 113:
            case 333:
            case 334:
            case 136:
            case 139:
            case 141:
            case 142:
                // These codes light only the extra slot, and only when they equal the current
                // type. With _CostType at 110, ShowEffect(110) lights it but ShowEffect(113) does
                // nothing.
                if ((int)_CostType == mCostType)
                {
                    this._XiaoHaoHuoBiEffect.ShowEffect = true;
                }
                break;
                    case 15:
                        if ((int)_CostType == mCostType)
                        {
                            this._XiaoHaoHuoBiEffect.ShowEffect = true;
                        }
                        break;
            case 40://魔石 
                this._YuanBaoEffect.ShowEffect = true;
                break;
            case 50://绑定魔石
                this._BamgDingYuanBaoEffect.ShowEffect = true;
                break;
            case 95://omo
                if ((int)_CostType == mCostType)
                {
                    this._XiaoHaoHuoBiEffect.ShowEffect = true;
                }
                break;
            case 118://sjmf
                if ((int)_CostType == mCostType)
                {
                    this._XiaoHaoHuoBiEffect.ShowEffect = true;
                }
                break;
            case 1://绑定银两
                this._BangDingJinBiEffect.ShowEffect = true;
                break;
            default: break;
        }
    }
}
