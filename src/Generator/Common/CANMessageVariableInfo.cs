/*
 * Wraps a raw IBnCANMessageVariableInfo as an ICANMessageVariableInfo, while the
 * MessageVariableInfo base class receives a separate IBnMessageVariableInfo reference. Each
 * property here is an IBnVariable slot whose getter and setter go straight to the wrapped object,
 * with no caching, validation or conversion, so every read reflects its current state. CANMessage
 * builds a new instance on each read of TXVariableInfo or RXVariableInfo and passes the same raw
 * object as both constructor arguments.
 */
using torneTec.BusNavigator.Automation.Internal;


namespace torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.Common
{
    /// <summary>
    /// Implementation of CANMessage info.
    /// </summary>
    public class CANMessageVariableInfo : MessageVariableInfo, ICANMessageVariableInfo
    {
        /// <summary>
        /// Set only in the constructor; each property of this class reads or writes through this
        /// reference.
        /// </summary>
        private readonly IBnCANMessageVariableInfo canMessageVariableInfo;

        /// <summary>
        /// Initializes a new instance of the CANMessageVariableInfo class.
        /// </summary>
        /// <param name="canMessageVariableInfo">The interface with can message variable info.</param>
        /// <param name="messageInfo">The interface with message variable info.</param>
        public CANMessageVariableInfo(IBnCANMessageVariableInfo canMessageVariableInfo, IBnMessageVariableInfo messageInfo) : base(messageInfo)
        {
            // No null check: a null argument is stored, and any later property access then throws
            // NullReferenceException. messageInfo can be null when the as cast in CANMessage
            // fails; only the base receives it.
            this.canMessageVariableInfo = canMessageVariableInfo;
        }


        /// <summary>
        /// <see cref="ICANMessageVariableInfo.MessageStatus"/>
        /// </summary>
        public IBnVariable MessageStatus
        {
            get
            {
                // Returns whatever variable the wrapped info holds; nothing here substitutes a
                // default or checks the result.
                return canMessageVariableInfo.MessageStatus;
            }
            set
            {
                // The setter replaces the variable reference on the wrapped info, passing null on
                // as is. The other settable properties below behave the same way.
                canMessageVariableInfo.MessageStatus = value;
            }
        }

        /// <summary>
        /// <see cref="ICANMessageVariableInfo.MessageECUEnable"/>
        /// </summary>
        public IBnVariable MessageECUEnable
        {
            get
            {
                return canMessageVariableInfo.MessageECUEnable;
            }
            set
            {
                canMessageVariableInfo.MessageECUEnable = value;
            }
        }

        /// <summary>
        /// <see cref="ICANMessageVariableInfo.Cyclic"/>
        /// </summary>
        public IBnVariable Cyclic
        {
            get
            {
                // This Cyclic is an IBnVariable on the info object, not the bool Cyclic of
                // CANMessage, which goes to the message itself.
                return canMessageVariableInfo.Cyclic;
            }
            set
            {
                canMessageVariableInfo.Cyclic = value;
            }
        }

        /// <summary>
        /// <see cref="ICANMessageVariableInfo.CCPreCRC"/>
        /// </summary>
        public IBnVariable CCPreCRC
        {
            get
            {
                return canMessageVariableInfo.CCPreCRC;
            }
            set
            {
                canMessageVariableInfo.CCPreCRC = value;
            }
        }

        /// <summary>
        /// <see cref="ICANMessageVariableInfo.CCPostCRC"/>
        /// </summary>
        public IBnVariable CCPostCRC
        {
            get
            {
                // CCPreCRC and CCPostCRC are read and written separately, and this class sets no
                // order between them.
                return canMessageVariableInfo.CCPostCRC;
            }
            set
            {
                canMessageVariableInfo.CCPostCRC = value;
            }
        }

        /// <summary>
        /// <see cref="ICANMessageVariableInfo.CycleTime"/>
        /// </summary>
        public IBnVariable CycleTime
        {
            get
            {
                // The properties are independent slots: setting CycleTime, for example, does not
                // touch Delay or BaseTime here. Keeping related variables consistent is left to
                // the caller or the wrapped object.
                return canMessageVariableInfo.CycleTime;
            }
            set
            {
                canMessageVariableInfo.CycleTime = value;
            }
        }

        /// <summary>
        /// <see cref="ICANMessageVariableInfo.Delay"/>
        /// </summary>
        public IBnVariable Delay
        {
            get
            {
                return canMessageVariableInfo.Delay;
            }
            set
            {
                // Replaces only this info's Delay reference. CANMessage.DelayT is a double on the
                // message and is not changed by this.
                canMessageVariableInfo.Delay = value;
            }
        }

        /// <summary>
        /// <see cref="ICANMessageVariableInfo.Kout"/>
        /// </summary>
        public IBnVariable Kout
        {
            get
            {
                // Kout is forwarded under its own name, with no interpretation.
                return canMessageVariableInfo.Kout;
            }
            set
            {
                canMessageVariableInfo.Kout = value;
            }
        }

        /// <summary>
        /// <see cref="ICANMessageVariableInfo.BaseTime"/>
        /// </summary>
        public IBnVariable BaseTime
        {
            get
            {
                return canMessageVariableInfo.BaseTime;
            }
            set
            {
                canMessageVariableInfo.BaseTime = value;
            }
        }

        /// <summary>
        /// <see cref="ICANMessageVariableInfo.AdjustPrio"/>
        /// </summary>
        public IBnVariable AdjustPrio
        {
            get
            {
                // AdjustPrio and AdjustPrioSwitch are set independently here; assigning one leaves
                // the other as it was.
                return canMessageVariableInfo.AdjustPrio;
            }
            set
            {
                canMessageVariableInfo.AdjustPrio = value;
            }
        }

        /// <summary>
        /// <see cref="ICANMessageVariableInfo.ID"/>
        /// </summary>
        public IBnVariable ID
        {
            get
            {
                // ID, IDFormat, IDSwitch and StdID are separate properties, and this class
                // enforces no link between them. Assigning ID does not update StdID.
                return canMessageVariableInfo.ID;
            }
            set
            {
                canMessageVariableInfo.ID = value;
            }
        }

        /// <summary>
        /// <see cref="ICANMessageVariableInfo.IDFormat"/>
        /// </summary>
        public IBnVariable IDFormat
        {
            get
            {
                return canMessageVariableInfo.IDFormat;
            }
            set
            {
                canMessageVariableInfo.IDFormat = value;
            }
        }

        /// <summary>
        /// <see cref="ICANMessageVariableInfo.IDSwitch"/>
        /// </summary>
        public IBnVariable IDSwitch
        {
            get
            {
                return canMessageVariableInfo.IDSwitch;
            }
            set
            {
                canMessageVariableInfo.IDSwitch = value;
            }
        }

        /// <summary>
        /// <see cref="ICANMessageVariableInfo.StdID"/>
        /// </summary>
        public IBnVariable StdID
        {
            get
            {
                return canMessageVariableInfo.StdID;
            }
            set
            {
                canMessageVariableInfo.StdID = value;
            }
        }

        /// <summary>
        /// <see cref="ICANMessageVariableInfo.AdjustPrioSwitch"/>
        /// </summary>
        public IBnVariable AdjustPrioSwitch
        {
            get
            {
                return canMessageVariableInfo.AdjustPrioSwitch;
            }
            set
            {
                canMessageVariableInfo.AdjustPrioSwitch = value;
            }
        }

        /// <summary>
        /// <see cref="ICANMessageVariableInfo.PS"/>
        /// </summary>
        public IBnVariable PS
        {
            get
            {
                // PS, SA and DPPF are forwarded under these names without interpretation; each is
                // only an IBnVariable reference.
                return canMessageVariableInfo.PS;
            }
            set
            {
                canMessageVariableInfo.PS = value;
            }
        }

        /// <summary>
        /// <see cref="ICANMessageVariableInfo.SA"/>
        /// </summary>
        public IBnVariable SA
        {
            get
            {
                return canMessageVariableInfo.SA;
            }
            set
            {
                canMessageVariableInfo.SA = value;
            }
        }

        /// <summary>
        /// <see cref="ICANMessageVariableInfo.DPPF"/>
        /// </summary>
        public IBnVariable DPPF
        {
            get
            {
                return canMessageVariableInfo.DPPF;
            }
            set
            {
                canMessageVariableInfo.DPPF = value;
            }
        }

        /// <summary>
        /// <see cref="ICANMessageVariableInfo.Var"/>
        /// </summary>
        public IBnVariable Var
        {
            get
            {
                // Var is forwarded like the rest; nothing here distinguishes it from the named
                // slots.
                return canMessageVariableInfo.Var;
            }
            set
            {
                canMessageVariableInfo.Var = value;
            }
        }

        /// <summary>
        /// <see cref="ICANMessageVariableInfo.UTime"/>
        /// </summary>
        public IBnVariable UTime
        {
            get
            {
                // Distinct from CANMessage.UTime, which is a double on the message; this one is an
                // IBnVariable on the info object.
                return canMessageVariableInfo.UTime;
            }
            set
            {
                canMessageVariableInfo.UTime = value;
            }
        }

        /// <summary>
        /// <see cref="ICANMessageVariableInfo.UTimeNum"/>
        /// </summary>
        public IBnVariable UTimeNum
        {
            get
            {
                // UTime and UTimeNum are two distinct slots on the wrapped info, each read and set
                // on its own.
                return canMessageVariableInfo.UTimeNum;
            }
            set
            {
                canMessageVariableInfo.UTimeNum = value;
            }
        }

        /// <summary>
        /// <see cref="ICANMessageVariableInfo.CEn"/>
        /// </summary>
        public IBnVariable CEn
        {
            get
            {
                // CEn is forwarded like the other slots, with both accessors and no checks.
                return canMessageVariableInfo.CEn;
            }
            set
            {
                canMessageVariableInfo.CEn = value;
            }
        }

        /// <summary>
        /// <see cref="ICANMessageVariableInfo.Counter"/>
        /// </summary>
        public IBnVariable Counter
        {
            get
            {
                return canMessageVariableInfo.Counter;
            }
            set
            {
                canMessageVariableInfo.Counter = value;
            }
        }

        /// <summary>
        /// <see cref="ICANMessageVariableInfo.Prio"/>
        /// </summary>
        public IBnVariable Prio
        {
            // Prio has only a getter, so unlike AdjustPrio it cannot be assigned through this
            // class.
            get
            {
                return canMessageVariableInfo.Prio;
            }
        }

        /// <summary>
        /// <see cref="ICANMessageVariableInfo.Cnt"/>
        /// </summary>
        public IBnVariable Cnt
        {
            get
            {
                // Cnt and Counter are separate properties, each forwarding to its own member of
                // the wrapped info.
                return canMessageVariableInfo.Cnt;
            }
            set
            {
                canMessageVariableInfo.Cnt = value;
            }
        }

        /// <summary>
        /// <see cref="ICANMessageVariableInfo.DNIDX"/>
        /// </summary>
        public IBnVariable DNIDX
        {
            get
            {
                return canMessageVariableInfo.DNIDX;
            }
            // DNIDX and SNIDX are two separate slots with their own accessors.
            set
            {
                canMessageVariableInfo.DNIDX = value;
            }
        }

        /// <summary>
        /// <see cref="ICANMessageVariableInfo.PGN"/>
        /// </summary>
        public IBnVariable PGN
        {
            get
            {
                // PGN is set independently of DNIDX and SNIDX; this class neither computes one
                // from the others nor checks them against each other.
                return canMessageVariableInfo.PGN;
            }
            set
            {
                canMessageVariableInfo.PGN = value;
            }
        }

        /// <summary>
        /// <see cref="ICANMessageVariableInfo.SNIDX"/>
        /// </summary>
        public IBnVariable SNIDX
        {
            get
            {
                return canMessageVariableInfo.SNIDX;
            }
            set
            {
                // The last slot follows the same pattern. A new property added here needs both
                // accessors forwarded to canMessageVariableInfo in the same way so that it reaches
                // the wrapped info.
                canMessageVariableInfo.SNIDX = value;
            }
        }
    }
}
