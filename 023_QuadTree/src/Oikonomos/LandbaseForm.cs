/*
 * Builds the map control into the dock content; the map shows only the poles put into that
 * control's cQuadTree, reached through the public ppl_LandbaseControl1 field.
 */
using System;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace Oikonomos
{
    /// <summary>
    /// The docked "Oikonomos" document: the landbase map filling it.
    /// </summary>
    public class LandbaseForm : DockContent
    {
        public Guid cGuid;
        public LandbaseControl ppl_LandbaseControl1;

        public LandbaseForm()
        {
            this.Text = "Oikonomos";
            this.ppl_LandbaseControl1 = new LandbaseControl();
            // Fill keeps the map sized to the document, so the first paint fits the poles to the
            // whole area.
            this.ppl_LandbaseControl1.Dock = DockStyle.Fill;
            this.Controls.Add(this.ppl_LandbaseControl1);
        }
    }
}
