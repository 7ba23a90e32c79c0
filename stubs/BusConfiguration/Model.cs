// Stand-in for the host's bus configuration: the object model, each object read from one element of a bus-configuration file.
namespace torneTec.BusNavigator.BusConfigurationDocument
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Xml.Linq;
    using torneTec.BusNavigator.Automation;
    using torneTec.BusNavigator.Automation.Internal;
    using torneTec.BusNavigator.BusConfigurationDocument.InternalInterfaces;
    using torneTec.BusNavigator.Internal;
    using torneTec.BusNavigator.Internal.FlexRay;

    /// <summary>
    /// One object of the file. Scalar members are the element's attributes, named as the member;
    /// members set at run time are kept apart from the file.
    /// </summary>
    public abstract class BnObject : IChildInternal
    {
        private readonly Dictionary<string, object> assigned = new Dictionary<string, object>();

        protected BnObject(XElement element, BusConfigurationFile file)
        {
            Element = element;
            File = file;
        }

        internal XElement Element { get; }

        internal BusConfigurationFile File { get; }

        public string Name => Attr<string>();

        public object Parent => assigned.TryGetValue("Parent", out object parent) ? parent : File.Wrap(Element.Parent);

        /// <summary>The names of the object and its ancestors; unnamed elements that repeat get their index.</summary>
        internal string Path
        {
            get
            {
                string key = (string)Element.Attribute("Name") ?? Element.Name.LocalName;
                if (Element.Attribute("Name") == null && Element.Parent != null && Element.Parent.Elements(Element.Name).Count() > 1)
                {
                    key += "[" + Element.ElementsBeforeSelf(Element.Name).Count() + "]";
                }

                BnObject owner = File.Wrap(Element.Parent) as BnObject;
                return owner == null ? key : owner.Path + "/" + key;
            }
        }

        protected T Attr<T>(T fallback = default(T), [CallerMemberName] string name = null)
        {
            if (assigned.TryGetValue(name, out object value))
            {
                return (T)value;
            }

            XAttribute attribute = Element.Attribute(name);
            if (attribute == null)
            {
                return fallback;
            }

            Type type = typeof(T);
            return type.IsEnum ? (T)Enum.Parse(type, attribute.Value) : (T)Convert.ChangeType(attribute.Value, type, CultureInfo.InvariantCulture);
        }

        protected void Assign(object value, [CallerMemberName] string name = null)
        {
            assigned[name] = value;
        }

        /// <summary>The object of the child element with the member's name, or null when the file has none.</summary>
        protected T Child<T>([CallerMemberName] string name = null) where T : class
        {
            return assigned.TryGetValue(name, out object value) ? (T)value : File.Wrap(Element.Element(name)) as T;
        }

        protected T Assigned<T>([CallerMemberName] string name = null) where T : class
        {
            return assigned.TryGetValue(name, out object value) ? (T)value : null;
        }

        /// <summary>The variable info of the child element with this name; the host always has one, so a missing one is made empty.</summary>
        protected BnVariableInfo Info(string name)
        {
            XElement child = Element.Element(name);
            if (child == null)
            {
                child = new XElement(name);
                Element.Add(child);
            }

            return (BnVariableInfo)File.Wrap(child);
        }

        protected BnList Children(params string[] elementNames)
        {
            return new BnList(Element.Elements().Where(e => elementNames.Contains(e.Name.LocalName)).Select(File.Wrap));
        }

        protected BnList Names(string elementName)
        {
            return new BnList(Element.Elements(elementName).Select(e => (string)e.Attribute("Name")));
        }

        public override string ToString() => Name;
    }

    /// <summary>The collections of the model: strings, data sources, signals, nodes, filters, variables.</summary>
    public class BnList : ArrayList, IBnStrings, IBnDataSources, IBnPhysicalSignals, IBnNetworkNodes, IBnPhysicalSignalVNPairs,
        IBnLINPhysicalSignalVNPairs, IBnGWNetworkNodes, IBnGWFilters, IBnVariablePaths
    {
        public BnList(IEnumerable items) : base(items.Cast<object>().ToList())
        {
        }

        public object Item(int index) => this[index];

        IBnVariable IBnVariablePaths.Item(int index) => (IBnVariable)this[index];
    }

    public class BnBusConfiguration : BnObject, IBnBusConfiguration
    {
        public BnBusConfiguration(XElement element, BusConfigurationFile file) : base(element, file) { }

        public SystemType SystemType => Attr<SystemType>();
    }

    public class BnController : BnObject, IBnController
    {
        public BnController(XElement element, BusConfigurationFile file) : base(element, file) { }
    }

    public class BnCommunicationMatrix : BnObject, IBnCommunicationMatrix
    {
        public BnCommunicationMatrix(XElement element, BusConfigurationFile file) : base(element, file) { }

        public bool IsGatewayEnabled => Attr<bool>();

        public int VariationValue => Attr<int>();

        public IBnNetworkNodes NetworkNodes => Children("NetworkNode");

        /// <summary>Every message of the matrix: those of its channels and those directly under it.</summary>
        public IEnumerable BusMessages => new BnList(Element.Descendants().Select(File.Wrap).Where(o => o is IBnMessage && !(o is BnFlexRayMessage f && f.IsSubPDU)));

        public IBnCommunicationMatrixVariableInfo VariableInfo => Info("VariableInfo");
    }

    public class BnNetworkNode : BnObject, IBnNetworkNode
    {
        public BnNetworkNode(XElement element, BusConfigurationFile file) : base(element, file) { }

        public int NetworkNodeIndex => Attr<int>();

        public IEnumerable Channels => Children("Channel");

        public IBnNetworkNodeVariableInfo VariableInfo => Info("VariableInfo");
    }

    public class BnChannel : BnObject, IBnChannel
    {
        public BnChannel(XElement element, BusConfigurationFile file) : base(element, file) { }

        public IEnumerable BusMessages => Children("CANMessage", "LINMessage", "FlexRayMessage");
    }

    public abstract class BnMessage : BnObject, IBnMessage
    {
        protected BnMessage(XElement element, BusConfigurationFile file) : base(element, file) { }

        public int ID { get => Attr<int>(); set => Assign(value); }

        public int Length { get => Attr<int>(); set => Assign(value); }

        public Direction Direction { get => Attr<Direction>(); set => Assign(value); }

        public ProtocolType ProtocolType => Attr<ProtocolType>();

        public MessageType MessageType => Attr<MessageType>();

        public string ECU { get => Attr<string>(); set => Assign(value); }

        public IBnStrings RECUs => Names("RECU");

        public IBnStrings SendECU => Names("SendECU");

        public IBnDataSources CheckSumAlgorithm { get => Assigned<IBnDataSources>() ?? Children("CheckSumAlgorithm"); set => Assign(value); }

        public bool ReadOnly { get => Attr<bool>(); set => Assign(value); }

        public bool Configured { get => Attr(true); set => Assign(value); }

        public bool IsEnableTXReadOnlyRawBytes => Attr<bool>();

        public bool IsEnableTXReadWriteRawBytes => Attr<bool>();

        public bool IsEnableRXReadOnlyRawBytes => Attr<bool>();

        public IBnPhysicalSignals PhysicalSignals => Children("CANSignal", "LINSignal", "FlexRaySignal");

        object IBnMessage.Parent { get => Parent; set => Assign(value, "Parent"); }

        /// <summary>The host opens its own views here; the stand-in has none.</summary>
        public void GenerateTXView() { }

        public void GenerateRXView() { }
    }

    public class BnCANMessage : BnMessage, IBnCANMessage, IAliasBusMessage
    {
        public BnCANMessage(XElement element, BusConfigurationFile file) : base(element, file) { }

        public bool InternalActive { set => Assign(value); }

        public bool InternalConfigured { set => Assign(value); }

        public MessageFormat MessageFormat { get => Attr<MessageFormat>(); set => Assign(value); }

        public IBnCANPhysicalSignal ModeSignal => PhysicalSignals.Cast<IBnCANPhysicalSignal>().FirstOrDefault(s => s.Name == Attr<string>());

        public IBnStrings Modes { get => Assigned<IBnStrings>() ?? Names("Mode"); set => Assign(value); }

        public bool ModeMsg { get => Attr<bool>(); set => Assign(value); }

        public int ModeMsgData { get => Attr<int>(); set => Assign(value); }

        public int J1939PDU { get => Attr<int>(); set => Assign(value); }

        public int J1939Priority { get => Attr<int>(); set => Assign(value); }

        public int J1939Dest { get => Attr<int>(); set => Assign(value); }

        public int J1939Source { get => Attr<int>(); set => Assign(value); }

        public string J1939Mapping { get => Attr<string>(); set => Assign(value); }

        public string J1939Container { get => Attr<string>(); set => Assign(value); }

        public int J1939ParamGroupNum { get => Attr<int>(); set => Assign(value); }

        public bool MessageEnable { get => Attr<bool>(); set => Assign(value); }

        public bool MessageRawSwitch { get => Attr<bool>(); set => Assign(value); }

        public string MsgStartValue { get => Attr<string>(); set => Assign(value); }

        public int Variations { get => Attr<int>(); set => Assign(value); }

        public IBnStrings VariationSwitch { get => Assigned<IBnStrings>() ?? Names("Variation"); set => Assign(value); }

        public string Comment { get => Attr<string>(); set => Assign(value); }

        public bool Active { get => Attr<bool>(); set => Assign(value); }

        public bool Cyclic { get => Attr<bool>(); set => Assign(value); }

        public double CycleT { get => Attr<double>(); set => Assign(value); }

        public double DelayT { get => Attr<double>(); set => Assign(value); }

        public double BTime { get => Attr<double>(); set => Assign(value); }

        public double UTime { get => Attr<double>(); set => Assign(value); }

        public string SendType { get => Attr<string>(); set => Assign(value); }

        public IBnVariable FreeRawMessagePath => Child<IBnVariable>();

        public IBnCANMessageVariableInfo TXVariableInfo => Info("TX");

        public IBnCANMessageVariableInfo RXVariableInfo => Info("RX");

        /// <summary>In the stand-in a channel lists the matrix's messages themselves.</summary>
        public IBnCANMessage InternalMessage => this;
    }

    public class BnLINMessage : BnMessage, IBnLINMessage
    {
        public BnLINMessage(XElement element, BusConfigurationFile file) : base(element, file) { }

        public IBnDataSources DynamicAlgorithm { get => Assigned<IBnDataSources>() ?? Children("DynamicAlgorithm"); set => Assign(value); }

        public uint LinFrameChecksum { get => Attr<uint>(); set => Assign(value); }

        public LINFrameType FrameType => Attr<LINFrameType>();

        public IBnLINMessageVariableInfo TXVariableInfo => Info("TX");

        public IBnLINMessageVariableInfo RXVariableInfo => Info("RX");
    }

    /// <summary>A FlexRay message (element FlexRayMessage) or one of its sub-PDUs (element SubPDU).</summary>
    public class BnFlexRayMessage : BnMessage, IBnFlexRayMessage
    {
        public BnFlexRayMessage(XElement element, BusConfigurationFile file) : base(element, file) { }

        internal bool IsSubPDU => Element.Name.LocalName == "SubPDU";

        public IBnFlexRayTiming AbsolutelyScheduledTiming => Child<BnFlexRayTiming>();

        public IEnumerable SubPDUS => Children("SubPDU");

        public IBnFlexRayMessageVariableInfo FlexRayTxMessageVariableInfo => Info("TX");

        public IBnFlexRayMessageVariableInfo FlexRayRxMessageVariableInfo => Info("RX");
    }

    public class BnFlexRayTiming : BnObject, IBnFlexRayTiming
    {
        public BnFlexRayTiming(XElement element, BusConfigurationFile file) : base(element, file) { }

        public int SlotId => Attr<int>();

        public int BaseCycle => Attr<int>();

        public int CycleRepetition => Attr<int>();
    }

    public abstract class BnPhysicalSignal : BnObject, IBnPhysicalSignal
    {
        protected BnPhysicalSignal(XElement element, BusConfigurationFile file) : base(element, file) { }

        public IBnDataSources DataSources => Children("DataSource");

        public bool IsConstantInputEnabled => Attr<bool>();

        public bool IsDataSourceSelectionEnabled => Attr<bool>();

        public bool IsDynamicValueEnabled => Attr<bool>();

        public bool IsErrorEnabled => Attr<bool>();

        public string Unit => Attr<string>();
    }

    public class BnCANPhysicalSignal : BnPhysicalSignal, IBnCANPhysicalSignal
    {
        public BnCANPhysicalSignal(XElement element, BusConfigurationFile file) : base(element, file) { }

        public int Length => Attr<int>();

        public int ModeIndex => Attr(-1);

        public double Factor => Attr(1.0);

        public double absMin => Attr<double>();

        public double absMax => Attr<double>();

        public double SgnErrorValue => Attr<double>();

        public bool IsCRCSignal => Attr<bool>();

        public bool IsGatewayEnabled => Attr<bool>();

        public IBnPhysicalSignalVNPairs ValueNamePairs => Children("ValueNamePair");

        public IBnPhysicalSignalVariableInfo TXVariableInfo => Info("TX");

        public IBnPhysicalSignalVariableInfo RXVariableInfo => Info("RX");
    }

    public class BnLINPhysicalSignal : BnPhysicalSignal, IBnLINPhysicalSignal
    {
        public BnLINPhysicalSignal(XElement element, BusConfigurationFile file) : base(element, file) { }

        public IBnLINPhysicalSignalVNPairs ValueNamePairs => Children("ValueNamePair");

        public IBnPhysicalSignalVariableInfo TXVariableInfo => Info("TX");

        public IBnPhysicalSignalVariableInfo RXVariableInfo => Info("RX");
    }

    /// <summary>A FlexRay signal (element FlexRaySignal) or one of its sub-signals (element SubSignal).</summary>
    public class BnFlexRayPhysicalSignal : BnPhysicalSignal, IBnFlexRayPhysicalSignal
    {
        public BnFlexRayPhysicalSignal(XElement element, BusConfigurationFile file) : base(element, file) { }

        public double Min => Attr<double>();

        public double Max => Attr<double>();

        public IBnPhysicalSignals SubSignals => Children("SubSignal");

        public IBnPhysicalSignalVariableInfo TxVariableInfo => Info("TX");

        public IBnPhysicalSignalVariableInfo RxVariableInfo => Info("RX");
    }

    /// <summary>A data source (elements DataSource, CheckSumAlgorithm, DynamicAlgorithm).</summary>
    public class BnDataSource : BnObject, IBnDataSource
    {
        public BnDataSource(XElement element, BusConfigurationFile file) : base(element, file) { }

        public int Value => Attr<int>();
    }

    public class BnValueNamePair : BnObject, IBnPhysicalSignalVNPair, IBnLINPhysicalSignalVNPair
    {
        public BnValueNamePair(XElement element, BusConfigurationFile file) : base(element, file) { }

        public double ConvertedValue => Attr<double>();

        public double LowerLimitConverted => Attr<double>();

        public double UpperLimitConverted => Attr<double>();
    }

    /// <summary>A variable of the platform: an element with a Type attribute.</summary>
    public class BnVariable : BnObject, IBnVariable
    {
        public BnVariable(XElement element, BusConfigurationFile file) : base(element, file) { }

        public string TrcPath => Path;

        public string Type => Attr<string>();

        public ICompuMethodCompuInternalToPhysCompuScale CompuScale => Child<BnCompuScale>();
    }

    /// <summary>A variable with CompuScale elements.</summary>
    public class BnVariableComputation : BnVariable, IVariableComputation
    {
        public BnVariableComputation(XElement element, BusConfigurationFile file) : base(element, file) { }

        public IEnumerable<ICompuMethodCompuInternalToPhysCompuScale> CompuScales => Children("CompuScale").Cast<ICompuMethodCompuInternalToPhysCompuScale>();
    }

    public class BnCompuScale : BnObject, ICompuMethodCompuInternalToPhysCompuScale
    {
        public BnCompuScale(XElement element, BusConfigurationFile file) : base(element, file) { }

        public string Item => Attr<string>();

        public string MASK => Attr<string>();

        public bool IsLowerLimitAvailable => Element.Attribute("LowerLimit") != null;

        public bool IsUpperLimitAvailable => Element.Attribute("UpperLimit") != null;

        public double LowerLimit => Attr<double>();

        public double UpperLimit => Attr<double>();
    }

    /// <summary>
    /// The variables of a message, signal, matrix or node (elements TX, RX, VariableInfo): each member is
    /// the variable of the child element with its name, or null when the file has none.
    /// </summary>
    public class BnVariableInfo : BnObject, IBnCANMessageVariableInfo, IBnLINMessageVariableInfo, IBnPhysicalSignalVariableInfo,
        IBnFlexRayMessageVariableInfo, IBnCommunicationMatrixVariableInfo, IBnNetworkNodeVariableInfo
    {
        public BnVariableInfo(XElement element, BusConfigurationFile file) : base(element, file) { }

        public IBnVariable En { get => Child<IBnVariable>(); set => Assign(value); }
        public IBnVariable Switch { get => Child<IBnVariable>(); set => Assign(value); }
        public IBnVariable Time { get => Child<IBnVariable>(); set => Assign(value); }
        public IBnVariable DeltaTime { get => Child<IBnVariable>(); set => Assign(value); }
        public IBnVariable Tout { get => Child<IBnVariable>(); set => Assign(value); }
        public IBnVariable MsgLen { get => Child<IBnVariable>(); set => Assign(value); }
        public IBnVariable MsgLenDynVal { get => Child<IBnVariable>(); set => Assign(value); }
        public IBnVariable MsgLenDynCd { get => Child<IBnVariable>(); set => Assign(value); }
        public IBnVariable CRC { get => Child<IBnVariable>(); set => Assign(value); }
        public IBnVariable CRCSw { get => Child<IBnVariable>(); set => Assign(value); }
        public IBnVariable CRCAlg { get => Child<IBnVariable>(); set => Assign(value); }
        public IBnVariable CRCDyCnt { get => Child<IBnVariable>(); set => Assign(value); }
        public IBnVariable CRCDyAlg { get => Child<IBnVariable>(); set => Assign(value); }
        public IBnVariablePaths RawBytes { get => Assigned<IBnVariablePaths>() ?? Bytes(); set => Assign(value); }
        public IBnVariable MessageStatus { get => Child<IBnVariable>(); set => Assign(value); }
        public IBnVariable MessageECUEnable { get => Child<IBnVariable>(); set => Assign(value); }
        public IBnVariable Cyclic { get => Child<IBnVariable>(); set => Assign(value); }
        public IBnVariable CCPreCRC { get => Child<IBnVariable>(); set => Assign(value); }
        public IBnVariable CCPostCRC { get => Child<IBnVariable>(); set => Assign(value); }
        public IBnVariable CycleTime { get => Child<IBnVariable>(); set => Assign(value); }
        public IBnVariable Delay { get => Child<IBnVariable>(); set => Assign(value); }
        public IBnVariable Kout { get => Child<IBnVariable>(); set => Assign(value); }
        public IBnVariable BaseTime { get => Child<IBnVariable>(); set => Assign(value); }
        public IBnVariable AdjustPrio { get => Child<IBnVariable>(); set => Assign(value); }
        public IBnVariable AdjustPrioSwitch { get => Child<IBnVariable>(); set => Assign(value); }
        public IBnVariable ID { get => Child<IBnVariable>(); set => Assign(value); }
        public IBnVariable IDFormat { get => Child<IBnVariable>(); set => Assign(value); }
        public IBnVariable IDSwitch { get => Child<IBnVariable>(); set => Assign(value); }
        public IBnVariable StdID { get => Child<IBnVariable>(); set => Assign(value); }
        public IBnVariable PS { get => Child<IBnVariable>(); set => Assign(value); }
        public IBnVariable SA { get => Child<IBnVariable>(); set => Assign(value); }
        public IBnVariable DPPF { get => Child<IBnVariable>(); set => Assign(value); }
        public IBnVariable PGN { get => Child<IBnVariable>(); set => Assign(value); }
        public IBnVariable SNIDX { get => Child<IBnVariable>(); set => Assign(value); }
        public IBnVariable DNIDX { get => Child<IBnVariable>(); set => Assign(value); }
        public IBnVariable Var { get => Child<IBnVariable>(); set => Assign(value); }
        public IBnVariable UTime { get => Child<IBnVariable>(); set => Assign(value); }
        public IBnVariable UTimeNum { get => Child<IBnVariable>(); set => Assign(value); }
        public IBnVariable CEn { get => Child<IBnVariable>(); set => Assign(value); }
        public IBnVariable Counter { get => Child<IBnVariable>(); set => Assign(value); }
        public IBnVariable Cnt { get => Child<IBnVariable>(); set => Assign(value); }
        public IBnVariable Prio => Child<IBnVariable>();
        public IBnVariable DLCSetpoint { get => Child<IBnVariable>(); set => Assign(value); }
        public IBnVariable Value => Child<IBnVariable>();
        public IBnVariable Constant => Child<IBnVariable>();
        public IBnVariable SourceSwitch => Child<IBnVariable>();
        public IBnVariable PhysicalValue => Child<IBnVariable>();
        public IBnVariable Validity => Child<IBnVariable>();
        public IBnVariable Status => Child<IBnVariable>();
        public IBnVariable DynamicValue => Child<IBnVariable>();
        public IBnVariable DynamicPhysicalValue => Child<IBnVariable>();
        public IBnVariable DynamicValidty => Child<IBnVariable>();
        public IBnVariable DynamicValueCountdown => Child<IBnVariable>();
        public IBnVariable CountDownValue => Child<IBnVariable>();
        public IBnVariable GW => Child<IBnVariable>();
        public IBnVariable GWSw => Child<IBnVariable>();
        public IBnVariable GlobalEnable => Child<IBnVariable>();
        public IBnVariable GlobalEnableTx => Child<IBnVariable>();
        public IBnVariable VariationRead => Child<IBnVariable>();
        public IBnVariable ECUEnable => Child<IBnVariable>();
        public IBnAliveCounterGroup AliveCounterGroup => Child<BnVariableGroup>();
        public IBnTxInspectGroup TxInspectGroup => Child<BnVariableGroup>();
        public IBnFlexRayStatusGroup StatusGroup => Child<BnVariableGroup>();
        public IBnFlexRayRawDataGroup RawDataGroup => Child<BnVariableGroup>();
        public IBnFlexRayCrcGroup CrcGroup => Child<BnVariableGroup>();
        public IBnFlexRayUpdateBitGroup UpdateBitGroup => Child<BnVariableGroup>();
        public IBnFlexRayEnableGroup EnableGroup => Child<BnVariableGroup>();
        public IBnFlexRayTriggerGroup TriggerGroup => Child<BnVariableGroup>();

        private BnList Bytes() => Element.Element("RawBytes") == null ? null : new BnList(Element.Element("RawBytes").Elements().Select(File.Wrap));
    }

    /// <summary>A group of variables inside a variable info (elements ending in Group).</summary>
    public class BnVariableGroup : BnObject, IBnAliveCounterGroup, IBnTxInspectGroup, IBnFlexRayStatusGroup, IBnFlexRayRawDataGroup,
        IBnFlexRayCrcGroup, IBnFlexRayUpdateBitGroup, IBnFlexRayEnableGroup, IBnFlexRayTriggerGroup
    {
        public BnVariableGroup(XElement element, BusConfigurationFile file) : base(element, file) { }

        public IBnVariable Value => Child<IBnVariable>();
        public IBnVariable Offset => Child<IBnVariable>();
        public IBnVariable RuntimeBehavior => Child<IBnVariable>();
        public IBnVariable TxValue => Child<IBnVariable>();
        public IBnVariable TxPhysicalValue => Child<IBnVariable>();
        public IBnVariable Error => Child<IBnVariable>();
        public IBnVariable DataReceiveCounter => Child<IBnVariable>();
        public IBnVariable NullFrame => Child<IBnVariable>();
        public IBnVariable MultiplexerSwitchCode => Child<IBnVariable>();
        public IBnVariable PayloadLengthValue => Child<IBnVariable>();
        public IBnVariable RawDataEnable => Child<IBnVariable>();
        public IBnVariable SourceSwitch => Child<IBnVariable>();
        public IBnVariable Type => Child<IBnVariable>();
        public IBnVariable CrcEnable => Child<IBnVariable>();
        public IBnVariable Status => Child<IBnVariable>();
        public IBnVariable IgnoreUpdateBit => Child<IBnVariable>();
        public IBnVariable UpdateBitEnable => Child<IBnVariable>();
        public IBnVariable SwEnable => Child<IBnVariable>();
        public IBnVariable TxEnable => Child<IBnVariable>();
        public IBnVariable TxTrigger => Child<IBnVariable>();
        public IBnVariablePaths RxBytes => Bytes("RxBytes");
        public IBnVariablePaths TxBytes => Bytes("TxBytes");

        private BnList Bytes(string name) => Element.Element(name) == null ? null : new BnList(Element.Element(name).Elements().Select(File.Wrap));
    }

    public class BnGateway : BnObject, IBnGateway
    {
        public BnGateway(XElement element, BusConfigurationFile file) : base(element, file) { }

        public IBnGWController GWController1 => Child<BnGWController>();

        public IBnGWController GWController2 => Child<BnGWController>();
    }

    /// <summary>One side of a gateway (elements GWController1, GWController2).</summary>
    public class BnGWController : BnObject, IBnGWController
    {
        public BnGWController(XElement element, BusConfigurationFile file) : base(element, file) { }

        public IBnGWCommunicationMatrix GWCommunicationMatrix => Child<BnGWCommunicationMatrix>();
    }

    public class BnGWCommunicationMatrix : BnObject, IBnGWCommunicationMatrix
    {
        public BnGWCommunicationMatrix(XElement element, BusConfigurationFile file) : base(element, file) { }

        public IBnGWNetworkNodes GWNetworkNodes => Children("GWNetworkNode");
    }

    public class BnGWNetworkNode : BnObject, IBnGWNetworkNode
    {
        public BnGWNetworkNode(XElement element, BusConfigurationFile file) : base(element, file) { }

        public int Address => Attr<int>();

        public IBnGWFilters GWFilters => Children("CANFilter", "J1939Filter");
    }

    public abstract class BnGWFilter : BnObject
    {
        protected BnGWFilter(XElement element, BusConfigurationFile file) : base(element, file) { }

        public string MessageName { get => Attr<string>(); set => Assign(value); }
        public ProtocolType Type { get => Attr<ProtocolType>(); set => Assign(value); }
        public IBnVariable EnableSwitchVariable { get => Child<IBnVariable>(); set => Assign(value); }
        public IBnVariable FilterMaskVariable { get => Child<IBnVariable>(); set => Assign(value); }
        public IBnVariable HitCounterVariable { get => Child<IBnVariable>(); set => Assign(value); }
        public IBnVariable MessageIDVariable { get => Child<IBnVariable>(); set => Assign(value); }
    }

    public class BnGWCANFilter : BnGWFilter, IBnGWCANFilter
    {
        public BnGWCANFilter(XElement element, BusConfigurationFile file) : base(element, file) { }
    }

    public class BnGWJ1939Filter : BnGWFilter, IBnGWJ1939Filter
    {
        public BnGWJ1939Filter(XElement element, BusConfigurationFile file) : base(element, file) { }

        public string PDUFormat => Attr<string>();
        public IBnVariable PriorityVariable => Child<IBnVariable>();
        public IBnVariable SourceVariable => Child<IBnVariable>();
        public IBnVariable PDU_SVariable => Child<IBnVariable>();
    }
}
