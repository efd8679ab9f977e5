using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    /// <summary>
    /// The server's answer to a talk with an NPC (CMD_SPR_CLICKED_NPC): the NPC talked to and the
    /// operations (NPC scripts) it offers the role.
    /// </summary>
    [ProtoContract]
    public class NPCData
    {
        [ProtoMember(1)]
        public int ExtensionID;
        [ProtoMember(2)]
        public int MapCode;
        [ProtoMember(3)]
        public int NPCID;
        [ProtoMember(4)]
        public List<int> OperationIDs;
    }
}
