/*
 * Takes a snapshot of feature flags for a CAN message. The constructor computes each flag once
 * through an ObjectModelHelper query, and the properties return the cached values. Later changes
 * to the message are therefore not reflected.
 */
namespace torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.Configuration
{
  using Common;
  using torneTec.BusNavigator.Automation.Internal;

  public class SignalsConfiguration
  {
    /// <summary>
    /// Readonly and set only in the constructor, so one instance never changes its answers.
    /// </summary>
    private readonly bool m_IsGatewaySourcePresent;
    private readonly bool m_IsCapture;
    private readonly bool m_IsFreeRaw;
    private readonly bool m_IsSource;
    private readonly bool m_IsConstant;
    private readonly bool m_IsGatewayPresent;
    private readonly bool m_IsErrPresent;
    private readonly bool m_IsDynValPresent;
    private readonly bool m_IsVNPPresent;


    /// <summary>
    /// The message must be non-null; three queries take the message itself and six take its
    /// PhysicalSignals.
    /// </summary>
    public SignalsConfiguration(ICANMessage message)
    {
      m_IsFreeRaw = ObjectModelHelper.IsFreeRawMessage(message);
      m_IsCapture = ObjectModelHelper.IsCaptureMessage(message);
      // IsSource exposes this data-source query and IsConstant exposes the IsConstPresent query,
      // so their names differ from the helper names.
      m_IsSource = ObjectModelHelper.IsDataSourcePresent(message.PhysicalSignals);
      m_IsConstant = ObjectModelHelper.IsConstPresent(message.PhysicalSignals);
      m_IsGatewayPresent = ObjectModelHelper.IsGatewayPresent(message.PhysicalSignals);
      m_IsGatewaySourcePresent = ObjectModelHelper.IsGatewaySourcePresent(message);
      m_IsErrPresent = ObjectModelHelper.IsErrPresent(message.PhysicalSignals);
      m_IsDynValPresent = ObjectModelHelper.IsDynValPresent(message.PhysicalSignals);
      m_IsVNPPresent = ObjectModelHelper.IsVNPPresent(message);
    }

    public bool IsGatewaySourcePresent
    {
      get
      {
        return m_IsGatewaySourcePresent;
      }
    }

    public bool IsCapture
    {
      get
      {
        return m_IsCapture;
      }
    }

    public bool IsFreeRaw
    {
      get
      {
        return m_IsFreeRaw;
      }
    }

    public bool IsSource
    {
      get
      {
        return m_IsSource;
      }
    }

    public bool IsConstant
    {
      get
      {
        return m_IsConstant;
      }
    }

    public bool IsGatewayPresent
    {
      get
      {
        return m_IsGatewayPresent;
      }
    }

    public bool IsErrPresent
    {
      get
      {
        return m_IsErrPresent;
      }
    }

    public bool IsDynValPresent
    {
      get
      {
        return m_IsDynValPresent;
      }
    }

    public bool IsVNPPresent
    {
      get
      {
        return m_IsVNPPresent;
      }
    }
  }
}
