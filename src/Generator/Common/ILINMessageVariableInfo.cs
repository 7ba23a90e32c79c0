using torneTec.BusNavigator.Automation.Internal;

namespace torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.Common
{
    /// <summary>
    /// The variable info of a LIN message: the common message variables and the LIN ones.
    /// </summary>
    public interface ILINMessageVariableInfo : IBnMessageVariableInfo, IBnLINMessageVariableInfo
    {
    }
}
