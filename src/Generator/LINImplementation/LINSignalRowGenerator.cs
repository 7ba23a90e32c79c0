using System;
using System.Linq;
using torneTec.BusNavigator.Automation.Internal;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.Common;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.GenericImplementation;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.InternalInterface;

namespace torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.LINImplementation
{
    /// <summary>
    ///     Implementation of <see cref="ILINSignalRowGenerator" />
    /// </summary>
    public class LINSignalRowGenerator : ILINSignalRowGenerator
    {
        /// <summary>
        /// Helper that creates the name, input and display controls; the simpler controls go
        /// straight to the renderer instead.
        /// </summary>
        private readonly MessageTXElementGenerator detail;
        private readonly IRenderer renderer;

        /// <summary>
        ///     Initializes a new instance of the <see cref="LINSignalRowGenerator" /> class.
        /// </summary>
        /// <param name="detail">The detail.</param>
        /// <param name="renderer">The <see cref="IRenderer"/> used to render this signal.</param>
        public LINSignalRowGenerator(MessageTXElementGenerator detail, IRenderer renderer)
        {
            this.detail = detail;
            this.renderer = renderer;
        }
        /// <summary>
        ///     Generates the name.
        /// </summary>
        /// <param name="phySignal">The physical signal.</param>
        public void GenerateName(IBnLINPhysicalSignal phySignal)
        {
            // The name is created with ModeIndependet and index 0, so it does not vary with the
            // signal mode.
            detail.CreateSignalName(phySignal.Name, SignalMode.ModeIndependet, 0, null);
        }

        /// <summary>
        ///     Generates the source selection.
        /// </summary>
        /// <param name="phySignal">The physical signal.</param>
        public void GenerateSrcSelection(IBnLINPhysicalSignal phySignal)
        {
            if (phySignal.IsDataSourceSelectionEnabled)
            {
                // The selector writes to the TX Switch variable and offers the signal's own data
                // sources as its choices.
                detail.CreateSourceInput(phySignal.TXVariableInfo.Switch, phySignal.DataSources);
            }
        }

        /// <summary>
        ///     Generates the const.
        /// </summary>
        /// <param name="phySignal">The physical signal.</param>
        public void GenerateConst(IBnLINPhysicalSignal phySignal)
        {
            if (phySignal.IsConstantInputEnabled)
            {
                double minValue = phySignal.TXVariableInfo.Constant.CompuScale.LowerLimit;
                double maxValue = phySignal.TXVariableInfo.Constant.CompuScale.UpperLimit;
                // The constant input is bound to the TX Constant variable; this row uses the fixed
                // arguments 8 and 1.
                detail.CreateConstantInput(phySignal.TXVariableInfo.Constant, 8, 1);
            }
        }

        /// <summary>
        ///     Generates the selection of VNP.
        /// </summary>
        /// <param name="signal">The signal.</param>
        public void GenerateVNPSelection(IBnLINPhysicalSignal signal)
        {
            // A selection box is only built when a constant can be entered and at least one
            // value-name pair exists; a null or empty list adds nothing.
            if (signal.IsConstantInputEnabled && signal.ValueNamePairs != null && signal.ValueNamePairs.Count > 0)
            {
                // Pairs must each be a single point (lower limit equals upper limit), so one name
                // maps to one value. If any pair is a range, no box is built, because a range has
                // no single value to write.
                if (
                    Helper.Enumerate(signal.ValueNamePairs)
                        .All(p => p.LowerLimitConverted.Equals(p.UpperLimitConverted)))
                {
                    // Names and values come from the same enumeration order, so index i of both
                    // lists describes the same pair.
                    renderer.AddSourceSelectionBox(signal.TXVariableInfo.Constant,
                        Helper.Enumerate(signal.ValueNamePairs).Select(s => s.Name).ToList(),
                        Helper.Enumerate(signal.ValueNamePairs).Select(s => s.LowerLimitConverted).ToList());
                }
            }
        }

        /// <summary>
        ///     Generates the VNP.
        /// </summary>
        /// <param name="signal">The signal.</param>
        public void GenerateVNP(IBnLINPhysicalSignal signal)
        {
            if (signal.ValueNamePairs != null && signal.ValueNamePairs.Count > 0)
            {
                // The display reads the RX Constant and lists each pair with its lower and upper
                // limit, so ranges are shown here as well. Both flag lists are all true and have
                // the same length as the pairs.
                renderer.AddSourceSelectionDisplay(signal.RXVariableInfo.Constant,
                    Helper.Enumerate(signal.ValueNamePairs).Select(s => s.Name).ToList(),
                    Helper.Enumerate(signal.ValueNamePairs).Select(s => s.LowerLimitConverted).ToList(),
                    Helper.Enumerate(signal.ValueNamePairs).Select(s => s.UpperLimitConverted).ToList(),
                    Helper.Enumerate(signal.ValueNamePairs).Select(s => true).ToList(),
                    Helper.Enumerate(signal.ValueNamePairs).Select(s => true).ToList());
            }
        }

        /// <summary>
        ///     Generates the value.
        /// </summary>
        /// <param name="phySignal">The physical signal.</param>
        public void GenerateValue(IBnLINPhysicalSignal phySignal)
        {
            detail.CreateSignalDisplay(phySignal.RXVariableInfo.Constant, phySignal.Unit);
        }

        /// <summary>
        ///     Generates the error.
        /// </summary>
        /// <param name="phySignal">The physical signal.</param>
        public void GenerateErr(IBnLINPhysicalSignal phySignal)
        {
            if (phySignal.IsErrorEnabled)
            {
                // The error display is shown only when error output is enabled and a data source
                // named "Error" exists; a missing source adds nothing rather than failing.
                IBnDataSource error = phySignal.DataSources.GetDataSource("Error");
                if (error != null)
                {
                    // The display is bound to the RX Constant, the same variable the value display
                    // reads.
                    detail.CreateErrorDisplay(phySignal.RXVariableInfo.Constant, 1);
                }
            }
        }

        /// <summary>
        ///     Generates the dynamic value count down.
        /// </summary>
        /// <param name="phySignal">The physical signal.</param>
        public void GenerateDynCnt(IBnLINPhysicalSignal phySignal)
        {
            if (phySignal.IsDynamicValueEnabled)
            {
                // The countdown input and the dynamic value input below share the
                // IsDynamicValueEnabled flag, so they always appear together.
                detail.CreateDynCntInput(phySignal.TXVariableInfo.DynamicValueCountdown);
            }
        }

        /// <summary>
        ///     Generates the dynamic value.
        /// </summary>
        /// <param name="phySignal">The physical signal.</param>
        public void GenerateDynError(IBnLINPhysicalSignal phySignal)
        {
            if (phySignal.IsDynamicValueEnabled)
            {
                double minStep = phySignal.TXVariableInfo.DynamicValue.CompuScale.LowerLimit;
                double maxStep = phySignal.TXVariableInfo.DynamicValue.CompuScale.UpperLimit;
                // The step bounds are the lower and upper limits of the dynamic value's
                // CompuScale, so the input range follows the variable's scaling.
                detail.CreateDynErrorInput(phySignal.TXVariableInfo.DynamicValue, minStep, maxStep, 1);
            }
        }

        /// <summary>
        /// Generate GUI Elements for a LIN-Message
        /// </summary>
        /// <param name="phySignal"></param>
        public void GenerateMessageName(IBnLINPhysicalSignal phySignal)
        {
            // The label shows the name of the parent message, not the signal; GetParent must find
            // an IBnMessage for this to work.
            renderer.AddLabel(phySignal.GetParent<IBnMessage>().Name);
        }
    }
}
