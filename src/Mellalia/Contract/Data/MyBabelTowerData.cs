/*
 * Protobuf message that carries only a passed layer number.
 */
using ProtoBuf;

namespace Mellalia.Contract.Data
{
    [ProtoContract]
    public class MyBabelTowerData
    {
        [ProtoMember(1)]
        public int PassLayer;
    }
}
