/*
 * Contract for placing controls bound to bus variables at the current layout position: check
 * boxes, labels, LED labels, selection boxes and displays, numeric and hex inputs and displays,
 * push buttons and generic input or display visualizations. Overloads add optional text, on and
 * off values, ranges, increments and precision.
 */
using System;
using System.Collections.Generic;
using torneTec.Visualization.Instruments.VariableGrid.API;
using torneTec.BusNavigator.Automation.Internal;

namespace torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.InternalInterface
{
    public interface IRenderer
    {
        /// <summary>
        /// The overloads range from the variable alone up to caption text plus explicit on and off
        /// values.
        /// </summary>
        void AddCheckBox(IBnVariable var);
        void AddCheckBox(IBnVariable var, String text);
        void AddCheckBox(IBnVariable var, String text, double onValue, double offValue);
        void AddCheckBox(IBnVariable var, double onValue, double offValue);

        void AddLabel(String displayName);
        void AddLabel(String displayName, Configuration.Color bachgroundColor);
        void AddLabel(String displayName, Configuration.Color bachgroundColor, Configuration.Color forcolor);



       /// <summary>
       /// The two LED label overloads differ only in whether the active value is a double or an
       /// int.
       /// </summary>
       void AddBinaryStateLEDLabel(IBnVariable var, String displayName, Configuration.BinaryColorSchema schema, double activeValue);
        void AddBinaryStateLEDLabel(IBnVariable var, String displayName, Configuration.BinaryColorSchema schema, int activeValue);



        void AddSelectionBox(IBnVariable var, List<string> names, List<double> values);
        /// <summary>
        /// The plain box and the source-selection box take the same name and value lists.
        /// </summary>
        void AddSourceSelectionBox(IBnVariable var, List<string> names, List<double> values);

        void AddSelectionDisplay(IBnVariable var, List<string> names, List<double> values);
        /// <summary>
        /// This overload describes each entry by a range, taking lower and upper limits and whether
        /// each limit is included, instead of single values.
        /// </summary>
        void AddSourceSelectionDisplay(IBnVariable var, List<string> names, List<double> lowerLimits, List<double> upperLimits, List<bool> lowerLimitsIncluded, List<bool> upperLimitsIncluded);
        void AddSourceSelectionDisplay(IBnVariable var, List<string> names, List<double> values);

        void AddAlphaNumericInput(IBnVariable var);
        void AddAlphaNumericInput(IBnVariable var, double increment);
        void AddAlphaNumericInput(IBnVariable var, double min, double max);
        void AddAlphaNumericInput(IBnVariable var, double min, double max, double increment, int precision);
        void AddAlphaNumericInput(IBnVariable var, double min, double max, double increment, int precision, string text);
        void AddAlphaNumericInput(IBnVariable var, double min, double max, double increment);

        void AddAlphaNumericHexInput(IBnVariable var);

        void AddAlphaNumericHexDisplay(IBnVariable var);
        /// <summary>
        /// Display variants differ in unit handling: none, TRC unit, or an explicit unit string,
        /// each with an optional precision.
        /// </summary>
        void AddAlphaNumericDisplayNoneUnit(IBnVariable var);
        void AddAlphaNumericDisplayNoneUnit(IBnVariable var, int precision);

        void AddAlphaNumericDisplayTRCUnit(IBnVariable var);
        void AddAlphaNumericDisplayTRCUnit(IBnVariable var, int precision);

        void AddAlphaNumericDisplay(IBnVariable var, String unit);
        void AddAlphaNumericDisplay(IBnVariable var, String unit, int precision);

        void AddPushButton(IBnVariable var, String displayName);
        void AddLED(IBnVariable var, double onValue);


        void AddVariableInputVisualization(IBnVariable var);
        void AddVariableInputVisualization(IBnVariable var, double userMin, double userMax);


        void AddVariableDisplayVisualization(IBnVariable var);
        /// <summary>
        /// Besides adding controls, the renderer hands out connection strings and toggles ignoring
        /// of register regions.
        /// </summary>
        List<String> GetConnectionStrings();
        void SetIgnoreRegisterRegions();
        void ReleaseIgnoreRegisterRegions();
    }
}
