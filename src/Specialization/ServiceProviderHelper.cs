/*
 * Fetches IBusAccessManager from a given or newly created BusNavigatorServiceProvider; a null
 * result stays null, and an object of another type throws InvalidCastException.
 */
using torneTec.BusNavigator.Accessor;
using torneTec.BusNavigator.BusNavigatorCommonTypes;

namespace torneTec.Visualization.Instruments.BusNavigatorInstrument.Specialization
{
  class ServiceProviderHelper
  {
    public static IBusAccessManager GetService(BusNavigatorServiceProvider p)
    {
      return (IBusAccessManager)p.TryGetService(typeof(IBusAccessManager));
    }

    public static IBusAccessManager GetService()
    {
      return GetService(new BusNavigatorServiceProvider());
    }
  }
}
