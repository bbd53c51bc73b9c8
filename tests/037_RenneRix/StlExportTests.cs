extern alias P037;
using System;
using System.IO;
using System.Windows.Forms;
using PPL_Lib;
using Xunit;

namespace Tests
{
    public class StlExportTests
    {
        /// <summary>Export to STL is offered only with a structure; where WPF runs (not under Mono) it writes the
        /// pole and crossarm mesh triangles of the 3-D view into the .stl file named in the save dialog.</summary>
        [Fact]
        public void OffersExportWithAStructureAndWritesItsMeshes()
        {
            string lFile = Path.Combine(Path.GetTempPath(), "export037.stl");
            PPLMain.FileDelete(lFile);
            using (PPLMain lMain = new PPLMain())
            {
                lMain.AddPlugin(new P037::RenneRix.Plugin());
                lMain.Show();
                ToolStripDropDownButton lMenu = (ToolStripDropDownButton)lMain.cToolStrip.Items[0];
                ToolStripItem lItem = HostDriver.FindItem(lMain.cToolStrip, "Export to STL");
                lMenu.ShowDropDown();
                Assert.False(lItem.Enabled);
                lMenu.HideDropDown();
                lMain.LoadPoleFromFile(Path.Combine("..", "..", "..", "data", "sample.pplx"));
                lMenu.ShowDropDown();
                Assert.True(lItem.Enabled);
                lMenu.HideDropDown();
                if (Type.GetType("System.Windows.Media.Media3D.MeshGeometry3D, PresentationCore") == null) return;
                HostDriver.Answer(lMain, lItem.PerformClick, lFile + "|Save");
                string lText = File.ReadAllText(lFile);
                Assert.Equal(24, lText.Split(new[] { "facet normal" }, StringSplitOptions.None).Length - 1);
                Assert.EndsWith("endsolid" + Environment.NewLine, lText);
            }
        }
    }
}
