using System;

namespace AldaRix.GameEngine.Logic
{
    /// <summary>
    /// A double kept in memory masked with a per-instance key, so the plain value is never stored.
    /// </summary>
    public class MemSafeDouble
    {
        private static readonly Random s_Random = new Random();

        private long m_Key;
        private long m_Masked;

        public MemSafeDouble(double value)
        {
            lock (s_Random)
            {
                m_Key = s_Random.NextInt64();
            }
            Value = value;
        }

        public double Value
        {
            get { return BitConverter.Int64BitsToDouble(m_Masked ^ m_Key); }
            set { m_Masked = BitConverter.DoubleToInt64Bits(value) ^ m_Key; }
        }
    }
}
