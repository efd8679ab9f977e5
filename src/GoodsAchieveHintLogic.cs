/*
 * Shows a timed popup for one newly obtained goods item, offering to equip it or use it. InitData
 * fills the popup, starts a countdown and subscribes to goods removal. Update counts down on the
 * button and hides the popup when time runs out. When the countdown for an equip hint expires, or
 * the window closes, AutoEquip may equip the item automatically for low-level roles. The popup
 * also hides if the item is removed or already in use.
 */
using System;
using AldaRix.GameEngine.Logic;
using AldaRix.UIEngine;
using Server.Data;
using UnityEngine;

public class GoodsAchieveHintLogic : HideBaseLogic
{
    /// <summary>
    /// Values start at 1. InitData gives a countdown and button text only to EquipForUse and
    /// GoodForUse; the other two values still set the icon and name.
    /// </summary>
    public enum HintType
    {
        EquipForUse = 1,
        GoodForUse,
        ChengHaoJiHuo,
        GoodForHeCheng
    }

    private const string Btn_Submit="Btn_Submit";

	private const string Lbl_GoodsName="Lbl_GoodsName";

	private const string Lbl_GoodsInfo="Lbl_GoodsInfo";

	private const string Item="Item";

	private const string IconParent="IconParent";

	private const string Grid="Grid";

	private const string Spr_OnClick="Spr_OnClick";

	private const string UpArrow="UpArrow";

	private TMButton m_Btn_Submit;

	private UILabel m_Lbl_GoodsName;

	private UILabel m_Lbl_GoodsInfo;

	private UISprite m_Spr_OnClick;

	private UISprite m_UpArrow;

	private GameObject m_Item;

	private GameObject m_IconParent;

	private UIGrid m_Grid;

    /// <summary>
    /// Set for every hint type and read by AutoEquip. curType is set only for the two timed types
    /// and drives Update.
    /// </summary>
    private GoodsAchieveHintLogic.HintType m_HintType;

    private TweenAlpha tweenAlpha;

    private UIPanel tweenPanel;

    private int ZhanDouLi;

    /// <summary>
    /// An absolute Time.realtimeSinceStartup deadline in seconds. Any value of zero or below means
    /// no countdown is running.
    /// </summary>
    private float targetTime = -1;

    private GoodsAchieveHintLogic.HintType curType;
    private GoodsData goodData;
	
	#region HideBaseLogic abstract functions	
	public override E_UIWindows_Type UIWinowsType()
	{
		return E_UIWindows_Type.E_UIWindows_GoodsAchieveHint;
	}
	
	public override E_UIWindow_Level UIWindowLevel()
	{
		return E_UIWindow_Level.E_UIWindow_Level_MainUIClose;
	}
	
	/// <summary>
	/// In the two scene classes checked here the popup never opens. If it is already loaded it is
	/// only shown again, so the UI prefab is loaded just once.
	/// </summary>
	public override void Open()
	{
        if (Global.GetMapSceneUIClass(-1) == AldaRix.GameFramework.Logic.SceneUIClasses.JinBiFuBen || Global.GetMapSceneUIClass(-1) == AldaRix.GameFramework.Logic.SceneUIClasses.JingYanFuBen)
        {
            return;
        }

        if(isOpen())
        {
            this.ShowControl();
        }
        else
        {
            base.Open();

            LoadUIByPath(UIConst.UI_GOODSACHIEVE_PATH);

            OpenForm();
        }
	}
	
	protected override void OnUILoadFinish(bool bSuccess)
	{
        
	}
	
	public override void Close()
    {
        // Runs before the handler is removed and the base closes, so an equip hint can still apply
        // while the icon and its goods data exist.
        this.AutoEquip();
        GoodsManager.OnGoodsRemove -= new Action<GoodsData>(OnGoodsRemoveHandler);
        base.Close();
	}
	
	public override void Update(float deltaTime)
	{

		base.Update(deltaTime);
        if(targetTime > 0)
        {
            if(curType == HintType.EquipForUse)
            {
                // The remaining time is cut down to whole seconds. With 4.7s left the button reads
                // "(4s)", and it hides once under one second remains.
                int time= (int)(targetTime - Time.realtimeSinceStartup);
                if (time <= 0)
                {
                    targetTime = -1;
                    this.HideControl();
                    AutoEquip();
                    
                }
                else
                {
                    m_Btn_Submit.Label.text = Localization.Get("STR_Tips_PeiDai")+"("+time+"s)";
                }
            }
            else if(curType == HintType.GoodForUse)
            {
                int time = (int)(targetTime - Time.realtimeSinceStartup);
                if (time <= 0)
                {
                    targetTime = -1;
                    this.HideControl();
                }
                else
                {
                    m_Btn_Submit.Label.text = Localization.Get("STR_Tips_ShiYong") + "(" + time + "s)";
                }
            }
        }

        // For an equip hint, the popup hides as soon as the item reports Using == 1, because it is
        // already equipped.
        if (goodData != null)
        {
            if (curType == HintType.EquipForUse)
            {
                if (goodData.Using == 1)
                {
                    HideControl();
                }
            }
        }
	}
	
    #endregion
	
	#region Logic代码块
	
	/// <summary>
	/// Binds the named widgets. The fade tween and panel come from m_Item, and the up arrow starts
	/// hidden until an equip hint shows it.
	/// </summary>
	protected override void InitializeComponent(bool bSuccess)
	{
        if (!bSuccess)
		{
            this.ShowControl();
		}
		m_Btn_Submit = GetTMButton(Btn_Submit);
        m_Lbl_GoodsName = GetLabel(Lbl_GoodsName);
        m_Lbl_GoodsInfo = GetLabel(Lbl_GoodsInfo);
        m_Spr_OnClick = GetSprite(Spr_OnClick);
        m_UpArrow = GetSprite(UpArrow);
        m_Item = GetGameObject(Item);
        m_IconParent = GetGameObject(IconParent);
        m_Grid = GetGrid(Grid);

        tweenAlpha = m_Item.GetComponent<TweenAlpha>();
        tweenPanel = m_Item.GetComponent<UIPanel>();

        ZhanDouLi = 0;

        NGUITools.SetActive(m_UpArrow.gameObject, false);
        
	}

    /// <summary>
    /// Zhanli is the displayed combat-power gain; when it is positive, AutoEquip may equip the item
    /// even for non-equip hints.
    /// </summary>
    public void InitData(GoodsData goodsData,HintType type,int Zhanli=0)
    {
        this.ShowControl();
        goodData = goodsData;
        var baseVo = ConfigVO<GoodVO>.Instance.GetData(goodsData.GoodsID);
        int time = 5;
        // The parameter is a comma list: the first entry is the equip countdown and the second is
        // the use countdown. For example, "3,8" gives 3s and 8s. With fewer than two entries, both
        // default to 5s.
        var  timeArray = ConfigSystemParam.GetSystemParamByName("XianShiTime", true).Split(',');
        switch(type)
        {
            case HintType.EquipForUse:
                time = timeArray.Length < 2 ? 5 : Global.SafeConvertToInt32(timeArray[0]);
                m_Btn_Submit.gameObject.SetActive(true);
                m_Btn_Submit.Label.text = Localization.Get("STR_Tips_PeiDai") + "(" + time + "s)";
                int chaZhanli = (int)(GoodsManager.GetEquipZhanLi(goodsData, true) );
                m_Lbl_GoodsInfo.text = "[8dacc8]" + Localization.Get("STR_ZHANDOULI159") + "[-][ffffff]+" + Zhanli + "[-]";
                NGUITools.SetActive(m_UpArrow.gameObject, true);
                targetTime = (Time.realtimeSinceStartup + time);
                curType = HintType.EquipForUse;
                break;
            case HintType.GoodForUse:
                time = timeArray.Length < 2 ? 5 : Global.SafeConvertToInt32(timeArray[1]);
                m_Btn_Submit.gameObject.SetActive(true);
                m_Btn_Submit.Label.text = Localization.Get("STR_Tips_ShiYong") + "(" + time + "s)";
                m_Lbl_GoodsInfo.text = "[fff1d4]"+Localization.Get("STR_HUODEXINWUPIN3891")+"[-]";
                NGUITools.SetActive(m_UpArrow.gameObject, false);
                targetTime = (Time.realtimeSinceStartup + time);
                curType = HintType.GoodForUse;
                break;
        }


        // The icon is created once and then reused on later calls.
        GoodsIcon icon = m_IconParent.GetComponentInChildren<GoodsIcon>();
        if (icon == null)
        {
            icon = GetGoodsIcon(null);
            icon.SetIconParent(m_IconParent.transform);
        }
        else
        {
            if (icon.GoodImg != null )
            {
                if (!icon.GoodImg.URL.Equals(string.Empty))
                {
                    icon.GoodImg.ReleaseImage(false);
                }
            }
            // Runs while m_HintType and ZhanDouLi still hold the previous hint, so the earlier
            // item is auto-equipped if it qualifies before its icon is cleared.
            AutoEquip();
            icon.SetGoodsIcon(null);
        }
        
        // Drops any click handler left from an earlier hint on the overlay sprite.
        UIEventListener.Get(m_Spr_OnClick.gameObject).onClick= null;
        
        m_HintType = type;
        this.ZhanDouLi = Zhanli;

        
        // Only an item with a config entry and a positive database Id gets a tip, a colored name
        // and a submit action. Otherwise the icon just shows the goods.
        if (baseVo != null && goodsData.Id > 0)
        {
            icon.goodsData = goodsData;

            icon.OnMouseButtonUp = (go) =>
                {
                    TMTools.ShowTip(icon, AldaRix.GameFramework.Logic.TipTypes.GoodsText, AldaRix.GameFramework.Logic.GoodsOwnerTypes.SysGifts, icon.goodsData, true, null, true, false);
                };

            var goodvo = ConfigVO<GoodVO>.Instance.GetData(goodsData.GoodsID);
            int quality = 0;
            string nameColor = string.Empty;
            if (goodvo != null)
            {
                quality = goodvo.GoodsQuality;
            }
            // A quality outside 0–5 leaves nameColor empty, so the name keeps the label's default
            // color.
            switch (quality)
            {
                case 0:
                    //白
                    nameColor = "[d2daf1]";
                    break;
                case 1:
                    //绿
                    nameColor = "[88f2a6]";
                    break;
                case 2:
                    //蓝
                    nameColor = "[89c1f5]";
                    break;
                case 3:
                    //紫
                    nameColor = "[c982f8]";
                    break;
                case 4:
                    //橙
                    nameColor = "[ffc259]";
                    break;
                case 5:
                    //红
                    nameColor = "[ff77ac]";
                    break;
            }
            var list = GoodsManager.GetZhuoYueAttribute(goodsData);
            string goodsName = string.Empty;
            // Items with at least one ZhuoYue attribute get a localized prefix before their title.
            if (list != null && list.Count > 0)
            {
                goodsName = Localization.Get("STR_ZHUOYUEDE1775") + baseVo.Title;
            }
            else
            {
                goodsName = baseVo.Title;
            }
            m_Lbl_GoodsName.text = nameColor + goodsName + "[-]";

            // The lambda captures this call's type and icon. Equip uses the item by its database
            // Id, use opens the self-bag tip, and both hide the popup.
            m_Btn_Submit.MouseLeftButtonUp = (go) => {
                switch (type)
                {
                    case HintType.EquipForUse:
                        GoodsManager.ToUseGoodsDBId(icon.goodsData.Id, true);
                        break;
                    case HintType.GoodForUse:
                        TMTools.ShowTip(icon, AldaRix.GameFramework.Logic.TipTypes.GoodsText, AldaRix.GameFramework.Logic.GoodsOwnerTypes.SelfBag, icon.goodsData, true, null, true, true); 
                        break;
                }
                HideControl();
            };
           
        }
          
          else
        {
            if (icon.GoodImg != null)
            {
                if (!icon.GoodImg.URL.Equals(string.Empty))
                {
                    icon.GoodImg.ReleaseImage(false);
                }
            }
            icon.SetGoodsIcon(goodsData);
           
        }

        // Resets the panel to fully opaque so a new hint is visible after an earlier fade.
        tweenPanel.alpha = 1.0f;

        GoodsManager.OnGoodsRemove += new Action<GoodsData>(OnGoodsRemoveHandler);
    }

    private void OnGoodsRemoveHandler(GoodsData removeData)
    {
        // Compares database Ids, so only removal of the item currently shown hides the popup.
        if (removeData.Id == goodData.Id)
        {
            HideControl();
        }
    }

    /// <summary>
    /// Equips the shown item only when all of these hold: an icon exists, role data is loaded, the
    /// role level is at most the AutoEquipLevel parameter, and the hint was EquipForUse or had a
    /// positive combat-power gain. For example, with AutoEquipLevel 30, a level 25 role qualifies.
    /// </summary>
    private void AutoEquip()
    {
        if (m_IconParent != null)
        {
            GoodsIcon icon = m_IconParent.GetComponentInChildren<GoodsIcon>();
            if (icon != null)
            {
                if (Global.Data.roleData != null)
                {
                    if (Global.Data.roleData.Level <= ConfigSystemParam.GetSystemParamIntNumByName("AutoEquipLevel"))
                    {
                        if ((this.m_HintType == GoodsAchieveHintLogic.HintType.EquipForUse) || this.ZhanDouLi > 0)
                        {
                            if (icon.goodsData != null)
                            {

                                GoodsManager.ToUseGoodsDBId(icon.goodsData.Id,true);
                            }
                            else
                            {
                            	Debug.LogError("为什么会为空");
                            }
                        }
                    }
                }
            }
        }
    }
	
    #endregion
}
