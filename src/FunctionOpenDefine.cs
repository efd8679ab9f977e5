public static class FunctionOpenDefine
{
    /// <summary>
    /// Features as Global.IsForbidFun knows them (GongNengIDs).
    /// </summary>
    public enum E_FunctionOpen
    {
        Inscription_Function = GongNengIDs.MingWen,
    }
}
