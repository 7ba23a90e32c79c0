/*
 * Bundles the four arguments a renderer needs for a binary-state LED caption. LinearVerticalLayout
 * holds one as a nullable value so it can draw the caption later, when the group closes.
 */
namespace torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.Common
{
  /// <summary>
  /// As a struct, a default instance has a null Var and DisplayName and an ActiveValue of 0.
  /// </summary>
  public struct MultiStateLEDCaptionParams
  {
    private readonly BusNavigator.Automation.Internal.IBnVariable _var;
    private readonly string _displayName;
    private readonly Configuration.BinaryColorSchema _schema;
    private readonly double _activeValue;

    public MultiStateLEDCaptionParams(
      BusNavigator.Automation.Internal.IBnVariable var, string displayName, 
      Configuration.BinaryColorSchema schema, double activeValue)
    {
      _var = var;
      _displayName = displayName;
      _schema = schema;
      _activeValue = activeValue;
    }

    public BusNavigator.Automation.Internal.IBnVariable Var
    {
      get { return _var; }
    }

    public string DisplayName
    {
      get { return _displayName; }
    }

    public Configuration.BinaryColorSchema Schema
    {
      get { return _schema; }
    }

    public double ActiveValue
    {
      get { return _activeValue; }
    }
  }
}
