/// <summary>
/// ChongZhiUILogic.curType: the window that opened the charge window, 0 none.
/// </summary>
public static class CUR_CHONGZHI_TYPE
{
    public const int ENG_CHONGZHI = 0;
}
