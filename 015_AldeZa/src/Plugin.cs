/*
 * Adds a menu item at the top of the host's fourth toolbar drop-down. Clicking it opens the
 * screening form modally, placed by the host, and the form is disposed when closed.
 */
using System;
using System.Windows.Forms;
using PPL_Lib;

namespace AldeZa
{
    /// <summary>Opens the Belvavio pole screening form from the host's Structure menu.</summary>
    public class Plugin : PPLPluginInterface
    {
        private PPLMain cPPLMain;

        public PLUGIN_TYPE Type => PLUGIN_TYPE.Tool;
        public string Name => "Belvavio Pole Screening";
        public string Description => Name;

        public void AddForm(PPLMain pPPLMain) => throw new NotImplementedException(Name + " is not a docked plugin.");

        public void AddToMenu(PPLMain pPPLMain, ToolStrip pToolStrip)
        {
            cPPLMain = pPPLMain;
            ToolStripMenuItem lMenuItem = new ToolStripMenuItem(Name);
            // If the toolbar has fewer than four items, or the fourth is not a drop-down button,
            // the item is never inserted and so is never reachable.
            ToolStripDropDownButton lStructure = pToolStrip.Items.Count > 3 ? pToolStrip.Items[3] as ToolStripDropDownButton : null;
            if (lStructure != null) lStructure.DropDownItems.Insert(0, lMenuItem);
            lMenuItem.Click += delegate
            {
                using (BelvavioPoleScreeningForm lForm = new BelvavioPoleScreeningForm(cPPLMain))
                {
                    cPPLMain.SetToolFormPosition(lForm);
                    // ShowDialog blocks until the form closes; the using block then disposes it.
                    lForm.ShowDialog();
                }
            };
        }

        public PPLClearance.ClearanceSagProvider GetClearanceSagProvider(PPLMain pMain) => null;
    }
}
