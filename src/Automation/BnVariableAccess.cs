/*
 * Adapts a VariableManager to the internal variable-access interfaces used by cell wrappers. Main
 * variable and value go through optional interfaces on the manager: a missing interface makes the
 * getter return null and the setter do nothing. Custom conversion, value adjustment, display
 * settings and write mode are forwarded directly. Setting Value wraps the write in start, changed
 * and end notification calls.
 */
using torneTec.Common.Automation.Enums;
using torneTec.Common.VariableAccessLib;
using torneTec.Visualization.Automation;
using torneTec.Visualization.Automation.Internal;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Automation;
using torneTec.Visualization.Instruments.VariableGrid.API;
using torneTec.Visualization.Instruments.VariableGrid.Instrument.Automation;
using System;
using torneTec.ToolAutomation.ControlDeskNG.Internal;


namespace torneTec.Visualization.Instruments.BusNavigatorInstrument.Automation
{
    public class BnVariableAccess :
        IBnVariableAccessInternal,
        ISupportsMainVariableInternal,
        ISupportsValueAdjustmentAndIncrementsInternal,
        ISupportsValueAsObjectInternal,
        ISupportsWriteModeInternal,
        ISupportsDisplaySettingsAndFormatsInternal
    {
        /// <summary>
        /// Single source for all members; a null manager makes every direct forward throw
        /// NullReferenceException.
        /// </summary>
        private VariableManager variableManager;

        public BnVariableAccess(VariableManager variableManager)
        {
            this.variableManager = variableManager;
        }

        public object MainVariable
        {
            get
            {
                object result = null;
                var mainVariableAccess = variableManager as ISupportsMainVariableInternal;
                // Stays null when the manager does not implement ISupportsMainVariableInternal.
                if (mainVariableAccess != null) result = mainVariableAccess.MainVariable;
                return result;
            }
            set
            {
                var mainVariableAccess = variableManager as ISupportsMainVariableInternal;
                // Assignments are dropped without error when the manager lacks the main-variable
                // interface.
                if (mainVariableAccess != null) mainVariableAccess.MainVariable = value;
            }
        }

        public ICustomValueConversionInternal CustomValueConversion
        {
            get { return variableManager.CustomValueConversion; }
        }

        public IViValueAdjustmentAndIncrements ValueAdjustment
        {
            get { return variableManager.ValueAdjustmentAndIncrementsAccessor; }
        }

        public object Value
        {
            get
            {
                object result = null;
                var valueAccess = variableManager as IValueAccessAsObject;
                // Returns null both when the manager cannot supply object values and when the
                // stored value itself is null.
                if (valueAccess != null) result = valueAccess.Value;
                return result;
            }
            set
            {
                // The start notification is issued before the manager's main variable is read, so
                // it is raised even if that read throws.
                OnStartValueChangeInternal(this, new EventArgs());
                IVaVariableInfo varInfo = variableManager.MainVariable.GetVariableInfo();

                var valueAccess = variableManager as IValueAccessAsObject;
                // If the manager does not implement IValueAccessAsObject, the write is skipped yet
                // the changed and end notifications below are still issued.
                if (valueAccess != null) valueAccess.Value = value;
                // Changed comes before end, so the full order around a write is start, changed,
                // end.
                OnValueChanged(this, new EventArgs());
                OnEndValueChangeInternal(this, new EventArgs());
            }
        }



        private void OnEndValueChangeInternal(BnVariableAccess bnVariableAccess, EventArgs eventArgs)
        {
        }

        private void OnStartValueChangeInternal(BnVariableAccess bnVariableAccess, EventArgs eventArgs)
        {
        }

        private void OnValueChanged(BnVariableAccess bnVariableAccess, EventArgs eventArgs)
        {
        }

        public WriteMode WriteMode
        {
            get { return variableManager.WriteMode; }
            // Write mode is stored on the manager, so every wrapper sharing that manager sees the
            // same setting.
            set { variableManager.WriteMode = value; }
        }

        public IViDisplaySettingsAndFormats DisplaySettings
        {
            get { return variableManager.DisplaySettingsAndFormatsAccessor; }
        }
    }
}
