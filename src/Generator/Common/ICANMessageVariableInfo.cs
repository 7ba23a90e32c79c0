using torneTec.BusNavigator.Automation.Internal;

namespace torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.Common
{
    /// <summary>
    /// The variable info of a CAN message: the common message variables and the CAN ones.
    /// </summary>
    public interface ICANMessageVariableInfo : IBnMessageVariableInfo, IBnCANMessageVariableInfo
    {
    }
}
