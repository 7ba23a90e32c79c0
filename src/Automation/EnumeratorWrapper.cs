using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace torneTec.Visualization.Instruments.BusNavigatorInstrument.Automation
{
    /// <summary>
    /// Wrapper to simulate a generic IEnumerator
    /// </summary>
    public class EnumeratorWrapper : IEnumerator
    {
        /// <summary>
        /// Enumerator over a private array snapshot; the wrapper never exposes the source sequence.
        /// </summary>
        private IEnumerator itemEnumerator;
        /// <summary>
        /// Private, so instances come only through Wrapp.
        /// </summary>
        private EnumeratorWrapper(IEnumerable e)
        {
            this.itemEnumerator = e.GetEnumerator();
        }

        /// <summary>
        /// Wrapps the specified e.
        /// </summary>
        /// <typeparam name="T">Generic type of an IEnumerable</typeparam>
        /// <param name="e">The e.</param>
        /// <returns>IEnumerator for an generic IEnumerable</returns>
        public static IEnumerator Wrapp<T>(IEnumerable<T> e)
        {
            // ToArray copies the sequence and enumerates it once, right away. Later changes to the
            // source are not seen, and the array enumerator supports Reset.
            return new EnumeratorWrapper(e.ToArray());
        }

        /// <summary>
        /// Exposes the item as object for non-generic callers; reading it before MoveNext or after
        /// the end throws, as with any array enumerator.
        /// </summary>
        public object Current
        {
            get { return itemEnumerator.Current; }
        }

        public bool MoveNext()
        {
            return itemEnumerator.MoveNext();
        }

        public void Reset()
        {
            // Resets to the start of the snapshot, not of the source sequence.
            itemEnumerator.Reset();
        }
    }
}
