using System;
using System.Windows.Forms;
using PPL_Lib;
using static PPL_Lib.PPLClearance;


namespace RenneRix
{
    public class Plugin : PPLPluginInterface
    {
        PPLMain cPPLMain;
        EGIS.MainForm.MainForm cLandbaseForm;

        const double TwoPI = 2 * Math.PI;

        public PLUGIN_TYPE Type
        {
            // Reports the weather load calculation plugin type to the host.
            get { return PLUGIN_TYPE.WEATHERLOADCALCTYPE; }
        }

        public string Name
        {
            get { return "Shapefile"; }
        }

        public string Description
        {
            get { return Name; }
        }

        /// <summary>
        /// Add a new form to the main form
        /// </summary>
        /// <param name="pPPLMain"></param>
        public void AddForm(PPLMain pPPLMain)
        {
            cPPLMain = pPPLMain;

            cLandbaseForm = new EGIS.MainForm.MainForm();
            cLandbaseForm.cPPLMain = pPPLMain;
            // A fixed Guid keys the panel in cDockedPanels, so calling AddForm a second time adds
            // the same key again.
            cLandbaseForm.cGuid = new Guid("fe8600f9-40ba-4ad9-98fb-2abd3de903a9");
            
            cPPLMain.cDockedPanels.Add(cLandbaseForm.cGuid.ToString(), cLandbaseForm);
            // The panel is shown as a document in every DockPanel found among the direct child
            // controls of the main window; none are searched for deeper.
            foreach (System.Windows.Forms.Control control in ((System.Windows.Forms.Control)cPPLMain).Controls)
            {
                if ((control as WeifenLuo.WinFormsUI.Docking.DockPanel) != null)
                {
                    cLandbaseForm.Show(control as WeifenLuo.WinFormsUI.Docking.DockPanel, WeifenLuo.WinFormsUI.Docking.DockState.Document);
                }
            }
        }



        /// <summary>
        /// Calculates an angle between [ -pi, pi ).
        /// </summary>
        /// <param name="firstAngle">An angle in radians.</param>
        /// <param name="secondAngle">An angle in radians.</param>
        /// <returns>Returns an angle that is the difference of the second angle minus the first angle. The angle is between [ -pi, pi ).</returns>
        double DiffAngles(double firstAngle, double secondAngle)
        {
            // Differences beyond one turn are brought back into range by repeated 2π steps, e.g.
            // 0.1 - 6.2 = -6.1 becomes about 0.18. Exactly π is left as is, so the result is in
            // [-π, π] rather than the half-open range the summary gives.
            double diffAngle = secondAngle - firstAngle;

            while (diffAngle < -Math.PI) diffAngle += TwoPI;
            while (diffAngle > Math.PI) diffAngle -= TwoPI;

            return diffAngle;
        }

        public ClearanceSagProvider GetClearanceSagProvider(PPLMain pMain)
        {
            return null;
        }


        ToolStripMenuItem cToolStripButton;

        /// <summary>
        /// Add a button to the PPL tool strip
        /// </summary>
        /// <param name="pPPLMain">The PPL Main</param>
        /// <param name="pToolStrip">PPL Tool Strip</param>
        public void AddToMenu(PPLMain pPPLMain, ToolStrip pToolStrip)
        {
            cPPLMain = pPPLMain;

            cToolStripButton = new ToolStripMenuItem(Name);
            int i = 0;
            // Only the first tool strip item is examined; if it is not a drop-down button, no menu
            // entry is added, but the click handler is still attached.
            if (pToolStrip.Items[i] as ToolStripDropDownButton != null)
            {
                ToolStripDropDownButton item = pToolStrip.Items[i] as ToolStripDropDownButton;
                // Count - 1 places the new item above the last existing entry, so that entry stays
                // at the bottom; the separator then goes between the new item and that entry.
                item.DropDownItems.Insert(item.DropDownItems.Count - 1, (ToolStripItem)cToolStripButton);
                item.DropDownItems.Insert(item.DropDownItems.Count - 1, (ToolStripItem)new ToolStripSeparator());
            }

            cToolStripButton.Click += new System.EventHandler(this.cToolStripButton_Click);
        }


        private void cToolStripButton_Click(object sender, EventArgs e)
        {
        }
    }
}
