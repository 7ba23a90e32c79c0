/*
 * Builds the UI elements for one row of a CAN physical signal, one column at a time. Each Generate
 * method checks a flag or a count on the signal and, only when the check passes, forwards the
 * matching TX or RX variable to MessageTXElementGenerator. The gateway source column and the
 * message name go straight to the renderer instead. The freeRaw flag switches the name, constant,
 * value and dynamic error columns to a raw byte view that uses 8 bits and factor 1.
 */
using System.Collections.Generic;
using torneTec.BusNavigator.Automation.Internal;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.Common;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.GenericImplementation;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.InternalInterface;

namespace torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.CANImplementation
{
    public class CANSignalRowGenerator : ICANSignalRowGenerator
    {
        #region Members
        private readonly MessageTXElementGenerator detail;
        private readonly IRenderer renderer;
        #endregion

        #region Constructor
        public CANSignalRowGenerator(IRenderer renderer, MessageTXElementGenerator detail)
        {
            this.renderer = renderer;
            this.detail   = detail;
        }
        #endregion

        #region ICANSignalRowGenerator
        /// <summary>
        /// The name column is chosen in order: CRC signals first, then free raw, then
        /// mode-multiplexed, then plain, and each earlier case returns before the later ones are
        /// tested.
        /// </summary>
        public void GenerateName(IBnCANPhysicalSignal phySignal, bool freeRaw)
        {
            if (phySignal.IsCRCSignal)
            {
                detail.CreateCRCSignalName(phySignal.Name);
                return;
            }

            // In free raw mode an empty or null name produces no label at all, and the method also
            // returns in that case, so no signal name is created either.
            if (freeRaw)
            {
                var name = phySignal.Name;
                if (string.IsNullOrEmpty(name) == false)
                {
                    detail.CreateFreeRawName(name);
                }
                return;
            }
            
            // When the parent message has a mode signal, the name carries the signal's mode, its
            // ModeIndex and the mode signal's RX constant; otherwise only the name is passed.
            var message = ObjectModelHelper.GetParent<IBnCANMessage>(phySignal);
            if (message.ModeSignal != null)
            {
                var mode = ObjectModelHelper.GetMode(message, phySignal, false);
                detail.CreateSignalName(phySignal.Name, mode, phySignal.ModeIndex, message.ModeSignal.RXVariableInfo.Constant);
            }
            else
            {
                detail.CreateSignalName(phySignal.Name);
            }
        }
        public void GenerateSrcSelection(IBnCANPhysicalSignal phySignal)
        {
            if (phySignal.IsDataSourceSelectionEnabled)
            {
                detail.CreateSourceInput(phySignal.TXVariableInfo.Switch, phySignal.DataSources);
            }
        }
        public void GenerateConst(IBnCANPhysicalSignal phySignal, bool freeRaw)
        {
            if (phySignal.IsConstantInputEnabled && phySignal.TXVariableInfo.Constant != null)
            {
                int length;
                double factor;
                // A free raw constant is edited as one whole byte, so it uses 8 bits and a unit
                // factor; otherwise the signal's own length and factor are used.
                if (freeRaw)
                {
                    length = 8;
                    factor = 1;
                }
                else
                {
                    length = phySignal.Length;
                    var min = phySignal.absMin;
                    var max = phySignal.absMax;
                    factor = phySignal.Factor;
                }

                detail.CreateConstantInput(phySignal.TXVariableInfo.Constant, length, factor);
            }
        }
        public void GenerateVNPSelection(IBnCANPhysicalSignal phySignal)
        {
            if (phySignal.IsConstantInputEnabled && phySignal.ValueNamePairs.Count > 0)
            {
                detail.CreateVNPInput(phySignal.TXVariableInfo.Constant, phySignal.ValueNamePairs);
            }
        }
        public void GenerateValue(IBnCANPhysicalSignal phySignal, bool freeRaw)
        {
            if (freeRaw)
            {
                detail.CreateFreeRawDisplay(phySignal.RXVariableInfo.Constant);
            }
            else
            {
                detail.CreateSignalDisplay(phySignal.RXVariableInfo.Constant, phySignal.Unit);
            }
        }
        public void GenerateVNP(IBnCANPhysicalSignal phySignal)
        {
            if (phySignal.ValueNamePairs.Count > 0)
            {
                detail.CreateVNPDisplay(phySignal.RXVariableInfo.Constant, phySignal.ValueNamePairs);
            }
        }
        public void GenerateGw(IBnCANPhysicalSignal phySignal)
        {
            if (phySignal.IsGatewayEnabled)
            {
                detail.CreateGWInput(phySignal.TXVariableInfo.GW);
            }
        }
        public void GenerateGwSrc(IBnCANPhysicalSignal phySignal)
        {
            if (phySignal.IsGatewayEnabled)
            {
                // The parent must implement both IBnMessage and IBnCANMessage, or one of the casts
                // throws InvalidCastException.
                var message = (IBnMessage)phySignal.Parent;
                var can     = new CANMessage((IBnCANMessage)message, message);
                // The selection box appears only if the message has a gateway source and the GWSw
                // variable exists with a non-empty TrcPath.
                if (ObjectModelHelper.IsGatewaySourcePresent(can) && phySignal.TXVariableInfo.GWSw != null && string.IsNullOrEmpty(phySignal.TXVariableInfo.GWSw.TrcPath) == false)
                {
                    var values = new List<double>();
                    var names  = new List<string>();

                    // Names and values are filled in step in DataSources order, so index i in both
                    // lists describes the same source.
                    foreach (IBnDataSource src in phySignal.DataSources)
                    {
                        names.Add(src.Name);
                        values.Add((double)src.Value);
                    }
                    renderer.AddSelectionBox(phySignal.TXVariableInfo.GWSw, names, values);
                }
            }
        }
        public void GenerateErr(IBnCANPhysicalSignal phySignal)
        {
            if (phySignal.IsErrorEnabled)
            {
                // The error display appears only when a data source named "Error" exists, in
                // addition to the IsErrorEnabled flag.
                var src = ObjectModelHelper.GetDataSource(phySignal.DataSources, "Error");
                if (src != null)
                {
                    detail.CreateErrorDisplay(phySignal.RXVariableInfo.Constant, phySignal.SgnErrorValue);
                }
            }
        }
        public void GenerateDynCnt(IBnCANPhysicalSignal phySignal)
        {
            if (phySignal.IsDynamicValueEnabled)
            {
                detail.CreateDynCntInput(phySignal.TXVariableInfo.DynamicValueCountdown);
            }
        }
        public void GenerateDynError(IBnCANPhysicalSignal phySignal, bool freeRaw)
        {
            if (phySignal.IsDynamicValueEnabled)
            {
                int bits;
                if (freeRaw)
                {
                    bits = 8;
                }
                else
                {
                    bits = phySignal.Length;
                }

                // The integer literal 1 in the free raw branch widens to double, matching the type
                // of Factor.
                var factor = freeRaw ? 1 : phySignal.Factor;
                // The upper bound is the largest unsigned raw value scaled by the factor. For
                // example, Length 12 and Factor 0.5 give (4096 - 1) * 0.5 = 2047.5, and free raw
                // gives (256 - 1) * 1 = 255.
                var max = (System.Math.Pow(2, bits) - 1) * factor;
                var min = 0d;
                detail.CreateDynErrorInput(phySignal.TXVariableInfo.DynamicValue, min, max, 1);
            }
        }

        public void GenerateMessageName(torneTec.BusNavigator.Automation.Internal.IBnCANPhysicalSignal phySignal)
        {
            renderer.AddLabel(ObjectModelHelper.GetParent<IBnMessage>(phySignal).Name);
        }
        #endregion
    }
}
