/*
 * Turns a grid row into a tree node with a lazily made child collection and a parent link. Its
 * expanded flag drives the owning TreeGridView. While the row is on a grid, setting IsExpanded
 * first runs the view's overridable hook and then its public event. Only when neither cancels does
 * the view insert or remove the child rows and report the change. Off a grid, only the flag
 * changes.
 */
using System;
using System.Windows.Forms;
using PPL_Lib;

namespace AdvancedDataGridView
{
	public class TreeGridNode : DataGridViewRow
	{
		#region Class memmbers
		bool _isExpanded;
		TreeGridNodeCollection _treeGridNodeCollection;
		#endregion//

		#region Class constructor
		/// <summary>
		/// default constructor
		/// </summary>
		public TreeGridNode()
			: base()
		{
		}
		#endregion//

		#region Public members
		#region Public properties
		[System.ComponentModel.Browsable(false),
		System.ComponentModel.Bindable(false),
		System.ComponentModel.Category("TreeGridNode"),
		System.ComponentModel.DefaultValue(null),
		System.ComponentModel.Description("A collection of nodes"),
		System.ComponentModel.DesignOnly(false),
		System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never),
        System.ComponentModel.Localizable(false)]
		public TreeGridNodeCollection Nodes
		{
			get
			{
				// The collection is made on first use with this node as owner, so Add can place
				// child rows below this row.
				if (_treeGridNodeCollection == null)
				{
					_treeGridNodeCollection = new TreeGridNodeCollection(this);
				}

				return _treeGridNodeCollection;
			}
		}

		[System.ComponentModel.Browsable(false),
		System.ComponentModel.Bindable(false),
		System.ComponentModel.Category("TreeGridNode"),
		System.ComponentModel.DefaultValue(false),
		System.ComponentModel.Description("The state of the expanded node"),
		System.ComponentModel.DesignOnly(false),
		System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never),
        System.ComponentModel.Localizable(false)]
		public bool IsExpanded
		{
			get
			{
				return _isExpanded;
			}
			set
			{
				// This is the collapse path. It runs when the node is expanded and on a grid, and
				// either false is set or the node has no children. Setting true on an expanded
				// leaf also lands here, where CollapseNode finds no rows to remove.
				if ((value == false || Nodes.Count == 0) && IsExpanded && DataGridView != null)
				{
					TreeGridView tgv = (TreeGridView)DataGridView;
					int index = Index;

					CollapsingEventArgs collapsingArgs = new CollapsingEventArgs(index);
					// These args are built before the flag changes, so WasExpanded is true here
					// and false in the expanded args.
					CollapsedEventArgs collapsedArgs = new CollapsedEventArgs(
						index,
						IsExpanded,
						Nodes.Count);

					tgv.OnNodeCollapsing(collapsingArgs);

					// The hook runs first. If the hook sets Cancel, subscribers never see the
					// event, and either kind of cancel returns before the flag is stored.
					if (collapsingArgs.Cancel.Equals(false) &&
						tgv.RaiseNodeCollapsing(collapsingArgs) == false)
					{
						tgv.CollapseNode(index);
						tgv.OnNodeCollapsed(collapsedArgs);
						tgv.RaiseNodeCollapsed(collapsedArgs);
					}
					else return;

				}
				else if (value && _isExpanded.Equals(false) && DataGridView != null)
				{
					TreeGridView tgv = (TreeGridView)DataGridView;
					int index = Index;

					ExpandingEventArgs expandingArgs = new ExpandingEventArgs(index);
					ExpandedEventArgs expandedArgs = new ExpandedEventArgs(
						index,
						IsExpanded,
						Nodes.Count);

					tgv.OnNodeExpanding(expandingArgs);

					if (expandingArgs.Cancel.Equals(false) &&
						tgv.RaiseNodeExpanding(expandingArgs) == false)
					{
						tgv.ExpandNode(index);
						tgv.OnNodeExpanded(expandedArgs);
						tgv.RaiseNodeExpanded(expandedArgs);
					}
					else return;
				}

				// A cancelled change keeps the flag; with no grid attached the flag takes the value.
				_isExpanded = value;
			}
		}
		#endregion
		#endregion

		/// <summary>Index of the node's image in the grid's ImageList; -1 for none.</summary>
		public int ImageIndex { get; set; } = -1;

		/// <summary>The node whose Nodes hold this one; null for a root node.</summary>
		public TreeGridNode Parent { get; internal set; }

		public int Level {
			get {
				// Counts the links up to a root: a root is 0, its child 1 and a grandchild 2.
				// EndOfNode compares these levels to find where a node's rows end.
				return Parent == null ? 0 : Parent.Level + 1;
			}
		}

		public new object Tag {
			get {
				return base.Tag;
			}
			set {
				base.Tag = value;
			}
		}

	}
}
