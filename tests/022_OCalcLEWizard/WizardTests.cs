extern alias P022;
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using LoadCalc;
using OCalcLE_Test;
using PPL_Lib;
using Xunit;

namespace Tests
{
    /// <summary>The LE wizard as the host joins it (no DockPanel: the window floats): the collection editor's File
    /// menu opens a configuration and a collected pole; "Create Pole" is offered for a pole of a project and builds it.</summary>
    public class WizardTests
    {
        [Fact]
        public void CreatesThePoleOfTheCollectedAnalysis()
        {
            Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "le_import"));
            Schema lSchema = new Schema { Name = "LE Wizard", SchemaID = Guid.NewGuid() };
            string lConfig = LEImportTests.WriteConfiguration(lSchema);
            string lAnalysis = LEImportTests.WriteAnalysis(lSchema.SchemaID);
            using (PPLMain lMain = new PPLMain())
            {
                lMain.Show();
                lMain.AddPlugin(new P022::RenneRix.Plugin());
                Form lWizard = lMain.cDockedPanels["8d01c952-6d97-4b09-815b-ebe6715d2eb3"];
                Assert.True(lWizard.Visible);
                OCalcLE_Control lControl = HostDriver.Find<OCalcLE_Control>(lWizard, c => true);
                ToolStripMenuItem lFile = (ToolStripMenuItem)HostDriver.Find<MenuStrip>(lControl, m => true).Items[0];
                ToolStripItem Item(string pText) => lFile.DropDownItems.Cast<ToolStripItem>().First(i => i.Text == pText);
                HostDriver.Answer(lWizard, Item("Open &Configuration...").PerformClick, lConfig + "|Open");
                HostDriver.Answer(lWizard, Item("&Open Analysis...").PerformClick, lAnalysis + "|Open");
                Assert.Equal("P-7", lControl.cAnalysis.PoleID);

                Assert.False(HostDriver.Offered(Item("Create &Pole"), lFile));
                lControl.cAnalysis.ProjectID = "Route 9";
                Assert.True(HostDriver.Offered(Item("Create &Pole"), lFile));

                // No dialog: a failure would show one (and stay open, unanswered, were it not closed here)
                Assert.Empty(HostDriver.Answer(lMain, Item("Create &Pole").PerformClick));
                Assert.Equal("P-7", lMain.GetPole().GetValueString("Pole Number"));
                Assert.Single(lMain.GetPole().Children.OfType<PPLCrossArm>());
            }
        }
    }
}
