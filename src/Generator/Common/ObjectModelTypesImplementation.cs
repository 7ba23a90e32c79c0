/*
 * Defines wrappers that forward each member to an underlying object-model instance and keep no
 * state besides the wrapped references. Message wraps IBnMessage. LINMessage adds LIN members
 * taken from a separate IBnLINMessage reference. MessageVariableInfo and LINMessageVariableInfo do
 * the same for variable info. LINMessage turns the raw LIN variable info into these wrappers,
 * building a new wrapper on each access.
 */
namespace torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.Common
{
  using torneTec.BusNavigator.Automation;
  using torneTec.BusNavigator.Automation.Internal;
  using torneTec.BusNavigator.BusConfigurationDocument.InternalInterfaces;

  public class Message : IBnMessage, IChildInternal
  {
    /// <summary>
    /// Set only in the constructor and never checked for null, so with null every member throws
    /// NullReferenceException.
    /// </summary>
    private IBnMessage message;

    public IBnPhysicalSignals PhysicalSignals
    {
      get { return message.PhysicalSignals; }
    }

    public Direction Direction
    {
      get { return message.Direction; }
      set { message.Direction = value; }
    }

    public string Name
    {
      get { return message.Name; }
    }

    public MessageType MessageType
    {
      get { return message.MessageType; }
    }

    public void GenerateTXView()
    {
      message.GenerateTXView();
    }

    public void GenerateRXView()
    {
      message.GenerateRXView();
    }

    public ProtocolType ProtocolType
    {
      get { return message.ProtocolType; }
    }

    public int ID
    {
      get { return message.ID; }
      set { message.ID = value; }
    }

    public int Length
    {
      get { return message.Length; }
      set { message.Length = value; }
    }

    public IBnStrings RECUs
    {
      get { return message.RECUs; }
    }

    public IBnStrings SendECU
    {
      get { return message.SendECU; }
    }

    public string ECU
    {
      get { return message.ECU; }
      set { message.ECU = value; }
    }

    public IBnDataSources CheckSumAlgorithm
    {
      get { return message.CheckSumAlgorithm; }
      set { message.CheckSumAlgorithm = value; }
    }

    public bool ReadOnly
    {
      get { return message.ReadOnly; }
      set { message.ReadOnly = value; }
    }

    public bool IsEnableTXReadOnlyRawBytes
    {
      get { return message.IsEnableTXReadOnlyRawBytes; }
    }

    public bool IsEnableTXReadWriteRawBytes
    {
      get { return message.IsEnableTXReadWriteRawBytes; }
    }

    public bool IsEnableRXReadOnlyRawBytes
    {
      get { return message.IsEnableRXReadOnlyRawBytes; }
    }

    public bool Configured
    {
      get { return message.Configured; }
      set { message.Configured = value; }
    }

    /// <summary>
    /// Both Parent implementations read the wrapped message's Parent; only this one can also set
    /// it.
    /// </summary>
    object IBnMessage.Parent
    {
      get { return message.Parent; }
      set { message.Parent = value; }
    }

    object IChildInternal.Parent
    {
      get { return message.Parent; }
    }

    public Message(IBnMessage message)
    {
      this.message = message;
    }
  }

  /// <summary>
  /// Keeps two references, which the first constructor lets differ: base members go to the
  /// IBnMessage, LIN members go to linMessage.
  /// </summary>
  public class LINMessage : Message, ILINMessage
  {
    private IBnLINMessage linMessage;

    public IBnDataSources DynamicAlgorithm
    {
      get { return linMessage.DynamicAlgorithm; }
      set { linMessage.DynamicAlgorithm = value; }
    }

    public uint LinFrameChecksum
    {
      get { return linMessage.LinFrameChecksum; }
      set { linMessage.LinFrameChecksum = value; }
    }

    /// <summary>
    /// The explicit interface returns the raw underlying info, while the public TXVariableInfo
    /// below returns a wrapper.
    /// </summary>
    IBnLINMessageVariableInfo IBnLINMessage.TXVariableInfo
    {
      get { return linMessage.TXVariableInfo; }
    }

    IBnLINMessageVariableInfo IBnLINMessage.RXVariableInfo
    {
      get { return linMessage.RXVariableInfo; }
    }

    public IBnLINMessage LINMessageInternal
    {
      get { return linMessage; }
    }

    public ILINMessageVariableInfo TXVariableInfo
    {
      get
      {
        // Pairs one underlying object under both interfaces. The as-cast gives null when that
        // object lacks IBnMessageVariableInfo, and the inherited members then have nothing to
        // forward to. Each read builds a new wrapper, so two reads are never reference-equal.
        return new LINMessageVariableInfo(
          linMessage.TXVariableInfo as IBnMessageVariableInfo, linMessage.TXVariableInfo);
      }
    }

    public ILINMessageVariableInfo RXVariableInfo
    {
      get
      {
        return new LINMessageVariableInfo(
          linMessage.RXVariableInfo as IBnMessageVariableInfo, linMessage.RXVariableInfo);
      }
    }


    public LINMessage(IBnLINMessage linMessage, IBnMessage message) : base(message)
    {
      this.linMessage = linMessage;
    }

    /// <summary>
    /// The source must implement both IBnMessage and IBnLINMessage; the base constructor's cast
    /// runs first, and either cast throws InvalidCastException otherwise.
    /// </summary>
    public LINMessage(object source) : base((IBnMessage) source)
    {
      linMessage = (IBnLINMessage)source;
    }

    public LINFrameType FrameType
    {
      get { return linMessage.FrameType; }
    }
  }

  /// <summary>
  /// Forwards every get and set of the message-level variables to the wrapped info.
  /// </summary>
  public class MessageVariableInfo : IBnMessageVariableInfo
  {
    private IBnMessageVariableInfo messageInfo;


    public IBnVariable En
    {
      get { return messageInfo.En; }
      set { messageInfo.En = value; }
    }

    public IBnVariable CRCSw
    {
      get { return messageInfo.CRCSw; }
      set { messageInfo.CRCSw = value; }
    }

    public IBnVariable CRCAlg
    {
      get { return messageInfo.CRCAlg; }
      set { messageInfo.CRCAlg = value; }
    }

    public IBnVariable CRCDyCnt
    {
      get { return messageInfo.CRCDyCnt; }
      set { messageInfo.CRCDyCnt = value; }
    }

    public IBnVariable CRCDyAlg
    {
      get { return messageInfo.CRCDyAlg; }
      set { messageInfo.CRCDyAlg = value; }
    }

    public IBnVariable Tout
    {
      get { return messageInfo.Tout; }
      set { messageInfo.Tout = value; }
    }

    public IBnVariable MsgLen
    {
      get { return messageInfo.MsgLen; }
      set { messageInfo.MsgLen = value; }
    }

    public IBnVariable MsgLenDynVal
    {
      get { return messageInfo.MsgLenDynVal; }
      set { messageInfo.MsgLenDynVal = value; }
    }

    public IBnVariable MsgLenDynCd
    {
      get { return messageInfo.MsgLenDynCd; }
      set { messageInfo.MsgLenDynCd = value; }
    }

    public IBnVariable Switch
    {
      get { return messageInfo.Switch; }
      set { messageInfo.Switch = value; }
    }

    public IBnVariablePaths RawBytes
    {
      get { return messageInfo.RawBytes; }
      set { messageInfo.RawBytes = value; }
    }

    public IBnVariable Time
    {
      get { return messageInfo.Time; }
      set { messageInfo.Time = value; }
    }

    public IBnVariable DeltaTime
    {
      get { return messageInfo.DeltaTime; }
      set { messageInfo.DeltaTime = value; }
    }

    public IBnVariable CRC
    {
      get { return messageInfo.CRC; }
      set { messageInfo.CRC = value; }
    }

    public MessageVariableInfo(IBnMessageVariableInfo messageInfo)
    {
      this.messageInfo = messageInfo;
    }
  }

  /// <summary>
  /// Adds DLCSetpoint, read from a second reference that may be the same object as the base one.
  /// </summary>
  public class LINMessageVariableInfo : MessageVariableInfo, ILINMessageVariableInfo
  {
    private IBnLINMessageVariableInfo variableInfo;

    public IBnVariable DLCSetpoint
    {
      get { return variableInfo.DLCSetpoint; }
      set { variableInfo.DLCSetpoint = value; }
    }


    public LINMessageVariableInfo(IBnMessageVariableInfo messageInfo,
      IBnLINMessageVariableInfo variableInfo)
      : base(messageInfo)
    {
      this.variableInfo = variableInfo;
    }
  }
}
