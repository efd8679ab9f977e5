/// <summary>
/// Special ids the NPC script request takes: eRA_lastNpcUid (1000000) runs the script on the
/// role's last NPC, as leaving a copy does.
/// </summary>
public enum eRoleAttr
{
    eRA_lastNpcUid = 1000000,
}
