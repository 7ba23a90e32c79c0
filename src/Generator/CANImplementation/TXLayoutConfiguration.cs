using torneTec.BusNavigator.Automation.Internal;

using torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.Common;

namespace torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.CANImplementation
{
    /// <summary>
    ///     Class to store all Varaibles which are needed to Genrate the Messagedetails, Use it as a Cache
    /// </summary>
    public class TXLayoutConfiguration
    {
        /// <summary>
        ///     File path of the variable that defines which of the variation are active <see cref="SignalMode" />
        /// </summary>
        private readonly string m_VariationsSwitchTrcPath;

        /// <summary>
        /// True only when RawBytes holds at least one entry; a null or empty list leaves it false.
        /// </summary>
        private readonly bool m_RawBytesFlag;

        private readonly string m_RawSwitchTrcPath;

        private readonly string m_MsgLenDynCdTrcPath;

        private readonly string m_MsgLenDynValTrcPath;

        private readonly string m_MsgLenTrcPath;

        private readonly string m_IDSwitchTrcPath;

        private readonly string m_IDTrcPath;

        private readonly string m_UTimeNTrcPath;

        private readonly string m_UTimeTrcPath;

        private readonly string m_BaseUpdateTimeTrcPath;

        private readonly string m_TimeOutTrcPath;

        private readonly string m_KickOutTrcPath;

        private readonly string m_DelayTrcPath;

        private readonly string m_CycleTimeTrcPath;

        private readonly string m_CRCDynCountTrcPath;

        private readonly string m_CRCAlgPath;

        /// <summary>
        /// Not readonly; the constructor never sets it, so CRCTrcPath returns null unless assigned
        /// elsewhere in this class.
        /// </summary>
        private string m_CRCTrcPath;

        /// <summary>
        /// Not readonly; like m_CRCTrcPath, the constructor never sets it.
        /// </summary>
        private string m_CSTrcPath;

        private readonly string m_CCaTrcPath;

        private readonly string m_CCPTrcPath;

        private readonly string m_ECUEnableTrcPath;

        private readonly string m_GlobalEnableTxTrcPath;

        private readonly string m_GlobalEnableTrcPath;

        private readonly string m_MessageEnableTrcPath;

        private readonly string m_CyclicTrcPath;

        private readonly string m_CRCSwTrcPath;
        /// <summary>
        ///     Initializes a new instance of the <see cref="TXLayoutConfiguration" /> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public TXLayoutConfiguration(ICANMessage message)
        {
            // The two global enable paths come from the parent communication matrix, while every
            // other path comes from the message's TX variable info.
            IBnCommunicationMatrix comMatrix = message.GetParent<IBnCommunicationMatrix>();
            ICANMessageVariableInfo info = message.TXVariableInfo;

            // Each optional variable is copied only when it exists. An absent variable leaves its
            // path null, so callers must treat null as "not present". Only comMatrix and info
            // themselves must be non-null.
            if (comMatrix.VariableInfo.GlobalEnable != null)
            {
                m_GlobalEnableTrcPath = comMatrix.VariableInfo.GlobalEnable.TrcPath;
            }
            if (comMatrix.VariableInfo.GlobalEnableTx != null)
            {
                m_GlobalEnableTxTrcPath = comMatrix.VariableInfo.GlobalEnableTx.TrcPath;
            }
            if (info.MessageECUEnable != null)
            {
                m_ECUEnableTrcPath = info.MessageECUEnable.TrcPath;
            }
            if (info.En != null)
            {
                m_MessageEnableTrcPath = info.En.TrcPath;
            }
            if (info.Cyclic != null)
            {
                m_CyclicTrcPath = info.Cyclic.TrcPath;
            }
            if (info.CCPreCRC != null)
            {
                m_CCPTrcPath = info.CCPreCRC.TrcPath;
            }
            if (info.CCPostCRC != null)
            {
                m_CCaTrcPath = info.CCPostCRC.TrcPath;
            }
            if (info.CRCSw != null)
            {
                m_CRCSwTrcPath = info.CRCSw.TrcPath;
            }
            if (info.CRCAlg != null)
            {
                m_CRCAlgPath = info.CRCAlg.TrcPath;
            }
            if (info.CRCDyCnt != null)
            {
                m_CRCDynCountTrcPath = info.CRCDyCnt.TrcPath;
            }
            if (info.CycleTime != null)
            {
                m_CycleTimeTrcPath = info.CycleTime.TrcPath;
            }
            if (info.Delay != null)
            {
                m_DelayTrcPath = info.Delay.TrcPath;
            }
            if (info.Kout != null)
            {
                m_KickOutTrcPath = info.Kout.TrcPath;
            }
            if (info.Tout != null)
            {
                m_TimeOutTrcPath = info.Tout.TrcPath;
            }
            if (info.BaseTime != null)
            {
                m_BaseUpdateTimeTrcPath = info.BaseTime.TrcPath;
            }
            if (info.UTime != null)
            {
                m_UTimeTrcPath = info.UTime.TrcPath;
            }
            if (info.UTimeNum != null)
            {
                m_UTimeNTrcPath = info.UTimeNum.TrcPath;
            }
            if (info.ID != null)
            {
                m_IDTrcPath = info.ID.TrcPath;
            }
            if (info.IDSwitch != null)
            {
                m_IDSwitchTrcPath = info.IDSwitch.TrcPath;
            }
            if (info.MsgLen != null)
            {
                m_MsgLenTrcPath = info.MsgLen.TrcPath;
            }
            if (info.MsgLenDynVal != null)
            {
                m_MsgLenDynValTrcPath = info.MsgLenDynVal.TrcPath;
            }
            if (info.MsgLenDynCd != null)
            {
                m_MsgLenDynCdTrcPath = info.MsgLenDynCd.TrcPath;
            }
            if (info.Switch != null)
            {
                m_RawSwitchTrcPath = info.Switch.TrcPath;
            }
            if (info.RawBytes != null)
            {
                // The inner null test repeats the outer one; a null RawBytes leaves the flag at
                // false.
                m_RawBytesFlag = info.RawBytes != null && info.RawBytes.Count > 0;
            }
            if (info.Var != null)
            {
                m_VariationsSwitchTrcPath = info.Var.TrcPath;
            }
        }

        /// <summary>
        /// Gets the variations switch TRC path.
        /// </summary>
        public string VariationsSwitchTrcPath
        {
            get { return m_VariationsSwitchTrcPath; }
        }

        /// <summary>
        /// Gets a value indicating whether [raw bytes flag].
        /// </summary>
        public bool RawBytesFlag
        {
            get { return m_RawBytesFlag; }
        }

        /// <summary>
        /// Gets the raw switch TRC path.
        /// </summary>
        public string RawSwitchTrcPath
        {
            get { return m_RawSwitchTrcPath; }
        }

        /// <summary>
        /// Gets the message length dynamic cd TRC path.
        /// </summary>
        public string MsgLenDynCdTrcPath
        {
            get { return m_MsgLenDynCdTrcPath; }
        }

        /// <summary>
        /// Gets the message length dynamic value TRC path.
        /// </summary>
        public string MsgLenDynValTrcPath
        {
            get { return m_MsgLenDynValTrcPath; }
        }

        /// <summary>
        /// Gets the message length TRC path.
        /// </summary>
        public string MsgLenTrcPath
        {
            get { return m_MsgLenTrcPath; }
        }

        /// <summary>
        /// Gets the identifier switch TRC path.
        /// </summary>
        public string IDSwitchTrcPath
        {
            get { return m_IDSwitchTrcPath; }
        }

        /// <summary>
        /// Gets the identifier TRC path.
        /// </summary>
        public string IDTrcPath
        {
            get { return m_IDTrcPath; }
        }

        /// <summary>
        /// Gets the u time n TRC path.
        /// </summary>
        public string UTimeNTrcPath
        {
            get { return m_UTimeNTrcPath; }
        }

        /// <summary>
        /// Gets the u time TRC path.
        /// </summary>
        public string UTimeTrcPath
        {
            get { return m_UTimeTrcPath; }
        }

        /// <summary>
        /// Gets the base update time TRC path.
        /// </summary>
        public string BaseUpdateTimeTrcPath
        {
            get { return m_BaseUpdateTimeTrcPath; }
        }

        /// <summary>
        /// Gets the time out TRC path.
        /// </summary>
        public string TimeOutTrcPath
        {
            get { return m_TimeOutTrcPath; }
        }

        /// <summary>
        /// Gets the kick out TRC path.
        /// </summary>
        public string KickOutTrcPath
        {
            get { return m_KickOutTrcPath; }
        }

        /// <summary>
        /// Gets the delay TRC path.
        /// </summary>
        public string DelayTrcPath
        {
            get { return m_DelayTrcPath; }
        }

        /// <summary>
        /// Gets the cycle time TRC path.
        /// </summary>
        public string CycleTimeTrcPath
        {
            get { return m_CycleTimeTrcPath; }
        }

        /// <summary>
        /// Gets the CRC dynamic count TRC path.
        /// </summary>
        public string CRCDynCountTrcPath
        {
            get { return m_CRCDynCountTrcPath; }
        }

        /// <summary>
        /// Gets the CRC alg path.
        /// </summary>
        public string CRCAlgPath
        {
            get { return m_CRCAlgPath; }
        }

        /// <summary>
        /// Gets the CRC TRC path.
        /// </summary>
        public string CRCTrcPath
        {
            get { return m_CRCTrcPath; }
        }

        /// <summary>
        /// Gets the CS TRC path.
        /// </summary>
        public string CSTrcPath
        {
            get { return m_CSTrcPath; }
        }

        /// <summary>
        /// Gets the cc A TRC path.
        /// </summary>
        public string CCaTrcPath
        {
            get { return m_CCaTrcPath; }
        }

        /// <summary>
        /// Gets the CCP TRC path.
        /// </summary>
        public string CCPTrcPath
        {
            get { return m_CCPTrcPath; }
        }

        /// <summary>
        /// Gets the ECU enable TRC path.
        /// </summary>
        public string ECUEnableTrcPath
        {
            get { return m_ECUEnableTrcPath; }
        }

        /// <summary>
        /// Gets the global enable tx TRC path.
        /// </summary>
        public string GlobalEnableTxTrcPath
        {
            get { return m_GlobalEnableTxTrcPath; }
        }

        /// <summary>
        /// Gets the global enable TRC path.
        /// </summary>
        public string GlobalEnableTrcPath
        {
            get { return m_GlobalEnableTrcPath; }
        }

        /// <summary>
        /// Gets the message enable TRC path.
        /// </summary>
        public string MessageEnableTrcPath
        {
            get { return m_MessageEnableTrcPath; }
        }

        /// <summary>
        /// Gets the cyclic TRC path.
        /// </summary>
        public string CyclicTrcPath
        {
            get { return m_CyclicTrcPath; }
        }

        /// <summary>
        /// Gets the CRC sw TRC path.
        /// </summary>
        public string CRCSwTrcPath
        {
            get { return m_CRCSwTrcPath; }
        }
    }
}
