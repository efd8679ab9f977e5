/*
 * Reply wrapping a list of KFSecretStoreData commodities.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class RespondKFSecretStoreData
    {
        [ProtoMember(1)]
        public List<KFSecretStoreData> commoditys;
    }
}
