// Stand-in for a DockPanelSuite 3.1.1 theme's pane parts (the library's theme packages are not served): the tab strip
// of a pane, the caption of a tool window and the strip of auto-hidden windows, drawn in system colours.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace DockPanelTheme
{
    internal static class Look
    {
        public const TextFormatFlags Text = TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix;

        public const ControlStyles Styles = ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw;

        public static bool CanClose(IDockContent pContent)
        {
            return pContent != null && pContent.DockHandler.CloseButton && pContent.DockHandler.CloseButtonVisible;
        }

        public static void Cross(Graphics pGraphics, Rectangle pRect, Color pColor)
        {
            using (Pen lPen = new Pen(pColor, 2))
            {
                pGraphics.DrawLine(lPen, pRect.Left + 2, pRect.Top + 2, pRect.Right - 2, pRect.Bottom - 2);
                pGraphics.DrawLine(lPen, pRect.Left + 2, pRect.Bottom - 2, pRect.Right - 2, pRect.Top + 2);
            }
        }
    }

    /// <summary>Tabs of a pane side by side; a document tab carries a close mark.</summary>
    internal class PlainPaneStrip : DockPaneStripBase
    {
        private const int Pad = 6, CloseSize = 12;

        public PlainPaneStrip(DockPane pPane) : base(pPane) { SetStyle(Look.Styles, true); Font = SystemFonts.MenuFont; }

        private bool IsDocument { get { return Appearance == DockPane.AppearanceStyle.Document; } }

        protected override int MeasureHeight()
        {
            return !IsDocument && Tabs.Count <= 1 ? 0 : Font.Height + 2 * Pad;
        }

        private Rectangle[] TabRects()
        {
            Rectangle[] lRects = new Rectangle[Tabs.Count];
            int lX = 2;
            for (int i = 0; i < lRects.Length; i++)
            {
                int lWidth = TextRenderer.MeasureText(Tabs[i].Content.DockHandler.TabText ?? "", Font).Width + 2 * Pad + (IsDocument ? CloseSize + Pad : 0);
                // Each tab is cut to an equal share of the strip width, but never below Pad*4 (24)
                // pixels. So with many tabs they run past the right edge: at width 404 with 30
                // tabs the share is 13, raised to 24, and the tabs span about 750 pixels. The
                // library's document strip keeps its tabs whole instead and hides the ones beyond
                // the edge behind a window-list button.
                lWidth = Math.Min(lWidth, Math.Max(Pad * 4, (Width - 4) / lRects.Length));
                lRects[i] = new Rectangle(lX, IsDocument ? 2 : 0, lWidth, Height - 2);
                lX += lWidth + 1;
            }
            return lRects;
        }

        private static Rectangle CloseRect(Rectangle pTab)
        {
            return new Rectangle(pTab.Right - Pad - CloseSize, pTab.Top + (pTab.Height - CloseSize) / 2, CloseSize, CloseSize);
        }

        protected override int HitTest(Point pPoint)
        {
            Rectangle[] lRects = TabRects();
            for (int i = 0; i < lRects.Length; i++)
                if (lRects[i].Contains(pPoint)) return i;
            return -1;
        }

        protected override Rectangle GetTabBounds(Tab pTab)
        {
            int lIndex = Tabs.IndexOf(pTab);
            return lIndex < 0 ? Rectangle.Empty : TabRects()[lIndex];
        }

        public override GraphicsPath GetOutline(int pIndex)
        {
            GraphicsPath lPath = new GraphicsPath();
            if (pIndex >= 0 && pIndex < Tabs.Count) lPath.AddRectangle(RectangleToScreen(TabRects()[pIndex]));
            lPath.AddRectangle(DockPane.RectangleToScreen(DockPane.DisplayingRectangle));
            return lPath;
        }

        /// <summary>
        /// Empty in this stub, so a tab outside the strip is never brought into view. The library's
        /// document strip moves its first shown tab so that the given content's tab shows.
        /// </summary>
        protected override void EnsureTabVisible(IDockContent pContent) { }

        protected override void OnRefreshChanges() { Invalidate(); }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            int lIndex = HitTest(e.Location);
            if (IsDocument && lIndex >= 0 && e.Button == MouseButtons.Left && Look.CanClose(Tabs[lIndex].Content)
                && CloseRect(TabRects()[lIndex]).Contains(e.Location))
            {
                TryCloseTab(lIndex);
                return;
            }
            base.OnMouseDown(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(SystemColors.Control);
            Rectangle[] lRects = TabRects();
            for (int i = 0; i < lRects.Length; i++)
            {
                IDockContent lContent = Tabs[i].Content;
                Rectangle lTab = lRects[i];
                e.Graphics.FillRectangle(DockPane.ActiveContent == lContent ? SystemBrushes.Window : SystemBrushes.ControlLight, lTab);
                e.Graphics.DrawRectangle(SystemPens.ControlDark, lTab.X, lTab.Y, lTab.Width - 1, lTab.Height - 1);
                Rectangle lText = new Rectangle(lTab.X + Pad, lTab.Y, lTab.Width - 2 * Pad - (IsDocument ? CloseSize + Pad : 0), lTab.Height);
                TextRenderer.DrawText(e.Graphics, lContent.DockHandler.TabText, Font, lText, SystemColors.ControlText, Look.Text);
                if (IsDocument && Look.CanClose(lContent)) Look.Cross(e.Graphics, CloseRect(lTab), SystemColors.ControlDarkDark);
            }
        }
    }

    /// <summary>Title bar of a tool window pane with a close mark.</summary>
    internal class PlainCaption : DockPaneCaptionBase
    {
        public PlainCaption(DockPane pPane) : base(pPane) { SetStyle(Look.Styles, true); Font = SystemFonts.MenuFont; }

        protected override int MeasureHeight() { return Font.Height + 6; }

        private Rectangle CloseRect { get { return new Rectangle(Width - Height + 3, 3, Height - 6, Height - 6); } }

        protected override void OnRefreshChanges() { Invalidate(); }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && Look.CanClose(DockPane.ActiveContent) && CloseRect.Contains(e.Location))
            {
                DockPane.CloseActiveContent();
                return;
            }
            base.OnMouseDown(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            bool lActive = DockPane.IsActivated;
            Color lColor = lActive ? SystemColors.ActiveCaptionText : SystemColors.InactiveCaptionText;
            e.Graphics.FillRectangle(lActive ? SystemBrushes.ActiveCaption : SystemBrushes.InactiveCaption, ClientRectangle);
            TextRenderer.DrawText(e.Graphics, DockPane.CaptionText, Font, new Rectangle(4, 0, Width - Height - 4, Height), lColor, Look.Text);
            if (Look.CanClose(DockPane.ActiveContent)) Look.Cross(e.Graphics, CloseRect, lColor);
        }
    }

    /// <summary>Tabs of the auto-hidden windows along the four edges of the dock panel.</summary>
    internal class PlainAutoHideStrip : AutoHideStripBase
    {
        private static readonly DockState[] cStates = { DockState.DockLeftAutoHide, DockState.DockRightAutoHide, DockState.DockTopAutoHide, DockState.DockBottomAutoHide };

        public PlainAutoHideStrip(DockPanel pPanel) : base(pPanel) { SetStyle(Look.Styles, true); Font = SystemFonts.MenuFont; }

        protected override int MeasureHeight() { return Font.Height + 6; }

        // The strip spans the whole panel and is cut to its edges by a Region, which Mono does not apply to child
        // windows: kept behind the dock windows, whose area the strip edges stay clear of.
        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            if (Parent != null) Parent.Layout += delegate { if (Parent != null && Parent.Controls.GetChildIndex(this) < Parent.Controls.Count - 1) SendToBack(); };
        }

        private static bool IsVertical(DockState pState)
        {
            return pState == DockState.DockLeftAutoHide || pState == DockState.DockRightAutoHide;
        }

        private IEnumerable<KeyValuePair<Tab, Rectangle>> TabRects(DockState pState)
        {
            Rectangle lStrip = GetTabStripRectangle(pState);
            int lPos = IsVertical(pState) ? lStrip.Top : lStrip.Left;
            foreach (Pane lPane in GetPanes(pState))
                foreach (Tab lTab in lPane.AutoHideTabs)
                {
                    int lLength = TextRenderer.MeasureText(lTab.Content.DockHandler.TabText ?? "", Font).Width + 12;
                    yield return new KeyValuePair<Tab, Rectangle>(lTab, IsVertical(pState) ? new Rectangle(lStrip.Left, lPos, lStrip.Width, lLength)
                        : new Rectangle(lPos, lStrip.Top, lLength, lStrip.Height));
                    lPos += lLength + 2;
                }
        }

        private IEnumerable<KeyValuePair<Tab, Rectangle>> AllTabRects()
        {
            foreach (DockState lState in cStates)
                foreach (KeyValuePair<Tab, Rectangle> lTab in TabRects(lState)) yield return lTab;
        }

        protected override IDockContent HitTest(Point pPoint)
        {
            foreach (KeyValuePair<Tab, Rectangle> lTab in AllTabRects())
                if (lTab.Value.Contains(pPoint)) return lTab.Key.Content;
            return null;
        }

        protected override Rectangle GetTabBounds(Tab pTab)
        {
            foreach (KeyValuePair<Tab, Rectangle> lTab in AllTabRects())
                if (lTab.Key == pTab) return lTab.Value;
            return Rectangle.Empty;
        }

        protected override void OnRefreshChanges() { Invalidate(); }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(SystemColors.Control);
            using (StringFormat lFormat = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
                foreach (DockState lState in cStates)
                    foreach (KeyValuePair<Tab, Rectangle> lTab in TabRects(lState))
                    {
                        Rectangle lRect = lTab.Value;
                        e.Graphics.FillRectangle(SystemBrushes.ControlLight, lRect);
                        e.Graphics.DrawRectangle(SystemPens.ControlDark, lRect.X, lRect.Y, lRect.Width - 1, lRect.Height - 1);
                        GraphicsState lSaved = e.Graphics.Save();
                        e.Graphics.TranslateTransform(lRect.X, lRect.Y);
                        if (IsVertical(lState))
                        {
                            e.Graphics.TranslateTransform(lRect.Width, 0);
                            e.Graphics.RotateTransform(90);
                            lRect.Size = new Size(lRect.Height, lRect.Width);
                        }
                        e.Graphics.DrawString(lTab.Key.Content.DockHandler.TabText, Font, SystemBrushes.ControlText, new Rectangle(Point.Empty, lRect.Size), lFormat);
                        e.Graphics.Restore(lSaved);
                    }
        }
    }
}
