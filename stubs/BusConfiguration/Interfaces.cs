// Stand-in for the host's bus configuration: the enums and interfaces of its object model.
namespace torneTec.BusNavigator.Automation
{
    /// <summary>The host spells each direction several ways; all spellings of one direction share its value.</summary>
    public enum Direction
    {
        dirNone = 0,
        dirTX = 1, TX = 1, Transmit = 1,
        dirRX = 2, RX = 2, Receive = 2,
        dirTXRX = 3, RXTX = 3
    }

    /// <summary>The host spells each protocol several ways; all spellings of one protocol share its value.</summary>
    public enum ProtocolType
    {
        ptCAN = 0, CAN = 0,
        ptJ1939 = 1, CanJ1939 = 1, ProtocolType_J1939 = 1,
        ptLIN = 2, LIN = 2,
        ptFlexRay = 3, Flexray = 3,
        FD = 4
    }

    public enum MessageType { Normal, FreeRawMessage, CaptureMessage, ETHERNET }

    public enum MessageFormat { Standard, Extended }

    public enum LINFrameType { Unconditional }
}

namespace torneTec.BusNavigator.Internal
{
    public enum SystemType { mtCAN, mtLINMaster, mtLINSlave, mtFlexRay, mtFlexRaySIU, LIN_INTERMEDIATEGATEWAY, FR_INTERMEDIATEGATEWAY }

    /// <summary>A message as a channel lists it, standing for the message of the communication matrix.</summary>
    public interface IAliasBusMessage
    {
        torneTec.BusNavigator.Automation.Internal.IBnCANMessage InternalMessage { get; }
    }
}

namespace torneTec.BusNavigator.Internal.FlexRay
{
    using System.Collections.Generic;
    using torneTec.BusNavigator.Automation.Internal;

    /// <summary>A variable whose raw values are described by scales (named values and ranges).</summary>
    public interface IVariableComputation : IBnVariable
    {
        IEnumerable<ICompuMethodCompuInternalToPhysCompuScale> CompuScales { get; }
    }

    public interface ICompuMethodCompuInternalToPhysCompuScale
    {
        string Item { get; }
        string MASK { get; }
        bool IsLowerLimitAvailable { get; }
        bool IsUpperLimitAvailable { get; }
        double LowerLimit { get; }
        double UpperLimit { get; }
    }
}

namespace torneTec.BusNavigator.BusConfigurationDocument.InternalInterfaces
{
    public interface IChildInternal
    {
        object Parent { get; }
    }
}

namespace torneTec.BusNavigator.Accessor
{
    using System.Collections.Generic;
    using System.Windows.Forms;
    using torneTec.BusNavigator.Automation.Internal;

    public interface ISerializationInfo
    {
        string SerializationString { get; }
    }

    public interface IItemAccessor : ISerializationInfo
    {
        object Item { get; }
        string DisplayString { get; }
    }

    public interface IBusAccessManager
    {
        IItemAccessor GetAccessor(object item);
        IItemAccessor GetAccessor(string serializationString);
        IEnumerable<IItemAccessor> GetAccessors<T>(IDataObject data);
        string CreateConnectionString(IBnVariable variable);
    }
}

namespace torneTec.BusNavigator.Automation.Internal
{
    using System.Collections;
    using torneTec.BusNavigator.Automation;
    using torneTec.BusNavigator.BusConfigurationDocument.InternalInterfaces;
    using torneTec.BusNavigator.Internal.FlexRay;

    public interface IBnBusConfiguration
    {
        torneTec.BusNavigator.Internal.SystemType SystemType { get; }
    }

    public interface IBnController { }

    public interface IBnCommunicationMatrix : IChildInternal
    {
        string Name { get; }
        bool IsGatewayEnabled { get; }
        int VariationValue { get; }
        IBnNetworkNodes NetworkNodes { get; }
        IEnumerable BusMessages { get; }
        IBnCommunicationMatrixVariableInfo VariableInfo { get; }
    }

    public interface IBnCommunicationMatrixVariableInfo
    {
        IBnVariable GlobalEnable { get; }
        IBnVariable GlobalEnableTx { get; }
        IBnVariable VariationRead { get; }
    }

    public interface IBnNetworkNode : IChildInternal
    {
        string Name { get; }
        int NetworkNodeIndex { get; }
        IEnumerable Channels { get; }
        IBnNetworkNodeVariableInfo VariableInfo { get; }
    }

    public interface IBnNetworkNodeVariableInfo
    {
        IBnVariable ECUEnable { get; }
    }

    public interface IBnChannel : IChildInternal
    {
        string Name { get; }
        IEnumerable BusMessages { get; }
    }

    public interface IBnMessage : IChildInternal
    {
        string Name { get; }
        int ID { get; set; }
        int Length { get; set; }
        Direction Direction { get; set; }
        ProtocolType ProtocolType { get; }
        MessageType MessageType { get; }
        string ECU { get; set; }
        IBnStrings RECUs { get; }
        IBnStrings SendECU { get; }
        IBnDataSources CheckSumAlgorithm { get; set; }
        bool ReadOnly { get; set; }
        bool Configured { get; set; }
        bool IsEnableTXReadOnlyRawBytes { get; }
        bool IsEnableTXReadWriteRawBytes { get; }
        bool IsEnableRXReadOnlyRawBytes { get; }
        IBnPhysicalSignals PhysicalSignals { get; }
        new object Parent { get; set; }
        void GenerateTXView();
        void GenerateRXView();
    }

    public interface IBnCANMessage : IBnMessage
    {
        bool InternalActive { set; }
        bool InternalConfigured { set; }
        MessageFormat MessageFormat { get; set; }
        IBnCANPhysicalSignal ModeSignal { get; }
        IBnStrings Modes { get; set; }
        bool ModeMsg { get; set; }
        int ModeMsgData { get; set; }
        int J1939PDU { get; set; }
        int J1939Priority { get; set; }
        int J1939Dest { get; set; }
        int J1939Source { get; set; }
        string J1939Mapping { get; set; }
        string J1939Container { get; set; }
        int J1939ParamGroupNum { get; set; }
        bool MessageEnable { get; set; }
        bool MessageRawSwitch { get; set; }
        string MsgStartValue { get; set; }
        int Variations { get; set; }
        IBnStrings VariationSwitch { get; set; }
        string Comment { get; set; }
        bool Active { get; set; }
        bool Cyclic { get; set; }
        double CycleT { get; set; }
        double DelayT { get; set; }
        double BTime { get; set; }
        double UTime { get; set; }
        string SendType { get; set; }
        IBnVariable FreeRawMessagePath { get; }
        IBnCANMessageVariableInfo TXVariableInfo { get; }
        IBnCANMessageVariableInfo RXVariableInfo { get; }
    }

    public interface IBnLINMessage : IBnMessage
    {
        IBnDataSources DynamicAlgorithm { get; set; }
        uint LinFrameChecksum { get; set; }
        LINFrameType FrameType { get; }
        IBnLINMessageVariableInfo TXVariableInfo { get; }
        IBnLINMessageVariableInfo RXVariableInfo { get; }
    }

    public interface IBnFlexRayMessage : IBnMessage
    {
        IBnFlexRayTiming AbsolutelyScheduledTiming { get; }
        IEnumerable SubPDUS { get; }
        IBnFlexRayMessageVariableInfo FlexRayTxMessageVariableInfo { get; }
        IBnFlexRayMessageVariableInfo FlexRayRxMessageVariableInfo { get; }
    }

    public interface IBnFlexRayTiming
    {
        int SlotId { get; }
        int BaseCycle { get; }
        int CycleRepetition { get; }
    }

    public interface IBnPhysicalSignal : IChildInternal
    {
        string Name { get; }
        IBnDataSources DataSources { get; }
        bool IsConstantInputEnabled { get; }
        bool IsDataSourceSelectionEnabled { get; }
        bool IsDynamicValueEnabled { get; }
        bool IsErrorEnabled { get; }
    }

    public interface IBnCANPhysicalSignal : IBnPhysicalSignal
    {
        int Length { get; }
        int ModeIndex { get; }
        string Unit { get; }
        double Factor { get; }
        double absMin { get; }
        double absMax { get; }
        double SgnErrorValue { get; }
        bool IsCRCSignal { get; }
        bool IsGatewayEnabled { get; }
        IBnPhysicalSignalVNPairs ValueNamePairs { get; }
        IBnPhysicalSignalVariableInfo TXVariableInfo { get; }
        IBnPhysicalSignalVariableInfo RXVariableInfo { get; }
    }

    public interface IBnLINPhysicalSignal : IBnPhysicalSignal
    {
        string Unit { get; }
        IBnLINPhysicalSignalVNPairs ValueNamePairs { get; }
        IBnPhysicalSignalVariableInfo TXVariableInfo { get; }
        IBnPhysicalSignalVariableInfo RXVariableInfo { get; }
    }

    public interface IBnFlexRayPhysicalSignal : IBnPhysicalSignal
    {
        double Min { get; }
        double Max { get; }
        IBnPhysicalSignals SubSignals { get; }
        IBnPhysicalSignalVariableInfo TxVariableInfo { get; }
        IBnPhysicalSignalVariableInfo RxVariableInfo { get; }
    }

    public interface IBnVariable
    {
        string TrcPath { get; }
        string Type { get; }
        ICompuMethodCompuInternalToPhysCompuScale CompuScale { get; }
    }

    public interface IBnDataSource
    {
        string Name { get; }
        int Value { get; }
    }

    public interface IBnPhysicalSignalVNPair
    {
        string Name { get; }
        double ConvertedValue { get; }
    }

    public interface IBnLINPhysicalSignalVNPair
    {
        string Name { get; }
        double LowerLimitConverted { get; }
        double UpperLimitConverted { get; }
    }

    public interface IBnStrings : IEnumerable { int Count { get; } }
    public interface IBnDataSources : IEnumerable { int Count { get; } }
    public interface IBnPhysicalSignals : IEnumerable { int Count { get; } }
    public interface IBnNetworkNodes : IEnumerable { int Count { get; } }
    public interface IBnPhysicalSignalVNPairs : IEnumerable { int Count { get; } }
    public interface IBnLINPhysicalSignalVNPairs : IEnumerable { int Count { get; } }
    public interface IBnGWNetworkNodes : IEnumerable { int Count { get; } }
    public interface IBnGWFilters : IEnumerable { int Count { get; } object Item(int index); }
    public interface IBnVariablePaths : IEnumerable { int Count { get; } IBnVariable Item(int index); }

    public interface IBnMessageVariableInfo
    {
        IBnVariable En { get; set; }
        IBnVariable Switch { get; set; }
        IBnVariable Time { get; set; }
        IBnVariable DeltaTime { get; set; }
        IBnVariable Tout { get; set; }
        IBnVariable MsgLen { get; set; }
        IBnVariable MsgLenDynVal { get; set; }
        IBnVariable MsgLenDynCd { get; set; }
        IBnVariable CRC { get; set; }
        IBnVariable CRCSw { get; set; }
        IBnVariable CRCAlg { get; set; }
        IBnVariable CRCDyCnt { get; set; }
        IBnVariable CRCDyAlg { get; set; }
        IBnVariablePaths RawBytes { get; set; }
    }

    public interface IBnCANMessageVariableInfo : IBnMessageVariableInfo
    {
        IBnVariable MessageStatus { get; set; }
        IBnVariable MessageECUEnable { get; set; }
        IBnVariable Cyclic { get; set; }
        IBnVariable CCPreCRC { get; set; }
        IBnVariable CCPostCRC { get; set; }
        IBnVariable CycleTime { get; set; }
        IBnVariable Delay { get; set; }
        IBnVariable Kout { get; set; }
        IBnVariable BaseTime { get; set; }
        IBnVariable AdjustPrio { get; set; }
        IBnVariable AdjustPrioSwitch { get; set; }
        IBnVariable ID { get; set; }
        IBnVariable IDFormat { get; set; }
        IBnVariable IDSwitch { get; set; }
        IBnVariable StdID { get; set; }
        IBnVariable PS { get; set; }
        IBnVariable SA { get; set; }
        IBnVariable DPPF { get; set; }
        IBnVariable PGN { get; set; }
        IBnVariable SNIDX { get; set; }
        IBnVariable DNIDX { get; set; }
        IBnVariable Var { get; set; }
        IBnVariable UTime { get; set; }
        IBnVariable UTimeNum { get; set; }
        IBnVariable CEn { get; set; }
        IBnVariable Counter { get; set; }
        IBnVariable Cnt { get; set; }
        IBnVariable Prio { get; }
    }

    public interface IBnLINMessageVariableInfo
    {
        IBnVariable DLCSetpoint { get; set; }
    }

    public interface IBnPhysicalSignalVariableInfo
    {
        IBnVariable Value { get; }
        IBnVariable Constant { get; }
        IBnVariable Switch { get; }
        IBnVariable SourceSwitch { get; }
        IBnVariable PhysicalValue { get; }
        IBnVariable Validity { get; }
        IBnVariable Status { get; }
        IBnVariable DynamicValue { get; }
        IBnVariable DynamicPhysicalValue { get; }
        IBnVariable DynamicValidty { get; }
        IBnVariable DynamicValueCountdown { get; }
        IBnVariable CountDownValue { get; }
        IBnVariable GW { get; }
        IBnVariable GWSw { get; }
        IBnVariable Var { get; }
        IBnAliveCounterGroup AliveCounterGroup { get; }
        IBnTxInspectGroup TxInspectGroup { get; }
    }

    public interface IBnAliveCounterGroup
    {
        IBnVariable Value { get; }
        IBnVariable Offset { get; }
        IBnVariable RuntimeBehavior { get; }
    }

    public interface IBnTxInspectGroup
    {
        IBnVariable TxValue { get; }
        IBnVariable TxPhysicalValue { get; }
    }

    public interface IBnFlexRayMessageVariableInfo
    {
        IBnFlexRayStatusGroup StatusGroup { get; }
        IBnFlexRayRawDataGroup RawDataGroup { get; }
        IBnFlexRayCrcGroup CrcGroup { get; }
        IBnFlexRayUpdateBitGroup UpdateBitGroup { get; }
        IBnFlexRayEnableGroup EnableGroup { get; }
        IBnFlexRayTriggerGroup TriggerGroup { get; }
    }

    public interface IBnFlexRayStatusGroup
    {
        IBnVariable Error { get; }
        IBnVariable DataReceiveCounter { get; }
        IBnVariable NullFrame { get; }
        IBnVariable MultiplexerSwitchCode { get; }
    }

    public interface IBnFlexRayRawDataGroup
    {
        IBnVariablePaths RxBytes { get; }
        IBnVariablePaths TxBytes { get; }
        IBnVariable PayloadLengthValue { get; }
        IBnVariable RawDataEnable { get; }
        IBnVariable SourceSwitch { get; }
    }

    public interface IBnFlexRayCrcGroup
    {
        IBnVariable Type { get; }
        IBnVariable CrcEnable { get; }
        IBnVariable Status { get; }
        IBnVariable SourceSwitch { get; }
    }

    public interface IBnFlexRayUpdateBitGroup
    {
        IBnVariable Value { get; }
        IBnVariable IgnoreUpdateBit { get; }
        IBnVariable UpdateBitEnable { get; }
        IBnVariable SourceSwitch { get; }
    }

    public interface IBnFlexRayEnableGroup
    {
        IBnVariable SwEnable { get; }
        IBnVariable TxEnable { get; }
        IBnVariable SourceSwitch { get; }
        IBnVariable MultiplexerSwitchCode { get; }
    }

    public interface IBnFlexRayTriggerGroup
    {
        IBnVariable TxTrigger { get; }
        IBnVariable SourceSwitch { get; }
        IBnVariable MultiplexerSwitchCode { get; }
    }

    public interface IBnGateway
    {
        IBnGWController GWController1 { get; }
        IBnGWController GWController2 { get; }
    }

    public interface IBnGWController
    {
        IBnGWCommunicationMatrix GWCommunicationMatrix { get; }
    }

    public interface IBnGWCommunicationMatrix
    {
        IBnGWNetworkNodes GWNetworkNodes { get; }
    }

    public interface IBnGWNetworkNode
    {
        string Name { get; }
        int Address { get; }
        IBnGWFilters GWFilters { get; }
    }

    public interface IBnGWCANFilter
    {
        string MessageName { get; set; }
        ProtocolType Type { get; set; }
        IBnVariable EnableSwitchVariable { get; set; }
        IBnVariable FilterMaskVariable { get; set; }
        IBnVariable HitCounterVariable { get; set; }
        IBnVariable MessageIDVariable { get; set; }
    }

    public interface IBnGWJ1939Filter
    {
        string MessageName { get; set; }
        ProtocolType Type { get; set; }
        string PDUFormat { get; }
        IBnVariable EnableSwitchVariable { get; set; }
        IBnVariable FilterMaskVariable { get; set; }
        IBnVariable HitCounterVariable { get; set; }
        IBnVariable MessageIDVariable { get; set; }
        IBnVariable PriorityVariable { get; }
        IBnVariable SourceVariable { get; }
        IBnVariable PDU_SVariable { get; }
    }
}
