/*
 * Chat state enum with fixed values 0 to 9; unset fields read as Default.
 */
namespace Server.Data
{
    public enum ChatMsgState
    {
        Default = 0,
        None = 1,
        CHAT_MSG_STATE_VOICECHAT = 2,
        CHAT_NOTHING = 3,
        EnvelopeRequest = 4,
        EnvelopeResult = 5,
        JoinParty = 6,
        Normal = 7,
        SEND_VOICE_CHAT = 8,
        Voice = 9,
    }
}
