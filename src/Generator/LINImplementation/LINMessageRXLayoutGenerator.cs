/*
 * Builds the receive-side view of one LIN message. GenerateLayout opens a vertical layout and
 * starts a header group, which gets an LED caption when the message has a traced controller
 * variable and a plain title otherwise. It then fills groups for timing, CRC and length, raw data
 * and signals. Private helpers place each instrument through the renderer and the
 * MessageRXElementGenerator, and both share the same layouter position. The signals group is
 * handed to a LINRXSignalsView, which then replaces the top element of the layouter's group stack
 * before the layout is finished.
 */
namespace torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.LINImplementation
{
    using System.Collections.Generic;

    using InternalInterface;
    using GenericImplementation;

    using torneTec.BusNavigator.Automation.Internal;

    using Common;

    using Visualization.Instruments.VariableGrid.API;

    using Configuration;
    using Specialization;
    
    public class LINMessageRXLayoutGenerator : IGenerator
    {
        #region Fields

        private readonly IRenderer creator;
        private readonly MessageRXElementGenerator detail;
        private readonly ILINMessage message;
        private readonly ILayouter2 tracker;
        #endregion       
        #region Constructors

        public LINMessageRXLayoutGenerator(ILINMessage message, ILayouter2 tracker, IRenderer accessor)
        {
            this.message = message;

            this.creator = accessor;
            this.tracker = tracker;

            // The element generator gets the same renderer and layouter, so its placements move
            // the same shared position as direct renderer calls.
            this.detail = new MessageRXElementGenerator(accessor, tracker);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Each call returns a new layout bound to the given layouter and renderer.
        /// </summary>
        public static LinearVerticalLayout CreateLayout(ILayouter2 tracker, IRenderer renderer, IBnMessage message)
        {
            return new LinearVerticalLayout(tracker, renderer);
        }

        public void GenerateLayout()
        {
            LinearVerticalLayout layout = CreateLayout(this.tracker, this.creator, this.message);
            // Example header: a message named Diag with ID 60 gives "MESSAGE : Diag  ID : 0x3C".
            IBnVariable message_variable = ObjectModelHelper.GetControllerInfo(this.message);

            // The LED caption needs a controller variable with a non-empty trace path; a null
            // variable or empty path falls back to the text-only header.
            if (message_variable != null && !string.IsNullOrEmpty(message_variable.TrcPath))
            {

                layout.NewGroup(
                                new MultiStateLEDCaptionParams
                                    (
                                    ObjectModelHelper.GetControllerInfo(this.message),
                                    string.Format("MESSAGE : {0}  ID : 0x{1}", this.message.Name, this.message.ID.ToString("X")),
                                    BinaryColorSchema.Red_Green,                                    
                                    ObjectModelHelper.GetCommMatrixVarValue(this.message)
                                        )
                                );
            }
            else
            {
            layout.NewGroup(string.Format("MESSAGE : {0}  ID : 0x{1}", this.message.Name, this.message.ID.ToString("X")));
            }

            // Time instruments go into the header group because no new group is opened before
            // them.
            this.CreateTimeInstruments();

            // length
            layout.NewGroup(Properties.Resources.DISPLAYNAME_LINMessageRXLayoutGenerator_GenerateLayout_CRC_Length_instruments);
            this.CreateLength();

            // raw data
            layout.NewGroup(Properties.Resources.DISPLAYNAME_LINMessageRXLayoutGenerator_GenerateLayout_Raw_Data);
            this.CreateRawData();

            // Signals
            layout.NewGroup(Properties.Resources.DISPLAYNAME_LINMessageRXLayoutGenerator_GenerateLayout_Signals);
            // The view is built on the layouter's current top element, and SetPeek then swaps that
            // element for the view.
            LINSignalsView sig_layout = new LINRXSignalsView(this.tracker.PeekElement, this.message);
            sig_layout.Generate();
            this.tracker.SetPeek(sig_layout);
            
            
            layout.Finish();
        }
 
        /// <summary>
        /// Always Name and Value. VNP is added only when the signal has at least one value-name
        /// pair, so a null or empty collection gives two columns.
        /// </summary>
        public static List<SignalColumnType> GetSignalConfiguration(IBnLINPhysicalSignal signal)
        {
            List<SignalColumnType> list = new List<SignalColumnType>();

            list.Add(SignalColumnType.Name);
            list.Add(SignalColumnType.Value);

            if (signal.ValueNamePairs != null &&
                signal.ValueNamePairs.Count > 0)
            {
                list.Add(SignalColumnType.VNP);
            }
            return list;
            
        }

        /// <summary>
        /// Same column rule, but driven by the configuration's flag instead of a single signal's
        /// pairs.
        /// </summary>
        public static List<SignalColumnType> GetSignalColumnConfiguration(LINSignalsConfiguration signalsConfiguration)
        {
            List<SignalColumnType> list = new List<SignalColumnType>();

            list.Add(SignalColumnType.Name);
            list.Add(SignalColumnType.Value);
            if (signalsConfiguration.IsVnpPresent)
            {
                list.Add(SignalColumnType.VNP);
            }
            return list;
        }
   
        private void CreateRawData()
        {
            // Shows raw bytes only when read-only raw bytes are enabled and the byte variables
            // exist.
            if (this.message.IsEnableRXReadOnlyRawBytes &&
                this.message.RXVariableInfo.RawBytes != null)
            {
                // The count is capped by both sizes. For example, Length 8 with 4 byte variables
                // gives 4 names and 4 displays.
                this.detail.CreateRawByteNames(System.Math.Min(this.message.Length, this.message.RXVariableInfo.RawBytes.Count));

                // Resets to column 0 and moves down one row, so the byte displays sit directly
                // under their names.
                this.tracker.InitHorizontalPosition();
                this.tracker.IncrementVerticalPosition();
                this.detail.CreateRawBytesDisplay(this.message.RXVariableInfo.RawBytes, System.Math.Min(this.message.Length, this.message.RXVariableInfo.RawBytes.Count));
            }
        }

        private void CreateLength()
        {
            // Each length-related instrument is shown only when its variable exists and has a
            // trace path, so any of them can be left out independently.
            if (this.message.RXVariableInfo.CRC != null &&
                !string.IsNullOrEmpty(this.message.RXVariableInfo.CRC.TrcPath))
            {
                // CRC is a label with a TRC-unit display placed one row below it.
                this.creator.AddLabel(Properties.Resources.DISPLAYNAME_LINMessageRXLayoutGenerator_CreateLength_CRC);
                this.tracker.IncrementVerticalPosition();
                this.creator.AddAlphaNumericDisplayTRCUnit(this.message.RXVariableInfo.CRC);
                this.tracker.Position.Offset(1,-1);
                                
            }

            if (this.message.RXVariableInfo.MsgLen != null &&
                !string.IsNullOrEmpty(this.message.RXVariableInfo.MsgLen.TrcPath))
            {
                // The message-length display is delegated to the element generator instead of
                // being built from a label and display here.
                this.detail.CreateMsgLenDisplay(this.message.RXVariableInfo.MsgLen);
                this.tracker.Position.Offset(1,-1);
            }

            if (this.message.RXVariableInfo.DLCSetpoint != null &&
                !string.IsNullOrEmpty(this.message.RXVariableInfo.DLCSetpoint.TrcPath))
            {
                this.creator.AddLabel(Properties.Resources.DISPLAYNAME_LINMessageRXLayoutGenerator_CreateLength_DLC);
                this.tracker.IncrementVerticalPosition();

                // DLC uses a display without a unit, unlike CRC's TRC-unit display.
                this.creator.AddAlphaNumericDisplayNoneUnit(this.message.RXVariableInfo.DLCSetpoint);
                this.tracker.Position.Offset(1,-1);
            }
             
        }

        /// <summary>
        /// Creates the time and delta time instruments.
        /// </summary>
        private void CreateTimeInstruments()
        {
            // Time and delta time are each checked separately, so either can appear without the
            // other.
            if (this.message.RXVariableInfo.Time != null &&
                    !string.IsNullOrEmpty(this.message.RXVariableInfo.Time.TrcPath))
            {
                this.detail.CreateTime(this.message.RXVariableInfo.Time);
                this.tracker.Position.Offset(1,-1);
            }

            if (this.message.RXVariableInfo.DeltaTime != null &&
                    !string.IsNullOrEmpty(this.message.RXVariableInfo.DeltaTime.TrcPath))
            {
                this.detail.CreateDeltaTime(this.message.RXVariableInfo.DeltaTime);
                this.tracker.Position.Offset(1,-1);
            }
        }
        #endregion
    }
}
