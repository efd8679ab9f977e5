// Stand-in for the MSDK: the guild a QQ group call is about.
namespace Msdk
{
    public class GameGuild
    {
        public string guildId;

        public string guildName;

        public string zoneId;
    }
}
