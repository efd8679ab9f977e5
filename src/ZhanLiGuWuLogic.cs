/*
 * Window for buying a temporary buff with one of two currencies. InitializeComponent reads two int
 * arrays from system params and selects the first currency by default. In each array, [0] is shown
 * as the cost and checked against funds, [1] goes to FormatBuffDesc, and [2] is formatted as a
 * duration. Whichever selection sprite is enabled marks the chosen currency, and the checkbox
 * handlers swap the sprites and the info text. OnSubmit reads the sprite, checks funds, asks for
 * confirmation if buff 85 or 86 exists, sends the request and closes.
 */
using UnityEngine;
using AldaRix.UIEngine;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine.Network;
using Server.Data;


public class ZhanLiGuWuLogic : SelroRel
{
    const string Btn_Submit = "Btn_Submit";
    const string Btn_Close = "Btn_Close";
    const string Btn_JinBiCheckbox = "Btn_JinBiCheckbox";
    const string Btn_ZuanShiCheckbox = "Btn_ZuanShiCheckbox";
    const string SprSelectJinBi = "SprSelectJinBi";
    const string SprSelectZuanShi = "SprSelectZuanShi";
    const string Lbl_JinBiCost = "Lbl_JinBiCost";
    const string Lbl_ZuanShiCost = "Lbl_ZuanShiCost";
    const string Lbl_Info = "Lbl_Info";


    TMButton m_Btn_Submit;
    TMButton m_Btn_Close;
    TMButton m_Btn_JinBiCheckbox;
    TMButton m_Btn_ZuanShiCheckbox;
    UISprite m_SprSelectJinBi;
    UISprite m_SprSelectZuanShi;
    UILabel m_Lbl_JinBiCost;
    UILabel m_Lbl_ZuanShiCost;
    UILabel m_Lbl_Info;


    int[] GoldParams;
    int[] ZuanShiParams;

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_ZhanLiGuWu;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    // 加载UI
    public override void Open()
    {
        if (this.isOpen())
        {
            Close();
        }
        base.Open();

        LoadUIByPath(UIConst.UI_ZHANLIGUWU_PATH);
        OpenForm();
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        
    }

    public override void Close()
    {
        base.Close();
    }

    #region 初始化界面
    // 初始化界面，失败则关闭
    protected override void InitializeComponent(bool bSuccess)
    {
        if (!bSuccess)
        {
            Close();
            return;
        }
        m_Btn_Submit = GetTMButton(Btn_Submit);
        m_Btn_Close = GetTMButton(Btn_Close);
        m_Btn_JinBiCheckbox = GetTMButton(Btn_JinBiCheckbox);
        m_Btn_ZuanShiCheckbox = GetTMButton(Btn_ZuanShiCheckbox);
        m_SprSelectJinBi = GetSprite(SprSelectJinBi);
        m_SprSelectZuanShi = GetSprite(SprSelectZuanShi);
        m_Lbl_JinBiCost = GetLabel(Lbl_JinBiCost);
        m_Lbl_ZuanShiCost = GetLabel(Lbl_ZuanShiCost);
        m_Lbl_Info = GetLabel(Lbl_Info);

        m_Btn_Close.MouseLeftButtonUp = delegate(GameObject s) { Close(); } ;
        m_Btn_JinBiCheckbox.MouseLeftButtonUp = delegate(GameObject s)
        {
            m_SprSelectJinBi.enabled = true;
            m_SprSelectZuanShi.enabled = false;
            m_Lbl_Info.text = string.Format(Localization.Get("STR_GUWUJIANGHUODEDE4981"), GoodVOLogic.FormatBuffDesc(GoldParams[1]), UIHelper.FormatSecsShort(GoldParams[2], "-"));
        };
        m_Btn_ZuanShiCheckbox.MouseLeftButtonUp = delegate(GameObject s) 
        {
            m_SprSelectJinBi.enabled = false;
            m_SprSelectZuanShi.enabled = true;
            m_Lbl_Info.text = string.Format(Localization.Get("STR_GUWUJIANGHUODEDE4981"), GoodVOLogic.FormatBuffDesc(ZuanShiParams[1]), UIHelper.FormatSecsShort(ZuanShiParams[2], "-"));
        };
        m_Btn_Submit.MouseLeftButtonUp = delegate(GameObject s) { OnSubmit(); };

        GoldParams = ConfigSystemParam.GetSystemParamIntArrayByName("AngelTempleGoldBuff", ',');
        ZuanShiParams = ConfigSystemParam.GetSystemParamIntArrayByName("AngelTempleZuanshiBuff", ',');

        m_SprSelectJinBi.enabled = true;
        m_SprSelectZuanShi.enabled = false;
        m_Lbl_JinBiCost.text = GoldParams[0] + "";
        m_Lbl_ZuanShiCost.text = ZuanShiParams[0] + "";
        m_Lbl_Info.text = string.Format(Localization.Get("STR_GUWUJIANGHUODEDE4981"), GoodVOLogic.FormatBuffDesc(GoldParams[1]), UIHelper.FormatSecsShort(GoldParams[2], "-"));
    }
    #endregion 初始化界面

    void OnSubmit()
    {
        // Type 1 when the diamond sprite is enabled, else 0.
        int type = m_SprSelectZuanShi.enabled ? 1 : 0;

        if (type == 0)
        {
            // The gold cost is checked against Money1 plus YinLiang combined. For example, a cost
            // of 100000 passes with 60000 and 50000.
            if (GoldParams[0] > (Global.Data.roleData.Money1 + Global.Data.roleData.YinLiang))
            {
                Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedJinbi, null, string.Empty, string.Empty);
                return;
            }
        }
        else if (ZuanShiParams[0] > Global.Data.roleData.UserMoney)
        {
            // When funds are short, the guide window shows and this window stays open.
            Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedYuanBao, null, string.Empty, string.Empty);
            return;
        }

        // If buff 85 or 86 is present, the request is sent only when the message box is confirmed.
        if (BuffManager.IsBufferExist(85))
        {
            TMUITool.MessageBox(Localization.Get("STR_DANGQIANYIYOUJINBI4982"), delegate(GameObject sv)
            {
                GameInstance.Game.SpriteAngelTempleGuLiInfoCmd(type);
            });
        }
        else if (BuffManager.IsBufferExist(86))
        {
            TMUITool.MessageBox(Localization.Get("STR_DANGQIANYIYOUZUANSHI4983"), delegate(GameObject sv)
            {
                GameInstance.Game.SpriteAngelTempleGuLiInfoCmd(type);
            });
        }
        else
        {
            GameInstance.Game.SpriteAngelTempleGuLiInfoCmd(type);
        }
        // Closes right away, without waiting for the message box answer.
        Close();
    }
}
