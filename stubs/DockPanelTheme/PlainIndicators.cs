// Stand-in for a DockPanelSuite 3.1.1 theme's drag aids (the library's theme packages are not served): the outline
// of where a dragged window will land and the indicators to drop it on a pane or an edge of the panel.
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace DockPanelTheme
{
    /// <summary>A translucent box over the place the dragged window will take.</summary>
    internal class PlainOutline : DockOutlineBase
    {
        private readonly DragForm cForm = new DragForm { BackColor = SystemColors.Highlight, Opacity = 0.4 };

        protected override void OnShow()
        {
            Rectangle lRect = FloatWindowBounds;
            if (DockTo != null)
            {
                lRect = DockTo.RectangleToScreen(DockTo.ClientRectangle);
                if (Dock == DockStyle.Left || Dock == DockStyle.Right) lRect.Width /= 2;
                if (Dock == DockStyle.Top || Dock == DockStyle.Bottom) lRect.Height /= 2;
                if (Dock == DockStyle.Right) lRect.X += lRect.Width;
                if (Dock == DockStyle.Bottom) lRect.Y += lRect.Height;
            }
            cForm.Bounds = lRect;
            cForm.Show(false);
        }

        protected override void OnClose() { cForm.Hide(); }
    }

    internal static class Indicator
    {
        public const int Cell = 24;

        /// <summary>A square with a band on the side it docks to (all of it for Fill), highlighted when hot.</summary>
        public static void Draw(Graphics pGraphics, Rectangle pCell, DockStyle pStyle, bool pHot)
        {
            pGraphics.FillRectangle(pHot ? SystemBrushes.Highlight : SystemBrushes.Window, pCell);
            pGraphics.DrawRectangle(SystemPens.ControlDarkDark, pCell.X, pCell.Y, pCell.Width - 1, pCell.Height - 1);
            Rectangle lBand = Rectangle.Inflate(pCell, -5, -5);
            if (pStyle == DockStyle.Left || pStyle == DockStyle.Right) lBand.Width /= 3;
            if (pStyle == DockStyle.Top || pStyle == DockStyle.Bottom) lBand.Height /= 3;
            if (pStyle == DockStyle.Right) lBand.X = pCell.Right - 5 - lBand.Width;
            if (pStyle == DockStyle.Bottom) lBand.Y = pCell.Bottom - 5 - lBand.Height;
            pGraphics.FillRectangle(SystemBrushes.ActiveCaption, lBand);
        }
    }

    /// <summary>The cross over a pane: dock to its left, right, top, bottom or into it.</summary>
    internal class PaneIndicator : Control, DockPanel.IPaneIndicator, DockPanel.IHitTest
    {
        private static readonly DockStyle[] cStyles = { DockStyle.Top, DockStyle.Left, DockStyle.Fill, DockStyle.Right, DockStyle.Bottom };
        private readonly GraphicsPath cPath = new GraphicsPath();
        private DockStyle cStatus = DockStyle.None;

        public PaneIndicator()
        {
            Size = new Size(3 * Indicator.Cell, 3 * Indicator.Cell);
            foreach (DockStyle lStyle in cStyles) cPath.AddRectangle(CellOf(lStyle));
            Region = new Region(cPath);
        }

        private static Rectangle CellOf(DockStyle pStyle)
        {
            int lColumn = pStyle == DockStyle.Left ? 0 : pStyle == DockStyle.Right ? 2 : 1;
            int lRow = pStyle == DockStyle.Top ? 0 : pStyle == DockStyle.Bottom ? 2 : 1;
            return new Rectangle(lColumn * Indicator.Cell, lRow * Indicator.Cell, Indicator.Cell, Indicator.Cell);
        }

        public GraphicsPath DisplayingGraphicsPath { get { return cPath; } }

        public DockStyle Status { get { return cStatus; } set { cStatus = value; Invalidate(); } }

        public DockStyle HitTest(Point pPoint)
        {
            if (!Visible) return DockStyle.None;
            Point lPoint = PointToClient(pPoint);
            foreach (DockStyle lStyle in cStyles)
                if (CellOf(lStyle).Contains(lPoint)) return lStyle;
            return DockStyle.None;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            foreach (DockStyle lStyle in cStyles) Indicator.Draw(e.Graphics, CellOf(lStyle), lStyle, lStyle == cStatus);
        }
    }

    /// <summary>A square at an edge of the panel: dock the window along that whole edge.</summary>
    internal class PanelIndicator : Control, DockPanel.IPanelIndicator, DockPanel.IHitTest
    {
        private readonly DockStyle cStyle;
        private DockStyle cStatus = DockStyle.None;

        public PanelIndicator(DockStyle pStyle)
        {
            cStyle = pStyle;
            Size = new Size(Indicator.Cell, Indicator.Cell);
        }

        public DockStyle Status { get { return cStatus; } set { cStatus = value; Invalidate(); } }

        public DockStyle HitTest(Point pPoint)
        {
            return Visible && ClientRectangle.Contains(PointToClient(pPoint)) ? cStyle : DockStyle.None;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Indicator.Draw(e.Graphics, ClientRectangle, cStyle, cStatus == cStyle);
        }
    }
}
