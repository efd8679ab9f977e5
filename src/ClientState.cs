/// <summary>
/// Where the client stands in the sign-in flow (MainGame.m_clintState).
/// </summary>
public enum ClientState
{
    BeforeLogin,
    AfterLogin,
    SelectRole,
}
