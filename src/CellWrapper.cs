/*
 * Holds one object for a property grid, shown as an expandable read-only FocusedCell;
 * ChangeFocusedCell replaces it and then raises ObjectChanged, so any subscribers can refresh
 * their view.
 */
using System;
using torneTec.Visualization.PropertyGrid;
using System.ComponentModel;

namespace torneTec.Visualization.Instruments.BusNavigatorInstrument
{
  public class CellWrapper : INotifyObjectChanged
  {
    private object cell;

    [TypeConverter(typeof(ExpandableObjectConverter))]
    public object FocusedCell
    {
      get { return cell; }
    }

    public void ChangeFocusedCell(object o)
    {
      cell = o;
      this.OnObjectChanged(EventArgs.Empty);
    }
    #region INotifyObjectChanged Members

    public event ObjectChangedEventHandler ObjectChanged;

    public void OnObjectChanged(EventArgs e)
    {
      if (ObjectChanged != null)
        ObjectChanged(this, e);
    }

    #endregion
  }
  
}
