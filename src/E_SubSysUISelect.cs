/// <summary>
/// The ID of SystemSettingUILogic.DPSelectedItem: 0 is the auto fight.
/// </summary>
public enum E_SubSysUISelect
{
    E_CloseUI = 1,
}
