extern alias P006;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using PPL_Lib;
using Xunit;

namespace Tests
{
    public class ColladaExportTests
    {
        /// <summary>Joins an export plug-in to a host: its File menu entry is offered only with a structure; where WPF
        /// runs (not under Mono) the entry writes the file named in the save dialog, whose text comes back, else null
        /// (and, given pCaptions, the entry is tried there, its dialogs' captions added to them).</summary>
        public static string Export(PPLPluginInterface pPlugin, string pItemText, string pFile, List<string> pCaptions = null)
        {
            PPLMain.FileDelete(pFile);
            using (PPLMain lMain = new PPLMain())
            {
                lMain.AddPlugin(pPlugin);
                lMain.Show();
                ToolStripDropDownButton lMenu = (ToolStripDropDownButton)lMain.cToolStrip.Items[0];
                ToolStripItem lItem = HostDriver.FindItem(lMain.cToolStrip, pItemText);
                Assert.False(HostDriver.Offered(lItem, lMenu));
                lMain.LoadPoleFromFile(ReportDocument.Data("sample.pplx"));
                Assert.True(HostDriver.Offered(lItem, lMenu));
                if (Type.GetType("System.Windows.Media.Media3D.MeshGeometry3D, PresentationCore") == null)
                {
                    if (pCaptions != null) pCaptions.AddRange(HostDriver.Answer(lMain, lItem.PerformClick, pFile + "|Save"));
                    return null;
                }
                HostDriver.Answer(lMain, lItem.PerformClick, pFile + "|Save");
                return File.ReadAllText(pFile);
            }
        }

        /// <summary>Export to COLLADA writes the pole and crossarm meshes of the 3-D view into the .dae file.</summary>
        [Fact]
        public void OffersExportWithAStructureAndWritesItsMeshes()
        {
            string lText = Export(new P006::RenneRix.Plugin(), "Export to COLLADA", Path.Combine(Path.GetTempPath(), "export006.dae"));
            if (lText == null) return;
            Assert.Contains("<instance_geometry url='#Geometry2'>", lText);
            Assert.DoesNotContain("Geometry3", lText);
        }
    }
}
