/*
 * Protobuf wrapper holding a list of BangHuiEnemyData entries.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class BangHuiEnemyListData
    {
        [ProtoMember(1)]
        public List<BangHuiEnemyData> listBangHuiEnemyData;
    }
}
