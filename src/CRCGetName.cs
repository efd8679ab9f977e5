using ICSharpCode.SharpZipLib.Checksum;

/// <summary>
/// The CRC-32 of a role name's bytes, sent beside the name so the name service can check it.
/// </summary>
public class CRCGetName
{
    private readonly Crc32 m_Crc = new Crc32();

    public void update(byte[] bytes)
    {
        m_Crc.Update(bytes);
    }

    public int getValue()
    {
        return (int)m_Crc.Value;
    }
}
