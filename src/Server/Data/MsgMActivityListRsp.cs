using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    /// <summary>
    /// The answer to the activity tab list (MsgMActivityListReq): the role's activity tabs, and whether the role is a
    /// returning (call-back) one.
    /// </summary>
    [ProtoContract]
    public class MsgMActivityListRsp
    {
        [ProtoMember(1)]
        public List<MActivityTabItem> m_list;
        [ProtoMember(2)]
        public bool m_isCallBackRole;
    }
}
