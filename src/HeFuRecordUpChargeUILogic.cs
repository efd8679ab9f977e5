using AldaRix.UIEngine;

/// <summary>
/// The accumulated top-ups' page of the server-merge event (HeFuRecordUpUILogic's list): asks its activity once its view is loaded.
/// </summary>
public class HeFuRecordUpChargeUILogic : HeFuRecordUpUILogic
{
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

    /// <summary>
    /// The list is laid out once the activity's answer comes (RefreshActivityInfo), for the type set after the base's
    /// first layout, which lays out nothing while no type is set.
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        base.OnUILoadFinish(bSuccess);
        HeFuRecordUpManager.Instance.OpenedActivityType = HeFuActivitiesType.ETotalCharge;
        HeFuRecordUpManager.Instance.CMD_SPR_MERGESERVER_INFOS_UpMsg(HeFuHuoDongType.EMergeTotalRechargeProp);
    }
}
