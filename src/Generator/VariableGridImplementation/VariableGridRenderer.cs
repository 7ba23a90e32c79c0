using System;
using System.Collections.Generic;
using System.Linq;
#pragma warning disable 1591 // disable XML abstract comment warnigns

using torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.Configuration;

using torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.InternalInterface;

using torneTec.Visualization.Instruments.VariableGrid.AdapterInterface;
using torneTec.Visualization.Instruments.VariableGrid.API;
using torneTec.Visualization.Instruments.VariableGrid.Common;
using torneTec.Visualization.Instruments.VariableGrid.GridInterfaces;

using torneTec.Visualization.Instruments.BusNavigatorInstrument.Specialization;

using torneTec.BusNavigator.Automation.Internal;
using torneTec.BusNavigator.Internal.FlexRay;

namespace torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.VariableGridImplementation
{
  /// <summary>
  /// Implementation of the <see cref="IRenderer"/> interface for the VariableGrid.
  /// </summary> 
  public class VariableGridRenderer : IRenderer
  {

    /// <summary>
    /// Reference to a tracker to navigate on the VariableGrid.
    /// </summary>
    private readonly ICellAccessor tracker;

    /// <summary>
    /// Reference to the VariableGrid.
    /// </summary>
    private readonly IInstrumentAccess access;

    /// <summary>
    /// Constructor used by parameters to initialize the implementation.
    /// </summary>
    /// <param name="tracker">Tracker object to set cursor positions in the VG.</param>
    /// <param name="access">Reference to the VariableGrid object.</param>
    public VariableGridRenderer(ICellAccessor tracker, IInstrumentAccess access)
    {
      this.tracker = tracker;
      this.access = access;
    }

    /// <summary>
    /// Sets the state of the VG so that it ignores register region boundaries (necessary since one GH can span more than one register region"
    /// </summary>
    public void SetIgnoreRegisterRegions()
    {
      // One group can span several register regions, so region boundaries must be ignored while it
      // is built. Call ReleaseIgnoreRegisterRegions afterwards.
      access.SetIgnoreRegisterRegions();
    }

    /// <summary>
    /// Sets the state of the VG so that it does no longer ignores register region boundaries
    /// </summary>
    public void ReleaseIgnoreRegisterRegions()
    {
      access.ReleaseIgnoreRegisterRegions();
    }

    /// <summary>
    /// This collects connection strings for the whole lifetime of the renderer and is never
    /// cleared.
    /// </summary>
    private readonly List<string> connectionStrings = new List<string>();

    private string CreateAndStoreConnectionPath(IBnVariable var)
    {
      // Every bound variable is recorded in the order of binding, and duplicates are kept.
      // GetConnectionStrings hands out this same list.
      string connectionString = ServiceProviderHelper.GetService().CreateConnectionString(var);
      connectionStrings.Add(connectionString);
      return connectionString;
    }

    /// <summary>
    /// Adds a LED to the current cursor position.
    /// </summary>
    /// <param name="var">Reference to the binary variable that turns the LED on and off.</param>
    /// <param name="onValue">Value that points to the on state of the LED.</param>
    public void AddLED(IBnVariable var, double onValue)
    {
      if (var == null)
        return;

      // LEDs are not placed in caption positions. The call then does nothing and records no
      // connection.
      if (tracker.IsCaptionPosition)
        return;

      var current_cell = tracker.GetCurrentCell();
      var led_cell = (IMultiStateLEDCell)current_cell.ChangeType(CellType.MultiStateLEDCell);
      led_cell.LEDStateList.DefaultColor.Set(0, 0, 0);
      var leds_state = led_cell.LEDStateList.Add();
      leds_state.IncludeMax = true;
      leds_state.IncludeMin = false;
      leds_state.RangeMaxConverted = onValue;
      // The lit state is the half-open range (onValue - 1, onValue], so it matches exactly onValue
      // for integer values. For example, onValue 1 lights on 1 and stays dark on 0. Any other
      // value falls back to the black default color.
      leds_state.RangeMinConverted = onValue - 1;
      leds_state.Color.Set(255, 0, 0);
      led_cell.VariableAccessor.ChangePath(CreateAndStoreConnectionPath(var));
    }

    /// <summary>
    /// Adds a text label to the current cursor position.
    /// </summary>
    /// <param name="displayName">Label text.</param>
    /// <param name="bachgroundColor">Label background color.</param>
    /// <param name="forecolor">Label text color.</param>
    public void AddLabel(string displayName, Color bachgroundColor, Color forecolor)
    {
      // This first creates or fills the text cell or caption, then overrides its background and
      // adds the text color.
      AddLabel(displayName, bachgroundColor);
      
      if(tracker.IsCaptionPosition)
      {
        var caption = tracker.GetCurrentCaption();
        caption.BackColor = ConvertColor(bachgroundColor);
        caption.ForeColor = ConvertColor(forecolor);
      }
      else
      {
        // The as-cast is null only when the current cell is not a text cell. In that case the
        // colors are skipped silently.
        var cell = tracker.GetCurrentCell() as ITextCell;
        if(cell != null)
        { 
            cell.BackColor = ConvertColor(bachgroundColor);
            cell.ForeColor = ConvertColor(forecolor);
        }
      }
    }

    /// <summary>
    /// Adds a text label to the current cursor position.
    /// </summary>
    /// <param name="text">Label text.</param>
    /// <param name="bgColor">Label background color.</param>
    public void AddLabel(string text, Color bgColor)
    {
      // In a caption position, the caption is enabled and filled, and no grid cell changes type.
      if (tracker.IsCaptionPosition)
      {
        var cell = tracker.GetCurrentCaption();
          if(cell != null){
                cell.Enabled = true;
                cell.Text = text;
                cell.BackColor = ConvertColor(bgColor);
          }
          return;
      }

      var general_cell = tracker.GetCurrentCell();
      var text_cell = (ITextCell)general_cell.ChangeType(CellType.TextCell);
      text_cell.BackColor = ConvertColor(bgColor);
      text_cell.Text = text;

    }

    /// <summary>
    /// Adds a text label to the current cursor position.
    /// </summary>
    /// <param name="text">Label text.</param>
    public void AddLabel(string text)
    {
      // This is the same caption rule as the colored overload, but it leaves the existing
      // background color unchanged.
      if (tracker.IsCaptionPosition)
      {
        var cell = tracker.GetCurrentCaption();
          if(cell != null){
                cell.Enabled = true;
                cell.Text = text;
          }
          return;
      }

      var general_cell = tracker.GetCurrentCell();
      var text_cell = (ITextCell)general_cell.ChangeType(CellType.TextCell);
      text_cell.Text = text;
    }

    /// <summary>
    /// Sets up the LED states of a list according to the given color schema.
    /// </summary>
    /// <param name="list">LED state list to set up.</param>
    /// <param name="schema">Color schema for active and inactive state.</param>
    /// <param name="activeValue">Activation value for active state.</param>
    private static void SetLEDStates(ILEDStateList list, BinaryColorSchema schema, double activeValue)
    {
      switch (schema)
      {
        case BinaryColorSchema.Red_Green:
        {
          list.DefaultColor.Set(255, 0, 0);
          var state = list.Add();
          state.Color.Set(0, 255, 0);
          // The active range is (activeValue - 1, activeValue], so for integer values only
          // activeValue itself shows the active color. For example, activeValue 1 covers 1 but not
          // 0, and 0 shows the default color. An unlisted schema leaves the list without any
          // states.
          state.RangeMinConverted = activeValue - 1;
          state.RangeMaxConverted = activeValue;
          state.IncludeMin = false;
          state.IncludeMax = true;
          break;
        }
        case BinaryColorSchema.LightRed_LightGreen:
        {
          list.DefaultColor.Set(192, 128, 128);
          var state = list.Add();
          state.Color.Set(128, 192, 128);
          state.RangeMinConverted = activeValue - 1;
          state.RangeMaxConverted = activeValue;
          state.IncludeMin = false;
          state.IncludeMax = true;
          break;
        }
      }
    }

    /// <summary>
    /// Util function to convert the internal color data to actual dot Net colors.
    /// </summary>
    /// <param name="color">Internal color description.</param>
    /// <returns>.Net color.</returns>
    public static System.Drawing.Color ConvertColor(Color color)
    {
      switch (color)
      {
        case Color.Gray: return System.Drawing.Color.FromArgb(255, 170, 170, 170);
        case Color.White: return System.Drawing.Color.FromArgb(255, 255, 255, 255);
        case Color.LightBlue: return System.Drawing.Color.FromArgb(255, 128, 128, 192);
        case Color.LightGray: return System.Drawing.Color.FromArgb(255, 210, 210, 210);
        case Color.Blue: return System.Drawing.Color.FromArgb(255, 0, 0, 255);
      }
      // An unmapped enum value falls back to the standard gray.
      return System.Drawing.Color.Gray;
    }

    #region Flexible Widget API

    #region AddVariableInputVisualization

    /// <summary>
    /// Adds a variable input visualization widget to the VG as the current position.
    /// The concrete widget depends on the actual type description. The widget covers the
    /// full size of the WB cell and automatically chooses the input widget for string values.
    /// </summary>
    /// <param name="var">Variable that is accessed.</param>
    /// <param name="userMin">Minimum value (used by a linear computation only).</param>
    /// <param name="userMax">Maximum value (used by a linear computation only).</param>
    public void AddVariableInputVisualization(IBnVariable var, double userMin, double userMax)
    {
      if (var == null)
        return;

      AddVariableInputVisualization(var, userMin, userMax, true);
    }

    /// <summary>
    /// Adds a variable input visualization widget to the VG as the current position.
    /// The concrete widget depends on the actual type description. The widget covers the
    /// full size of the WB cell and automatically chooses the input widget for string values.
    /// </summary>
    /// <param name="var">Variable that is accessed.</param>
    public void AddVariableInputVisualization(IBnVariable var)
    {
      if (var == null)
        return;

      AddVariableInputVisualization(var, 0, 0, false);
    }

    private void AddVariableInputVisualization(IBnVariable var, double userMin, double userMax, bool userLimits)
    {
       if (var == null)
        return;

      if (var is IVariableComputation)
      {
        List<string> item_name = new List<string>();
        List<double> item_values = new List<double>();
        IVariableComputation register = (IVariableComputation)var;

        // feature: limits shall match limits in WB, parse for limits
        double min_value = double.MaxValue;
        // These start at the opposite extremes so the first available limit always replaces them.
        // A value still equal to its start value means no scale supplied that limit.
        double max_value = double.MinValue;

        bool has_mask = false;

        foreach(var scale in register.CompuScales)
        {
          if (scale.MASK != null)
            has_mask = true;

          // Only scales with a lower limit become selection entries, keyed by that lower limit. So
          // item_name and item_values stay the same length, which AddSelectionBox relies on.
          if (scale.IsLowerLimitAvailable)
          {
            item_values.Add(scale.LowerLimit);
            min_value = Math.Min(min_value, scale.LowerLimit);

            item_name.Add(scale.Item);
          }

          if (scale.IsUpperLimitAvailable)
          {
            max_value = Math.Max(max_value, scale.UpperLimit);
          }

        }

        // check for mask, if there is a mask, disable selection box
        if (has_mask || item_name.Count == 0)
        {
          // Each limit found in the scales takes precedence over the caller's. The caller's
          // userMin or userMax is used only when no scale supplied that limit, which the sentinel
          // values double.MaxValue and double.MinValue reveal. For example, scales with lower
          // limits 0 and 3 but no upper limit give min 0 and max userMax.
          if (userLimits) AddAlphaNumericInput(var, (min_value == double.MaxValue) ? userMin : min_value, (max_value == double.MinValue) ? userMax : max_value);
          else
          {   
              // Without caller limits, both scale limits must be present to pass a range. If only
              // one side was found, the input is created with no range at all.
              if (min_value != double.MaxValue && max_value != double.MinValue)
              {
                  AddAlphaNumericInput(var, min_value, max_value);
              }
              else
              {
                  AddAlphaNumericInput(var);
              }
          }
          return;
        }

        // Entries keep the order of CompuScales.
        AddSelectionBox(var, item_name, item_values);
        return;
      }
      AddAlphaNumericInput(var);
    }

    #endregion

    #region AddVariableDisplayVisualization

    /// <summary>
    /// Adds a general variable display widget on the current VG cell. 
    /// </summary>
    /// <param name="var">Used BN variable.</param>
    public void AddVariableDisplayVisualization(IBnVariable var)
    {
      if (var == null)
        return;

      if (var is IVariableComputation)
      {
        List<string> item_name = new List<string>();
        List<double> item_values = new List<double>();
        IVariableComputation register = (IVariableComputation)var;
        bool has_mask = false;
        foreach (var scale in register.CompuScales)
        {
          if (scale.MASK != null)
            has_mask = true;

          if (scale.IsLowerLimitAvailable)
          {
            item_values.Add(scale.LowerLimit);

            item_name.Add(scale.Item);
          }

        }

        // check for mask, if there is a mask, disable selection box
        if (has_mask || item_name.Count == 0)
        {
          AddAlphaNumericDisplayNoneUnit(var);
          return; 
        }

        AddSelectionDisplay(var, item_name, item_values);
        return;
      }

      AddAlphaNumericDisplayNoneUnit(var);
    }

    #endregion

    #region AddAlphaNumericInput

    /// <summary>
    /// Adds a general alpha numeric input widget that does not use a unit at the current grid position.
    /// </summary>
    /// <param name="var">Used BN variable.</param>
    /// <param name="min">Minimum value.</param>
    /// <param name="max">Maximum value.</param>
    public void AddAlphaNumericInput(IBnVariable var, double min, double max)
    {
      if (var == null)
        return;

        var cell = tracker.GetCurrentCell();
        var input_cell = (IAlphaNumericInputCell)cell.ChangeType(CellType.AlphaNumericInputCell);
        input_cell.VariableAccessor.ChangePath(CreateAndStoreConnectionPath(var));
    }

    /// <summary>
    /// Adds a general alpha numeric input widget that does not use a unit at the current grid position with increment support..
    /// </summary>
    /// <param name="var">Used BN variable.</param>
    /// <param name="min">Minimum value.</param>
    /// <param name="max">Maximum value.</param>
    /// <param name="increment">Preferred increment/decrement value.</param>
    public void AddAlphaNumericInput(IBnVariable var, double min, double max, double increment)
    {
      if (var == null)
        return;

      AddAlphaNumericInput(var, min, max);

      // The cell at the cursor is now the input cell created by the call above, so the cast
      // depends on that order.
      var cell = (IAlphaNumericInputCell)tracker.GetCurrentCell();
      cell.Increments.UseCustomIncrements = true;
      cell.Increments.ConvertedSmall = increment;
      // The big step is always twice the small one. For example, increment 0.5 gives 0.5 and 1.0.
      cell.Increments.ConvertedBig = increment * 2;

    }

    /// <summary>
    /// Adds a general alpha numeric input widget that does not use a unit at the current grid position with increment and precision support.
    /// </summary>
    /// <param name="var">Used BN variable.</param>
    /// <param name="min">Minimum value.</param>
    /// <param name="max">Maximum value.</param>
    /// <param name="increment">Preferred increment/decrement value.</param>
    /// <param name="precision">Dk custom precision.</param>
    public void AddAlphaNumericInput(IBnVariable var, double min, double max, double increment, int precision)
    {
      if (var == null)
        return;

      //AC2: wenn min==max dann Min-Max ausser acht lassen
      if (min != max)
      {
          this.AddAlphaNumericInput(var, min, max);
      }
      else
      {
          this.AddAlphaNumericInput(var);
      }

      // This cast relies on the cell having been changed to an input cell by the overload just
      // called. A tracker that moved the cursor in between would make it fail.
      var cell = (IAlphaNumericInputCell)tracker.GetCurrentCell();
      cell.Increments.UseCustomIncrements = true;
      cell.Increments.ConvertedSmall = increment;
      cell.Increments.ConvertedBig = increment * 2;
      cell.DecDisplayFormat.UsePrecision = true;
      cell.DecDisplayFormat.Precision = precision;
    }

    /// <summary>
    /// Adds a general alpha numeric input widget that does not use a unit at the current grid position with increment and precision support.
    /// </summary>
    /// <param name="var">Used BN variable.</param>
    /// <param name="min">Minimum value.</param>
    /// <param name="max">Maximum value.</param>
    /// <param name="increment">Preferred increment/decrement value.</param>
    /// <param name="precision">Dk custom precision.</param>
    /// <param name="text">Overriden description text for the cell.</param>
    public void AddAlphaNumericInput(IBnVariable var, double min, double max, double increment, int precision, string text)
    {
      if (var == null)
        return;

      //AC2: wenn min==max dann Min-Max ausser acht lassen
      if (min != max)
      {
          // With a real range, the increment and precision are set by the five-argument overload.
          // When min equals max, the cell gets neither.
          this.AddAlphaNumericInput(var, min, max, increment, precision);
      }
      else
      {
          this.AddAlphaNumericInput(var);
      }

      var cell = (IAlphaNumericInputCell)tracker.GetCurrentCell();
    }

    #endregion
    #region AddBinaryStateLEDLabel

    /// <summary>
    /// Adds a binary state led label 
    /// display widget that does not use a unit at the current grid position.
    /// </summary>
    /// <param name="var">Used BN variable.</param>
    /// <param name="displayName">Name shown on the label.</param>
    /// <param name="schema">Color schema for active and inactive state.</param>
    /// <param name="mode">Activatin mode. Mode 0 uses activeValue for the active state.
    /// Mode 1 id for inactive state, Mode 2 is for both states.</param> 
    public void AddBinaryStateLEDLabel(IBnVariable var, string displayName, BinaryColorSchema schema, int mode)
    {
      if (var == null)
        return;

      // The mode number is passed on as the active value, so mode 0 makes value 0 the active
      // state.
      this.AddBinaryStateLEDLabel(var, displayName, schema, (double)mode);
    }

    /// <summary>
    /// Adds a binary state led label 
    /// display widget that does not use a unit at the current grid position.
    /// </summary>
    /// <param name="var">Used BN variable.</param>
    /// <param name="displayName">Name shown on the label.</param>
    /// <param name="schema">Color schema for active and inactive state.</param>
    /// <param name="activeValue">Activation value for active state.</param> 
    public void AddBinaryStateLEDLabel(IBnVariable var, string displayName, BinaryColorSchema schema, double activeValue)
    {
      if (var == null)
        return;

      // In a caption position, the LED and the text are placed on the caption instead of a cell.
      // The variable is still bound and recorded.
      if (tracker.IsCaptionPosition)
      {
        var cell = tracker.GetCurrentCaption();
        cell.Enabled = true;
        cell.EnabledMultiStateLED = true;

        cell.Text = displayName;
        SetLEDStates(cell.LEDStates, schema, activeValue);
        cell.VariableAccessor.ChangePath(CreateAndStoreConnectionPath(var));
        return;
      }

      var generic_cell = tracker.GetCurrentCell();
      var led_cell = (IMultiStateBackgroundLEDCell)generic_cell.ChangeType(CellType.MultiStateBackgroundLEDCell);
      SetLEDStates(led_cell.LEDStateList, schema, activeValue);
      led_cell.Text = displayName;
      led_cell.VariableAccessor.ChangePath(CreateAndStoreConnectionPath(var));
    }

    #endregion
    #region AddAlphaNumericDisplayNoneUnit

    /// <summary>
    /// Adds a general display widget that does not use a unit at the current grid position.
    /// </summary>
    /// <param name="var">Used BN variable.</param>
    public void AddAlphaNumericDisplayNoneUnit(IBnVariable var)
    {
      if (var == null)
        return;

      var cell = tracker.GetCurrentCell();
      var display_cell = (IAlphaNumericDisplayCell)cell.ChangeType(CellType.AlphaNumericDisplayCell);
      display_cell.VariableAccessor.ChangePath(CreateAndStoreConnectionPath(var));
      display_cell.UnitAccessor.Mode = UnitMode.None;
    }

    /// <summary>
    /// Adds a general display widget that does not use a unit at the current grid position.
    /// with precision.
    /// </summary>
    /// <param name="var">Used BN variable.</param>
    /// <param name="precision">Precision as setup by the engineer.</param>
    public void AddAlphaNumericDisplayNoneUnit(IBnVariable var, int precision)
    {
      if (var == null)
        return;

      var cell = tracker.GetCurrentCell();
      var display_cell = (IAlphaNumericDisplayCell)cell.ChangeType(CellType.AlphaNumericDisplayCell);
      display_cell.VariableAccessor.ChangePath(CreateAndStoreConnectionPath(var));
      display_cell.UnitAccessor.Mode = UnitMode.None;
      display_cell.DecDisplayFormat.UsePrecision = true;
      display_cell.DecDisplayFormat.Precision = precision;

    }

    #endregion
    #region AddAlphaNumericDisplayTRCUnit

    /// <summary>
    /// Adds a general display widget that uses the time resulation from the CP6 as the unit at the current grid position.
    /// </summary>
    /// <param name="var">Used BN variable.</param>
    public void AddAlphaNumericDisplayTRCUnit(IBnVariable var)
    {
      if (var == null)
        return;

      var cell = tracker.GetCurrentCell();
      var display_cell = (IAlphaNumericDisplayCell)cell.ChangeType(CellType.AlphaNumericDisplayCell);
      display_cell.VariableAccessor.ChangePath(CreateAndStoreConnectionPath(var));
      display_cell.UnitAccessor.Mode = UnitMode.TCRResolution;
    }

    /// <summary>
    /// Adds a general display widget that uses the time resulation from the CP6 as the unit at the current grid position.
    /// with precision
    /// </summary>
    /// <param name="var">Used BN variable.</param>
    /// <param name="precision">Precision as setup by the engineer.</param>
    public void AddAlphaNumericDisplayTRCUnit(IBnVariable var, int precision)
    {
      if (var == null)
        return;

      var cell = tracker.GetCurrentCell();
      var display_cell = (IAlphaNumericDisplayCell)cell.ChangeType(CellType.AlphaNumericDisplayCell);
      display_cell.VariableAccessor.ChangePath(CreateAndStoreConnectionPath(var));
      display_cell.UnitAccessor.Mode = UnitMode.TCRResolution;
      display_cell.DecDisplayFormat.UsePrecision = true;
      display_cell.DecDisplayFormat.Precision = precision;
    }

    #endregion
    #region AddAlphaNumericDisplay

    /// <summary>
    /// Adds a general display widget that uses a given unit at the current grid position.
    /// </summary>
    /// <param name="var">Used BN variable.</param>
    /// <param name="unit">Unit setup for the display.</param>
    public void AddAlphaNumericDisplay(IBnVariable var, string unit)
    {
      if (var == null)
        return;

      // A null or empty unit falls back to a display without a unit, so UserDefinedUnit is never
      // set with an empty text.
      if (string.IsNullOrEmpty(unit))
      {
        this.AddAlphaNumericDisplayNoneUnit(var);
        return;
      }

      var cell = tracker.GetCurrentCell();
      var display_cell = (IAlphaNumericDisplayCell)cell.ChangeType(CellType.AlphaNumericDisplayCell);
      display_cell.VariableAccessor.ChangePath(CreateAndStoreConnectionPath(var));
      display_cell.UnitAccessor.Mode = UnitMode.UserDefinedUnit;
      display_cell.UnitAccessor.Unit = unit;
    }

    /// <summary>
    /// Adds a general display widget that uses a given unit at the current grid position.
    /// with precision
    /// </summary>
    /// <param name="var">Used BN variable.</param>
    /// <param name="unit">Unit setup for the display.</param>
    /// <param name="precision">Precision as setup by the engineer.</param>
    public void AddAlphaNumericDisplay(IBnVariable var, string unit, int precision)
    {
      if (var == null)
        return;

      // A null or empty unit falls back to a display without a unit, and the precision is still
      // applied.
      if (string.IsNullOrEmpty(unit))
      {
        this.AddAlphaNumericDisplayNoneUnit(var, precision);
        return;
      }

      var cell = tracker.GetCurrentCell();
      var display_cell = (IAlphaNumericDisplayCell)cell.ChangeType(CellType.AlphaNumericDisplayCell);
      display_cell.VariableAccessor.ChangePath(CreateAndStoreConnectionPath(var));
      display_cell.UnitAccessor.Mode = UnitMode.UserDefinedUnit;
      display_cell.UnitAccessor.Unit = unit;

      display_cell.DecDisplayFormat.UsePrecision = true;
      display_cell.DecDisplayFormat.Precision = precision;
    }

    #endregion

    #region AddAlphaNumericInput

    /// <summary>
    /// Adds a general alpha numeric input widget that does not use a unit at the current grid position.
    /// </summary>
    /// <param name="var">Used BN variable.</param>
    public void AddAlphaNumericInput(IBnVariable var)
    {
      if (var == null)
        return;

      var cell = tracker.GetCurrentCell();
      var input_cell = (IAlphaNumericInputCell)cell.ChangeType(CellType.AlphaNumericInputCell);
      input_cell.VariableAccessor.ChangePath(CreateAndStoreConnectionPath(var));
    }

    #endregion

    #region AddAlphaNumericHexInput & Display
    /// <summary>
    /// Adds a general hex input widget at the current grid position.
    /// </summary>
    /// <param name="var">Used BN variable.</param>
    public void AddAlphaNumericHexInput(IBnVariable var)
    {
      if (var == null)
        return;

      this.AddAlphaNumericInput(var);

      var cell = (IAlphaNumericInputCell)tracker.GetCurrentCell();
      // Raw values are shown in hex without a conversion step. This relies on the cell just
      // created being an input cell.
      cell.ConversionMode = global::ValueConversionMode.None;
      cell.DisplayFormatMode = global::DisplayFormatMode.Hex;
    }

    /// <summary>
    /// Adds a general hex output widget at the current grid position.
    /// </summary>
    /// <param name="var">Used BN variable.</param>
    public void AddAlphaNumericHexDisplay(IBnVariable var)
    {
      if (var == null)
        return;

      this.AddAlphaNumericDisplayNoneUnit(var);

      var cell = (IAlphaNumericDisplayCell)tracker.GetCurrentCell();
      // Raw values are shown in hex. This relies on the cell just created being a display cell.
      cell.ConversionMode = global::ValueConversionMode.None;
      cell.DisplayFormatMode = global::DisplayFormatMode.Hex;
    }

    #endregion
    #region AddPushButton

    /// <summary>
    /// Adds a push button widget at the current grid position.
    /// </summary>
    /// <param name="var">Used BN variable.</param>
    /// <param name="displayName">Button name.</param>
    public void AddPushButton(IBnVariable var, string displayName)
    {
      if (var == null)
        return;

      var cell = tracker.GetCurrentCell();
      var button_cell = (IPushButtonCell)cell.ChangeType(CellType.PushButtonCell);
      // Every press sends 1, both as the converted value and as the source value.
      button_cell.SendValueConverted = 1;
      button_cell.SendValueSource = 1;
      button_cell.Text = displayName;
      button_cell.VariableAccessor.ChangePath(CreateAndStoreConnectionPath(var));  
    }

    #endregion
    #region AddSelectionBox

    /// <summary>
    /// Adds a selection box widget at the current grid position.
    /// </summary>
    /// <param name="var">Used BN variable.</param>
    /// <param name="names">List of names.</param>
    /// <param name="values">List of associated values.</param>
    public void AddSelectionBox(IBnVariable var, List<string> names, List<double> values)
    {
      if (var == null)
        return;

      var cell = tracker.GetCurrentCell();
      var selection_cell = (ISelectionBoxCell)cell.ChangeType(CellType.SelectionBoxCell);
      // The names list drives the loop, so values must have at least as many entries as names.
      for (int i = 0; i < names.Count; ++i)
        selection_cell.AddMapping(names[i], values[i]);
      selection_cell.VariableAccessor.ChangePath(CreateAndStoreConnectionPath(var));
    }

    /// <summary>
    /// Adds a selection box widget at the current grid position.
    /// </summary>
    /// <param name="var">Used BN variable.</param>
    /// <param name="names">List of names.</param>
    /// <param name="values">List of associated values.</param>
    public void AddSourceSelectionBox(IBnVariable var, List<string> names, List<double> values)
    {
      // The delegate call runs before the null check. For a null variable it returns early, and
      // the guard below stops the cast.
      this.AddSelectionBox(var, names, values);

      if (var == null)
        return;

      var cell = (ISelectionBoxCell)tracker.GetCurrentCell();
      // The raw source value is written without conversion.
      cell.ConversionMode = global::ValueConversionMode.None;
    }

    #endregion

    #region AddCheckBox

    /// <summary>
    /// Adds a check box widget at the current grid position.
    /// </summary>
    /// <param name="var">Used BN variable.</param>
    public void AddCheckBox(IBnVariable var)
    {
      if (var == null)
        return;

      var cell = tracker.GetCurrentCell();
      var check_cell = (ICheckBoxCell)cell.ChangeType(CellType.CheckBoxCell);
      check_cell.VariableAccessor.ChangePath(CreateAndStoreConnectionPath(var));  
      
      // defaults
      check_cell.OffValueConverted = 0;
      check_cell.OnValueConverted = 1;
    }

    /// <summary>
    /// Adds a check box widget at the current grid position.
    /// </summary>
    /// <param name="var">Used BN variable.</param>
    /// <param name="text">Button text.</param>
    /// <param name="onValue">On value.</param>
    /// <param name="offValue">Off value.</param>
    public void AddCheckBox(IBnVariable var, string text, double onValue, double offValue)
    {
      if (var == null)
        return;

      this.AddCheckBox(var);

      var cell = (ICheckBoxCell)tracker.GetCurrentCell();
      cell.Text = text;
      cell.OnValueConverted = onValue;
      cell.OffValueConverted = offValue;
    }

    /// <summary>
    /// Adds a check box widget at the current grid position.
    /// </summary>
    /// <param name="var">Used BN variable.</param>
    /// <param name="onValue">On value.</param>
    /// <param name="offValue">Off value.</param>
    public void AddCheckBox(IBnVariable var, double onValue, double offValue)
    {
      if (var == null)
        return;

      this.AddCheckBox(var);

      var cell = (ICheckBoxCell)tracker.GetCurrentCell();
      cell.OnValueConverted = onValue;
      cell.OffValueConverted = offValue;
    }

    /// <summary>
    /// Adds a check box widget at the current grid position.
    /// </summary>
    /// <param name="var">Used BN variable.</param>
    /// <param name="text">Button text.</param>
    public void AddCheckBox(IBnVariable var, string text)
    {
      if (var == null)
        return;

      this.AddCheckBox(var);

      var cell = (ICheckBoxCell)tracker.GetCurrentCell();
      cell.Text = text;
    }

    #endregion

    #region AddAlphaNumericDisplay

    /// <summary>
    /// Adds a source selection display widget at the current grid position.
    /// </summary>
    /// <param name="var">Used BN variable.</param>
    /// <param name="names">List of names.</param>
    /// <param name="values">List of associated values.</param>
    public void AddSourceSelectionDisplay(IBnVariable var, List<string> names, List<double> values)
    {
      // The null guard comes after the delegate call, which already ignores a null variable.
      this.AddSelectionDisplay(var, names, values);

      if (var == null)
        return;

      var cell = (ISelectionDisplayCell)tracker.GetCurrentCell();
      cell.ConversionMode = global::ValueConversionMode.None;
    }

    /// <summary>
    /// Adds a source selection display widget at the current grid position.
    /// </summary>
    /// <param name="var">Used BN variable.</param>
    /// <param name="names">List of names.</param>
    /// <param name="lowerLimits">List of lower limits.</param>
    /// <param name="upperLimits">List of upper limits</param>
    /// <param name="lowerLimitsIncluded">List of flags indicating lower limits included.</param>
    /// <param name="upperLimitsIncluded">List of flags indicating upper limits included</param>
    public void AddSourceSelectionDisplay(IBnVariable var, List<string> names, List<double> lowerLimits, List<double> upperLimits, List<bool> lowerLimitsIncluded, List<bool> upperLimitsIncluded)
    {
      // This overload has no null check. Every list must have at least as many entries as names,
      // and each mapping is a range with its own inclusive flags.
      var cell = tracker.GetCurrentCell();
      var display_cell = (ISelectionDisplayCell)cell.ChangeType(CellType.SelectionDisplayCell);
      for (int i = 0; i < names.Count; ++i)
        display_cell.AddMapping(names[i], lowerLimits[i], upperLimits[i], lowerLimitsIncluded[i], upperLimitsIncluded[i]);
      display_cell.VariableAccessor.ChangePath(CreateAndStoreConnectionPath(var)); 
    }

    #endregion

    /// <summary>
    /// Adds a selection display widget at the current grid position.
    /// </summary>
    /// <param name="var">Used BN variable.</param>
    /// <param name="names">List of names.</param>
    /// <param name="values">List of associated values.</param>
    public void AddSelectionDisplay(IBnVariable var, List<string> names, List<double> values)
    {
      if (var == null)
        return;

      var cell = tracker.GetCurrentCell();
      var display_cell = (ISelectionDisplayCell)cell.ChangeType(CellType.SelectionDisplayCell);
      for (int i = 0; i < names.Count; ++i)
        display_cell.AddMapping(names[i], values[i]);
      display_cell.VariableAccessor.ChangePath(CreateAndStoreConnectionPath(var));  
    }

    /// <summary>
    /// Adds a general alpha numeric input widget that does not use a unit at the current grid position with increment support..
    /// </summary>
    /// <param name="var">Used BN variable.</param>
    /// <param name="increment">Preferred increment/decrement value.</param>
    public void AddAlphaNumericInput(IBnVariable var, double increment)
    {
      if (var == null)
        return;

      var cell = tracker.GetCurrentCell();
      var input_cell = (IAlphaNumericInputCell)cell.ChangeType(CellType.AlphaNumericInputCell);
      input_cell.VariableAccessor.ChangePath(CreateAndStoreConnectionPath(var));
      input_cell.Increments.UseCustomIncrements = true;
      input_cell.Increments.ConvertedSmall = increment;
      // The big step is double the small one.
      input_cell.Increments.ConvertedBig = increment * 2;
    }

    /// <summary>
    /// Gets the connection string namining all variables bound in this instrument using this renderer.
    /// </summary>
    public global::System.Collections.Generic.List<string> GetConnectionStrings()
    {
      // This returns the live list, so callers see later bindings and can change its contents.
      return connectionStrings;
    }

    #endregion
  }
}
