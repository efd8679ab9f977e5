/// <summary>
/// Constants the windows pass along as they are.
/// </summary>
public static class Define
{
    /// <summary>
    /// The chuan dao prompt when no reward is left today: its box type, with the "don't show again"
    /// toggle, and no activity.
    /// </summary>
    public const MsgBoxUILogic.MsgBoxBtnType CHUANDAO_RENWUT = MsgBoxUILogic.MsgBoxBtnType.IsChuanDaoIgnoreAward;

    public const int CHUANDAO_RENWU = -1;
}
