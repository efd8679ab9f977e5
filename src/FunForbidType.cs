/// <summary>
/// Feature ids for Global.IsForbidFun (GongNengIDs).
/// </summary>
public static class FunForbidType
{
    public const int E_FUNFORBID_HYSY = (int)GongNengIDs.KuafuHuanyingsiyuan;
}
