using ProtoBuf;

namespace Server.Data
{
    /// <summary>
    /// One line of a guild's league arena fight log, as the server words it.
    /// </summary>
    [ProtoContract]
    public class LeagueArenaBHLogData
    {
        [ProtoMember(1)]
        public string LogStr = string.Empty;

        /// <summary>
        /// The line shown in the log list of the role with the given name.
        /// </summary>
        public string GetLogStr(string roleName)
        {
            return LogStr;
        }
    }
}
