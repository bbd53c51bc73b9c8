using System.Windows.Forms;

namespace AdvancedDataGridView
{
    /// <summary>
    /// Handlers for node expand and collapse; the "-ing" args carry Cancel, which stops the change.
    /// </summary>
    public delegate void CollapsedEventHandler(object sender, CollapsedEventArgs e);
    public delegate void CollapsingEventHandler(object sender, CollapsingEventArgs e);
    public delegate void ExpandedEventHandler(object sender, ExpandedEventArgs e);
    public delegate void ExpandingEventHandler(object sender, ExpandingEventArgs e);

    public class CollapsingEventArgs : System.ComponentModel.CancelEventArgs
    {
        public CollapsingEventArgs(int pIndex) { Index = pIndex; }
        public int Index { get; private set; }
    }

    public class ExpandingEventArgs : System.ComponentModel.CancelEventArgs
    {
        public ExpandingEventArgs(int pIndex) { Index = pIndex; }
        public int Index { get; private set; }
    }

    public class CollapsedEventArgs : System.EventArgs
    {
        public CollapsedEventArgs(int pIndex, bool pWasExpanded, int pChildCount) { Index = pIndex; WasExpanded = pWasExpanded; ChildCount = pChildCount; }
        public int Index { get; private set; }
        public bool WasExpanded { get; private set; }
        public int ChildCount { get; private set; }
    }

    public class ExpandedEventArgs : System.EventArgs
    {
        public ExpandedEventArgs(int pIndex, bool pWasExpanded, int pChildCount) { Index = pIndex; WasExpanded = pWasExpanded; ChildCount = pChildCount; }
        public int Index { get; private set; }
        public bool WasExpanded { get; private set; }
        public int ChildCount { get; private set; }
    }

    /// <summary>
    /// Child nodes of a node, or the root nodes of a grid. A node added where its parent's rows are
    /// shown (a root, or a child of an expanded node on the grid) gets its rows in the grid at once.
    /// </summary>
    public class TreeGridNodeCollection : System.Collections.Generic.IEnumerable<TreeGridNode>
    {
        private readonly System.Collections.Generic.List<TreeGridNode> cList = new System.Collections.Generic.List<TreeGridNode>();
        private readonly TreeGridNode cOwner;
        private readonly TreeGridView cGrid;

        public TreeGridNodeCollection(TreeGridNode pOwner) { cOwner = pOwner; }
        internal TreeGridNodeCollection(TreeGridView pGrid) { cGrid = pGrid; }

        public int Count { get { return cList.Count; } }
        public TreeGridNode this[int pIndex] { get { return cList[pIndex]; } }

        public void Add(TreeGridNode pNode)
        {
            pNode.Parent = cOwner;
            TreeGridNode lLast = cList.Count == 0 ? cOwner : cList[cList.Count - 1];
            cList.Add(pNode);
            if (cGrid != null)
                cGrid.ShowNode(pNode, cGrid.Rows.Count);
            else if (cOwner.IsExpanded && cOwner.DataGridView is TreeGridView && cOwner.Index >= 0)
                ((TreeGridView)cOwner.DataGridView).ShowNode(pNode, ((TreeGridView)cOwner.DataGridView).EndOfNode(lLast));
        }

        /// <summary>Removes every node, and the rows they are shown in.</summary>
        public void Clear()
        {
            if (cGrid != null) cGrid.Rows.Clear();
            else if (cOwner.IsExpanded && cOwner.DataGridView is TreeGridView && cOwner.Index >= 0) ((TreeGridView)cOwner.DataGridView).CollapseNode(cOwner.Index);
            cList.Clear();
        }

        public System.Collections.Generic.IEnumerator<TreeGridNode> GetEnumerator() { return cList.GetEnumerator(); }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return cList.GetEnumerator(); }
    }

    /// <summary>
    /// A grid whose rows are TreeGridNodes: a node's children are shown as rows below it while it is
    /// expanded. Column 0 should be a TreeGridColumn, which draws the indent, the +/- glyph and the
    /// node's image from ImageList, and toggles the node on a click on the glyph.
    /// </summary>
    public class TreeGridView : DataGridView
    {
        private TreeGridNodeCollection cNodes;

        public event CollapsingEventHandler NodeCollapsing;
        public event CollapsedEventHandler NodeCollapsed;
        public event ExpandingEventHandler NodeExpanding;
        public event ExpandedEventHandler NodeExpanded;

        public TreeGridNodeCollection Nodes { get { return cNodes ?? (cNodes = new TreeGridNodeCollection(this)); } }

        public System.Windows.Forms.ImageList ImageList { get; set; }

        /// <summary>Inserts the node's row at pRow, then the rows of its children when it is expanded.</summary>
        internal int ShowNode(TreeGridNode pNode, int pRow)
        {
            Rows.Insert(pRow++, pNode);
            if (pNode.IsExpanded)
                foreach (TreeGridNode lChild in pNode.Nodes) pRow = ShowNode(lChild, pRow);
            return pRow;
        }

        /// <summary>The row just past the node and its shown descendants.</summary>
        internal int EndOfNode(TreeGridNode pNode)
        {
            int lRow = pNode.Index + 1;
            while (lRow < Rows.Count && ((TreeGridNode)Rows[lRow]).Level > pNode.Level) lRow++;
            return lRow;
        }

        protected internal virtual void OnNodeExpanding(ExpandingEventArgs e) { }
        protected internal virtual void OnNodeExpanded(ExpandedEventArgs e) { }
        protected internal virtual void OnNodeCollapsing(CollapsingEventArgs e) { }
        protected internal virtual void OnNodeCollapsed(CollapsedEventArgs e) { }

        /// <summary>Raises NodeExpanding; true when a handler cancelled.</summary>
        protected internal bool RaiseNodeExpanding(ExpandingEventArgs e)
        {
            if (NodeExpanding != null) NodeExpanding(this, e);
            return e.Cancel;
        }

        protected internal bool RaiseNodeCollapsing(CollapsingEventArgs e)
        {
            if (NodeCollapsing != null) NodeCollapsing(this, e);
            return e.Cancel;
        }

        protected internal void RaiseNodeExpanded(ExpandedEventArgs e)
        {
            if (NodeExpanded != null) NodeExpanded(this, e);
        }

        protected internal void RaiseNodeCollapsed(CollapsedEventArgs e)
        {
            if (NodeCollapsed != null) NodeCollapsed(this, e);
        }

        protected internal void ExpandNode(int pIndex)
        {
            int lRow = pIndex + 1;
            foreach (TreeGridNode lChild in ((TreeGridNode)Rows[pIndex]).Nodes) lRow = ShowNode(lChild, lRow);
        }

        protected internal void CollapseNode(int pIndex)
        {
            int lEnd = EndOfNode((TreeGridNode)Rows[pIndex]);
            for (int lRow = lEnd - 1; lRow > pIndex; lRow--) Rows.RemoveAt(lRow);
        }
    }
}
