/// <summary>
/// 幻饰系统agentTab页面
/// </summary>
public enum ShowQiangHuaTab
{
    /// <summary>
    /// Wings is 4 and Horcrux is 3. The declaration order does not follow the values.
    /// </summary>
    None = 0,
    Fashion = 1,//时装
    Weapon = 2,//武器
    Wings = 4,//翅膀
    Horcrux = 3//魂器
}
