/*
 * Drives the breakthrough (tier-up) tab. Its widget fields are public and only m_lingliSprite is
 * looked up here, so the owner must assign the rest before Init. Init hides the effect and
 * template objects, wires the button and sets the currency icon. TabChange and RefreshTuPoUI pick
 * one of three layouts from the current tier and god level. A button click checks gold, LingLi and
 * items against the next tier's JueXingTuPoVO before sending the ShengJie request, and
 * PlayTuPoSuccEffect restarts the success effect.
 */
using System;
using UnityEngine;
using ProtoBuf;
using AldaRix.UIEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework;
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine;

/// <summary>
/// 神格觉醒突破页（需要配合逻辑类统一实现逻辑）
/// </summary>
public class ShenGeJueXingTuPoPart
{
	/// <summary>
	/// Child object names; only n_lingliSprite is looked up in this class.
	/// </summary>
	public const string n_tuPoBtn = "tuPoBtn";
	public const string n_CurLevelLabel = "CurLevelLabel";
	public const string n_NextLevelLabel = "NextLevelLabel";
	public const string n_goldValue = "goldValue";
	public const string n_maxTuPoValue = "maxTuPoValue";
	public const string n_tuPoAll = "tuPoAll";
	public const string n_tuPoEffect = "tuPoEffect";
	public const string n_tuPoXiaoHaoObj = "tuPoXiaoHaoObj";
	public const string n_tuPoPropertyItem = "tuPoPropertyItem";
	public const string n_tuPoBtnRedPoint = "tuPoBtnRedPoint";
	public const string n_tuPoPropertyGrid = "tuPoPropertyGrid";
	public const string n_skillItem = "skillItemParent";
	public const string n_zhanDouGrid = "zhanDouAttributeItemGrid";
	public const string n_tuPoXiaoHaoItemGrid = "tuPoXiaoHaoItemGrid";
	public const string n_tuPoXiaoHaoBottomObj = "tuPoXiaoHaoBottomObj";
	public const string n_maxTuPoDes = "maxTuPoDes";
	public const string n_lingLiValue = "lingLiValue";
	public const string n_lingliSprite = "lingliSprite";

	public TMButton m_tuPoBtn;

	public UILabel m_CurLevelLabel;
	public UILabel m_NextLevelLabel;
	public UILabel m_goldValue;
	public UILabel m_maxTuPoValue;
	public UILabel m_maxTuPoDes;
	public UILabel m_lingLiValue;

	public GameObject m_tuPoAll;
	public GameObject m_tuPoEffect;
	public GameObject m_tuPoXiaoHaoObj;
	public GameObject m_tuPoPropertyItem;
	public GameObject m_tuPoBtnRedPoint;
	public GameObject m_skillItemObj;
	public GameObject m_tuPoXiaoHaoBottomObj;

	public UIGrid m_tuPoPropertyGrid;
	public UIGrid m_tuPoZhanDouGrid;
	public UIGrid m_tuPoXiaoHaoItemGrid;
	public UISprite m_lingliSprite;

	/// <summary>
	/// 初始化
	/// </summary>
	/// <param name="parentGo"></param>
	public void Init(GameObject parentGo)
	{
		// The effect, the template rows and the red point all start hidden.
		NGUITools.SetActive(m_tuPoEffect, false);
		NGUITools.SetActive(m_skillItemObj, false);
		NGUITools.SetActive(m_tuPoPropertyItem, false);
		NGUITools.SetActive(m_tuPoBtnRedPoint, false);

		m_tuPoBtn.MouseLeftButtonUp = OntuPoBtnClick;

		// Registers the effect's renderers so it draws in front of the widgets.
		Global.AddTMUIRenderWidgets (m_tuPoEffect, TMUIRendererQueue.InFrontOfWidget);

		// parentGo is used only for this sprite lookup.
		m_lingliSprite = Global.GetSprite(parentGo, n_lingliSprite);
		m_lingliSprite.spriteName = UIHelper.GetCurrencyAtlasSpriteName(CostType.GodHeadLingLi);
	}

	/// <summary>
	/// 选项卡切换
	/// </summary>
	public void TabChange()
	{
		RefreshTuPoUI();
		// Hiding the effect after a refresh keeps a success effect from still showing when the tab
		// is entered again.
		NGUITools.SetActive(m_tuPoEffect, false);
	}

	/// <summary>
	/// 突破按钮点击
	/// </summary>
	/// <param name="go"></param>
	private void OntuPoBtnClick(GameObject go)
	{
		if(isCanTuPo())
		{
			// The request is sent only after every local check passes; nothing on screen changes
			// here.
			ShenGeJueXingManager.CMD_SPR_GODHOODOPT_SendMsg (ShenGeClientToServerType.ShengJie);
		}
	}

	/// <summary>
	/// 是否可以突破
	/// </summary>
	/// <returns></returns>
	private bool isCanTuPo()
	{
		int curJieShu = ShenGeJueXingManager.CurJieShu;
		int curLevel = ShenGeJueXingManager.CurLevel;
		int maxJieShu = ShenGeJueXingManager.GetMaxJieShu();
		// At the top tier there is nothing to break through to, so no hint is shown.
		if(curJieShu >= maxJieShu)	//突破满级
		{
			return false;
		}

		int tuPoJieShu = curJieShu + 1;
		// Costs come from the next tier's entry, not the current one.
		JueXingTuPoVO tuPoVo = ShenGeJueXingManager.GetCurJueXingTuPoVO(tuPoJieShu);

		//金币不足
		long curCost = Global.Data.roleData.Money1;
		long needCost = tuPoVo.JinBi;
		// Checks run in order gold, LingLi, then items; the first shortage shows a hint and a
		// guide window and returns false, so one click gives at most one hint.
		if(curCost < needCost)
		{
			Super.HintMainText(Localization.Get("STR_ITEM_GOLD_NOTENOUGH"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
			
			Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedJinbi, null, string.Empty, string.Empty);
			
			return false;
		}

		//灵力不足
		long needLingli = tuPoVo.LingLi;
		long curLingli = Global.Data.roleData.LingLi;
		if(curLingli < needLingli)
		{
			Super.HintMainText(Localization.Get("STR_LINGLIBUZU463"), 0, MainHintLogic.HintIconType.Goods, -1, -1);

			Super.ShowGuideWindow(UIHelper.GetGoodIDByCurrencyType(MoneyTypes.GodHeadLingLi), null, string.Empty, string.Empty);

			return false;
		}

		//材料不足
		bool haveItemNotEnought = false;
		int neddItemID = 0;
		string[] costStrs = null;
		int needItemCount = 0;
		int itemCount = 0;
		for(int i = 0; i < tuPoVo.GoodIdStrs.Length; ++i)
		{
			// Each entry is "id,count", so "1001,3" needs 3 of item 1001; both parts must parse as
			// integers.
			costStrs = tuPoVo.GoodIdStrs[i].Split(new char[] { ',' });
			neddItemID = int.Parse(costStrs[0]);
			needItemCount = int.Parse(costStrs[1]);
			itemCount = GoodsManager.GetTotalGoodsCountByID(neddItemID);
			if(itemCount < needItemCount)
			{
				haveItemNotEnought = true;
				// Stopping at the first short item leaves neddItemID pointing at that item for the
				// guide window.
				break;
			}
		}
		if(haveItemNotEnought)
		{
			Super.HintMainText(Localization.Get("STR_DAOJUBUZU4483"), 0, MainHintLogic.HintIconType.Goods, -1, -1);

			Super.ShowGuideWindow(neddItemID, null, string.Empty, string.Empty);

			return false;
		}

		return true;
	}

	/// <summary>
	/// 突破成功特效播放
	/// </summary>
	public void PlayTuPoSuccEffect()
	{
		// Switching off and then on restarts the effect even when it is already active.
		NGUITools.SetActive(m_tuPoEffect, false);
		NGUITools.SetActive(m_tuPoEffect, true);
	}

	/// <summary>
	/// 突破UI刷新
	/// </summary>
	public void RefreshTuPoUI()
	{
		int maxJieShu = ShenGeJueXingManager.GetMaxJieShu();
		int curJieShu = ShenGeJueXingManager.CurJieShu;
		int nextJieShu = curJieShu + 1;
		// Clamp so the next tier never passes the max; at the top tier both labels show the same
		// number.
		nextJieShu = nextJieShu <= maxJieShu ? nextJieShu : maxJieShu;
		m_CurLevelLabel.text = string.Format(Localization.Get("STR_RANK"), curJieShu);
		m_NextLevelLabel.text = string.Format(Localization.Get("STR_RANK"), nextJieShu);
		m_maxTuPoValue.text = string.Format(Localization.Get("STR_RANK"), curJieShu.ToString());

		JueXingTuPoVO jueXingTuPoVo = ShenGeJueXingManager.GetCurJueXingTuPoVO(nextJieShu);
		
		// True when the role's GodHeadLevel is below the ShenGeJieShu that the next tier requires,
		// despite the name; GodHeadLevel 3 against a requirement of 4 gives true.
		bool isEqualGodLevel = Global.Data.roleData.GodHeadLevel < jueXingTuPoVo.ShenGeJieShu;	//激活神格阶数是否已达上限

		bool isMaxJieShu = curJieShu >= maxJieShu;	//是否觉醒突破满级

		// Three layouts: god level short of the requirement with the tier not capped, tier capped,
		// or the normal layout with costs.
		if (isEqualGodLevel || isMaxJieShu) 
		{
			NGUITools.SetActive(m_tuPoAll, true);

			if(isEqualGodLevel && !isMaxJieShu)
			{
				// Costs stay visible but the bottom part and max value are hidden, and the text
				// names the required god tier.
				NGUITools.SetActive(m_tuPoXiaoHaoObj, true);
				NGUITools.SetActive(m_tuPoXiaoHaoBottomObj, false);
				NGUITools.SetActive(m_maxTuPoValue.gameObject, false);
				
				m_maxTuPoDes.text = string.Format(Localization.Get("STR_ShenGeJueXing_NoCanTuPo"), jueXingTuPoVo.ShenGeJieShu);
			}
			else
			{
				// Capped tier: costs hidden, the max value label shows the current tier, and the
				// max text is used.
				NGUITools.SetActive(m_tuPoAll, true);
				NGUITools.SetActive(m_tuPoXiaoHaoObj, false);
				NGUITools.SetActive(m_maxTuPoValue.gameObject, true);

				m_maxTuPoDes.text = Localization.Get("STR_ShenGeJueXing_TuPoMaxJieShu");
			}
		} 
		else 
		{
			// Normal case: the capped or blocked block is hidden and the full cost area is shown.
			NGUITools.SetActive(m_tuPoAll, false);
			NGUITools.SetActive(m_tuPoXiaoHaoObj, true);
			NGUITools.SetActive(m_tuPoXiaoHaoBottomObj, true);
		}
	}
}
