extern alias P006;
using System;
using System.IO;
using System.Windows.Forms;
using PPL_Lib;
using Xunit;

namespace Tests
{
    public class ColladaExportTests
    {
        /// <summary>Export to COLLADA is offered only with a structure; where WPF runs (not under Mono) it writes the
        /// pole and crossarm meshes of the 3-D view into the .dae file named in the save dialog.</summary>
        [Fact]
        public void OffersExportWithAStructureAndWritesItsMeshes()
        {
            string lFile = Path.Combine(Path.GetTempPath(), "export006.dae");
            PPLMain.FileDelete(lFile);
            using (PPLMain lMain = new PPLMain())
            {
                lMain.AddPlugin(new P006::RenneRix.Plugin());
                lMain.Show();
                ToolStripDropDownButton lMenu = (ToolStripDropDownButton)lMain.cToolStrip.Items[0];
                ToolStripItem lItem = HostDriver.FindItem(lMain.cToolStrip, "Export to COLLADA");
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
                Assert.Contains("<instance_geometry url='#Geometry2'>", lText);
                Assert.DoesNotContain("Geometry3", lText);
            }
        }
    }
}
