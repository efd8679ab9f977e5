/*
 * Answers the callback request with an error code, the returned goods list and the resulting
 * nOrnamentPowderValue.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class SOrnamentSys_CallBack_Ret
    {
        [ProtoMember(1)]
        public List<OramentRetGoods> listRetGoods;
        [ProtoMember(2)]
        public int nErrCode;
        [ProtoMember(3)]
        public int nOrnamentPowderValue;
    }
}
