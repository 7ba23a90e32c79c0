/*
 * Fills the header row of a LIN signal view. It implements the same per-column Generate methods
 * used for a signal row, but every method ignores its signal argument and emits that column's
 * header instead. Almost all headers come from the detail generator. The frame-name column is the
 * exception: it adds a resource label through the renderer.
 */
using torneTec.BusNavigator.Automation.Internal;
using torneTec.Common.MessageHandler;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.GenericImplementation;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.InternalInterface;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Properties;

namespace torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.LINImplementation
{
    public class LINSignalHeaderRowGenerator : ILINSignalRowGenerator
    {
        /// <summary>
        /// Supplies the header cell for each column except the frame-name column.
        /// </summary>
        private readonly MessageTXElementGenerator detail;
        /// <summary>
        /// Used only to add the frame-name label, which the detail generator does not create.
        /// </summary>
        private readonly IRenderer renderer;

        public LINSignalHeaderRowGenerator(MessageTXElementGenerator detail, IRenderer renderer)
        {
            this.detail = detail;
            this.renderer = renderer;
        }

        public void GenerateName(IBnLINPhysicalSignal phySignal)
        {
            this.detail.CreateHeaderSignalName();
        }

        public void GenerateSrcSelection(IBnLINPhysicalSignal phySignal)
        {
            this.detail.CreateHeaderSourceInput();
        }

        public void GenerateConst(IBnLINPhysicalSignal phySignal)
        {
            this.detail.CreateHeaderConstantInput();
        }

        public void GenerateValue(IBnLINPhysicalSignal phySignal)
        {
            this.detail.CreateHeaderSignalDisplay();
        }

        public void GenerateErr(IBnLINPhysicalSignal phySignal)
        {
            this.detail.CreateHeaderErrorDisplay();
        }

        public void GenerateDynCnt(IBnLINPhysicalSignal phySignal)
        {
            detail.CreateHeaderDynCntDisplay();
        }

        public void GenerateDynError(IBnLINPhysicalSignal phySignal)
        {
            detail.CreateHeaderDynErrorDisplay();
        }
        public void GenerateMessageName(IBnLINPhysicalSignal phySignal)
        {
            // The label text comes from the project resources rather than from the signal, so
            // every header row shows the same caption.
            renderer.AddLabel(Resources.DISPLAYNAME_LINSignalHeaderRowGenerator_GenerateMessageName_Frame_Name);
        }

        public void GenerateVNPSelection(IBnLINPhysicalSignal signal)
        {
            this.detail.CreateHeaderVNPInput();
        }

        public void GenerateVNP(IBnLINPhysicalSignal signal)
        {
            this.detail.CreateHeaderVNPDisplay();
        }
    }
}
