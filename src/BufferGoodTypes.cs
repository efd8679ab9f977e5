/// <summary>
/// Rows of the buffer goods table, read by EquipManager.GetBufferGoodsID.
/// </summary>
public enum BufferGoodTypes
{
    eWuXue = 0,
    eJingMai = 1,
}
