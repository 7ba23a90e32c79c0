/*
 * A COM-visible alphanumeric display cell of the bus navigator grid that wraps a grid ICell and
 * its parent-collection access, which it passes to BnVariableAccessCell. Each member of
 * IBnAlphaNumericDisplayCell first asks one shared STAInvoker whether a thread switch is needed.
 * If it is, the member calls itself again through the invoker. On the target thread that call
 * takes the other branch and forwards to an internal interface (ISupports…Internal,
 * IBnCellInternal or IBnAlphaNumericDisplayCellInternal). The public Units property, hidden from
 * COM, builds a fresh BnUnitAccess on each read and only works while the cell is valid.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;

using torneTec.Common.Automation;
using torneTec.Visualization.Automation.Internal;

using torneTec.ToolAutomation.ControlDeskNG;
using torneTec.ToolAutomation.ControlDeskNG.Internal;

using IAlphaNumericDisplayCell = torneTec.Visualization.Instruments.VariableGrid.API.IAlphaNumericDisplayCell;
using ICell = torneTec.Visualization.Instruments.VariableGrid.API.ICell;

namespace torneTec.Visualization.Instruments.BusNavigatorInstrument.Automation
{
  [ClassInterface(ClassInterfaceType.None), ComVisible(true), ComDefaultInterface(typeof(IBnAlphaNumericDisplayCell))]
  public class BnAlphaNumericDisplayCell : BnVariableAccessCell, IBnAlphaNumericDisplayCellInternal, IBnAlphaNumericDisplayCell
  {
    /// <summary>
    /// The cell given here must implement IAlphaNumericDisplayCell. Otherwise the cast in the Cell
    /// property throws InvalidCastException the first time Cell is read, not at construction.
    /// </summary>
    public BnAlphaNumericDisplayCell(ICell cell, IParentCollectionIndexOfAccess<ICell> access)
      : base(cell, access)
    { }

    /// <summary>
    /// Hides the base Cell with a typed view, so members below can reach UnitAccessor and IsValid
    /// without casting each time.
    /// </summary>
    private IAlphaNumericDisplayCell Cell
    {
      get
      {
        return (IAlphaNumericDisplayCell)base.Cell;
      }
    }

    #region IBnAlphaNumericDisplayCell Members

    /// <summary>
    /// Returns a new BnUnitAccess on every read rather than a cached one, so two reads give
    /// different objects over the same UnitAccessor. Throws InvalidOperationException when the cell
    /// is no longer valid.
    /// </summary>
    [ComVisible(false)]
    public IBnUnitAccessInternal Units
    {
      get
      {
        if (Cell.IsValid)
        {
          return new BnUnitAccess(Cell.UnitAccessor);
        }
        else
        {
          throw new InvalidOperationException();
        }
      }
    }

    /// <summary>
    /// One invoker per cell instance, shared by every COM-visible member below to decide whether a
    /// call must be marshalled.
    /// </summary>
    STAInvoker m_STAInvoker = new STAInvoker();

    [ComVisible(true)]
    IBnUnitAccess IBnAlphaNumericDisplayCell.Units
    {
      get
      {
        if (m_STAInvoker.InvokeRequired)
        {
          // The lambda calls this same explicit member again. When it runs through the invoker,
          // InvokeRequired is false there, so the else branch does the real work and the call does
          // not recurse further.
          STAInvoker.STACallWrapper<IBnUnitAccess> MethodCall = new STAInvoker.STACallWrapper<IBnUnitAccess>(() => ((IBnAlphaNumericDisplayCell)this).Units);
          return m_STAInvoker.Call<IBnUnitAccess>(MethodCall);
        }
        else
        {
          // Reads the internal Units property. The cast succeeds only if the BnUnitAccess it
          // returns also implements IBnUnitAccess.
          return (IBnUnitAccess)((IBnAlphaNumericDisplayCellInternal)this).Units;
        }
      }
    }

    [ComVisible(true)]
    object IBnAlphaNumericDisplayCell.MainVariable
    {
      get
      {
        if (m_STAInvoker.InvokeRequired)
        {
          STAInvoker.STACallWrapper<object> MethodCall = new STAInvoker.STACallWrapper<object>(() => ((IBnAlphaNumericDisplayCell)this).MainVariable);
          return m_STAInvoker.Call<object>(MethodCall);
        }
        else
        {
          return ((ISupportsMainVariableInternal)this).MainVariable;
        }
      }
      set
      {
        if (m_STAInvoker.InvokeRequired)
        {
          // The new value is passed to Call as an argument and reaches the lambda as newValue, so
          // the setter does not capture the value in the lambda.
          STAInvoker.STACallWrapperVoid<object> MethodCall = new STAInvoker.STACallWrapperVoid<object>(newValue => ((IBnAlphaNumericDisplayCell)this).MainVariable = newValue);
          m_STAInvoker.Call<object>(MethodCall, value);
        }
        else
        {
          ((ISupportsMainVariableInternal)this).MainVariable = value;
        }
      }
    }

    [ComVisible(true)]
    Visualization.Automation.IViCustomValueConversion IBnAlphaNumericDisplayCell.CustomValueConversion
    {
      get
      {
        if (m_STAInvoker.InvokeRequired)
        {
          STAInvoker.STACallWrapper<Visualization.Automation.IViCustomValueConversion> MethodCall = new STAInvoker.STACallWrapper<Visualization.Automation.IViCustomValueConversion>(() => ((IBnAlphaNumericDisplayCell)this).CustomValueConversion);
          return m_STAInvoker.Call<Visualization.Automation.IViCustomValueConversion>(MethodCall);
        }
        else
        {
          // The internal conversion object is cast to the public interface, so it must implement
          // IViCustomValueConversion or the cast throws.
          return (Visualization.Automation.IViCustomValueConversion)((ISupportsMainVariableInternal)this).CustomValueConversion;
        }
      }
    }

    [ComVisible(true)]
    Visualization.Automation.IViDisplaySettingsAndFormats IBnAlphaNumericDisplayCell.DisplaySettings
    {
      get
      {
        if (m_STAInvoker.InvokeRequired)
        {
          STAInvoker.STACallWrapper<Visualization.Automation.IViDisplaySettingsAndFormats> MethodCall = new STAInvoker.STACallWrapper<Visualization.Automation.IViDisplaySettingsAndFormats>(() => ((IBnAlphaNumericDisplayCell)this).DisplaySettings);
          return m_STAInvoker.Call<Visualization.Automation.IViDisplaySettingsAndFormats>(MethodCall);
        }
        else
        {
          return ((ISupportsDisplaySettingsAndFormatsInternal)this).DisplaySettings;
        }
      }
    }

    [ComVisible(true)]
    Visualization.Automation.IViValueAdjustmentAndIncrements IBnAlphaNumericDisplayCell.ValueAdjustment
    {
      get
      {
        if (m_STAInvoker.InvokeRequired)
        {
          STAInvoker.STACallWrapper<Visualization.Automation.IViValueAdjustmentAndIncrements> MethodCall = new STAInvoker.STACallWrapper<Visualization.Automation.IViValueAdjustmentAndIncrements>(() => ((IBnAlphaNumericDisplayCell)this).ValueAdjustment);
          return m_STAInvoker.Call<Visualization.Automation.IViValueAdjustmentAndIncrements>(MethodCall);
        }
        else
        {
          return ((ISupportsValueAdjustmentAndIncrementsInternal)this).ValueAdjustment;
        }
      }
    }

    [ComVisible(true)]
    object IBnAlphaNumericDisplayCell.Value
    {
      get
      {
        if (m_STAInvoker.InvokeRequired)
        {
          STAInvoker.STACallWrapper<object> MethodCall = new STAInvoker.STACallWrapper<object>(() => ((IBnAlphaNumericDisplayCell)this).Value);
          return m_STAInvoker.Call<object>(MethodCall);
        }
        else
        {
          // Forwards to the object-typed value access, which is shared with MainVariable's
          // internal base interfaces.
          return ((ISupportsValueAsObjectInternal)this).Value;
        }
      }
      set
      {
        if (m_STAInvoker.InvokeRequired)
        {
          STAInvoker.STACallWrapperVoid<object> MethodCall = new STAInvoker.STACallWrapperVoid<object>(newValue => ((IBnAlphaNumericDisplayCell)this).Value = newValue);
          m_STAInvoker.Call<object>(MethodCall, value);
        }
        else
        {
          ((ISupportsValueAsObjectInternal)this).Value = value;
        }
      }
    }

    [ComVisible(true)]
    torneTec.Common.Automation.Enums.WriteMode IBnAlphaNumericDisplayCell.WriteMode
    {
      get
      {
        if (m_STAInvoker.InvokeRequired)
        {
          STAInvoker.STACallWrapper<torneTec.Common.Automation.Enums.WriteMode> MethodCall = new STAInvoker.STACallWrapper<torneTec.Common.Automation.Enums.WriteMode>(() => ((IBnAlphaNumericDisplayCell)this).WriteMode);
          return m_STAInvoker.Call<torneTec.Common.Automation.Enums.WriteMode>(MethodCall);
        }
        else
        {
          // Reads the internal write mode. The setter below stores through the same interface, so
          // reads and writes see one setting.
          return ((ISupportsWriteModeInternal)this).WriteMode;
        }
      }
      set
      {
        if (m_STAInvoker.InvokeRequired)
        {
          STAInvoker.STACallWrapperVoid<torneTec.Common.Automation.Enums.WriteMode> MethodCall = new STAInvoker.STACallWrapperVoid<torneTec.Common.Automation.Enums.WriteMode>(newValue => ((IBnAlphaNumericDisplayCell)this).WriteMode = newValue);
          m_STAInvoker.Call<torneTec.Common.Automation.Enums.WriteMode>(MethodCall, value);
        }
        else
        {
          ((ISupportsWriteModeInternal)this).WriteMode = value;
        }
      }
    }

    [ComVisible(true)]
    BusCellType IBnAlphaNumericDisplayCell.Type
    {
      get
      {
        if (m_STAInvoker.InvokeRequired)
        {
          STAInvoker.STACallWrapper<BusCellType> MethodCall = new STAInvoker.STACallWrapper<BusCellType>(() => ((IBnAlphaNumericDisplayCell)this).Type);
          return m_STAInvoker.Call<BusCellType>(MethodCall);
        }
        else
        {
          // Returns the BusCellType from the internal cell interface. It is not converted here
          // from the grid CellType.
          return ((IBnCellInternal)this).Type;
        }
      }
    }

    [ComVisible(true)]
    int IBnAlphaNumericDisplayCell.Index
    {
      get
      {
        if (m_STAInvoker.InvokeRequired)
        {
          STAInvoker.STACallWrapper<int> MethodCall = new STAInvoker.STACallWrapper<int>(() => ((IBnAlphaNumericDisplayCell)this).Index);
          return m_STAInvoker.Call<int>(MethodCall);
        }
        else
        {
          // Index comes from IBnCellInternal. Like the other members, it is read on the invoker's
          // thread when a switch is required.
          return ((IBnCellInternal)this).Index;
        }
      }
    }
    #endregion
  }
}
