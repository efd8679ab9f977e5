/*
 * Protobuf row that holds one role's outcome: a DropGoods list of GoodsData, Exp and Golds as
 * 64-bit longs, and Score, YuanSuFenMo and two name strings. RoleId, under tag 4, is the value
 * CopyWolfResultData.GetDataByRoleID matches on.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class CopyWolfResultDataInfo
    {
        [ProtoMember(1)]
        public List<GoodsData> DropGoods;
        [ProtoMember(2)]
        public long Exp;
        [ProtoMember(3)]
        public long Golds;
        [ProtoMember(4)]
        public int RoleId;
        [ProtoMember(5)]
        public string RoleName;
        [ProtoMember(6)]
        public int Score;
        [ProtoMember(7)]
        public int YuanSuFenMo;
        [ProtoMember(8)]
        public string ZhangMengName;
    }
}
