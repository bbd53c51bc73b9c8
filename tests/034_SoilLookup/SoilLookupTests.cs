extern alias P034;
using System.IO;
using System.Windows.Forms;
using PPL_Lib;
using Xunit;

namespace Tests
{
    public class SoilLookupTests
    {
        /// <summary>The soil lookups (under Structure) are offered only with a structure, and refuse a pole whose
        /// ground line has no coordinates before any service is asked.</summary>
        [Fact]
        public void RefusesAPoleWithoutCoordinates()
        {
            using (PPLMain lMain = new PPLMain())
            {
                lMain.AddPlugin(new P034::RenneRix.Plugin());
                lMain.Show();
                ToolStripDropDownButton lMenu = (ToolStripDropDownButton)lMain.cToolStrip.Items[3];
                ToolStripMenuItem lLookup = (ToolStripMenuItem)HostDriver.FindItem(lMain.cToolStrip, "Soil Data Lookup (NCRS)");
                ToolStripItem lSummary = lLookup.DropDownItems[0];
                lMenu.ShowDropDown();
                lLookup.ShowDropDown();
                Assert.False(lSummary.Enabled);
                lMenu.HideDropDown();
                lMain.LoadPoleFromFile(Path.Combine("..", "..", "..", "data", "sample.pplx"));
                lMenu.ShowDropDown();
                lLookup.ShowDropDown();
                Assert.True(lSummary.Enabled);
                lMenu.HideDropDown();
                Assert.Single(HostDriver.Answer(lMain, lSummary.PerformClick));
            }
        }
    }
}
