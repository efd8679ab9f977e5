/*
 * Protobuf list reply: integer ids in AppliedBHList plus a list of BangHuiItemData rows.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class BangHuiListData
    {
        [ProtoMember(1)]
        public List<int> AppliedBHList;
        [ProtoMember(2)]
        public List<BangHuiItemData> BangHuiItemDataList;
    }
}
