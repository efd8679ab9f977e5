// Stand-in for the GCloud SDK: a struct that packs itself into bytes (BeforeEncode, then WriteTo) and unpacks back.
namespace GCloud
{
    public abstract class ApolloBufferBase
    {
        public abstract void WriteTo(ApolloBufferWriter writer);

        public abstract void ReadFrom(ApolloBufferReader reader);

        protected virtual void BeforeEncode(ApolloBufferWriter writer)
        {
        }

        protected virtual void BeforeDecode(ApolloBufferReader reader)
        {
        }

        public bool Encode(out byte[] buffer)
        {
            ApolloBufferWriter writer = new ApolloBufferWriter();
            BeforeEncode(writer);
            WriteTo(writer);
            buffer = writer.GetBufferData();
            return true;
        }

        public bool Decode(byte[] buffer)
        {
            if (buffer == null)
            {
                return false;
            }
            ApolloBufferReader reader = new ApolloBufferReader(buffer);
            BeforeDecode(reader);
            ReadFrom(reader);
            return true;
        }
    }
}
