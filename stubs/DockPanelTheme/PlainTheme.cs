// Stand-in for a DockPanelSuite 3.1.1 theme (the library's theme packages are not served): a plain ThemeBase that
// hands the DockPanel every factory it asks for. Written from the library's public abstract members.
using System.Drawing;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace DockPanelTheme
{
    /// <summary>Plain theme: system colours, tabbed documents with a close mark, captions for tool windows.</summary>
    public class PlainTheme : ThemeBase
    {
        public PlainTheme()
        {
            ColorPalette = new DockPanelColorPalette(new PlainPalette());
            PlainFactory lFactory = new PlainFactory();
            Extender.AutoHideStripFactory = lFactory;
            Extender.AutoHideWindowFactory = lFactory;
            Extender.DockIndicatorFactory = lFactory;
            Extender.DockOutlineFactory = lFactory;
            Extender.DockPaneCaptionFactory = lFactory;
            Extender.DockPaneSplitterControlFactory = lFactory;
            Extender.DockPaneStripFactory = lFactory;
            Extender.DockWindowFactory = lFactory;
            Extender.PaneIndicatorFactory = lFactory;
            Extender.PanelIndicatorFactory = lFactory;
            Extender.WindowSplitterControlFactory = lFactory;
        }

        private class PlainPalette : IPaletteFactory
        {
            public void Initialize(DockPanelColorPalette pPalette)
            {
                // Only the active main window's background is set here; every other palette colour
                // stays at its default, unlike the library's own themes, whose palette factories
                // fill in the whole palette.
                pPalette.MainWindowActive.Background = SystemColors.AppWorkspace;
            }
        }
    }

    internal class PlainFactory : DockPanelExtender.IAutoHideStripFactory, DockPanelExtender.IAutoHideWindowFactory,
        DockPanelExtender.IDockIndicatorFactory, DockPanelExtender.IDockOutlineFactory, DockPanelExtender.IDockPaneCaptionFactory,
        DockPanelExtender.IDockPaneSplitterControlFactory, DockPanelExtender.IDockPaneStripFactory, DockPanelExtender.IDockWindowFactory,
        DockPanelExtender.IPaneIndicatorFactory, DockPanelExtender.IPanelIndicatorFactory, DockPanelExtender.IWindowSplitterControlFactory
    {
        public AutoHideStripBase CreateAutoHideStrip(DockPanel pPanel) { return new PlainAutoHideStrip(pPanel); }
        public DockPanel.AutoHideWindowControl CreateAutoHideWindow(DockPanel pPanel) { return new DockPanel.AutoHideWindowControl(pPanel); }
        public DockPanel.DockDragHandler.DockIndicator CreateDockIndicator(DockPanel.DockDragHandler pHandler) { return new DockPanel.DockDragHandler.DockIndicator(pHandler); }
        public DockOutlineBase CreateDockOutline() { return new PlainOutline(); }
        public DockPaneCaptionBase CreateDockPaneCaption(DockPane pPane) { return new PlainCaption(pPane); }
        public DockPane.SplitterControlBase CreateSplitterControl(DockPane pPane) { return new DockPane.SplitterControlBase(pPane); }
        public DockPaneStripBase CreateDockPaneStrip(DockPane pPane) { return new PlainPaneStrip(pPane); }
        public DockWindow CreateDockWindow(DockPanel pPanel, DockState pState) { return new PlainDockWindow(pPanel, pState); }
        public DockPanel.IPaneIndicator CreatePaneIndicator(ThemeBase pTheme) { return new PaneIndicator(); }
        public DockPanel.IPanelIndicator CreatePanelIndicator(DockStyle pStyle, ThemeBase pTheme) { return new PanelIndicator(pStyle); }
        public SplitterBase CreateSplitterControl(ISplitterHost pHost) { return new PlainSplitter(pHost); }
    }

    /// <summary>
    /// This adds nothing to DockWindow and only passes the panel and state to the base constructor,
    /// whereas the library's themes supply their own dock window classes.
    /// </summary>
    internal class PlainDockWindow : DockWindow
    {
        public PlainDockWindow(DockPanel pPanel, DockState pState) : base(pPanel, pState) { }
    }

    /// <summary>The bar between a dock window and the documents; dragging it resizes the dock window.</summary>
    internal class PlainSplitter : SplitterBase
    {
        private readonly ISplitterHost cHost;

        public PlainSplitter(ISplitterHost pHost) { cHost = pHost; }

        protected override int SplitterSize { get { return cHost.DockPanel.Theme.Measures.SplitterSize; } }

        protected override void StartDrag()
        {
            ISplitterDragSource lSource = cHost as ISplitterDragSource;
            if (lSource != null && Parent != null) cHost.DockPanel.BeginDrag(lSource, Parent.RectangleToScreen(Bounds));
        }
    }
}
