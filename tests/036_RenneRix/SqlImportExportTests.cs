extern alias P036;
using System.IO;
using System.Windows.Forms;
using PPL_Lib;
using Xunit;

namespace Tests
{
    public class SqlImportExportTests
    {
        /// <summary>SQL Export is offered only with a structure. No SQL Server runs here: the export asks for the
        /// connection string, reports the failed connection and leaves the structure loaded.</summary>
        [Fact]
        public void ExportAsksForTheConnectionAndReportsAServerItCannotReach()
        {
            using (PPLMain lMain = new PPLMain())
            {
                lMain.AddPlugin(new P036::RenneRix.Plugin());
                lMain.Show();
                ToolStripDropDownButton lMenu = (ToolStripDropDownButton)lMain.cToolStrip.Items[0];
                ToolStripMenuItem lExport = (ToolStripMenuItem)((ToolStripMenuItem)HostDriver.FindItem(lMain.cToolStrip, "SQL")).DropDownItems[1];
                Assert.False(HostDriver.Offered(lExport, lMenu));
                lMain.LoadPoleFromFile(ReportDocument.Data("sample.pplx"));
                Assert.True(HostDriver.Offered(lExport, lMenu));

                Assert.Equal(new[] { "SQL Connection", "" }, HostDriver.Answer(lMain, lExport.PerformClick, "Server=127.0.0.1,1;Database=poles;User Id=u;Password=p;Connect Timeout=2|OK"));
                Assert.NotNull(lMain.GetMainStructure());
            }
        }
    }
}
