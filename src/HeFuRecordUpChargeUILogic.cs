using AldaRix.UIEngine;
using Server.Data;

/// <summary>
/// The accumulated-charge page of the server-merge event: shows the activity the server sends and the result of a claim.
/// </summary>
public class HeFuRecordUpChargeUILogic : SelroRel
{
    private ResHFActivityData m_ActivityData;

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_HeFuHuoDong_TotalCharge;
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
        LoadUIByPath(UIConst.UI_HEFU_TOTALCHARGE_PATH);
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

    public void RefreshActivityInfo(ResHFActivityData data)
    {
        m_ActivityData = data;
        UILabel count = GetLabel("ActivityCount");
        if (count != null && data != null && data.objArray != null)
        {
            count.text = data.objArray.Length.ToString();
        }
    }

    /// <summary>
    /// A claim that succeeded (resCode 1) shows the claimed value.
    /// </summary>
    public void RefreshAwardResult(ResHFActivityAwardData data)
    {
        if (data == null)
        {
            return;
        }
        UILabel result = GetLabel("AwardResult");
        if (result != null)
        {
            result.text = data.resCode == 1 ? data.value.ToString() : string.Empty;
        }
    }
}
