extern alias P036;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using PPL_Lib;
using Xunit;

namespace Tests
{
    public class SqlImportExportTests
    {
        /// <summary>With the SQL Server stand-in: SQL Configure (its connection string typed in) creates the tables, SQL
        /// Export (offered only with a structure) writes the loaded pole, and after the pole is closed SQL Import lists it
        /// and loads it back: the same elements on the same parents, each with the values it held (an attribute of its kind
        /// it did not hold comes back as the type's default).</summary>
        [Fact]
        public void ExportedPoleIsImportedBack()
        {
            using (SqlServerStandIn.Server lServer = new SqlServerStandIn.Server(0))
            using (PPLMain lMain = new PPLMain())
            {
                lMain.AddPlugin(new P036::RenneRix.Plugin());
                lMain.Show();
                ToolStripDropDownButton lMenu = (ToolStripDropDownButton)lMain.cToolStrip.Items[0];
                ToolStripMenuItem lSql = (ToolStripMenuItem)HostDriver.FindItem(lMain.cToolStrip, "SQL");
                Assert.False(HostDriver.Offered(lSql.DropDownItems[1], lMenu));
                lMain.LoadPoleFromFile(ReportDocument.Data("reports.pplx"));
                Assert.True(HostDriver.Offered(lSql.DropDownItems[1], lMenu));
                // Two transformers alike: each is its own row
                lMain.GetPole().AddChild(lMain.GetPole().Children.OfType<PPLTransformer>().Single().ShallowCopyElement());
                Dictionary<Guid, PPLElement> lBefore = Elements(lMain.cCurrentGroundlineElement, new Dictionary<Guid, PPLElement>());

                Assert.Equal(new[] { "SQL Connection" }, HostDriver.Answer(lMain, ((ToolStripMenuItem)lSql.DropDownItems[3]).DropDownItems[0].PerformClick, lServer.ConnectionString + "|OK"));
                Assert.Single(HostDriver.Answer(lMain, lSql.DropDownItems[1].PerformClick, "OK"));
                System.Data.DataTable lCommon = new System.Data.DataTable();
                new System.Data.SqlClient.SqlDataAdapter("SELECT * FROM PPLTransformer_Common", lServer.ConnectionString).Fill(lCommon);
                Assert.Equal(2, lCommon.Rows.Count);
                // Exported again without one transformer: the stored analysis is replaced, its core rows are kept
                PPLPole lPole = lMain.GetPole();
                lPole.Children.Remove(lPole.Children.OfType<PPLTransformer>().Last());
                lBefore = Elements(lMain.cCurrentGroundlineElement, new Dictionary<Guid, PPLElement>());
                Assert.Single(HostDriver.Answer(lMain, lSql.DropDownItems[1].PerformClick, "OK"));
                System.Data.DataTable lInstances = new System.Data.DataTable();
                new System.Data.SqlClient.SqlDataAdapter("SELECT * FROM PPLTransformer_Instance", lServer.ConnectionString).Fill(lInstances);
                Assert.Single(lInstances.Rows);
                lMain.DoClosePole();
                Assert.Equal(new[] { "Select Analysis" }, HostDriver.Answer(lMain, lSql.DropDownItems[0].PerformClick, "OK"));

                Dictionary<Guid, PPLElement> lAfter = Elements(lMain.cCurrentGroundlineElement, new Dictionary<Guid, PPLElement>());
                Assert.Equal(lBefore.Keys.OrderBy(g => g), lAfter.Keys.OrderBy(g => g));
                foreach (PPLElement lOld in lBefore.Values)
                {
                    PPLElement lNew = lAfter[lOld.Guid];
                    Assert.Equal(lOld.GetType(), lNew.GetType());
                    Assert.Equal(lOld.Parent?.Guid, lNew.Parent?.Guid);
                    foreach (string lKey in lOld.Keys) Assert.Equal(lOld.GetValueString(lKey), lNew.GetValueString(lKey));
                    foreach (string lKey in lNew.Keys.Except(lOld.Keys)) Assert.Contains(lNew.GetValueString(lKey), new[] { "", "0", "False" });
                }
            }
        }

        static Dictionary<Guid, PPLElement> Elements(PPLElement pElement, Dictionary<Guid, PPLElement> pAll)
        {
            pAll.Add(pElement.Guid, pElement);
            foreach (PPLElement lChild in pElement.Children) Elements(lChild, pAll);
            return pAll;
        }
    }
}
