/*
 * Mutable integer point whose copy constructor clones another point's coordinates and whose Offset
 * moves both coordinates in place.
 */
namespace torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.InternalInterface
{
    public class Point
    {
        int m_X;
        int m_Y;

        public int X
        {
            get
            {
                return m_X;
            }
            set
            {
                m_X = value;
            }
        }

        public int Y
        {
            get
            {
                return m_Y;
            }
            set
            {
                m_Y = value;
            }
        }

        /// <summary>
        /// Copies the values, so later changes to p leave this point unchanged; a null p throws.
        /// </summary>
        public Point(Point p)
        {
            m_X = p.X; m_Y = p.Y;
        }

        public Point(int x, int y)
        {
            m_X = x; m_Y = y;
        }
        /// <summary>
        /// Adds each delta to the current value, so (2, 3) offset by (-1, 4) becomes (1, 7).
        /// </summary>
        public void Offset(int x, int y)
        {
            m_X += x;
            m_Y += y;
        }
    }
}
