using AldaRix.GameEngine.Logic;

/// <summary>
/// Activity tip types the open-day filter names: the siege (sbk) and its banquet (yhcj) by their
/// ActivityTipType numbers.
/// </summary>
public enum OpTipType
{
    sbk = ActivityTipType.ShaBaKe,
    yhcj = ActivityTipType.ShaBaKeYanHui,
    jyfld = 12,
}
