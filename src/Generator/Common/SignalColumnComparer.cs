/*
 * Orders signal column types by their enum number and merges column lists during drag-and-drop:
 * GetDifference finds columns that one list has and another lacks, and GetSuperset unions two
 * lists, then sorts the result with a comparer such as SignalColumnComparer.
 */
using System.Collections.Generic;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.Configuration;

namespace torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.Common
{
    public class SignalColumnComparer : IComparer<SignalColumnType>
    {
        public int Compare(SignalColumnType x, SignalColumnType y)
        {
            // Subtracting the integer values gives a negative, zero or positive result, so columns
            // sort in ascending enum order; values 3 and 1 give 2, which puts the second one
            // first.
            return (int)x - (int)y;
        }
    }

    public class FlexraySignalColumnTypeComparer : IComparer<SignalColumnType>
    {
        public int Compare(SignalColumnType x, SignalColumnType y)
        {
            return (int)x - (int)y; 
        }
    }

    public static class DragNDropHelper
    {
        public static List<SignalColumnType> GetDifference(List<SignalColumnType> minuend, List<SignalColumnType> subtrahend)
        {
            List<SignalColumnType> difference = new List<SignalColumnType>();
            difference.AddRange(minuend);
            foreach (var item in subtrahend)
            {
                // Remove drops only the first match, so duplicates count: [A, A, B] minus [A]
                // leaves [A, B], and items absent from the minuend are ignored.
                difference.Remove(item);
            }
            return difference;
        }

        public static List<T> GetSuperset<T>(List<T> a, List<T> b, IComparer<T> comparer)
        {
            List<T> result = new List<T>();
            result.AddRange(b);
            foreach (var item in a)
            {
                // Contains uses default equality, not the comparer, and only filters items of a;
                // duplicates already inside b stay.
                if (!result.Contains(item))
                {
                    result.Add(item);
                }
            }
            result.Sort(comparer);
            return result;
        }
    }
}
