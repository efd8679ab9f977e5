using System;
using System.IO;
using ProtoBuf;

/// <summary>
/// Protobuf packing of the objects sent to and received from the server.
/// </summary>
public static class DataHelperEx
{
    public static byte[] ObjectToBytes<T>(T instance)
    {
        using (MemoryStream stream = new MemoryStream())
        {
            Serializer.NonGeneric.Serialize(stream, instance);
            return stream.ToArray();
        }
    }

    /// <summary>
    /// null (logged) where the bytes are not a T.
    /// </summary>
    public static T BytesToObject<T>(this byte[] bytes, int offset, int count)
    {
        try
        {
            using (MemoryStream stream = new MemoryStream(bytes, offset, count))
            {
                return Serializer.Deserialize<T>(stream);
            }
        }
        catch (Exception ex)
        {
            MUDebug.LogException(ex);
            return default(T);
        }
    }
}
