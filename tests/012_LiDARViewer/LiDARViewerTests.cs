extern alias P012;
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PPL_Lib;
using WeifenLuo.WinFormsUI.Docking;
using Xunit;

namespace Tests
{
    /// <summary>The LiDAR viewer as the host joins it: its menu entry, and the panel docked by AddForm where WPF runs;
    /// under Mono (no WPF framework) AddForm fails on the panel's point list and the host goes on. Where WPF runs, the
    /// dummy cloud saved, loaded and saved again gives back the same points.</summary>
    public class LiDARViewerTests
    {
        [Fact]
        public void JoinsTheHostAndSavesAndLoadsItsPointCloud()
        {
            string lFirst = Path.Combine(Path.GetTempPath(), "lidar012a.xyz"), lSecond = Path.Combine(Path.GetTempPath(), "lidar012b.xyz");
            PPLMain.FileDelete(lFirst);
            PPLMain.FileDelete(lSecond);
            using (PPLMain lMain = new PPLMain())
            {
                lMain.Show();
                Exception lError = Record.Exception(() => lMain.AddPlugin(new P012::RenneRix.Plugin()));
                Assert.NotNull(HostDriver.FindItem(lMain.cToolStrip, "LiDAR Viewer"));
                if (Type.GetType("System.Windows.Controls.Viewport3D, PresentationFramework") == null)
                {
                    Assert.Contains("Presentation", lError.Message);
                    Assert.Empty(lMain.cDockedPanels);
                    lMain.LoadPoleFromFile(ReportDocument.Data("sample.pplx"));
                    Assert.NotNull(lMain.GetMainStructure());
                    return;
                }
                Assert.Null(lError);
                DockContent lPanel = lMain.cDockedPanels["b0c2a824-55ad-4ace-a3bc-bcae568a9f3a"];
                Assert.Same(lMain.cDockPanel, lPanel.DockPanel);
                Assert.True(lPanel.Visible);
                ToolStripDropDownButton lFile = (ToolStripDropDownButton)HostDriver.Find<ToolStrip>(lPanel, s => true).Items[0];
                ToolStripItem Item(string pText) => lFile.DropDownItems.Cast<ToolStripItem>().First(i => i.Text == pText);
                Item("Dummy Data").PerformClick();
                HostDriver.Answer(lMain, Item("&Save").PerformClick, lFirst + "|Save");
                HostDriver.Answer(lMain, Item("&Load").PerformClick, lFirst + "|Open");
                HostDriver.Answer(lMain, Item("&Save").PerformClick, lSecond + "|Save");
                Assert.Equal(343, File.ReadAllLines(lFirst).Length);
                Assert.Equal(File.ReadAllText(lFirst), File.ReadAllText(lSecond));
            }
        }
    }
}
