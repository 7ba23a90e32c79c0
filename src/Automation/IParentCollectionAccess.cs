/*
 * Generic contracts for removing an item from, or finding its index in, a parent collection.
 */
using torneTec.BusNavigator.Automation.Internal;

namespace torneTec.Visualization.Instruments.BusNavigatorInstrument.Automation
{
    public interface IParentCollectionDeleteAccess<T>
    {
        void Remove(T t);
    }

    public interface IParentCollectionIndexOfAccess<T>
    {
        int IndexOf(T t);
    }
}
