namespace AldaRix.GameEngine.Logic
{
    /// <summary>
    /// Rows of the buffer goods table beside BufferGoodTypes, read by EquipManager.GetBufferGoodsID.
    /// </summary>
    public static class EquipBufferType
    {
        public const int EquipImporveTabGoodsUseNumBegin = 2;
    }
}
