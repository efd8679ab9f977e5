/// <summary>
/// Systems the entrance window checks against the server's forbidden-function list, by their
/// feature ids.
/// </summary>
public enum GameSystemFunctions
{
    XinZuoShouHu = GongNengIDs.GamePayerRolePartXingZuo,
    YuanSuSystem = GongNengIDs.YuanSuHeart,
    Marriage = GongNengIDs.Marriage,
    Runes = GongNengIDs.MingWen,
    fashion_clothing = GongNengIDs.Fashion,
    God_head = GongNengIDs.GodHead,
    HolyShield = GongNengIDs.HolyShield,
    ornament = GongNengIDs.Ornament,
}
