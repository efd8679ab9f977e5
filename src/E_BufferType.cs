/// <summary>
/// BufferData.BufferID of buffs the client makes itself.
/// </summary>
public enum E_BufferType
{
    E_BufferType_HONGHU_CHENGHAO = 2000,
}
