/*
 * Message made of an int ID, an int quality and a double value, under tags 1 to 3.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class RandomOutProp
    {
        [ProtoMember(1)]
        public int ID;
        [ProtoMember(2)]
        public int quality;
        [ProtoMember(3)]
        public double value;
    }
}
