/*
 * Returns the transmit-side variable info of a CAN or LIN physical signal; a null signal or any
 * other signal kind yields null.
 */
namespace torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.Common
{
  using torneTec.BusNavigator.Automation;
  using torneTec.BusNavigator.Automation.Internal;

  public static class Extensions
  {
    public static IBnPhysicalSignalVariableInfo GetTXVariableInfo(IBnPhysicalSignal signal)
    {
      if (signal is IBnCANPhysicalSignal)
      {
        return ((IBnCANPhysicalSignal)signal).TXVariableInfo;
      }

      if (signal is IBnLINPhysicalSignal)
      {
        return ((IBnLINPhysicalSignal)signal).TXVariableInfo;
      }

      return null;
    }
  }
}
