// Stand-in for the host library's PPLPopupMenu (a numbered popup menu shown modally at a screen
// point), built on a ContextMenuStrip. Only the members the parts call.
using System.Drawing;
using System.Windows.Forms;

namespace PPL_Lib
{
    public partial class PPLPopupMenu
    {
        private ContextMenuStrip cMenu = new ContextMenuStrip();

        public void AppendString(int pId, string pText)
        {
            ToolStripItem item = cMenu.Items.Add(pText);
            item.Tag = pId;
        }
        public void AppendSeparator()
        {
            cMenu.Items.Add(new ToolStripSeparator());
        }
        /// <summary>
        /// Shows the menu and waits until it closes; returns the chosen item's id, 0 if none.
        /// </summary>
        public int TrackPopupMenu(Point pScreenPoint, Control pOwner)
        {
            int chosen = 0;
            bool closed = false;
            cMenu.ItemClicked += delegate(object s, ToolStripItemClickedEventArgs e) { if (e.ClickedItem.Tag is int) chosen = (int)e.ClickedItem.Tag; };
            cMenu.Closed += delegate { closed = true; };
            cMenu.Show(pScreenPoint);
            while (!closed && cMenu.Visible)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
            Application.DoEvents();
            return chosen != 0 ? chosen : cSubChosen;
        }
        public void DestroyMenu()
        {
            cMenu.Dispose();
        }
    }
}
