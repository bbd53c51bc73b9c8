// Example of 021: the LE server manager control holding the collectors, and a grid of each kind of row (customers,
// collectors, projects, schemas, analyses) over records made here as the online service would hand them over.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using OCalcLE_ServerControl;
using OCalcLE_ServerControl.ServiceReference1;

namespace ServerControlExample
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            // Made first because each customer and project wrapper below takes this manager as an
            // argument.
            ServerManagerUserControl lManager = new ServerManagerUserControl { Dock = DockStyle.Fill };
            // The customers name their contacts from the collectors the manager holds; id 7 is none of them.
            lManager.cCollectors = new List<CollectorWrapper>
            {
                new CollectorWrapper(new Collector { Id = 1, UserName = "ann.field", Telephone = "555-0101" }),
                new CollectorWrapper(new Collector { Id = 2, UserName = "bob.survey", Telephone = "555-0102" })
            };
            TabControl lTabs = new TabControl { Dock = DockStyle.Fill };
            AddGrid(lTabs, "Customers", new List<CustomerWrapper>
            {
                new CustomerWrapper(new Customer { CompanyName = "North Utility", CorporatePhone = "555-0100", PrimaryCollectorId = 1, SecondaryCollectorId = 2, Credits = 40 }, lManager),
                new CustomerWrapper(new Customer { CompanyName = "Coast Power", CorporatePhone = "555-0200", PrimaryCollectorId = 2, SecondaryCollectorId = 7, Credits = 5 }, lManager)
            });
            // Binds the same list object the manager holds, so this tab shows the collectors whose
            // ids the customers refer to.
            AddGrid(lTabs, "Collectors", lManager.cCollectors);
            AddGrid(lTabs, "Projects", new List<ProjectWrapper>
            {
                new ProjectWrapper(new Project { ProjectName = "Feeder 12 make-ready", ProjectStatus = "Open" }, lManager),
                new ProjectWrapper(new Project { ProjectName = "Storm survey", ProjectStatus = "Closed" }, lManager)
            });
            AddGrid(lTabs, "Schemas", new List<SchemaWrapper>
            {
                new SchemaWrapper(new Schema { Id = "S-1", Name = "Distribution poles", Note = "wood, class 1-5", Date = new DateTime(2024, 3, 1), Status = "Uploaded" })
            });
            // Unlike the customer and project wrappers, AnalysisWrapper takes a collector's user
            // name rather than the manager. The second record leaves DownloadedDate unset.
            AddGrid(lTabs, "Analyses", new List<AnalysisWrapper>
            {
                new AnalysisWrapper(new Analysis { StructureId = "P-200", Latitude = "32.7157", Longitude = "-117.1611", CreatedDate = new DateTime(2024, 4, 2, 9, 30, 0), DownloadedDate = new DateTime(2024, 4, 3) }, "ann.field"),
                new AnalysisWrapper(new Analysis { StructureId = "P-201", Latitude = "32.7160", Longitude = "-117.1605", CreatedDate = new DateTime(2024, 4, 2, 10, 5, 0) }, "bob.survey")
            });
            // The tabs go inside the manager control, which fills the form, so the grids take the
            // manager's whole area.
            lManager.Controls.Add(lTabs);
            Form lForm = new Form { Text = "LE server manager rows (example)", Width = 820, Height = 360 };
            lForm.Controls.Add(lManager);
            Application.Run(lForm);
        }

        /// <summary>
        /// Takes an IList so that any of the typed wrapper lists can be bound. The grid makes one
        /// column for each public property of the list's item type, and Fill shares the page width
        /// among those columns.
        /// </summary>
        static void AddGrid(TabControl pTabs, string pName, IList pRows)
        {
            TabPage lPage = new TabPage(pName);
            lPage.Controls.Add(new DataGridView { Dock = DockStyle.Fill, DataSource = pRows, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill });
            pTabs.TabPages.Add(lPage);
        }
    }
}
