/*
 * Keeps red packet ids grouped by int type next to a list of picked ids; the Remove methods edit
 * the groups in place, and IsRedPointBtType checks one group against the picked list.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class RedPacketInitList
    {
        [ProtoMember(1)]
        public List<long> HadPickedList;
        [ProtoMember(2)]
        public Dictionary<int, List<long>> RedPacketsList;
        public void RemoveRedBagID(long packetID)
        {
            if (RedPacketsList == null)
            {
                return;
            }
            foreach (List<long> ids in RedPacketsList.Values)
            {
                // List.Remove drops only the first match, so an id stored twice in one list leaves
                // a copy behind.
                ids.Remove(packetID);
            }
        }
        public void RemovePassRedBagID(long packetID, int type)
        {
            List<long> ids;
            if (RedPacketsList != null && RedPacketsList.TryGetValue(type, out ids))
            {
                ids.Remove(packetID);
            }
        }
        public bool IsRedPointBtType(int type)
        {
            List<long> ids;
            if (RedPacketsList == null || !RedPacketsList.TryGetValue(type, out ids) || ids == null)
            {
                return false;
            }
            // E.g. {1: [10, 11]} with HadPickedList [10] gives true, since 11 is unpicked; [10,
            // 11] gives false, and a null HadPickedList counts every id as unpicked.
            return ids.Exists(id => HadPickedList == null || !HadPickedList.Contains(id));
        }
    }
}
