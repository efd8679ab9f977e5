/*
 * Holds the widgets of one JueXing section and checks the costs before asking the server to
 * perform JueXing. Init uses the public widget fields directly, so they must be assigned before it
 * runs. It hides the template item, creates a hidden effect and wires the button.
 * OnjueXingBtnClick reads the cost record from ShenGeJueXingManager and checks gold, then LingLi,
 * then each material. At the first shortfall it shows a hint and a guide window and stops; if
 * nothing is short it sends the JueXing request. PlayJueXingEffect reveals the effect that Init
 * created.
 */
using UnityEngine;

public class ShenGeJueXingAttributePart
{
    public const string n_jueXingBtn = "jueXingBtn";
    public const string n_JueXingXiaoHaoGlodNum = "JueXingXiaoHaoGlodNum";
    public const string n_jiChuAttributeItem = "jiChuAttributeItem";
    public const string n_skillItemParent = "skillItemParent";
    public const string n_jueXingXiaoHaoObj = "jueXingXiaoHaoObj";
    public const string n_jiChuShuXingGrid = "jiChuShuXingGrid";
    public const string n_zhanDouAttributeItemGrid = "jichu_zhanDouAttributeItemGrid";
    public const string n_jueXingXiaoHaoItemGrid = "jueXingXiaoHaoItemGrid";
    public const string n_jueXingEffectParent = "jueXingEffectParent";
    public const string n_lingLiValue = "lingLiValue";
    public const string n_lingliSprite = "lingliSprite";

    public TMButton m_jueXingBtn;
    public UILabel m_JueXingXiaoHaoGlodNum;
    public UILabel m_lingLiValue; //灵力值

    public GameObject m_jiChuAttributeItem;
    public GameObject m_skillItemParent;
    public GameObject m_jueXingXiaoHaoObj;
    public GameObject m_jueXingEffectParent;

    public UIGrid m_jiChuShuXingGrid;
    public UIGrid m_zhanDouAttributeItemGrid;
    public UIGrid m_jueXingXiaoHaoItemGrid;
    public UISprite m_lingliSprite;

    public void Init(GameObject parentGo)
    {
        NGUITools.SetActive(m_jiChuAttributeItem, false);
        NGUITools.SetActive(m_skillItemParent, false);
        // The prefab is loaded from Resources and cloned under m_jueXingEffectParent on each Init
        // call; the clone is set to the Overlay render queue, and then the parent is hidden until
        // PlayJueXingEffect runs.
        GameObject effectGo = Resources.Load("UITeXiao/Prefabs_new/QiangHuaJieMian/JueXingChengGong_effect") as GameObject;
        effectGo = NGUITools.AddChild(m_jueXingEffectParent, effectGo);
        AldaRix.GameEngine.Logic.Global.AddTMUIRenderWidgets(effectGo, TMUIRendererQueue.Overlay);
        NGUITools.SetActive(m_jueXingEffectParent, false);
        m_jueXingBtn.MouseLeftButtonUp = OnjueXingBtnClick;
        // Unlike the other fields, this one is found by name under parentGo; it then gets the
        // GodHeadLingLi currency sprite.
        m_lingliSprite = AldaRix.GameEngine.Logic.Global.GetSprite(parentGo, n_lingliSprite);
        m_lingliSprite.spriteName = UIHelper.GetCurrencyAtlasSpriteName(AldaRix.GameEngine.CostType.GodHeadLingLi);
    }

    public void OnjueXingBtnClick(GameObject go)
    {
        ShenGeJueXingVO vo = ShenGeJueXingManager.GetShenGeJueXingVO();
        long yourMoney = AldaRix.GameEngine.Logic.Global.Data.roleData.Money1;
        long needMoney = vo.JinBi;
        // Gold is checked first; for example, 900 gold against a JinBi cost of 1000 shows the gold
        // hint and the NeedJinbi guide, and nothing further is checked.
        if(yourMoney < needMoney)
        {
            AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_ITEM_GOLD_NOTENOUGH"), 0, MainHintLogic.HintIconType.Goods);
            AldaRix.GameFramework.Logic.Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedJinbi);
            return;
        }
        long needLingLi = vo.LingLi;
        long yourLingLi =  AldaRix.GameEngine.Logic.Global.Data.roleData.LingLi;
        // LingLi is checked only after gold passes; the guide opened is for the goods ID of the
        // GodHeadLingLi currency.
        if(yourLingLi < needLingLi)
        {
            AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_LINGLIBUZU463"), 0, MainHintLogic.HintIconType.Goods);
            AldaRix.GameFramework.Logic.Super.ShowGuideWindow(UIHelper.GetGoodIDByCurrencyType(AldaRix.GameEngine.Logic.MoneyTypes.GodHeadLingLi));
            return;
        }
        int toolGoodsId = 0;
        int toolGoodsNum = 0;
        int needGoodsNum = 0;
        string[] tempStrs = null;
        bool isNotEnough = false;
        // Each entry is an "id,count" string; for example, "5,3" with 2 owned ends the loop and
        // leaves toolGoodsId at 5 for the guide window below.
        for (int i = 0; i < vo.GoodIdStrs.Length; i++)
        {
            tempStrs = vo.GoodIdStrs[i].Split(',');
            toolGoodsId = int.Parse(tempStrs[0]);
            toolGoodsNum = GoodsManager.GetTotalGoodsCountByID(toolGoodsId);
            needGoodsNum = int.Parse(tempStrs[1]);
            if (toolGoodsNum < needGoodsNum)
            {
                isNotEnough = true;
                break;
            }
        }
        if (isNotEnough)
        {
            AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_ShenGeJueXing_CaiLiaoBuZu"), 0, MainHintLogic.HintIconType.Goods);
            AldaRix.GameFramework.Logic.Super.ShowGuideWindow(toolGoodsId);
            return;
        }
        // Reached only when gold, LingLi and every material are sufficient; nothing is deducted
        // here.
        ShenGeJueXingManager.CMD_SPR_GODHOODOPT_SendMsg(ShenGeClientToServerType.JueXing);
    }

    public void PlayJueXingEffect()
    {
        // Only activates the parent; nothing in this class hides it again.
        NGUITools.SetActive(m_jueXingEffectParent, true);
    }

    public void Clear()
    {

    }
}
