/*
 * Reply with an int resCode and an int value; unlike the HF reply, it has no type field.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class ResNYActivityAwardData
    {
        [ProtoMember(1)]
        public int resCode;
        [ProtoMember(2)]
        public int value;
    }
}
