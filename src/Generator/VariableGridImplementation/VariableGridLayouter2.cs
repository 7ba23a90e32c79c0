using System;
using System.Collections.Generic;

using torneTec.Visualization.Instruments.VariableGrid.API;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.InternalInterface;

namespace torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.VariableGridImplementation
{
	/// <summary>
	/// Tracks a write position and a stack of nested split elements. The top of the stack is always
	/// the group currently being filled.
	/// </summary>
	public class VariableGridLayouter2 : ILayouter2
	{
        /// <summary>
        /// Y is -2 for the caption position and -1 for the column header row; X is -1 for the row
        /// header column.
        /// </summary>
        private Point m_Position = new Point(0,0);// Current position 
        private readonly Stack<ISplitElement> m_GroupStack;

        #region Implementation of ICellAccessor

        /// <summary>
        /// Gets the current cell.
        /// </summary>
        /// <returns>The current cell</returns>
        public torneTec.Visualization.Instruments.VariableGrid.API.ICell GetCurrentCell()
        {
            // A group that has not received any cells yet is still a caption element. The first
            // cell access turns it into a grid and replaces the stack entry with that grid.
            ISplitElement   se = m_GroupStack.Peek();

            if (se.Type == ElementType.SplitCaptionElement)
            {
                // Grid is empty convert all SplitCaptionElement to Grid
                // Remove SplitCaptionElement
                m_GroupStack.Pop();
                IGrid g = (IGrid)se.ChangeType(ElementType.Grid);
                // Layout is suspended while cells are added; it is resumed in ReFitGroup, which
                // must be called for every converted grid.
                g.SuspendLayout();
                m_GroupStack.Push(g);
            }

            if (m_GroupStack.Peek() is IGrid )
            {
                IGrid   g = ((IGrid)m_GroupStack.Peek());
                
                // The grid is enlarged first, so that the position being accessed always exists.
                FitGridSize(g);
                return GetCurrentCell(g);
            }
            else
            {
                // This is reached when the top element is a container rather than a grid.
                throw new Exception("the current group has no cell access");
            }
        }

        public bool IsCaptionPosition
        {
	        get
            {
                return m_Position.Y == -2;
            }
        }
        #endregion

        #region Implementation of ICaptionAccessor

        /// <summary>
        /// Gets the generator as caption access.
        /// </summary>
        /// <value>The current caption access.</value>
        public IMultiStateLEDCaption GetCurrentCaption()
        {
            // The caption belongs to the parent container of the current group; the root has no
            // parent, so this returns null.
            ISplitCaptionElement   e = m_GroupStack.Peek().ParentContainer;

            if(e != null)
                return GetCaptionCell(e);

            return null;
        }

        #endregion

        #region Private Methods

        private IMultiStateLEDCaption GetCaptionCell(ISplitCaptionElement e)
        {
            return e.Caption;
        }


        /// <summary>
        /// Gets the current cell from a IGrid using the current position.
        /// </summary>
        /// <param name="g">The accessed IGrid.</param>
        /// <returns>The current cell</returns>
        private torneTec.Visualization.Instruments.VariableGrid.API.ICell GetCurrentCell(torneTec.Visualization.Instruments.VariableGrid.API.IGrid g)
        {
            // The header checks come before the cell check. The row header is tried first, so
            // position (-1, -1) returns the header of row -1.
            if( m_Position.X == -1)
            { 
                g.RowHeadersVisible = true;
                return g.Rows.Get(m_Position.Y).Header;
            }
            else if( m_Position.Y == -1)
            {
                g.ColumnHeadersVisible = true;
                return g.Columns.Get(m_Position.X).ColumnHeaderCell;
            }
            else if( m_Position.Y >= 0 && m_Position.X >= 0)
            {
                return g.Rows.Get(m_Position.Y).Cells.Get(m_Position.X);
            }
            else
            {
                // Any other negative position, such as the caption row -2, has no cell here and
                // returns null.
                return null;
            }
        }

        /// <summary>
        /// Columns and rows are added until the index is valid. For example, X=3 with 2 columns
        /// adds 2 columns; if the grid is already large enough, the loop count is zero or negative
        /// and nothing is added.
        /// </summary>
        private void FitGridSize(IGrid g)
        {
            // Fit Columns
            int   diff = (m_Position.X - g.Columns.Count + 1); 
            for(int i = 0; i < diff ;i++)
            {
                IColumn   col =  g.Columns.Add();
                col.ChangeDefaultCellType(CellType.Text);
            }

            // Fit Rows 
            int   rowdiff = (m_Position.Y - g.Rows.Count + 1);
            for(int i = 0; i < rowdiff ;i++)
                g.Rows.Add();
        }
        #endregion

        /// <summary>
        /// The root is the bottom of the stack; it is never popped by the methods shown here.
        /// </summary>
        public VariableGridLayouter2(ISplitElement root)
        {
            m_GroupStack = new Stack<ISplitElement>();
        
            // add root to stack
            m_GroupStack.Push(root);
        }
        #region ILayouter2 implementation

        /// <summary>
        /// Initializes the position for element rendering.
        /// </summary>
        public void InitPosition()
        {
            m_Position.Y = 0;
            m_Position.X = 0;
        }


        /// <summary>
        /// Sets the caption position.
        /// </summary>
        public void SetCaptionPosition()
        {
			m_Position.Y = -2;
        }

        /// <summary>
        /// Sets the position for element rendering.
        /// </summary>
        /// <param name="row">The row index.</param>
        /// <param name="column">The row column.</param>
        public void SetPosition(int row, int column)
        {
            m_Position.Y = row;
            m_Position.X = column;
        }

        /// <summary>
        /// Leaves a sub group and goes to the parent group and pops the leaved subgroup.
        /// </summary>
        public void LeaveSubGroup()
        {
            m_GroupStack.Pop();
            ISplitContainer     se = (ISplitContainer)m_GroupStack.Peek();
            m_GroupStack.Push(se.Second);

            // initialize Positon
            InitPosition();
        }

        /// <summary>
        /// ReFit the IIGrid from a ISplitElement.
        /// </summary>
        /// <param name="se">A ISplitElement object instance.</param>
        private void ReFitGroup(ISplitElement se)
        {
            if (se.Type == ElementType.Grid)
            {
                IGrid g = se as IGrid;
                // Resuming layout here pairs with the SuspendLayout call done at grid conversion.
                g.ResumeLayout();
                g.Columns.Fit();
            }

            ISplitContainer cont = se.ParentContainer;

            // Adjust splitLocation
            if (cont != null) 
                cont.ReFit();
        }


        /// <summary>
        /// ReFit the top group from the stack.
        /// </summary>
        public void ReFitGroup()
        {
            ReFitGroup(m_GroupStack.Peek());
        }

        /// <summary>
        /// Finishes the layouting.
        /// </summary>
        public void Finish()
        {
        }

        /// <summary>
        /// Incriments the horizontal position.
        /// </summary>
        public void IncrementHorizontalPosition()
        {
            m_Position.X += 1;
        }

        /// <summary>
        /// Incriments the vertical position.
        /// </summary>
        public void IncrementVerticalPosition()
        {
            m_Position.Y += 1;
        }

        /// <summary>
        /// Initializes the vertical position.
        /// </summary>
        public void InitVerticalPosition()
        {
            m_Position.Y = 0;
        }

        /// <summary>
        /// Initializes the horizontal position.
        /// </summary>
        public void InitHorizontalPosition()
        {
            m_Position.X = 0;
        }

        public Point Position
        {
            get
            {
                return m_Position;
            }
            set
            {
                m_Position = value;
            }
        }

        public ISplitElement PeekElement
        {
            get { return m_GroupStack.Peek(); }
        }

        #region Create Groups

        /// <summary>
        /// Creates and enter a single group.
        /// </summary>
        public void CreateAndEnterSingleGroup()
        {
            // The top element is converted in place into a container with its collapse button
            // disabled. The converted element takes its place on the stack, and its First pane is
            // pushed on top so that writing continues inside it.
            ISplitContainer     cont = (ISplitContainer)PeekElement.ChangeType(ElementType.SingleContainer);
            
            cont.CollapseButtonEnabled = false;
            m_GroupStack.Pop();
            m_GroupStack.Push(cont);
            m_GroupStack.Push(cont.First); 
            InitPosition();
        }

        /// <summary>
        /// Creates and enter group.
        /// </summary>
        public void CreateAndEnterGroup()
        {
            // This works like the single group, but the collapse button is left unchanged, and
            // writing starts at position (0, 0) in the First pane.
            ISplitContainer     cont = (ISplitContainer)PeekElement.ChangeType(ElementType.Container);
            m_GroupStack.Pop();
            m_GroupStack.Push(cont);
            m_GroupStack.Push(cont.First); 
            InitPosition();
        }

        /// <summary>
        /// Sets the peek of the group stack
        /// </summary>
        /// <param name="e">The to be set element.</param>
        public void SetPeek(ISplitElement e)
        {
            // Replaces the top element without changing the depth of the stack.
            m_GroupStack.Pop();
            m_GroupStack.Push(e);
        }

        public bool IsGroupEmpty
        {
	        get
	        {
                // A group that is still a caption element has not received any cell yet.
                return PeekElement.Type == ElementType.SplitCaptionElement;
	        }
        }
        #endregion
        #endregion
}
}
