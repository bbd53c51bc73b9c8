/*
 * Drives the RenneRix plug-in's "Add Pole as New Version" entry inside a shown PPLMain host, which
 * StartHost builds and searches for that entry. The first test checks that the entry appears only
 * once a pole is loaded. It also checks that the poles of a second file join the current pole as
 * inactive versions and survive a save and reload. The second test checks that a file holding no
 * pole shows the plug-in's error caption and leaves the groundline with its one pole.
 */
extern alias P001;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PPL_Lib;
using Xunit;

namespace Tests
{
    public class AddPoleAsVersionTests
    {
        /// <summary>
        /// pItem comes back as the tool strip entry found by its text; the caller owns and disposes
        /// the returned host.
        /// </summary>
        static PPLMain StartHost(out ToolStripItem pItem)
        {
            PPLMain lMain = new PPLMain();
            lMain.AddPlugin(new P001::RenneRix.Plugin());
            lMain.Show();
            pItem = HostDriver.FindItem(lMain.cToolStrip, "Add Pole as New Version");
            return lMain;
        }

        [Fact]
        public void AddsEveryPoleOfTheFileAsVersionAndSavesThem()
        {
            ToolStripItem lItem;
            using (PPLMain lMain = StartHost(out lItem))
            {
                ToolStripDropDownButton lMenu = (ToolStripDropDownButton)lMain.cToolStrip.Items[0];
                // With no pole loaded, the entry isn't offered under the first tool strip button's
                // menu.
                Assert.False(HostDriver.Offered(lItem, lMenu));

                lMain.LoadPoleFromFile(ReportDocument.Data("sample.pplx"));
                Assert.True(HostDriver.Offered(lItem, lMenu));

                // The dialog the click opens is answered with versions.pplx and its Open button.
                HostDriver.Answer(lMain, lItem.PerformClick, ReportDocument.Data("versions.pplx") + "|Open");

                PPLPole[] lPoles = lMain.cCurrentGroundlineElement.Children.OfType<PPLPole>().ToArray();
                Assert.Equal(new[] { "P-100", "P-100 Existing", "P-100 Proposed" }, lPoles.Select(p => p.GetValueString("Pole Number")));
                // Only the pole that was there first stays the active version, and it remains the
                // main structure.
                Assert.Equal(new[] { true, false, false }, lPoles.Select(p => p.ActiveVersion));
                Assert.Same(lPoles[0], lMain.GetMainStructure());

                // A save to a temp file and a reload show the versions are written: all three
                // poles return, the third still carrying its 10ft Arm.
                string lSaved = Path.GetTempFileName();
                lMain.DoSavePole(lSaved);
                lMain.LoadPoleFromFile(lSaved);
                Assert.Equal(3, lMain.cCurrentGroundlineElement.Children.OfType<PPLPole>().Count());
                Assert.Equal("10ft Arm", lMain.cCurrentGroundlineElement.Children[2].Children[0].GetValueString("Description"));
            }
        }

        [Fact]
        public void FaultyFileGivesThePluginsErrorMessage()
        {
            // The .pplx extension is appended to the temp name.
            string lBad = Path.GetTempFileName() + ".pplx";
            File.WriteAllText(lBad, "<PPL><Other/></PPL>");
            ToolStripItem lItem;
            using (PPLMain lMain = StartHost(out lItem))
            {
                lMain.LoadPoleFromFile(ReportDocument.Data("sample.pplx"));
                var lCaptions = HostDriver.Answer(lMain, lItem.PerformClick, lBad + "|Open", "OK");
                Assert.Contains("Error in Add Pole as New Version", lCaptions);
                // The failed load adds nothing: the groundline still holds just the sample pole.
                Assert.Single(lMain.cCurrentGroundlineElement.Children);
            }
        }
    }
}
