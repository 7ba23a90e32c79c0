/*
 * Exposes one selection item of the grid to automation clients as a set of range, send-value and
 * label properties plus removal. The public members forward each read and write straight to the
 * wrapped ISelectionItem and implicitly satisfy the four internal interfaces. Each explicit
 * IBnSelectionItem member first asks the item's invoker whether InvokeRequired is set. If it is,
 * the member wraps a call to itself and passes it to Call. If not, it casts this to the internal
 * interface that carries the member and so reaches the public pass-through. Removal goes through
 * the owning collection's delete accessor rather than the item itself.
 */
using torneTec.Common.Automation;
using torneTec.Common.MessageHandler;
using torneTec.ToolAutomation.ControlDeskNG;
using torneTec.ToolAutomation.ControlDeskNG.Internal;
using torneTec.Visualization.Automation.Internal;
using torneTec.Visualization.Instruments.VariableGrid.Cell;

namespace torneTec.Visualization.Instruments.BusNavigatorInstrument.Automation
{
    /// <summary>
    /// This class represents a selection item.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.ComDefaultInterface(typeof(IBnSelectionItem))]
    public class BnSelectionItem : IBnSelectionItemInternal, IBnLabelableInternal, IRangeIncludeMinMaxInternal, IRangeBaseInternal, IBnSelectionItem
    {
        /// <summary>
        /// The wrapped selection item that holds every value exposed here.
        /// </summary>
        private readonly ISelectionItem item;
        /// <summary>
        /// Delete accessor of the collection that owns item. Remove passes item to it.
        /// </summary>
        private readonly IParentCollectionDeleteAccess<ISelectionItem> access;
        /// <summary>
        /// Per-instance invoker, used only by the explicit IBnSelectionItem members to decide
        /// whether a call must be handed over.
        /// </summary>
        private STAInvoker m_STAInvoker = new STAInvoker();

        public BnSelectionItem(ISelectionItem item, IParentCollectionDeleteAccess<ISelectionItem> access)
        {
            this.item = item;
            this.access = access;
        }

        /// <summary>
        /// Removal is done by the owning collection. This wrapper keeps its reference to item
        /// afterwards.
        /// </summary>
        public void Remove()
        {
            access.Remove(item);
        }

        #region IBnSelectionItem Members

        /// <summary>
        /// These public properties are plain pass-throughs, and the explicit members reach them on
        /// their non-dispatched branch. Nothing here checks or converts a value.
        /// </summary>
        public double SendValueConverted
        {
            get => item.SendValueConverted;
            set => item.SendValueConverted = value;
        }

        /// <summary>
        /// The source and converted send values are separate properties on item, and this class
        /// does not derive one from the other.
        /// </summary>
        public double SendValueSource
        {
            get => item.SendValueSource;
            set => item.SendValueSource = value;
        }

        /// <summary>
        /// The public name IncludeMax maps to item.MaxIncluded, and IncludeMin maps to MinIncluded.
        /// </summary>
        public bool IncludeMax
        {
            get => item.MaxIncluded;
            set => item.MaxIncluded = value;
        }

        public bool IncludeMin
        {
            get => item.MinIncluded;
            set => item.MinIncluded = value;
        }

        /// <summary>
        /// The range properties gain a Range prefix here, so RangeMaxConverted maps to
        /// item.MaxConverted, RangeMinSource to item.MinSource, and so on. No check in this class
        /// keeps the minimum below the maximum.
        /// </summary>
        public double RangeMaxConverted
        {
            get => item.MaxConverted;
            set => item.MaxConverted = value;
        }

        public double RangeMaxSource
        {
            get => item.MaxSource;
            set => item.MaxSource = value;
        }

        public double RangeMinConverted
        {
            get => item.MinConverted;
            set => item.MinConverted = value;
        }

        public double RangeMinSource
        {
            get => item.MinSource;
            set => item.MinSource = value;
        }

        /// <summary>
        /// Label text of the item, passed through to item.Text unchanged.
        /// </summary>
        public string Text
        {
            get => item.Text;
            set => item.Text = value;
        }

        #endregion

        /// <summary>
        /// Each explicit member below follows one pattern: dispatch through the invoker when
        /// InvokeRequired is true, otherwise go through an internal interface cast to the public
        /// property of the same name.
        /// </summary>
        double IBnSelectionItem.SendValueSource
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    var callWrapper = new STAInvoker.STACallWrapper<double>(delegate { return ((IBnSelectionItem)this).SendValueSource; });
                    return this.m_STAInvoker.Call(callWrapper);
                }
                return ((IBnSelectionItemInternal)this).SendValueSource;
            }
            set
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    // The value is both captured by the anonymous delegate and passed to Call. The
                    // delegate body uses the captured copy, so it re-enters this setter with the
                    // same value whatever Call passes along.
                    var callWrapper = new STAInvoker.STACallWrapperVoid<double>(delegate { ((IBnSelectionItem)this).SendValueSource = value; });
                    this.m_STAInvoker.Call(callWrapper, value);
                }
                else
                {
                ((IBnSelectionItemInternal)this).SendValueSource = value;
                }
            }
        }

        double IBnSelectionItem.SendValueConverted
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    var callWrapper = new STAInvoker.STACallWrapper<double>(delegate { return ((IBnSelectionItem)this).SendValueConverted; });
                    return this.m_STAInvoker.Call(callWrapper);
                }
                return ((IBnSelectionItemInternal)this).SendValueConverted;
            }
            set
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    var callWrapper = new STAInvoker.STACallWrapperVoid<double>(delegate { ((IBnSelectionItem)this).SendValueConverted = value; });
                    this.m_STAInvoker.Call(callWrapper, value);
                }
                else
                {
                    ((IBnSelectionItemInternal)this).SendValueConverted = value;
                }
            }
        }

        bool IBnSelectionItem.IncludeMax
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    var callWrapper = new STAInvoker.STACallWrapper<bool>(delegate { return ((IBnSelectionItem)this).IncludeMax; });
                    return this.m_STAInvoker.Call(callWrapper);
                }
                // The include flags are reached through IRangeIncludeMinMaxInternal rather than
                // IBnSelectionItemInternal. In this class both casts end at the public IncludeMax
                // and IncludeMin above.
                return ((IRangeIncludeMinMaxInternal)this).IncludeMax;
            }
            set
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    var callWrapper = new STAInvoker.STACallWrapperVoid<bool>(delegate { ((IBnSelectionItem)this).IncludeMax = value; });
                    this.m_STAInvoker.Call(callWrapper, value);
                }
                else
                {
                    ((IRangeIncludeMinMaxInternal)this).IncludeMax = value;

                }
            }
        }

        bool IBnSelectionItem.IncludeMin
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    var callWrapper = new STAInvoker.STACallWrapper<bool>(delegate { return ((IBnSelectionItem)this).IncludeMin; });
                    return this.m_STAInvoker.Call(callWrapper);
                }
                return ((IRangeIncludeMinMaxInternal)this).IncludeMin;
            }
            set
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    var callWrapper = new STAInvoker.STACallWrapperVoid<bool>(delegate { ((IBnSelectionItem)this).IncludeMin = value; });
                    this.m_STAInvoker.Call(callWrapper, value);
                }
                else
                {
                ((IRangeIncludeMinMaxInternal)this).IncludeMin = value;
                }
            }
        }

        double IBnSelectionItem.RangeMinSource
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    var callWrapper = new STAInvoker.STACallWrapper<double>(delegate { return ((IBnSelectionItem)this).RangeMinSource; });
                    return this.m_STAInvoker.Call(callWrapper);
                }
                // The four range bounds go through IRangeBaseInternal, whose members this class
                // satisfies with the public Range properties above.
                return ((IRangeBaseInternal)this).RangeMinSource;
            }
            set
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    var callWrapper = new STAInvoker.STACallWrapperVoid<double>(delegate { ((IBnSelectionItem)this).RangeMinSource = value; });
                    this.m_STAInvoker.Call(callWrapper, value);
                }
                else
                {
                ((IRangeBaseInternal)this).RangeMinSource = value;

                }
            }
        }

        double IBnSelectionItem.RangeMaxSource
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    var callWrapper = new STAInvoker.STACallWrapper<double>(delegate { return ((IBnSelectionItem)this).RangeMaxSource; });
                    return this.m_STAInvoker.Call(callWrapper);
                }
                return ((IRangeBaseInternal)this).RangeMaxSource;
            }
            set
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    var callWrapper = new STAInvoker.STACallWrapperVoid<double>(delegate { ((IBnSelectionItem)this).RangeMaxSource = value; });
                    this.m_STAInvoker.Call(callWrapper, value);
                }
                else
                {
                ((IRangeBaseInternal)this).RangeMaxSource = value;

                }
            }
        }

        double IBnSelectionItem.RangeMinConverted
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    var callWrapper = new STAInvoker.STACallWrapper<double>(delegate { return ((IBnSelectionItem)this).RangeMinConverted; });
                    return this.m_STAInvoker.Call(callWrapper);
                }
                return ((IRangeBaseInternal)this).RangeMinConverted;
            }
            set
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    var callWrapper = new STAInvoker.STACallWrapperVoid<double>(delegate { ((IBnSelectionItem)this).RangeMinConverted = value; });
                    this.m_STAInvoker.Call(callWrapper, value);
                }
                else
                {
                ((IRangeBaseInternal)this).RangeMinConverted = value;

                }
            }
        }

        double IBnSelectionItem.RangeMaxConverted
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    var callWrapper = new STAInvoker.STACallWrapper<double>(delegate { return ((IBnSelectionItem)this).RangeMaxConverted; });
                    return this.m_STAInvoker.Call(callWrapper);
                }
                return ((IRangeBaseInternal)this).RangeMaxConverted;

            }
            set
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    var callWrapper = new STAInvoker.STACallWrapperVoid<double>(delegate { ((IBnSelectionItem)this).RangeMaxConverted = value; });
                    this.m_STAInvoker.Call(callWrapper, value);
                }
                else
                {
                ((IRangeBaseInternal)this).RangeMaxConverted = value;
                }
            }
        }

        string IBnSelectionItem.Text
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    var callWrapper = new STAInvoker.STACallWrapper<string>(delegate { return ((IBnSelectionItem)this).Text; });
                    return this.m_STAInvoker.Call(callWrapper);
                }
                // Text goes through IBnLabelableInternal, which the public Text property
                // satisfies.
                return ((IBnLabelableInternal)this).Text;
            }
            set
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    var callWrapper = new STAInvoker.STACallWrapperVoid<string>(delegate { ((IBnSelectionItem)this).Text = value; });
                    this.m_STAInvoker.Call(callWrapper, value);
                }
                else
                {
                ((IBnLabelableInternal)this).Text = value;
                }
            }
        }

        /// <summary>
        /// Dispatched like the properties. The non-dispatched branch ends in the public Remove,
        /// which deletes item through the owning collection.
        /// </summary>
        void IBnSelectionItem.Remove()
        {
            if (m_STAInvoker.InvokeRequired)
            {
                var callWrapper = new STAInvoker.STACallWrapperVoid(delegate { ((IBnSelectionItem)this).Remove(); });
                this.m_STAInvoker.Call(callWrapper);
            }
            else
            {
                ((IBnSelectionItemInternal)this).Remove(); 
            }
        }
    }
}
