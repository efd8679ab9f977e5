/*
 * Protobuf reply wrapping a list of HuntingRarityMonsterInfo entries under tag 1.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class HuntingRarityMonsterActivityInfoRet
    {
        [ProtoMember(1)]
        public List<HuntingRarityMonsterInfo> rarityMonsterInfoList;
    }
}
