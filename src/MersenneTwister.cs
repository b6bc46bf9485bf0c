using System;

/// <summary>
/// The MT19937 Mersenne Twister pseudo-random generator, seeded from the clock.
/// </summary>
public class MersenneTwister
{
    #region Constants
    private const int N = 624;
    private const int M = 397;
    private const uint MATRIX_A = 0x9908b0dfU;
    private const uint UPPER_MASK = 0x80000000U;
    private const uint LOWER_MASK = 0x7fffffffU;
    #endregion

    private readonly uint[] m_state = new uint[N];
    private int m_index;

    public MersenneTwister()
    {
        Seed((uint)Environment.TickCount);
    }

    /// <summary>
    /// A number from 0 up to, not including, p_maxValue.
    /// </summary>
    public int Next(int p_maxValue)
    {
        if (p_maxValue < 0)
        {
            throw new ArgumentOutOfRangeException("p_maxValue", "p_maxValue must be zero or more.");
        }
        // The 32-bit output scaled to [0, p_maxValue): the top bits of output * max.
        return (int)(((ulong)NextUInt() * (ulong)p_maxValue) >> 32);
    }

    #region Generator
    /// <summary>
    /// init_genrand: fills the state from a 32-bit seed.
    /// </summary>
    private void Seed(uint p_seed)
    {
        m_state[0] = p_seed;
        for (int i = 1; i < N; i++)
        {
            m_state[i] = 1812433253U * (m_state[i - 1] ^ (m_state[i - 1] >> 30)) + (uint)i;
        }
        m_index = N;
    }

    /// <summary>
    /// genrand_int32: the next tempered 32-bit output, regenerating the state every N outputs.
    /// </summary>
    private uint NextUInt()
    {
        if (m_index >= N)
        {
            Twist();
        }

        uint l_y = m_state[m_index++];
        l_y ^= l_y >> 11;
        l_y ^= (l_y << 7) & 0x9d2c5680U;
        l_y ^= (l_y << 15) & 0xefc60000U;
        l_y ^= l_y >> 18;
        return l_y;
    }

    private void Twist()
    {
        for (int i = 0; i < N; i++)
        {
            uint l_y = (m_state[i] & UPPER_MASK) | (m_state[(i + 1) % N] & LOWER_MASK);
            m_state[i] = m_state[(i + M) % N] ^ (l_y >> 1) ^ ((l_y & 1U) != 0 ? MATRIX_A : 0U);
        }
        m_index = 0;
    }
    #endregion
}
