/// <summary>
/// The config tables CMD_SPR_NOTIFY_CONFIG asks the server to send: 0 the reward (exchange) table.
/// </summary>
public enum SprNotifyType
{
    REWARD_SHOW = 0,
}
