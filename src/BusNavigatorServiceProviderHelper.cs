/*
 * Fetches the IBusAccessManager service by type from a BusNavigatorServiceProvider and casts it;
 * the parameterless overload constructs a new provider on each call.
 */
using torneTec.BusNavigator.Accessor;
using torneTec.BusNavigator.BusNavigatorCommonTypes;

namespace torneTec.Visualization.Instruments.BusNavigatorInstrument
{
    class BusNavigatorServiceProviderHelper
    {
        public static IBusAccessManager GetService(BusNavigatorServiceProvider p)
        {
            return (IBusAccessManager) p.TryGetService(typeof(IBusAccessManager));
        }

        public static IBusAccessManager GetService()
        {
            return GetService(new BusNavigatorServiceProvider());
        }
    }
}
