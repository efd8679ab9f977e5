/// <summary>
/// StateNotifyEventArgs.state of GScene.AutoFindRoadDecoNotify: 0 no auto path-finding.
/// </summary>
public enum E_FunctionalState
{
    kIdle = 0,
}
