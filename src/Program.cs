/// <summary>
/// Holds static helpers: a key table, a routine that spreads one byte over a 64-bit value, a
/// generator built from two 16-bit multiply-with-carry states, and a scene-data decoder that always
/// throws NotSupportedException.
/// </summary>
public static class Program
{
    public static readonly ulong[] sekeys =
    {
        0x0000000000000000,
        0x0000000000000000,
        0x0000000000000000,
        0x0000000000000000,
        0x0000000000000000,
        0x0000000000000000,
        0x0000000000000000,
        0x0000000000000000,
        0x0000000000000000,
        0x0000000000000000,
        0x0000000000000000,
        0x0000000000000000,
        0x0000000000000000,
        0x0000000000000000,
        0x0000000000000000,
        0x0000000000000000,
    };
    /// <summary>
    /// Copies the byte into all eight bytes of the result; for example 0x5A gives
    /// 0x5A5A5A5A5A5A5A5A.
    /// </summary>
    public static ulong GetSpeedKey(byte key)
    {
        ulong v = key;
        ulong sv = key;

        sv = sv | (v << 8);
        sv = sv | (v << 16);
        sv = sv | (v << 24);
        sv = sv | (v << 32);
        sv = sv | (v << 40);
        sv = sv | (v << 48);
        sv = sv | (v << 56);

        return sv;
    }
    
    private static uint GenSceneRandom(uint seed, int loop)
    {
        uint x = seed;
        uint w = 362436069u;
        // This runs loop + 1 steps, or none when loop is below zero.
        for (int i = 0; i <= loop; i++)
        {
            w = 36969u * (w & 65535u) + (w >> 16);
            x = 18000u * (x & 65535u) + (x >> 16);
        }
        // w fills the high 16 bits and x is added on top, so a carry from x can reach the high
        // half.
        return (w << 16) + x;
    }

    /// <summary>
    /// Left unwritten on purpose: the game's own encrypted scene, map and version data is not
    /// decoded in this build, so any such data is refused.
    /// </summary>
    public static byte[] DecryptSceneData(byte[] data)
    {
        throw new System.NotSupportedException("The game's encrypted scene data is not decoded in this build.");
    }
}
