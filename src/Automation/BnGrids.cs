using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;
using System.Runtime.InteropServices;
using torneTec.ToolAutomation.ControlDeskNG;
using torneTec.ToolAutomation.ControlDeskNG.Internal;
using D = torneTec.Visualization.Instruments;
using torneTec.Common.Automation;
using torneTec.Visualization.Instruments.VariableGrid.API;
using System;

namespace torneTec.Visualization.Instruments.BusNavigatorInstrument.Automation
{
	/// <summary>
	/// Grids are stored as a right-leaning chain of split containers: each container holds a grid
	/// in First and the rest of the chain in Second.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	[ComDefaultInterface(typeof(IBnGrids))]
    [ComVisible(true)]
    public class BnGrids : IBnGrids, IBnGridsInternal, IParentCollectionDeleteAccess<IGrid>, IParentCollectionIndexOfAccess<IGrid>
    {
        /// <summary>
        /// The root is fetched through a delegate on every access, so these calls always work on
        /// the instrument's current layout.
        /// </summary>
        private readonly Func<ISplitElement> rootAccess;

        int IBnGrids.Count
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                    return m_STAInvoker.Call<int>(() => ((IBnGrids)this).Count);
                return ((IBnGridsInternal)this).Count;
            }
        }

        IBnGrid IBnGrids.Add()
        {
            if (m_STAInvoker.InvokeRequired)
                return m_STAInvoker.Call<IBnGrid>(() => ((IBnGrids)this).Add());
            return (IBnGrid)((IBnGridsInternal)this).Add();
        }

        IBnGrid IBnGrids.AddAt(int Index)
        {
            if (m_STAInvoker.InvokeRequired)
                return m_STAInvoker.Call<IBnGrid, int>(index => ((IBnGrids)this).AddAt(index), Index);
            return (IBnGrid)((IBnGridsInternal)this).AddAt(Index);
        }

        IBnGrid IBnGrids.Item(int Index)
        {
            if (m_STAInvoker.InvokeRequired)
                return m_STAInvoker.Call<IBnGrid, int>(index => ((IBnGrids)this).Item(index), Index);
            return (IBnGrid)((IBnGridsInternal)this).Item(Index);
        }

        IEnumerator IBnGrids.GetEnumerator()
        {
            if (m_STAInvoker.InvokeRequired)
                return m_STAInvoker.Call<IEnumerator>(() => ((IBnGrids)this).GetEnumerator());
            return ((IBnGridsInternal)this).GetEnumerator();
        }

        public BnGrids(Func<ISplitElement> rootAccess)
        {
            this.rootAccess = rootAccess;
        }

        private ISplitElement Root
        {
            get
            {
                return rootAccess();
            }
        }
        private STAInvoker m_STAInvoker = new STAInvoker();

        // Add a second grid to the parent container
        /// <summary>
        /// Adds a grid to the current instance.
        /// </summary>
        /// <value>-</value>
        /// 
        /// <remarks>
        /// Adds a grid to the current instance.
        /// In the ControlDesk Bus Navigator layout configuration file a new <c>Grid</c> XML element is inserted.
        /// Therefore the <c>Container</c> XML element is modified.
        /// After calling this function to add a new grid the property <c>ConfigurationFilePath</c>
        /// is changed to an empty string.
        /// The grid will be added at the end of the grid table. 
        /// <para><b>Example:</b>.
        /// </para>
        /// </remarks>
        /// 
        public IBnGridInternal Add()
        {
            ISplitContainer container;
            // An empty root becomes the first container; otherwise the empty Second slot of the
            // last container is turned into a container, extending the chain by one.
            if (Root.Type == ElementType.Empty)
            {
                container = (ISplitContainer)Root.ChangeType(ElementType.Container);
            }
            else
            {
                // With no containers here Last() throws, so this branch needs a root that is a
                // container.
                container = (ISplitContainer)Containers.Last().Second.ChangeType(ElementType.Container);
            }
            // The new container's First slot becomes the grid that is returned.
            return new BnGrid((IGrid)container.First.ChangeType(ElementType.Grid),this, this);
        }
        private IEnumerable<ISplitContainer> Containers
        {
            get
            {
                ISplitContainer element = Root as ISplitContainer;
                // The walk stops at the first Second that is not a container, which is the empty
                // or non-container tail of the chain.
                while (element != null)
                {
                    yield return element;
                    element = element.Second as ISplitContainer;
                }
            }
        }
        // Number of grids in this instance
        /// <summary>
        /// Returns the count of grids.
        /// </summary>
        /// <value>Count of grids available in the configuration file.</value>
        public int Count
        {
            get
            {
                // Walks the whole chain each time; the count is the number of containers, one grid
                // each.
                return Containers.Count();
            }
        }

        // Enumerate the grids of this instance
        /// <summary>
        /// Gets the Bus Navigator Instrument grids.
        /// </summary>
        /// <value>Enumeration of Bus Navigator Instrument grids.</value>
        public IEnumerator GetEnumerator()
        {
            return Containers.Select(x => new BnGrid((IGrid)x.First,this,this)).Wrapp();
        }

        // Index based access
        /// <summary>
        /// Returns the Bus Navigator Instrument grid by index.
        /// </summary>
        /// <param name="Index">Index of the Bus Navigator Instrument grid to access.</param>
        /// <value>The grid corresponding to the given index.</value>
        public IBnGridInternal Item(int Index)
        {
            return new BnGrid((IGrid)Containers.ElementAt(Index).First,this, this);
        }

        // Add another grid in the middle
        /// <summary>
        /// Adds a grid in the bus navigator instrument grids.
        /// </summary>
        /// <param name="Index">Index of the grid to add.</param>
        /// <value>The added grid.</value>
        /// 
        /// <remarks>
        /// Adds a <see cref="IBnGrid"></see> at the position given by the index.
        /// An exception is raised if the index is out of bounds.
        /// </remarks>
        /// 
        public IBnGridInternal AddAt(int Index)
        {
            // Only existing positions are accepted; appending at Count must go through Add.
            if (Index < Count)
            {
                var splitContainer = Containers.ElementAt(Index);
                Control c;
                // The container at Index is replaced by a new container, and c receives a control
                // from the replaced element, used again below.
                var container = (ISplitContainer)splitContainer.ChangeType(ElementType.Container, out c);
                container.First.ChangeType(ElementType.Grid);
                // The old container, with its grid and the rest of the chain, moves into the new
                // Second slot, so the new grid takes position Index and later grids shift up by
                // one.
                container.Second.ChangeTo(splitContainer, c);
                return Item(Index);
            }
            else
                throw new System.ArgumentOutOfRangeException();
        }
        public int IndexOf(IGrid g)
        {
            int index = 0;
            foreach (var container in Containers)
            {
                // Compares by reference against each container's First slot.
                if (container.First == g)
                    return index;
                index++;
            }
            return -1;
        }

        internal void Remove(int index)
        {
            // An empty chain has nothing to remove; this also catches -1 from IndexOf when nothing
            // matched.
            if (Containers.Count() == 0)
                throw new System.ArgumentOutOfRangeException();
            else if (Containers.Count() == 1)
            {
                if (index != 0)
                    throw new System.ArgumentOutOfRangeException();
                else
                {
                    // Removing the only grid turns the root back to Empty, which Add relies on to
                    // start a new chain.
                    Root.ChangeType(ElementType.Empty);
                }
            }
            else
            {
                // Removing the last grid empties its parent's Second slot, cutting the chain one
                // container shorter.
                if (index == Count - 1)
                {
                    Containers.Last().ParentContainer.Second.ChangeType(ElementType.Empty);
                }
                else
                {
                    // A middle container is replaced by its own Second, so the chain closes up and
                    // later grids shift down by one.
                    Containers.ElementAt(index).ChangeTo(Containers.ElementAt(index).Second);
                }
            }
            }

        public void Remove(IGrid t)
        {
            Remove(this.IndexOf(t));
        }

    }
}
