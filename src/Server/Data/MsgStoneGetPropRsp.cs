/*
 * Protobuf reply carrying a double array, ExtProps, and an integer error code.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class MsgStoneGetPropRsp
    {
        [ProtoMember(1)]
        public double[] ExtProps;
        [ProtoMember(2)]
        public int m_errorCode;
    }
}
