using torneTec.BusNavigator.Automation.Internal;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.Configuration;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.InternalInterface;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Properties;

namespace torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.GenericImplementation
{
    /// <summary>
    /// Draws the cells of received-message rows through the renderer and moves the tracker between
    /// label and value cells.
    /// </summary>
    public class MessageRXElementGenerator
    {
        protected readonly IRenderer renderer;
        protected readonly IGridAccessor tracker;
        /// <summary>
        /// Only stored; none of the methods shown read it.
        /// </summary>
        protected readonly int incrementAxis = 1;

        public MessageRXElementGenerator(IRenderer c, IGridAccessor t)
        {
            renderer = c;
            tracker = t;
        }

        public MessageRXElementGenerator(IRenderer c, IGridAccessor t, int incrementAxis)
        {
            renderer = c;
            tracker = t;
            this.incrementAxis = incrementAxis;
        }

        #region Layout Elements

        /// <summary>
        /// Creates the time.
        /// </summary>
        /// <param name="var">The time variable.</param>
        public void CreateTime(IBnVariable var)
        {
            // Puts the label above its value: the label is drawn, the tracker moves one row down,
            // then the display is drawn. The same order is used in every method that pairs a label
            // with a value.
            renderer.AddLabel(Resources.DISPLAYNAME_MessageRXElementGenerator_CreateTime_RX_Time);
            tracker.IncrementVerticalPosition();
            // Shows the time with the unit "s" and the 4 passed to the renderer.
            renderer.AddAlphaNumericDisplay(var, "s", 4);
        }

        /// <summary>
        /// Creates the delta time.
        /// </summary>
        /// <param name="var">The delta time variable.</param>
        public void CreateDeltaTime(IBnVariable var)
        {
            renderer.AddLabel(Resources.DISPLAYNAME_MessageRXElementGenerator_CreateDeltaTime_RX_Delta_Time);
            tracker.IncrementVerticalPosition();
            renderer.AddAlphaNumericDisplay(var, "s", 4);
        }
        
        /// <summary>
        /// Creates the count.
        /// </summary>
        /// <param name="var">The count variable.</param>
        public void CreateCnt(IBnVariable var)
        {
            renderer.AddLabel(Resources.DISPLAYNAME_MessageRXElementGenerator_CreateCnt_RX_Counter);
            tracker.IncrementVerticalPosition();
            renderer.AddAlphaNumericDisplayNoneUnit(var);
        }
        /// <summary>
        /// Creates the adjust prio.
        /// </summary>
        /// <param name="var">The variable.</param>
        public void CreateAdjustPrio(IBnVariable var)
        {
            renderer.AddLabel(Resources.DISPLAYNAME_MessageRXElementGenerator_CreateAdjustPrio_Message_Prio_);
            tracker.IncrementVerticalPosition();
            renderer.AddAlphaNumericDisplayNoneUnit(var);
        }

        /// <summary>
        /// Creates the adjust ID.
        /// </summary>
        /// <param name="var">The variable.</param>
        public void CreateAdjustID(IBnVariable var)
        {
            renderer.AddLabel(Resources.DISPLAYNAME_MessageRXElementGenerator_CreateAdjustID_Message_DPPF);
            tracker.IncrementVerticalPosition();
            renderer.AddAlphaNumericDisplayNoneUnit(var);
        }
     
        /// <summary>
        /// Creates the PS.
        /// </summary>
        /// <param name="var">The variable.</param>
        public void CreatePS(IBnVariable var)
        {
            renderer.AddLabel(Resources.DISPLAYNAME_MessageRXElementGenerator_CreatePS_Message_PS);
            tracker.IncrementVerticalPosition();
            renderer.AddAlphaNumericDisplayNoneUnit(var);
        }
        /// <summary>
        /// Creates the SA.
        /// </summary>
        /// <param name="var">The variable.</param>
        public void CreateSA(IBnVariable var)
        {
            renderer.AddLabel(Resources.DISPLAYNAME_MessageRXElementGenerator_CreateSA_Message_SA);
            tracker.IncrementVerticalPosition();
            renderer.AddAlphaNumericDisplayNoneUnit(var);
        }
        /// <summary>
        /// Creates the standard id.
        /// </summary>
        /// <param name="var">The variable.</param>
        public void CreateStdId(IBnVariable var)
        {
            renderer.AddLabel(Resources.DISPLAYNAME_MessageRXElementGenerator_CreateStdId_Message_ID);
            tracker.IncrementVerticalPosition();
            renderer.AddAlphaNumericDisplayNoneUnit(var);
        }
        /// <summary>
        /// Creates the ID format display.
        /// </summary>
        /// <param name="var">The variable.</param>
        public void CreateIDFormatDisplay(IBnVariable var)
        {
            renderer.AddLabel(Resources.DISPLAYNAME_MessageRXElementGenerator_CreateIDFormatDisplay_XTD_ID_Format);
            tracker.IncrementVerticalPosition();
            renderer.AddCheckBox(var);
        }

        /// <summary>
        /// Creates length.
        /// </summary>
        /// <param name="var">The variable.</param>
        public void CreateMsgLenDisplay(IBnVariable var)
        {
            renderer.AddLabel(Resources.DISPLAYNAME_MessageRXElementGenerator_CreateMsgLenDisplay_Length);
            tracker.IncrementVerticalPosition();
            renderer.AddAlphaNumericDisplayNoneUnit(var);
        }
        /// <summary>
        /// Creates the message length display.
        /// </summary>
        /// <param name="var">The variable.</param>
        public void CreateMsgLenDynCdDisplay(IBnVariable var)
        {
            renderer.AddLabel(Resources.DISPLAYNAME_MessageRXElementGenerator_CreateMsgLenDynCdDisplay_Countdown);
            tracker.IncrementVerticalPosition();
            renderer.AddAlphaNumericDisplayNoneUnit(var);
        }

        /// <summary>
        /// Creates the raw bytes display.
        /// </summary>
        /// <param name="RawBytes">The raw bytes.</param>
        /// <param name="length">Length of the data.</param>
        public void CreateRawBytesDisplay(IBnVariablePaths RawBytes, int length)
        {
            // Shows bytes 0 to length-1 in hex, one per column. For example, a length of 3 shows
            // items 0, 1 and 2. A length of zero or below adds no cells.
            for (int byteCount = 1; byteCount <= length; byteCount++)
            {
                renderer.AddAlphaNumericHexDisplay(RawBytes.Item(byteCount - 1));
                tracker.IncrementHorizontalPosition();
            }
        }
        
        /// <summary>
        /// Creates the header free raw name.
        /// </summary>
        public void CreateHeaderFreeRawName()
        {
            renderer.AddLabel(Resources.DISPLAYNAME_MessageRXElementGenerator_CreateHeaderFreeRawName_Data_Byte);
        }
        /// <summary>
        /// Creates the header signal name.
        /// </summary>
        public void CreateHeaderSignalName()
        {
            renderer.AddLabel(Resources.DISPLAYNAME_MessageRXElementGenerator_CreateHeaderSignalName_Signal_Name);
        }
 
        /// <summary>
        /// Creates the header free raw display.
        /// </summary>
        public void CreateHeaderFreeRawDisplay()
        {
            renderer.AddLabel(Resources.DISPLAYNAME_MessageRXElementGenerator_CreateHeaderFreeRawDisplay_Raw_Data);
        }

        /// <summary>
        /// Creates the header signal display.
        /// </summary>
        public void CreateHeaderSignalDisplay()
        {
            renderer.AddLabel(Resources.DISPLAYNAME_MessageRXElementGenerator_CreateHeaderSignalDisplay_Signal_Value);
        }

        /// <summary>
        /// Creates the header VNP display.
        /// </summary>
        public void CreateHeaderVNPDisplay()
        {
            renderer.AddLabel(Resources.DISPLAYNAME_MessageRXElementGenerator_CreateHeaderVNPDisplay_Signal_value);
        }
        /// <summary>
        /// Creates the free raw name.
        /// </summary>
        /// <param name="SignalName">Label name.</param>
        public void CreateFreeRawName(string SignalName)
        {
            renderer.AddLabel(SignalName);
        }
        /// <summary>
        /// Creates the signal name.
        /// </summary>
        /// <param name="SignalName">Name of the signal.</param>
        /// <param name="Mode">The mode.</param>
        /// <param name="ModeIndex">Index of the physical signal in the multiplex mode.</param>
        /// <param name="mmVar">The multiplex mode variable.</param>
        public void CreateSignalName(string SignalName, SignalMode Mode, int ModeIndex, IBnVariable mmVar)
        {
            // Signals relevant to the mode are drawn in light blue and signals independent of the
            // mode are drawn plain. Any other mode gets an LED label driven by mmVar at ModeIndex.
            if(Mode == SignalMode.ModeManager)
            {
                renderer.AddLabel(SignalName, Color.LightBlue);
            }
            else if(Mode == SignalMode.ModeIndependet)
            {
                renderer.AddLabel(SignalName);
            }
            else
            {
                renderer.AddBinaryStateLEDLabel(mmVar, SignalName,BinaryColorSchema.LightRed_LightGreen, ModeIndex);
            }

        }
        /// <summary>
        /// Creates the signal name.
        /// </summary>
        /// <param name="SignalName">Name of the signal.</param>
        public void CreateSignalName(string SignalName)
        {
            renderer.AddLabel(SignalName);
        }
        /// <summary>
        /// Creates the free raw display.
        /// </summary>
        /// <param name="constVar">The constant var.</param>
        public void CreateFreeRawDisplay(IBnVariable constVar)
        {
            renderer.AddAlphaNumericDisplayNoneUnit(constVar);
        }
        /// <summary>
        /// Creates the signal display.
        /// </summary>
        /// <param name="constVar">The constant var.</param>
        /// <param name="Unit">The unit.</param>
        public void CreateSignalDisplay(IBnVariable constVar, string Unit)
        {
            renderer.AddAlphaNumericDisplay(constVar, Unit);
        }

        /// <summary>
        /// Creates the VNP display.
        /// </summary>
        /// <param name="constVar">The constant var.</param>
        /// <param name="ValueNamePairs">The VNP.</param>
        public void CreateVNPDisplay(IBnVariable constVar, IBnPhysicalSignalVNPairs ValueNamePairs)
        {
            var names = new System.Collections.Generic.List<string>();
            var values = new System.Collections.Generic.List<double>();
            // Null pairs are skipped so that names and values stay the same length and in step.
            foreach (IBnPhysicalSignalVNPair item in ValueNamePairs)
            {
                if (item != null)
                {
                    names.Add(item.Name);
                    // The value-to-name mapping uses the converted value, not the raw value.
                    values.Add(item.ConvertedValue);
                }
            }
            renderer.AddSourceSelectionDisplay(constVar, names, values);
        }

        /// <summary>
        /// Creates the CRC signal name.
        /// </summary>
        public void CreateCRCSignalName(string SignalName)
        {
            renderer.AddLabel(SignalName, Color.White);
        }

        /// <summary>
        /// Creates the raw byte names.
        /// </summary>
        public void CreateRawByteNames(int length)
        {
            // Numbers the byte labels from zero, one per column, in line with
            // CreateRawBytesDisplay.
            for (int i = 0; i < length; i++)
            {
                renderer.AddLabel(string.Format(Resources.DISPLAYNAME_MessageRXElementGenerator_CreateRawByteNames_RawByte, i));
                tracker.IncrementHorizontalPosition();
            }
        }
        #endregion //Layout Elements
    }
}
