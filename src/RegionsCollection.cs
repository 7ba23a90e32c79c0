/*
 * Holds RegionItem objects for the property grid through IPropertyGridBaseList, with count,
 * indexed access and the item type, and raises ListChanged when the contents are replaced through
 * Fill.
 */
using torneTec.Visualization.PropertyGrid;
using System.ComponentModel;
using System.Collections.Generic;
using System;

//======================================================================
//       C L A S S   D E F I N I T I O N S
//======================================================================

// RegionsCollection
namespace torneTec.Visualization.Instruments.BusNavigatorInstrument
{
	[LocalizableDisplayName("DISPLAYNAME_REGIONS", @"torneTec.Visualization.Instruments.BusNavigatorInstrument.Properties.Resources","BusNavigatorInstrument"),
  TypeConverter(typeof(ExpandableObjectConverter))]
	public class RegionsCollection: IPropertyGridBaseList, INotifyListChanged
	{
		private List<RegionItem> innerList;

		public RegionsCollection()
		{
			innerList = new List<RegionItem>();
		}

		/// <summary>
		/// Replaces the whole contents with the given items and then notifies listeners; an empty
		/// list leaves the collection empty but still raises ListChanged.
		/// </summary>
		internal void Fill( IList<RegionItem> list )
		{
			this.innerList.Clear();
			this.innerList.AddRange( list );
		    InvokeListChanged( EventArgs.Empty );
		}

		#region IPropertyGridBaseList Members

		public int Count
		{
			get 
			{ 
				return this.innerList.Count;
			}
		}

		/// <summary>
		/// Unlike Fill, this empties the list without raising ListChanged.
		/// </summary>
		public void Clear()
		{
			this.innerList.Clear();
		}

		public object Item(int index)
		{
			// Throws ArgumentOutOfRangeException for an index outside 0..Count-1, as List<T> does.
			return this.innerList[index];
		}

        [Browsable(false)]
		public Type ListItemType
		{
			get 
			{ 
				return typeof(RegionItem);
			}
		}

        public event EventHandler ListChanged;
        private void InvokeListChanged(EventArgs e)
        {
            // The handler is copied to a local first, so a handler removed between the null check
            // and the call cannot lead to a null invocation.
            EventHandler eh = ListChanged;
            if (eh != null)
                eh(this, e);
        }

		#endregion
	}
}
