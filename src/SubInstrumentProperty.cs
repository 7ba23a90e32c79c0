using System;
using System.ComponentModel;
using torneTec.Visualization.Instruments.ArrayInstruments;
using torneTec.Visualization.PropertyGrid;

namespace torneTec.Visualization.Instruments.BusNavigatorInstrument
{
    /// <summary>
    /// A provider for macro expressions
    /// </summary>
    public class SubInstrumentMacroProvider : MacroEditorProvider
    {
        /// <summary>
        /// constructor
        /// </summary>
        public SubInstrumentMacroProvider()
        {
        }

        /// <summary>
        /// Empty shared list, so the name editor offers no macro completions.
        /// </summary>
        private static string[] sMacros = new string[0];

        /// <summary>
        /// List of macros for intellisense
        /// </summary>
        public override string[] IntelliSenseList
        {
            get
            {
                return sMacros;
            }
        }
    }

    /// <summary>
    /// [internal]
    /// Wrapper class to expose a dynamic name of the subinstrument
    /// as property for the property grid.
    /// </summary>
    public class PropertyGridItem : INotifyListItemChanged, INotifyPropertyChanged
    {
        private ISubInstrument m_SubInstrument = null;

        /// <summary>
        /// The provider responsible for the macro editor of the property grid.
        /// </summary>
        private SubInstrumentMacroProvider m_MacroProvider = new SubInstrumentMacroProvider();

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="subInstrument"></param>
        public PropertyGridItem(ISubInstrument subInstrument)
        {
            SetSubInstrument(subInstrument);
        }

        /// <summary>
        /// Keeps the editor value in step with a rename made elsewhere, then tells the grid the row
        /// changed.
        /// </summary>
        void SubInstrumentNameChanged(object sender, EventArgs e)
        {
            m_MacroProvider.Value = m_SubInstrument.SubInstrumentName;
            if (ListItemChanged != null)
            {
                ListItemChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The display name is what ToString shows, so the grid is told that TabName needs
        /// repainting.
        /// </summary>
        void SubInstrumentDisplayNameChanged(object sender, EventArgs e)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs("TabName"));
            }
        }

        /// <summary>
        /// Edits in the property grid are written back to the sub-view name; this in turn raises
        /// SubInstrumentNameChanged, which sets the same value into the provider again.
        /// </summary>
        void MacroEditorProvider_ValueChanged(string newValue)
        {
            if (m_SubInstrument != null)
            {
                m_SubInstrument.SubInstrumentName = newValue;
            }
        }

        /// <summary>
        /// set subinstrument
        /// </summary>
        /// <param name="subInstrument"></param>
        public void SetSubInstrument(ISubInstrument subInstrument)
        {
            // Detach from the old sub-view first so it no longer drives this item, and so the
            // provider handler is never attached twice.
            if (m_SubInstrument is ISubInstrumentEvents)
            {
                ((ISubInstrumentEvents)m_SubInstrument).SubInstrumentDisplayNameChanged -= SubInstrumentDisplayNameChanged;
                ((ISubInstrumentEvents)m_SubInstrument).SubInstrumentNameChanged -= SubInstrumentNameChanged;
                m_MacroProvider.ValueChanged -= MacroEditorProvider_ValueChanged;
            }

            m_SubInstrument = subInstrument;

            if (m_SubInstrument != null)
            {
                // Setting Value before ValueChanged is re-attached keeps this initial load from
                // being written back to the sub-view.
                m_MacroProvider.Value = m_SubInstrument.SubInstrumentName;
            }

            if (m_SubInstrument is ISubInstrumentEvents)
            {
                ((ISubInstrumentEvents)m_SubInstrument).SubInstrumentDisplayNameChanged += SubInstrumentDisplayNameChanged;
                ((ISubInstrumentEvents)m_SubInstrument).SubInstrumentNameChanged += SubInstrumentNameChanged;
                // The editor handler is attached only for sub-views that raise events, so edits to
                // other sub-views are not written back.
                m_MacroProvider.ValueChanged += MacroEditorProvider_ValueChanged;
            }
        }

        /// <summary>
        /// to string
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // With no sub-view the row shows an empty name.
            string sTabName = string.Empty;
            if (m_SubInstrument != null)
            {
                sTabName = m_SubInstrument.SubInstrumentDisplayName;
            }

            return sTabName;
        }

        /// <summary>
        /// The name of the selected subinstrument.
        /// </summary>
        [EditControlCell(typeof(MacroEditorControlCell))]
        [SortOrder(500)]
        [OwnerDrawCell(typeof(MacroEditorOwnerDrawCell))]
        [TableCellDefaultWidth(200)]
        [HelpID(503361540)]        // Property: Name
        public MacroEditorProvider TabName
        {
            get
            {
                return m_MacroProvider;
            }

            // The setter is empty because the provider itself is the editable value and is changed
            // in place, never replaced.
            set
            {
                // do nothing
            }
        }

        /// <summary>
        /// A changed event is send every time one of the property grid 
        /// cell values have changed.
        /// </summary>
        public event EventHandler ListItemChanged;

        /// <summary>
        /// The changed event is used to notify the property grid
        /// of the changes in our property grid item.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
    }
}
