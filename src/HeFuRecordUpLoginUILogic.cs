using AldaRix.UIEngine;

/// <summary>
/// The accumulated logins' page of the server-merge event (HeFuRecordUpUILogic's list): asks its activity once its view is loaded.
/// </summary>
public class HeFuRecordUpLoginUILogic : HeFuRecordUpUILogic
{
    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_HeFuHuoDong_TotalLogin;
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
        LoadUIByPath(UIConst.UI_HEFU_TOTALLOGIN_PATH);
        OpenForm();
    }

    /// <summary>
    /// The list is laid out once the activity's answer comes (RefreshActivityInfo), for the type set after the base's
    /// first layout, which lays out nothing while no type is set.
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        base.OnUILoadFinish(bSuccess);
        HeFuRecordUpManager.Instance.OpenedActivityType = HeFuActivitiesType.ETotalLogin;
        HeFuRecordUpManager.Instance.CMD_SPR_MERGESERVER_INFOS_UpMsg(HeFuHuoDongType.EMergeLoginActProp);
    }
}
