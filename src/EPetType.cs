/// <summary>
/// Four pet kinds numbered 1 to 4; the default value 0 has no member.
/// </summary>
public enum EPetType
{
    Moliang = 1,
    Muli = 2,
    Jianshou = 3,
    Zhili = 4,
}
