/*
 * Holds two values of independent types, set once by the constructor and exposed read-only through
 * A and B, so a pair never changes after creation.
 */
namespace torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.Common
{
    public class Pair<T1, T2>
    {
        private readonly T1 m_A;
        public T1 A
        {
            get
            {
                return m_A;
            }
        }

        private readonly T2 m_B;
        public T2 B
        {
            get
            {
                return m_B;
            }
        }

        public Pair(T1 a, T2 b)
        {
            m_A = a;
            m_B = b;
        }
    }
}
