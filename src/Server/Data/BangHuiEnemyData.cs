/*
 * Protobuf entry for another BangHui: id, name, zone and war time.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class BangHuiEnemyData
    {
        /// <summary>
        /// Sent alongside the integer nRelationShip; nothing here keeps the two in step.
        /// </summary>
        [ProtoMember(1)]
        public BangHuiRelationShip RelationShip;
        [ProtoMember(2)]
        public int nEnemyBHID;
        [ProtoMember(3)]
        public int nRelationShip;
        [ProtoMember(4)]
        public string strBHName;
        [ProtoMember(5)]
        public string strWarTime;
        [ProtoMember(6)]
        public int nZoneID;
    }
}
