/*
 * Protobuf-net per-role activity state: achievements and values keyed by int id, a custom string
 * and an int value; empty dictionaries arrive as null.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class MRoleActivity
    {
        [ProtoMember(1)]
        public Dictionary<int, MActivityRoleAchievement> m_achievements;
        [ProtoMember(2)]
        public Dictionary<int, MRoleActivityValues> m_values;
        [ProtoMember(3)]
        public string m_custom;
        [ProtoMember(4)]
        public int m_value;
    }
}
