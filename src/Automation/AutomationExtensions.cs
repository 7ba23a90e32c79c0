/*
 * Extension methods that translate between the automation enums (BusCellType, BusUnitMode) and the
 * grid API enums (CellType, UnitMode), and that convert colors between IColor,
 * System.Drawing.Color and a packed int. The color conversions go through ConversionHelper, with
 * casts between int and uint. Each enum conversion is a switch paired with a mirror switch in the
 * other direction. A member added to either enum therefore needs a case in both switches, because
 * any value without a case throws ArgumentOutOfRangeException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using System.Drawing;

using torneTec.ToolAutomation.ControlDeskNG;

using torneTec.Visualization.Instruments.VariableGrid.API;

namespace torneTec.Visualization.Instruments.BusNavigatorInstrument.Automation
{
    public static class AutomationExtensions
    {

        /// <summary>
        /// Hands the sequence to EnumeratorWrapper.Wrapp, so callers that only accept the
        /// non-generic IEnumerator can walk a typed sequence.
        /// </summary>
        public static IEnumerator Wrapp<T>(this IEnumerable<T> e)
        {
            return EnumeratorWrapper.Wrapp<T>(e);
        }

        /// <summary>
        /// Alias for Convert(IColor) below, so both names give the same packed value for the same
        /// color.
        /// </summary>
        public static int ToInt32(this IColor color)
        {
            return color.Convert();
        }

        /// <summary>
        /// Each case maps to the CellType member with the same meaning. Most target names carry a
        /// ct prefix, but Empty and AlphaNumericDisplay do not. Any value outside these ten cases
        /// throws ArgumentOutOfRangeException naming "type".
        /// </summary>
        public static CellType Convert(this BusCellType type)
        {
            switch (type)
            {
                case BusCellType.Empty:
                    return Instruments.VariableGrid.API.CellType.Empty;
                case BusCellType.Text:
                    return Instruments.VariableGrid.API.CellType.ctText;
                case BusCellType.MultiStateLED:
                    return Instruments.VariableGrid.API.CellType.ctMultiStateLED;
                case BusCellType.MultiStateBackgroundLED:
                    return Instruments.VariableGrid.API.CellType.ctMultiStateBackgroundLED;
                case BusCellType.AlphaNumericInput:
                    return Instruments.VariableGrid.API.CellType.ctAlphaNumericInput;
                case BusCellType.SelectionBox:
                    return Instruments.VariableGrid.API.CellType.ctSelectionBox;
                case BusCellType.CheckBox:
                    return Instruments.VariableGrid.API.CellType.ctCheckBox;
                case BusCellType.PushButton:
                    return Instruments.VariableGrid.API.CellType.ctPushButton;
                case BusCellType.SelectionDisplay:
                    return Instruments.VariableGrid.API.CellType.ctSelectionDisplay;
                case BusCellType.AlphaNumericDisplay:
                    return Instruments.VariableGrid.API.CellType.AlphaNumericDisplay;
                default:
                    throw new ArgumentOutOfRangeException("type");
            }
        }

        /// <summary>
        /// Exact inverse of the switch above, so a round trip BusCellType to CellType and back
        /// returns the original value for each of the ten listed members.
        /// </summary>
        public static BusCellType Convert(this CellType type)
        {
            switch (type)
            {
                case CellType.Empty:
                    return BusCellType.Empty;
                case CellType.ctText:
                    return BusCellType.Text;
                case CellType.ctMultiStateLED:
                    return BusCellType.MultiStateLED;
                case CellType.ctMultiStateBackgroundLED:
                    return BusCellType.MultiStateBackgroundLED;
                case CellType.ctAlphaNumericInput:
                    return BusCellType.AlphaNumericInput;
                case CellType.ctSelectionBox:
                    return BusCellType.SelectionBox;
                case CellType.ctCheckBox:
                    return BusCellType.CheckBox;
                case CellType.ctPushButton:
                    return BusCellType.PushButton;
                case CellType.ctSelectionDisplay:
                    return BusCellType.SelectionDisplay;
                case CellType.AlphaNumericDisplay:
                    return BusCellType.AlphaNumericDisplay;
                default:
                    throw new ArgumentOutOfRangeException("type");
            }
        }

        /// <summary>
        /// Maps the three unit modes by name. A mode without a case throws instead of falling back
        /// to a default mode.
        /// </summary>
        public static BusUnitMode Convert(this UnitMode mode)
        {
            switch (mode)
            {
                case UnitMode.Percent:
                    return BusUnitMode.Percent;
                case UnitMode.Physical:
                    return BusUnitMode.Physical;
                case UnitMode.Raw:
                    return BusUnitMode.Raw;
                default:
                    throw new ArgumentOutOfRangeException("mode");
            }
        }

        public static UnitMode Convert(this BusUnitMode mode)
        {
            switch (mode)
            {
                case BusUnitMode.Percent:
                    return UnitMode.Percent;
                case BusUnitMode.Physical:
                    return UnitMode.Physical;
                case BusUnitMode.Raw:
                    return UnitMode.Raw;
                default:
                    throw new ArgumentOutOfRangeException("mode");
            }
        }


        /// <summary>
        /// Changes the given IColor in place rather than returning a new one. The int is cast to
        /// uint before unpacking. Only R, G and B are copied, so the alpha of the unpacked Color is
        /// dropped.
        /// </summary>
        public static void Parse(this IColor color, int from)
        {
            Color fromColor = ConversionHelper.ConvertUintToColor((uint)from);
            color.Set(fromColor.R, fromColor.G, fromColor.B);
        }

        /// <summary>
        /// Color.FromArgb with three arguments creates a fully opaque color. The packed result
        /// therefore always carries full alpha, whatever alpha the source IColor may have had.
        /// </summary>
        public static int Convert(this IColor color)
        {
            return (int)ConversionHelper.ConvertColorToUint(Color.FromArgb(color.Red, color.Green, color.Blue));
        }

        public static int Convert(this Color color)
        {
            return (int)ConversionHelper.ConvertColorToUint(color);
        }

        /// <summary>
        /// Reverse of Convert(Color): the int is cast back to uint and unpacked into a Color.
        /// </summary>
        public static Color Convert(this int from)
        {
            return ConversionHelper.ConvertUintToColor((uint)from);
        }
    }
}
