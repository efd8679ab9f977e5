using AldaRix.UIEngine;
using Server.Data;

/// <summary>
/// The shop of the server-merge event: keeps the buy counts the server sends.
/// </summary>
public class HeFuHuoDongStoreUILogic : SelroRel
{
    private ColorfulGiftShopLimitRes m_Limits;
    private ColorfulGiftBGRes m_LastBuy;

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_HeFuHuoDong_Store;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    public override void Open()
    {
        if (isOpen())
        {
            Close();
        }
        m_bIsFullScreenUI = true;
        base.Open();
        LoadUIByPath(UIConst.UI_HEFU_STORE_PATH);
        OpenForm();
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        if (!bSuccess)
        {
            Close();
            return;
        }
        TMButton close = GetTMButton("BtnClose");
        if (close != null)
        {
            close.MouseLeftButtonUp = s => Close();
        }
    }

    public void BuySuccessRefresh(ColorfulGiftBGRes res)
    {
        m_LastBuy = res;
    }

    /// <summary>
    /// The buy counts may be missing (null); the shop then keeps the last ones.
    /// </summary>
    public void ReturnGetItemInfo(ColorfulGiftShopLimitRes limits)
    {
        if (limits != null)
        {
            m_Limits = limits;
        }
    }
}
