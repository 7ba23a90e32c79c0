using torneTec.BusNavigator.Automation.Internal;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.Configuration;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.GenericImplementation;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.InternalInterface;

namespace torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.CANImplementation
{
    /// <summary>
    /// Fills the header row of the signal grid: each Generate call writes the caption for its
    /// column, and the signal argument is not used for any caption.
    /// </summary>
    public class CANSignalHeaderRowGenerator : ICANSignalRowGenerator
    {
        private readonly MessageTXElementGenerator detail;
        private readonly IRenderer renderer;

        public CANSignalHeaderRowGenerator(MessageTXElementGenerator detail, IRenderer renderer)
        {
            this.detail = detail;
            this.renderer = renderer;
        }

        #region ICANSignalRowGenerator Members
        /// <summary>
        /// Generate the physical signal row in the signal control column
        /// </summary>
        /// <param name="phySignal">the physical signal</param>
        /// <param name="freeRaw">in free and raw mode the time column shows other information</param>
        public void GenerateName(IBnCANPhysicalSignal phySignal, bool freeRaw)
        {
            // In free/raw mode the name column takes the free/raw caption instead of the signal
            // name caption.
            if (freeRaw)
            {
                detail.CreateHeaderFreeRawName();
            }
            else
            {
                detail.CreateHeaderSignalName();
            }
        }

        /// <summary>
        /// The signal source selection is used in RX and TX layout
        /// </summary>
        /// <param name="phySignal">the physical signal</param>
        public void GenerateSrcSelection(IBnCANPhysicalSignal phySignal)
        {
            detail.CreateHeaderSourceInput();
        }

        /// <summary>
        /// generate the constant input
        /// </summary>
        /// <param name="phySignal">the physical signal</param>
        /// <param name="freeRaw">in free and raw mode the time column shows other information</param>
        public void GenerateConst(IBnCANPhysicalSignal phySignal, bool freeRaw)
        {
            // One constant caption whatever the mode; freeRaw is ignored here.
            detail.CreateHeaderConstantInput();
        }

        /// <summary>
        /// generate the value named pair for signal communication
        /// </summary>
        /// <param name="phySignal">the physical signal</param>
        public void GenerateVNPSelection(IBnCANPhysicalSignal phySignal)
        {
            detail.CreateHeaderVNPInput();
        }

        /// <summary>
        /// generate the value
        /// </summary>
        /// <param name="phySignal">the physical signal</param>
        /// <param name="freeRaw">in free and raw mode the time column shows other information</param>
        public void GenerateValue(IBnCANPhysicalSignal phySignal, bool freeRaw)
        {
            // Same mode switch as the name column, so header and value captions stay consistent.
            if (freeRaw)
            {
                detail.CreateHeaderFreeRawDisplay();
            }
            else
            {
                detail.CreateHeaderSignalDisplay();
            }
        }

        /// <summary>
        /// Genertae the name of the value named pair for signal communication
        /// </summary>
        /// <param name="phySignal">the physical signal</param>
        public void GenerateVNP(IBnCANPhysicalSignal phySignal)
        {
            detail.CreateHeaderVNPDisplay();
        }

        /// <summary>
        /// display the signal gateway control
        /// </summary>
        /// <param name="phySignal">the physical signal</param>
        public void GenerateGw(IBnCANPhysicalSignal phySignal)
        {
            detail.CreateHeaderGWInput();   
        }

        /// <summary>
        /// display the signal gateway source
        /// </summary>
        /// <param name="phySignal">the physical signal</param>
        public void GenerateGwSrc(IBnCANPhysicalSignal phySignal)
        {
            detail.CreateHeaderGWSource();              
        }

        /// <summary>
        /// display the signal errors
        /// </summary>
        /// <param name="phySignal">the physical signal</param>
        public void GenerateErr(IBnCANPhysicalSignal phySignal)
        {
            detail.CreateHeaderErrorDisplay();           
        }

        /// <summary>
        /// Display the current dynamic counter in the time column when in dynamic mode
        /// </summary>
        /// <param name="phySignal">the physical signal</param>
        public void GenerateDynCnt(IBnCANPhysicalSignal phySignal)
        {
            detail.CreateHeaderDynCntDisplay();
        }

        /// <summary>
        /// Display the dynamic error in the time column when in dynamic mode
        /// </summary>
        /// <param name="phySignal">the physical signal</param>
        /// <param name="freeRaw">in free and raw mode the time column shows other information</param>
        public void GenerateDynError(IBnCANPhysicalSignal phySignal, bool freeRaw)
        {
            // freeRaw is ignored; the dynamic error caption is the same in both modes.
            detail.CreateHeaderDynErrorDisplay();
        }

        /// <summary>
        /// Display the message name procateted in the physical signals container
        /// </summary>
        /// <param name="phySignal">the physical signal</param>
        public void GenerateMessageName(IBnCANPhysicalSignal phySignal)
        {
            // Unlike the other columns this goes straight to the renderer, using the display
            // string of the MessageName column type.
            renderer.AddLabel(SignalColumnType.MessageName.GetDisplayString());
        }
        #endregion
    }
}
