/*
 * Registers the truss selector as a host tool plugin. AddToMenu keeps the host object and adds an
 * entry to the drop-down of the toolbar's fourth item. Choosing that entry checks that the current
 * pole is a wood pole. If it is, a non-modal selector window opens, owned and placed by the host.
 */
using System;
using System.Windows.Forms;
using PPL_Lib;

namespace ET_Truss_Selector
{
    /// <summary>Adds the ET Truss Selector to the Structure menu; it opens on the loaded wood pole.</summary>
    public class Plugin : PPLPluginInterface
    {
        PPLMain cPPLMain;

        public PLUGIN_TYPE Type { get { return PLUGIN_TYPE.PLUGIN_TOOL; } }
        public string Name { get { return "ET Truss Selector"; } }
        public string Description { get { return Name; } }

        public void AddForm(PPLMain pPPLMain)
        {
            // Only the menu route is offered; a request for a docked form throws.
            throw new NotImplementedException(Name + " is not a docked plugin.");
        }

        public void AddToMenu(PPLMain pPPLMain, ToolStrip pToolStrip)
        {
            // Kept because Open runs later, from the menu click, and needs the host.
            cPPLMain = pPPLMain;
            ((ToolStripDropDownButton)pToolStrip.Items[3]).DropDownItems.Add(Name + "...", null, delegate { Open(); });
        }

        public PPLClearance.ClearanceSagProvider GetClearanceSagProvider(PPLMain pMain)
        {
            return null;
        }

        private void Open()
        {
            // Any other pole type, or no pole, shows a message and opens nothing.
            if (!(cPPLMain.GetPole() is PPLWoodPole))
            {
                PPLMessageBox.Show("The ET Truss Selector works on a wood pole.");
                return;
            }
            ET_Truss_Selector lForm = new ET_Truss_Selector(cPPLMain);
            cPPLMain.SetToolFormPosition(lForm);
            lForm.Show(cPPLMain);
        }
    }
}
