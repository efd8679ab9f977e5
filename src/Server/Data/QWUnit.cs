/*
 * Holds one role summary as a protobuf-net message and moves it to and from one XML element. Parse
 * reads attributes into the fields, and ToString writes a Friend element with the same attribute
 * names, so its output, once loaded as an XElement, reads back through Parse.
 */
using System;
using Mellalia.Xml;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class QWUnit
    {
        [ProtoMember(1)]
        public int ChangeLifeCount;
        [ProtoMember(2)]
        public string IosAndroid;
        [ProtoMember(3)]
        public DateTime LogoutDateTime;
        [ProtoMember(4)]
        public string QWType;
        [ProtoMember(5)]
        public int combatForce;
        [ProtoMember(6)]
        public long lastSendTime;
        [ProtoMember(7)]
        public int level;
        [ProtoMember(8)]
        public int occupation;
        [ProtoMember(9)]
        public int rid;
        [ProtoMember(10)]
        public string roleName;
        [ProtoMember(11)]
        public string uid;
        [ProtoMember(12)]
        public long zoneID;
        /// <summary>
        /// Fills only the ten fields that ToString writes; QWType and IosAndroid keep whatever they
        /// already held.
        /// </summary>
        public void Parse(XElement xml)
        {
            xml.ParseStr("uid", ref uid);
            xml.ParseInt("rid", ref rid);
            xml.ParseStr("roleName", ref roleName);
            xml.ParseInt("level", ref level);
            xml.ParseInt("occupation", ref occupation);
            xml.ParseInt("ChangeLifeCount", ref ChangeLifeCount);
            xml.ParseInt("combatForce", ref combatForce);
            xml.ParseLong("zoneID", ref zoneID);
            xml.ParseLong("lastSendTime", ref lastSendTime);
            // TryParse leaves DateTime.MinValue in LogoutDateTime when the text does not parse,
            // including an empty string, instead of throwing.
            DateTime.TryParse(xml.GetAttributeStr("LogoutDateTime"), out LogoutDateTime);
        }
        public override string ToString()
        {
            // SecurityElement.Escape stops quotes, ampersands and angle brackets in uid and
            // roleName from breaking the attributes. The date keeps whole seconds only, so a round
            // trip drops any fraction of a second.
            return string.Format("<Friend uid=\"{0}\" rid=\"{1}\" roleName=\"{2}\" level=\"{3}\" occupation=\"{4}\" ChangeLifeCount=\"{5}\" combatForce=\"{6}\" zoneID=\"{7}\" lastSendTime=\"{8}\" LogoutDateTime=\"{9}\" />",
                System.Security.SecurityElement.Escape(uid), rid, System.Security.SecurityElement.Escape(roleName), level, occupation, ChangeLifeCount, combatForce, zoneID, lastSendTime, LogoutDateTime.ToString("yyyy-MM-dd HH:mm:ss"));
        }
    }
}
