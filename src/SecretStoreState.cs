/// <summary>
/// State of a secret store offer as the server sends it.
/// </summary>
public enum SecretStoreState
{
    Buy = 0,
    Zhifu = 1,
    CanGet = 2,
    AlreadyGet = 3,
}
