/*
 * Scans a signal collection once at construction and records whether any signal uses data sources,
 * constants, errors, dynamic countdown values or value-name pairs. The results are held in
 * readonly fields, so they describe the collection as it was when the object was built.
 */
using System.Linq;
using torneTec.BusNavigator.Automation.Internal;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.Common;

namespace torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.LINImplementation
{
    public class LINSignalsConfiguration
    {
        #region Constructor
        public LINSignalsConfiguration(IBnPhysicalSignals signals)
        {
            isSourcePresent = ObjectModelHelper.IsDataSourcePresent(signals);
            isConstPresent  = ObjectModelHelper.IsConstPresent(signals);
            isErrorPresent  = ObjectModelHelper.IsErrPresent(signals);
            isDynCntDownPresent = ObjectModelHelper.IsDynValPresent(signals);
            // Cast throws InvalidCastException if any signal is not an IBnLINPhysicalSignal. A
            // null ValueNamePairs counts the same as an empty one.
            isVNPPresent = Helper.All(signals).Cast<IBnLINPhysicalSignal>().Any(s => s.ValueNamePairs != null && s.ValueNamePairs.Count > 0);
        }
        #endregion

        #region Properties
        public bool IsSourcePresent => isSourcePresent;
        public bool IsConstPresent => isConstPresent;
        public bool IsErrorPresent => isErrorPresent;
        public bool IsDynCntDownPresent => isDynCntDownPresent;
        public bool IsVnpPresent => isVNPPresent;
        #endregion

        #region Member
        private readonly bool isSourcePresent;
        private readonly bool isConstPresent;
        private readonly bool isErrorPresent;
        private readonly bool isDynCntDownPresent;
        private readonly bool isVNPPresent;
        #endregion
    }
}
