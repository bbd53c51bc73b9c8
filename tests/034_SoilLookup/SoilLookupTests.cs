extern alias P034;
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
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
                Assert.False(HostDriver.Offered(lSummary, lMenu, lLookup));
                lMain.LoadPoleFromFile(ReportDocument.Data("sample.pplx"));
                Assert.True(HostDriver.Offered(lSummary, lMenu, lLookup));
                Assert.Single(HostDriver.Answer(lMain, lSummary.PerformClick));
            }
        }
    
        /// <summary>Soil Summary at a pole's coordinates asks the soil service (the local stand-in, through
        /// SOIL_DATA_ACCESS) for the map unit there and its tabular data, and shows the distinct textures of its horizons.</summary>
        [Fact]
        public void ShowsTheSoilTexturesAtThePole()
        {
            TcpListener lFree = new TcpListener(IPAddress.Loopback, 0);
            lFree.Start();
            int lPort = ((IPEndPoint)lFree.LocalEndpoint).Port;
            lFree.Stop();
            string lFile = Path.Combine(Path.GetTempPath(), "soil.pplx");
            File.WriteAllText(lFile, File.ReadAllText(ReportDocument.Data("sample.pplx")).Replace("<VALUE NAME=\"PPLVersion\"",
                "<VALUE NAME=\"Latitude\" TYPE=\"Double\">33.955</VALUE><VALUE NAME=\"Longitude\" TYPE=\"Double\">-83.375</VALUE><VALUE NAME=\"PPLVersion\""));
            using (SoilDataAccess.Server lServer = new SoilDataAccess.Server(lPort))
            using (PPLMain lMain = new PPLMain())
            {
                Environment.SetEnvironmentVariable("SOIL_DATA_ACCESS", lServer.Address);
                lMain.AddPlugin(new P034::RenneRix.Plugin());
                lMain.Show();
                lMain.LoadPoleFromFile(lFile);
                string lTitle = null, lText = null;
                Timer lTimer = new Timer { Interval = 200 };
                lTimer.Tick += delegate
                {
                    Form lBox = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != lMain && f.Modal);
                    if (lBox == null) return;
                    lTitle = lBox.Text;
                    lText = lBox.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Where(f => f.FieldType == typeof(string))
                        .Select(f => (string)f.GetValue(lBox)).FirstOrDefault(t => t != null && t != lBox.Text);
                    lBox.Close();
                };
                lTimer.Start();
                ToolStripItem lSummary = ((ToolStripMenuItem)HostDriver.FindItem(lMain.cToolStrip, "Soil Data Lookup (NCRS)")).DropDownItems[0];
                try { lSummary.PerformClick(); }
                finally { lTimer.Stop(); }
                // The point's map unit is served the "Houston" soil of the stand-in's table: clay over silty clay.
                Assert.Equal(("Soil Texture Summary", "Clay, Silty clay"), (lTitle, lText));
                Assert.Equal(2, lServer.Requests);
                // Asked again at the same point, the map unit's outline holds it: the answer comes without a request.
                lTitle = null;
                lTimer.Start();
                try { lSummary.PerformClick(); }
                finally { lTimer.Dispose(); }
                Assert.Equal("Soil Texture Summary", lTitle);
                Assert.Equal(2, lServer.Requests);
            }
        }
    }
}
