/*
 * Presents a CAN message from the bus configuration as an ICANMessage. It keeps the raw
 * IBnCANMessage and passes nearly every property read and write straight to it through
 * CANMessageInternal, while the Message base class holds the message as an IBnMessage. Nothing is
 * cached or checked here, so each value reflects the wrapped object at the moment of the call. The
 * variable info properties are the exception: the public ones wrap the raw info in a new
 * CANMessageVariableInfo, while the explicit IBnCANMessage ones return the raw object.
 */
using torneTec.BusNavigator.Automation;
using torneTec.BusNavigator.Automation.Internal;
using torneTec.BusNavigator.BusConfigurationDocument.InternalInterfaces;


namespace torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.Common
{
    /// <summary>
    /// Implementation of CAN message.
    /// </summary>
    public class CANMessage : Message, ICANMessage
    {
        /// <summary>
        /// Set once by either constructor and never replaced. Most members read it through
        /// CANMessageInternal; Parent reads it directly.
        /// </summary>
        private readonly IBnCANMessage canMessage;

        object ICANMessage.Parent
        {
            get
            {
                // The wrapped CAN message is cast to IBnMessage to reach Parent, so the object
                // must implement both interfaces, as the single-argument constructor also
                // requires. Otherwise InvalidCastException is thrown.
                return ((IBnMessage)canMessage).Parent;
            }
        }

        /// <summary>
        /// <see cref="ICANMessage.InternalActive"/>
        /// </summary>
        public bool InternalActive
        {
            // Write-only here: no getter is defined, so the value can only be read back through
            // CANMessageInternal.
            set { CANMessageInternal.InternalActive = value; }
        }

        /// <summary>
        /// <see cref="ICANMessage.InternalConfigured"/>
        /// </summary>
        public bool InternalConfigured
        {
            set { CANMessageInternal.InternalConfigured = value; }
        }

        /// <summary>
        /// <see cref="ICANMessage.MessageFormat"/>
        /// </summary>
        public MessageFormat MessageFormat
        {
            // Like the properties that follow, the getter and setter forward the value unchanged.
            // This class does no range or format check, so any value reaches the wrapped message
            // as given.
            get { return CANMessageInternal.MessageFormat; }
            set { CANMessageInternal.MessageFormat = value; }
        }

        /// <summary>
        /// <see cref="ICANMessage.ModeSignal"/>
        /// </summary>
        public IBnCANPhysicalSignal ModeSignal
        {
            // Read-only here: the signal object comes from the wrapped message and cannot be
            // replaced through this class.
            get { return CANMessageInternal.ModeSignal; }
        }

        /// <summary>
        /// <see cref="ICANMessage.J1939PDU"/>
        /// </summary>
        public int J1939PDU
        {
            // The J1939 values are plain ints passed through without masking or range checks, so a
            // value such as -1 is handed to the wrapped message as is.
            get { return CANMessageInternal.J1939PDU; }
            set { CANMessageInternal.J1939PDU = value; }
        }

        /// <summary>
        /// <see cref="ICANMessage.J1939Priority"/>
        /// </summary>
        public int J1939Priority
        {
            get { return CANMessageInternal.J1939Priority; }
            set { CANMessageInternal.J1939Priority = value; }
        }

        /// <summary>
        /// <see cref="ICANMessage.J1939Dest"/>
        /// </summary>
        public int J1939Dest
        {
            get { return CANMessageInternal.J1939Dest; }
            set { CANMessageInternal.J1939Dest = value; }
        }

        /// <summary>
        /// <see cref="ICANMessage.J1939Source"/>
        /// </summary>
        public int J1939Source
        {
            get { return CANMessageInternal.J1939Source; }
            set { CANMessageInternal.J1939Source = value; }
        }

        /// <summary>
        /// <see cref="ICANMessage.J1939Mapping"/>
        /// </summary>
        public string J1939Mapping
        {
            get { return CANMessageInternal.J1939Mapping; }
            set { CANMessageInternal.J1939Mapping = value; }
        }

        /// <summary>
        /// <see cref="ICANMessage.Modes"/>
        /// </summary>
        public IBnStrings Modes
        {
            // The setter passes the IBnStrings reference on, and this class makes no copy of it.
            get { return CANMessageInternal.Modes; }
            set { CANMessageInternal.Modes = value; }
        }

        /// <summary>
        /// <see cref="ICANMessage.ModeMsg"/>
        /// </summary>
        public bool ModeMsg
        {
            get { return CANMessageInternal.ModeMsg; }
            set { CANMessageInternal.ModeMsg = value; }
        }

        /// <summary>
        /// <see cref="ICANMessage.J1939Container"/>
        /// </summary>
        public string J1939Container
        {
            get { return CANMessageInternal.J1939Container; }
            set { CANMessageInternal.J1939Container = value; }
        }

        /// <summary>
        /// <see cref="ICANMessage.J1939ParamGroupNum"/>
        /// </summary>
        public int J1939ParamGroupNum
        {
            get { return CANMessageInternal.J1939ParamGroupNum; }
            set { CANMessageInternal.J1939ParamGroupNum = value; }
        }

        /// <summary>
        /// <see cref="ICANMessage.MessageEnable"/>
        /// </summary>
        public bool MessageEnable
        {
            get { return CANMessageInternal.MessageEnable; }
            set { CANMessageInternal.MessageEnable = value; }
        }

        /// <summary>
        /// <see cref="ICANMessage.MessageRawSwitch"/>
        /// </summary>
        public bool MessageRawSwitch
        {
            get { return CANMessageInternal.MessageRawSwitch; }
            set { CANMessageInternal.MessageRawSwitch = value; }
        }

        /// <summary>
        /// <see cref="ICANMessage.MsgStartValue"/>
        /// </summary>
        public string MsgStartValue
        {
            get { return CANMessageInternal.MsgStartValue; }
            set { CANMessageInternal.MsgStartValue = value; }
        }

        /// <summary>
        /// <see cref="ICANMessage.Variations"/>
        /// </summary>
        public int Variations
        {
            get { return CANMessageInternal.Variations; }
            set { CANMessageInternal.Variations = value; }
        }

        /// <summary>
        /// <see cref="ICANMessage.ModeMsgData"/>
        /// </summary>
        public int ModeMsgData
        {
            get { return CANMessageInternal.ModeMsgData; }
            set { CANMessageInternal.ModeMsgData = value; }
        }

        /// <summary>
        /// <see cref="ICANMessage.Comment"/>
        /// </summary>
        public string Comment
        {
            get { return CANMessageInternal.Comment; }
            set { CANMessageInternal.Comment = value; }
        }

        /// <summary>
        /// <see cref="ICANMessage.CycleT"/>
        /// </summary>
        public double CycleT
        {
            // Cycle, delay and time values are doubles forwarded as given; this class attaches no
            // unit or bounds to them.
            get { return CANMessageInternal.CycleT; }
            set { CANMessageInternal.CycleT = value; }
        }

        /// <summary>
        /// <see cref="ICANMessage.Active"/>
        /// </summary>
        public bool Active
        {
            get { return CANMessageInternal.Active; }
            set { CANMessageInternal.Active = value; }
        }

        /// <summary>
        /// <see cref="ICANMessage.Cyclic"/>
        /// </summary>
        public bool Cyclic
        {
            get { return CANMessageInternal.Cyclic; }
            set { CANMessageInternal.Cyclic = value; }
        }

        /// <summary>
        /// <see cref="ICANMessage.FreeRawMessagePath"/>
        /// </summary>
        public IBnVariable FreeRawMessagePath
        {
            // Read-only here, like ModeSignal; the variable is supplied by the wrapped message.
            get { return CANMessageInternal.FreeRawMessagePath; }
        }

        /// <summary>
        /// <see cref="ICANMessage.DelayT"/>
        /// </summary>
        public double DelayT
        {
            get { return CANMessageInternal.DelayT; }
            set { CANMessageInternal.DelayT = value; }
        }

        /// <summary>
        /// <see cref="ICANMessage.BTime"/>
        /// </summary>
        public double BTime
        {
            get { return CANMessageInternal.BTime; }
            set { CANMessageInternal.BTime = value; }
        }

        /// <summary>
        /// <see cref="ICANMessage.UTime"/>
        /// </summary>
        public double UTime
        {
            get { return CANMessageInternal.UTime; }
            set { CANMessageInternal.UTime = value; }
        }

        /// <summary>
        /// <see cref="ICANMessage.SendType"/>
        /// </summary>
        public string SendType
        {
            get { return CANMessageInternal.SendType; }
            set { CANMessageInternal.SendType = value; }
        }

        IBnCANMessageVariableInfo IBnCANMessage.TXVariableInfo
        {
            // The explicit IBnCANMessage members return the raw info object, whereas the public
            // TXVariableInfo and RXVariableInfo below wrap it. Callers that use this object as an
            // IBnCANMessage therefore get no CANMessageVariableInfo.
            get { return CANMessageInternal.TXVariableInfo; }
        }

        IBnCANMessageVariableInfo IBnCANMessage.RXVariableInfo
        {
            get { return CANMessageInternal.RXVariableInfo; }
        }

        /// <summary>
        /// <see cref="ICANMessage.TXVariableInfo"/>
        /// </summary>
        public ICANMessageVariableInfo TXVariableInfo
        {
            // A new CANMessageVariableInfo is built on every read, so two reads give different
            // objects. The same raw info is passed twice: once as the CAN info, and once through
            // the as cast to IBnMessageVariableInfo for the base class. That cast yields null if
            // the object lacks that interface.
            get { return new CANMessageVariableInfo(CANMessageInternal.TXVariableInfo, CANMessageInternal.TXVariableInfo as IBnMessageVariableInfo); }
        }

        /// <summary>
        /// <see cref="ICANMessage.RXVariableInfo"/> 
        /// </summary>
        public ICANMessageVariableInfo RXVariableInfo
        {
            get { return new CANMessageVariableInfo(CANMessageInternal.RXVariableInfo, CANMessageInternal.RXVariableInfo as IBnMessageVariableInfo); }
        }

        /// <summary>
        /// Initializes a new instance of the CANMessage class.
        /// </summary>
        /// <param name="canMessage">The can message interface.</param>
        /// <param name="message">The message interface.</param>
        public CANMessage(IBnCANMessage canMessage, IBnMessage message) : base(message)
        {
            // The two arguments are kept apart: the base receives message and this field receives
            // canMessage. Nothing checks that they describe the same message.
            this.canMessage = canMessage;
        }

        /// <summary>
        /// Initializes a new instance of the CANMessage class.
        /// </summary>
        /// <param name="item">The can message interface as object.</param>
        public CANMessage(object item) : base((IBnMessage)item)
        {
            // Single-object form: item is cast to both interfaces, so it must implement IBnMessage
            // and IBnCANMessage or InvalidCastException is thrown. The cast for the base
            // constructor runs first.
            canMessage = (IBnCANMessage)item;
        }

        /// <summary>
        /// <see cref="ICANMessage.VariationSwitch"/>
        /// </summary>
        public IBnStrings VariationSwitch
        {
            get
            {
                // Same pass-through as Modes: the IBnStrings reference goes in both directions
                // unchanged.
                return CANMessageInternal.VariationSwitch;
            }
            set
            {
                CANMessageInternal.VariationSwitch = value;
            }
        }

        /// <summary>
        /// Gets the raw internal instance of the can message interface.
        /// </summary>
        public IBnCANMessage CANMessageInternal
        {
            get
            {
                // Returns the stored reference itself, so anything done through it bypasses this
                // wrapper entirely.
                return canMessage;
            }
        }
    }
}
