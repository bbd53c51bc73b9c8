/*
 * Draws a tree inside one grid column. The column makes TreeGridCell its cell template. When a
 * cell's row is a TreeGridNode, the cell pads its text right by the node's depth. It then draws a
 * box glyph and an optional image in the space left of the text. A mouse press in the glyph's slot
 * toggles IsExpanded. Painting and hit-testing both measure from Indent, so they stay aligned.
 */
using System.Drawing;
using System.Windows.Forms;

namespace AdvancedDataGridView
{
    /// <summary>The tree column of a TreeGridView: its cells show the node's indent, +/- glyph and image.</summary>
    public class TreeGridColumn : DataGridViewTextBoxColumn
    {
        public TreeGridColumn()
        {
            // The grid clones the cell template for each new cell in the column, so every cell
            // gets the tree drawing.
            CellTemplate = new TreeGridCell();
        }
    }

    public class TreeGridCell : DataGridViewTextBoxCell
    {
        /// <summary>
        /// One tree level's width in pixels; glyph position, text start and click slot are all
        /// multiples of it.
        /// </summary>
        const int Indent = 16;

        /// <summary>
        /// Null when the cell sits in an ordinary row; the cell then paints and clicks as a plain
        /// text cell.
        /// </summary>
        private TreeGridNode Node { get { return OwningRow as TreeGridNode; } }

        /// <summary>Left of the node's text: its indent, the glyph box, then its image when the grid has an ImageList.</summary>
        private int TextLeft(TreeGridNode pNode)
        {
            ImageList lImages = DataGridView is TreeGridView ? ((TreeGridView)DataGridView).ImageList : null;
            // Example: a level-1 node with a 16-pixel-wide image gives (1+1)*16 + 16 + 2 = 50;
            // with no ImageList or an ImageIndex below 0 it gives 32.
            return (pNode.Level + 1) * Indent + (lImages != null && pNode.ImageIndex >= 0 ? lImages.ImageSize.Width + 2 : 0);
        }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState,
            object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            TreeGridNode lNode = Node;
            if (lNode == null)
            {
                base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
                return;
            }
            // A padded copy is used so the style passed in is left unchanged; base.Paint then
            // draws the background and the text after the indent.
            DataGridViewCellStyle lStyle = new DataGridViewCellStyle(cellStyle);
            lStyle.Padding = new Padding(TextLeft(lNode), cellStyle.Padding.Top, cellStyle.Padding.Right, cellStyle.Padding.Bottom);
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, lStyle, advancedBorderStyle, paintParts);

            // The 8-pixel box sits 4 pixels into the node's own slot, e.g. X + 36 at level 2,
            // centred on the row.
            int lGlyphX = cellBounds.X + lNode.Level * Indent + 4;
            int lMiddle = cellBounds.Y + cellBounds.Height / 2;
            if (lNode.Nodes.Count > 0)
            {
                graphics.DrawRectangle(Pens.Gray, lGlyphX, lMiddle - 4, 8, 8);
                graphics.DrawLine(Pens.Black, lGlyphX + 2, lMiddle, lGlyphX + 6, lMiddle);
                // The horizontal bar alone reads as minus; the added vertical bar turns it into a
                // plus for a collapsed node.
                if (!lNode.IsExpanded) graphics.DrawLine(Pens.Black, lGlyphX + 4, lMiddle - 2, lGlyphX + 4, lMiddle + 2);
            }
            ImageList lImages = ((TreeGridView)DataGridView).ImageList;
            if (lImages != null && lNode.ImageIndex >= 0 && lNode.ImageIndex < lImages.Images.Count)
                graphics.DrawImage(lImages.Images[lNode.ImageIndex], cellBounds.X + (lNode.Level + 1) * Indent, lMiddle - lImages.ImageSize.Height / 2);
        }

        /// <summary>A click on the glyph expands or collapses the node.</summary>
        protected override void OnMouseDown(DataGridViewCellMouseEventArgs e)
        {
            TreeGridNode lNode = Node;
            // e.X is relative to the cell, so at level 2 only presses at 32 to 47 toggle; other
            // presses, and presses on childless nodes, get the default handling.
            if (lNode != null && lNode.Nodes.Count > 0 && e.X >= lNode.Level * Indent && e.X < (lNode.Level + 1) * Indent)
                lNode.IsExpanded = !lNode.IsExpanded;
            else
                base.OnMouseDown(e);
        }
    }
}
