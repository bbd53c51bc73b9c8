/*
 * Tests the AdvancedDataGridView TreeGridView's rows as nodes are expanded, collapsed and added.
 * Node builds a small tree the way the mapping form does, and Shown reads back the first cell of
 * each grid row. Each step is checked against that list and against the events raised. A
 * NodeCollapsing handler that cancels is also tested, and at the end the grid is painted on a
 * shown form.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using AdvancedDataGridView;
using Xunit;

namespace Tests
{
    public class TreeGridViewTests
    {
        /// <summary>A node built as the CU Item Mapping form builds one: attached, named, expanded, then given its children.</summary>
        static TreeGridNode Node(TreeGridNodeCollection pIn, string pName, params string[] pChildren)
        {
            TreeGridNode lNode = new TreeGridNode();
            pIn.Add(lNode);
            lNode.ImageIndex = 0;
            lNode.IsExpanded = true;
            lNode.Cells[0].Value = pName;
            // Children are added after the parent is attached and expanded, so they show at once.
            foreach (string lChild in pChildren) Node(lNode.Nodes, lChild);
            return lNode;
        }

        static string Shown(TreeGridView pGrid)
        {
            // Only shown nodes have grid rows, so this lists what is visible, top to bottom.
            return string.Join(",", pGrid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value));
        }

        [Fact]
        public void ShowsChildRowsBelowAnExpandedNodeAndHidesThemOnCollapse()
        {
            using (Form lForm = new Form())
            using (TreeGridView lGrid = new TreeGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false })
            {
                lForm.Controls.Add(lGrid);
                lGrid.ImageList = new ImageList();
                // One image backs the ImageIndex 0 that Node sets.
                lGrid.ImageList.Images.Add(new Bitmap(16, 16));
                lGrid.Columns.Add(new TreeGridColumn { Name = "Catalog" });
                lGrid.Columns.Add("CU", "CU");
                TreeGridNode lPoles = Node(lGrid.Nodes, "Poles");
                TreeGridNode lWood = Node(lPoles.Nodes, "Wood", "40-3", "45-2");
                Node(lPoles.Nodes, "Steel");
                TreeGridNode lArms = Node(lGrid.Nodes, "Arms", "8ft");
                Assert.Equal("Poles,Wood,40-3,45-2,Steel,Arms,8ft", Shown(lGrid));
                // Levels count from 0 at the top-level nodes, so 40-3 under Poles and Wood is at
                // 2.
                Assert.Equal(2, lWood.Nodes.First().Level);

                List<string> lEvents = new List<string>();
                lGrid.NodeCollapsed += (s, e) => lEvents.Add("collapsed " + e.Index + " " + e.ChildCount);
                lGrid.NodeExpanded += (s, e) => lEvents.Add("expanded " + e.Index);
                lWood.IsExpanded = false;
                Assert.Equal("Poles,Wood,Steel,Arms,8ft", Shown(lGrid));
                lPoles.IsExpanded = false;
                Assert.Equal("Poles,Arms,8ft", Shown(lGrid));
                TreeGridNode lHidden = new TreeGridNode();
                lHidden.CreateCells(lGrid, "50-1");
                // 50-1 goes under Wood while Wood and Poles are collapsed; reopening Poles leaves
                // Wood closed, so 50-1 shows only once Wood expands.
                lWood.Nodes.Add(lHidden);
                lPoles.IsExpanded = true;
                Assert.Equal("Poles,Wood,Steel,Arms,8ft", Shown(lGrid));
                lWood.IsExpanded = true;
                Assert.Equal("Poles,Wood,40-3,45-2,50-1,Steel,Arms,8ft", Shown(lGrid));
                // Index is the node's row and ChildCount its direct children: Wood at row 1 with
                // 40-3 and 45-2, then Poles at row 0 with Wood and Steel; expanding raises the
                // events in the same order.
                Assert.Equal(new[] { "collapsed 1 2", "collapsed 0 2", "expanded 0", "expanded 1" }, lEvents);

                // Cancelling the collapse of Arms keeps 8ft shown; expanding an already expanded
                // node changes nothing.
                lGrid.NodeCollapsing += (s, e) => e.Cancel = e.Index == lArms.Index;
                lArms.IsExpanded = false;
                Assert.Equal("Poles,Wood,40-3,45-2,50-1,Steel,Arms,8ft", Shown(lGrid));
                lArms.IsExpanded = true;
                Assert.Equal("Poles,Wood,40-3,45-2,50-1,Steel,Arms,8ft", Shown(lGrid));

                lForm.Size = new Size(400, 300);
                lForm.Show();
                // Paints the shown grid with its nodes and image into a bitmap; nothing is checked
                // about the pixels.
                using (Bitmap lShot = new Bitmap(400, 300)) lGrid.DrawToBitmap(lShot, new Rectangle(0, 0, 400, 300));
            }
        }
    }
}
