extern alias P009;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using PPL_Lib;
using Xunit;

namespace Tests
{
    public class FemExportTests
    {
        /// <summary>FEM Model Export is offered only for a pole analysed by the FEM solver; it writes the pole's model
        /// under its load case as a Frame3DD control file: nodes at the ground line, the crossarm and the top.</summary>
        [Fact]
        public void WritesTheFrame3DDControlFileOfAnFemPole()
        {
            string lSample = ReportDocument.Data("sample.pplx");
            string lPole = Path.Combine(Path.GetTempPath(), "fem009.pplx"), lFile = Path.Combine(Path.GetTempPath(), "fem009.f3dd");
            File.WriteAllText(lPole, File.ReadAllText(lSample).Replace("<VALUE NAME=\"Owner\"",
                "<VALUE NAME=\"Analysis Method\" TYPE=\"String\">FEM</VALUE><PPLEnvironment><VALUE NAME=\"Name\" TYPE=\"String\">Heavy</VALUE>" +
                "<VALUE NAME=\"Wind Pressure\" TYPE=\"Double\">4</VALUE></PPLEnvironment><VALUE NAME=\"Owner\""));
            PPLMain.FileDelete(lFile);
            using (PPLMain lMain = new PPLMain())
            {
                lMain.AddPlugin(new P009::RenneRix.Plugin());
                lMain.Show();
                ToolStripDropDownButton lMenu = (ToolStripDropDownButton)lMain.cToolStrip.Items[0];
                ToolStripItem lItem = HostDriver.FindItem(lMain.cToolStrip, "FEM Model Export");
                lMain.LoadPoleFromFile(lSample);
                Assert.False(HostDriver.Offered(lItem, lMenu));
                lMain.LoadPoleFromFile(lPole);
                Assert.True(HostDriver.Offered(lItem, lMenu));

                // Under a culture with a decimal comma the file still takes decimal points
                CultureInfo lCulture = CultureInfo.CurrentCulture;
                CultureInfo.CurrentCulture = new CultureInfo("de-DE");
                try { Assert.Equal(2, HostDriver.Answer(lMain, lItem.PerformClick, lFile + "|Save").Count); }
                finally { CultureInfo.CurrentCulture = lCulture; }
                string[] lLines = File.ReadAllLines(lFile);
                Assert.StartsWith("3 ", lLines[2]);
                Assert.Contains(lLines, l => l.StartsWith("1 ") && l.Contains("# number of loaded nodes"));
                Assert.Contains(lLines, l => l.StartsWith("0         0         -386.09 "));
            }
        }
    }
}
