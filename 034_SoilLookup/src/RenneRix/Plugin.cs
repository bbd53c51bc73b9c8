/*
 * Adds a soil lookup submenu to the host's tool strip and handles its items. The two report items
 * read the current structure's pole coordinates, fetch soil data for that point through a
 * SoilDataManager, and show either a texture summary or a modal detail report; the two help items
 * open web pages. AddToMenu must run first, because it stores the PPLMain and builds every menu
 * item the handlers use.
 */
using PPL_Lib;
using Soil_Lookup;
using System;
using System.Windows.Forms;

namespace RenneRix
{
    public class Plugin : PPLPluginInterface
    {
        /// <summary>
        /// Set in AddToMenu and read by every handler; it stays null until then, which
        /// DropDownOpening checks for.
        /// </summary>
        PPLMain cPPLMain;
        ToolStripMenuItem cSoilDataLookupButton;
        ToolStripMenuItem cSoilSummary;
        ToolStripMenuItem cSoilDetails;
        ToolStripMenuItem cHelpGeneral;
        ToolStripMenuItem cHelpDataAccess;
        /// <summary>
        /// Created on the first report request and then kept, so the polygon cache inside it lasts
        /// as long as the plugin.
        /// </summary>
        Soil_Lookup.SoilDataManager cSoilDataManager;

        public PLUGIN_TYPE Type
        {
            get { return PLUGIN_TYPE.PLUGIN_TOOL; }
        }

        public string Name
        {
            get { return "Soil Data Lookup (NCRS)"; }
        }

        public string Description
        {
            get { return Name; }
        }

        public void AddForm(PPLMain pPPLMain)
        {
            throw new NotImplementedException(Name + (" is not a docked plugin."));
        }

        public void AddToMenu(PPLMain pPPLMain, ToolStrip pToolStrip)
        {
            cPPLMain = pPPLMain;
            cSoilDataLookupButton = new ToolStripMenuItem(Name);
            int lToolsIndex = 3;
            // The entry is attached only when the tool strip item at index 3 is a drop-down
            // button; otherwise the submenu below is still built but its button is added to no
            // menu.
            if (pToolStrip.Items[lToolsIndex] is System.Windows.Forms.ToolStripDropDownButton)
            {
                ToolStripDropDownButton lToolsDropDownButton = pToolStrip.Items[lToolsIndex] as ToolStripDropDownButton;
                // Both inserts use Count - 1, so the button and then its separator land just
                // before the drop-down's last item; with 5 items the button goes to index 4, the
                // separator to 5, and the old last item ends at 6.
                lToolsDropDownButton.DropDownItems.Insert(lToolsDropDownButton.DropDownItems.Count - 1, cSoilDataLookupButton);
                lToolsDropDownButton.DropDownItems.Insert(lToolsDropDownButton.DropDownItems.Count - 1, new ToolStripSeparator());
                cSoilDataLookupButton.DropDownOpening += SoilDataLookupButton_DropDownOpening;
            }


            cSoilSummary = new ToolStripMenuItem("Soil Summary");
            cSoilDataLookupButton.DropDownItems.Add(cSoilSummary);
            cSoilSummary.Click += SoilSummary_Click;

            cSoilDetails = new ToolStripMenuItem("Soil Details");
            cSoilDataLookupButton.DropDownItems.Add(cSoilDetails);
            cSoilDetails.Click += SoilDetails_Click;

            cSoilDataLookupButton.DropDownItems.Add(new ToolStripSeparator());

            cHelpGeneral = new ToolStripMenuItem("Help General");
            cSoilDataLookupButton.DropDownItems.Add(cHelpGeneral);
            cHelpGeneral.Click += HelpGeneral_Click;

            cHelpDataAccess = new ToolStripMenuItem("Help Data Access");
            cSoilDataLookupButton.DropDownItems.Add(cHelpDataAccess);
            cHelpDataAccess.Click += HelpDataAccess_Click;
            
        }

        private void HelpDataAccess_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start("https://sdmdataaccess.nrcs.usda.gov/WebServiceHelp.aspx");
        }

        private void HelpGeneral_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start("https://www.nrcs.usda.gov/wps/portal/nrcs/site/soils/home/");
        }

        private void SoilDataLookupButton_DropDownOpening(object sender, EventArgs e)
        {
            // Evaluated each time the submenu opens, so the report items follow the structure
            // loaded at that moment; both stay disabled before AddToMenu has stored PPLMain or
            // while no main structure is loaded.
            bool lEnabled = false;
            if (cPPLMain != null)
            {
                lEnabled = cPPLMain.GetMainStructure() != null;
            }
            cSoilSummary.Enabled = lEnabled;
            cSoilDetails.Enabled = lEnabled;
        }

        private void SoilDetails_Click(object sender, EventArgs e)
        {
            ShowSoilData(true);
        }

        private void SoilSummary_Click(object sender, EventArgs e)
        {
            ShowSoilData(false);
        }

        /// <summary>
        /// Shared by both report items: true shows the detail dialog, false shows the texture
        /// summary. It is reached only through those items, which are enabled only while
        /// GetMainStructure returns a structure.
        /// </summary>
        private void ShowSoilData(bool pShowDetails)
        {
            PPLGroundLine lGroundLine = cPPLMain.GetMainStructure().Parent as PPLGroundLine;
            // GPS coordinates are stored in GroundLine object in degrees.
            double lLatitude = lGroundLine.cPoleLocation.Latitude;
            double lLongitude = lGroundLine.cPoleLocation.Longitude;

            // Exactly 0 for both coordinates is taken as unset, so no request is sent for that
            // point.
            if ((lLatitude == 0) && (lLongitude == 0))
            {
                PPLMessageBox.Show("GeoCoordinates are not set for this structure.");
                return;
            }

            try
            {
                if (cSoilDataManager == null) cSoilDataManager = new SoilDataManager();
                SoilDataManager.SoilPolygonSet lSoilPolygonSet = cSoilDataManager.GetSoilData(lLatitude, lLongitude);

                if (lSoilPolygonSet == null)
                {
                    PPLMessageBox.Show("No soil data found");
                    return;
                }

                if (pShowDetails == true)
                {
                    // The using block disposes the dialog once ShowDialog returns.
                    using (Soil_Lookup.SoilDetailReport lSoilDetailReport = new SoilDetailReport(lSoilPolygonSet))
                    {
                        cPPLMain.SetToolFormPosition(lSoilDetailReport);
                        lSoilDetailReport.ShowDialog();
                    }
                }
                else
                {
                    PPLMessageBox.Show(lSoilPolygonSet.SoilTextureSummary, "Soil Texture Summary");
                }

            }
            catch (Exception e)
            {
                // Network, service and parse failures from GetSoilData, and errors while building
                // either report, end here as an error box instead of leaving the handler.
                PPLMessageBox.Show(e.Message, "Soil Lookup Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Supplies no clearance sag provider; the plugin adds only the menu tool.
        /// </summary>
        public PPLClearance.ClearanceSagProvider GetClearanceSagProvider(PPLMain pMain)
        {
            return null;
        }
    }
}
