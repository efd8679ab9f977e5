/*
 * Protobuf list of chest positions of one type, with lookups that return null, -1 or 0 when
 * positons is null. A position counts as loaded only when its dbid is above zero.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class SurfaceChestListProto
    {
        [ProtoMember(1)]
        public List<SurfaceChestPositionProto> positons;
        [ProtoMember(2)]
        public int type;
        public SurfaceChestPositionProto GetPosData(int index)
        {
            return positons != null && index >= 0 && index < positons.Count ? positons[index] : null;
        }
        /// <summary>
        /// With no list or no match, index comes back as -1 and the result is null. With duplicate
        /// dbids, the first one wins.
        /// </summary>
        public SurfaceChestPositionProto GetDataByDBID(long dbid, ref int index)
        {
            index = positons == null ? -1 : positons.FindIndex(item => item.dbid == dbid);
            return index >= 0 ? positons[index] : null;
        }
        public int GetLoadNum()
        {
            // Example: dbids 5, 0 and 9 give 2. A null list gives 0, so HaveFashion is then false.
            return positons == null ? 0 : positons.FindAll(item => item.dbid > 0).Count;
        }
        public bool HaveFashion()
        {
            return GetLoadNum() > 0;
        }
    }
}
