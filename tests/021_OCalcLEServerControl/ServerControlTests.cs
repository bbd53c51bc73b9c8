/*
 * Binds one customer wrapper to a grid inside a shown server manager control. It then replaces the
 * manager's collector list and refreshes the grid, so the contact cells are read again from the
 * new list. Wrappers resolve collector ids through the manager passed to them, not through a copy
 * of its collectors.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using OCalcLE_ServerControl;
using OCalcLE_ServerControl.ServiceReference1;
using Xunit;

namespace Tests
{
    public class ServerControlTests
    {
        /// <summary>Customer rows bound to a grid name their contacts from the server manager's collectors, "Unset" for an
        /// id none has or while none are loaded; a collected analysis without dates shows empty cells.</summary>
        [Fact]
        public void GridRowsNameContactsFromTheManagersCollectors()
        {
            // Both the control and the form are disposed at the end, which also disposes the grid
            // they contain.
            using (ServerManagerUserControl lManager = new ServerManagerUserControl())
            using (Form lForm = new Form())
            {
                DataGridView lGrid = new DataGridView { Dock = DockStyle.Fill };
                lManager.Controls.Add(lGrid);
                lForm.Controls.Add(lManager);
                lForm.Show();
                // Primary id 2 will match a collector later, while secondary id 9 never does.
                Customer lCustomer = new Customer { CompanyName = "Utility", CorporatePhone = "555", PrimaryCollectorId = 2, SecondaryCollectorId = 9, Credits = 40 };
                lGrid.DataSource = new List<CustomerWrapper> { new CustomerWrapper(lCustomer, lManager) };
                // The grid's columns come from the wrapper's properties, in this order and under
                // these names.
                Assert.Equal(new[] { "Customer_Name", "Phone_Number", "Primary_Contact", "Secondary_Contact", "Credits" }, lGrid.Columns.Cast<DataGridViewColumn>().Select(c => c.Name));
                // No collectors are loaded yet, so even id 2 shows "Unset".
                Assert.Equal("Unset", lGrid.Rows[0].Cells["Primary_Contact"].Value);

                // The list is assigned after binding; the refresh makes the rows read it. Id 2
                // finds "bob", and id 9 finds nothing, so that cell stays "Unset".
                lManager.cCollectors = new List<CollectorWrapper> { new CollectorWrapper(new Collector { Id = 1, UserName = "ann" }), new CollectorWrapper(new Collector { Id = 2, UserName = "bob" }) };
                lGrid.Refresh();
                Assert.Equal(new object[] { "bob", "Unset" }, new[] { lGrid.Rows[0].Cells["Primary_Contact"].Value, lGrid.Rows[0].Cells["Secondary_Contact"].Value });

                AnalysisWrapper lAnalysis = new AnalysisWrapper(new Analysis { StructureId = "P-1" }, "bob");
                // Missing dates read back as empty strings, not null.
                Assert.Equal(new[] { "", "" }, new[] { lAnalysis.Collected_Date, lAnalysis.Downloaded_Date });
            }
        }
    }
}
