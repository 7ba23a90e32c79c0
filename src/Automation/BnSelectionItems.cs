using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using torneTec.ToolAutomation.ControlDeskNG;
using torneTec.ToolAutomation.ControlDeskNG.Internal;
using torneTec.Common.Automation;
using torneTec.Visualization.Instruments.VariableGrid.Cell;

namespace torneTec.Visualization.Instruments.BusNavigatorInstrument.Automation
{
	/// <summary>
	/// COM clients see only IBnSelectionItems; each of its members reruns itself on the UI thread
	/// when called from another thread, then forwards to the internal implementation.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	[ComDefaultInterface(typeof(IBnSelectionItems))]
    [ComVisible(true)]
    public class BnSelectionItems : IBnSelectionItems, IBnSelectionItemsInternal, IParentCollectionDeleteAccess<ISelectionItem>
    {
        /// <summary>
        /// Each wrapper handed out is built fresh around an entry of this list, so wrappers hold no
        /// state of their own.
        /// </summary>
        private readonly ISelectionList items;

        int IBnSelectionItems.Count
        {
            get
            {
                // The lambda calls the same COM member again, which on the UI thread no longer
                // needs to invoke and falls through to the internal path.
                if (m_STAInvoker.InvokeRequired)
                    return m_STAInvoker.Call<int>(() => ((IBnSelectionItems)this).Count);
                return ((IBnSelectionItemsInternal)this).Count;
            }
        }

        IEnumerator IBnSelectionItems.GetEnumerator()
        {
            if (m_STAInvoker.InvokeRequired)
                return m_STAInvoker.Call<IEnumerator>(() => ((IBnSelectionItems)this).GetEnumerator());
            return ((IBnSelectionItemsInternal)this).GetEnumerator();
        }

        IBnSelectionItem IBnSelectionItems.Item(int Index)
        {
            if (m_STAInvoker.InvokeRequired)
                return m_STAInvoker.Call<IBnSelectionItem, int>(index => ((IBnSelectionItems)this).Item(index), Index);
            return (IBnSelectionItem)((IBnSelectionItemsInternal)this).Item(Index);
        }

        IBnSelectionItem IBnSelectionItems.Add()
        {
            if (m_STAInvoker.InvokeRequired)
                return m_STAInvoker.Call<IBnSelectionItem>(() => ((IBnSelectionItems)this).Add());
            return (IBnSelectionItem)((IBnSelectionItemsInternal)this).Add();
        }

        public BnSelectionItems(ISelectionList items)
        {
            this.items = items;
        }
        private STAInvoker m_STAInvoker = new STAInvoker();


        // Add a member to the list; and return the added member
        /// <summary>
        /// Adds a entry to the selectable entries list.
        /// </summary>
        /// <value>The added list entry.</value>
        /// 
        /// <remarks>
        /// <para><b>Example:</b>
        /// <code source="..\..\Documentation\ExampleScripts\Instruments\BusNavigator\BusNavigatorCell.vbs" region="ImplementSelection" lang="vbnet" />
        /// <code source="..\..\Documentation\ExampleScripts\Instruments\BusNavigator\BusNavigatorCell.py" region="ImplementSelection" lang="python" />
        /// <code source="..\..\Documentation\ExampleScripts\Instruments\BusNavigator\BusNavigatorCell.cs" region="ImplementSelection" lang="csharp" />
        /// <code source="..\..\Documentation\ExampleScripts\Instruments\BusNavigator\BusNavigatorCell.m" region="ImplementSelection" lang="matlab" />
        /// <code source="..\..\Documentation\ExampleScripts\Instruments\BusNavigator\BusNavigatorCell.m" region="ImplementSelection" lang="matlab" />
        /// </para>
        /// </remarks>
        /// 
        public IBnSelectionItemInternal Add()
        {
            // The new entry is assumed to land at the end of the list, so it is read back at Count
            // - 1; with an empty list before the call that is index 0.
            items.Add();
            // Retourned type should be add's result
            return new BnSelectionItem(items.Item(Count - 1), this);
        }

        // Get the number of items in the list
        /// <summary>
        /// Returns the count of entries in the selectable entries list.
        /// </summary>
        /// <value>The entry counts list</value>
        public int Count
        {
            get
            {
                return items.Count;
            }
        }

        private IEnumerable<ISelectionItem> Items
        {
            get
            {
                // Count is read on every step, so entries added or removed during enumeration
                // change how far it runs.
                for (int index = 0; index < Count; ++index)
                    yield return items.Item(index);
            }
        }
        public IEnumerator GetEnumerator()
        {
            // Wrappers are created lazily as the caller moves through the enumerator.
            return Items.Select((x) => new BnSelectionItem(x,this)).Wrapp();
        }
        // Gets an entry of the selectable entries list.
        /// <summary>
        /// Gets an entry of the selectable entries list.
        /// An exception is raised if the index is out of range.
        /// </summary>
        /// <param name="Index">Index of the <see cref="IBnSelectionItem"></see>.</param>
        /// <value>A <see cref="IBnSelectionItem"></see>.</value>
        /// 
        /// <remarks>
        /// <para><b>Example:</b>
        /// <code source="..\..\Documentation\ExampleScripts\Instruments\BusNavigator\BusNavigatorCell.vbs" region="ImplementSelection" lang="vbnet" />
        /// <code source="..\..\Documentation\ExampleScripts\Instruments\BusNavigator\BusNavigatorCell.py" region="ImplementSelection" lang="python" />
        /// <code source="..\..\Documentation\ExampleScripts\Instruments\BusNavigator\BusNavigatorCell.cs" region="ImplementSelection" lang="csharp" />
        /// <code source="..\..\Documentation\ExampleScripts\Instruments\BusNavigator\BusNavigatorCell.m" region="ImplementSelection" lang="matlab" />
        /// <code source="..\..\Documentation\ExampleScripts\Instruments\BusNavigator\BusNavigatorCell.m" region="ImplementSelection" lang="matlab" />
        /// </para>
        /// </remarks>
        /// 
        public IBnSelectionItemInternal Item(int Index)
        {
            return new BnSelectionItem(items.Item(Index), this);
        }

        private void Remove(int index)
        {
            items.Remove(index);
        }

        /// <summary>
        /// Matches by Equals on the underlying entry, so the first equal entry wins if duplicates
        /// exist.
        /// </summary>
        private int IndexOf(ISelectionItem item)
        {
            for(int index=0;index<items.Count;++index)
                if (items.Item(index).Equals(item))
                    return index;
            // Should not occur
            return -1;
        }
        public void Remove(ISelectionItem t)
        {
            Remove(this.IndexOf(t));
        }
    }
}
