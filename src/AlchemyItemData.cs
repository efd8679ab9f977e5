/// <summary>
/// 炼金数据
/// </summary>
public class AlchemyItemData
{
    /// <summary>
    /// [=1]炼金配置表索引
    /// </summary>
    public int ID;

    /// <summary>
    /// [=20000]单次花费金子
    /// </summary>
    public int CostMoney;

    /// <summary>
    /// [=3]最大进金次数
    /// </summary>
    public int maxLianJinTime;

    /// <summary>
    /// [=0]已使用次数
    /// </summary>
    public int mUsedTimes;

    public int giftGoodsCount = -1;

    /// <summary>
    /// [=0]引导窗口表id
    /// </summary>
    public int TipId;

    public bool isTimeEnough = true;

    public bool isFree = true;

    public AlchemyItemData() { }

    /// <summary>
    /// A nonzero id also overwrites ID; with 0 the stored ID is looked up.
    /// </summary>
    public AlchemyVO GetStaticVO(int id = 0)
    {
        if (id!=0)
        {
            ID = id;
        }
        return ConfigVO<AlchemyVO>.Instance.GetData(ID);
    }
}
